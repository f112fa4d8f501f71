using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace weldavik.log
{
    /// <summary>
    /// The host's log manager, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct LogManager
    {
    }

    /// <summary>
    /// A logger of the host, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct LoggerInterface
    {
    }
}
