using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace weldavik.bridge.archiver.details
{
    /// <summary>
    /// Holds the managed archiver module for the native side: the GCHandle slot of its module.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ArchiverModuleWrapper
    {
    }
}
