using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace f
{
    /// <summary>
    /// Tag of the placement new.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct __clr_placement_new_t
    {
    }
}
