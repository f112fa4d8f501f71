using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace weldavik.application
{
    /// <summary>
    /// The host's application information, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct InformationInterface
    {
    }
}
