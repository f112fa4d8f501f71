using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// GCHandle slot of an ArchiverModuleInterface.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct gcroot_module
{
}

/// <summary>
/// GCHandle slot of the module's error-message string.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct gcroot_string
{
}

/// <summary>
/// Tag of the placement new.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct __clr_placement_new_t
{
}

/// <summary>
/// Native runtime data, opaque here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct _Cvtvec
{
}

/// <summary>
/// Native runtime data, opaque here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct _s__ThrowInfo
{
}

/// <summary>
/// Native runtime data, opaque here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct __std_exception_data
{
}

/// <summary>
/// Native runtime data, opaque here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
}

/// <summary>
/// How far the native start-up of the process has come.
/// </summary>
internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
