using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std.filesystem
{
    /// <summary>
    /// A filesystem path: it holds one wide string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct path
    {
    }
}
