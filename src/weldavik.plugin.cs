using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace weldavik.plugin
{
    /// <summary>
    /// Base of the host's plug-in interfaces, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct BaseInterface
    {
    }

    /// <summary>
    /// The host's plug-in interface, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct PluginInterface
    {
    }

    /// <summary>
    /// The plug-in helper, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct PluginHelper
    {
    }
}
