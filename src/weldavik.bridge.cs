using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace weldavik.bridge
{
    /// <summary>
    /// The archiver plug-in interface of the host, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ArchiverPluginInterface
    {
    }
}
