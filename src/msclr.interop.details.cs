using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace msclr.interop.details
{
    /// <summary>
    /// A char buffer: the pointer to its chars.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct char_buffer
    {
    }
}
