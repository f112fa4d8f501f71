/*
 * Binds the native functions the module calls. Most come from bridge_native with the C calling
 * convention, and the raw allocate and free entries come from libstdc++. Memory from NewArray and
 * @new must go back through DeleteArray and delete, which Module1's wrappers pair up. Entries with
 * SetLastError make the runtime save the native error code after each call, readable through
 * Marshal.GetLastWin32Error; the libstdc++ entries, _getFiberPtrId and __security_init_cookie
 * leave it alone.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    [DllImport("bridge_native", EntryPoint = "GetLocaleConversion", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern _Cvtvec* GetLocaleConversion(std._Locinfo* locinfo, _Cvtvec* conversion);

    [DllImport("bridge_native", EntryPoint = "GetLocaleDayNames", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ushort* GetLocaleDayNames(std._Locinfo* locinfo);

    [DllImport("bridge_native", EntryPoint = "GetLocaleMonthNames", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern ushort* GetLocaleMonthNames(std._Locinfo* locinfo);

    [DllImport("bridge_native", EntryPoint = "WideCharToMultiByte", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int WideCharToMultiByte(uint codePage, uint flags, char* source, int sourceLength,
        sbyte* destination, int destinationSize, sbyte* defaultChar, int* usedDefaultChar);

    [DllImport("bridge_native", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _CxxThrowException(void* exception, _s__ThrowInfo* throwInfo);

    /// <summary>
    /// Array allocation used by CharBufferConstruct; what it returns goes back through the
    /// pointer-only DeleteArray, as CharBufferDestruct does.
    /// </summary>
    [DllImport("libstdc++.so.6", EntryPoint = "_Znam", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* NewArray(ulong Size);

    /// <summary>
    /// returnBuffer is caller storage in the shared-pointer layout that PointerBaseRelease reads,
    /// with the object pointer at offset 0 and the control block at 8, so
    /// LoggerSharedPointerDestruct can release it; name is passed by value as a view.
    /// </summary>
    [DllImport("bridge_native", EntryPoint = "GetLogger", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern std.logger_shared_ptr* GetLogger(weldavik.log.LogManager* manager, std.logger_shared_ptr* returnBuffer,
        std.wstring_view name);

    [DllImport("bridge_native", EntryPoint = "GetLogManager", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern weldavik.log.LogManager* GetLogManager();

    [DllImport("bridge_native", EntryPoint = "InitializeNarrowString", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void InitializeNarrowString(std.@string* @this, std.string_view source);

    /// <summary>
    /// The wide counterpart of InitializeNarrowString, with the same argument rules.
    /// </summary>
    [DllImport("bridge_native", EntryPoint = "InitializeWideString", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void InitializeWideString(std.wstring* @this, std.wstring_view source);

    /// <summary>
    /// DestroyExceptionPtr passes the exception pointer's own address here.
    /// </summary>
    [DllImport("bridge_native", EntryPoint = "__ExceptionPtrDestroy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __ExceptionPtrDestroy(void* _Ptr);

    [DllImport("libstdc++.so.6", EntryPoint = "_ZdlPvm", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void delete(void* _Ptr, ulong _Size);

    [DllImport("bridge_native", EntryPoint = "__std_exception_copy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_copy(__std_exception_data* destination, __std_exception_data* source);

    [DllImport("bridge_native", EntryPoint = "ThrowWithMessage", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ThrowWithMessage(sbyte* message);

    [DllImport("bridge_native", EntryPoint = "ThrowDefaultError", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ThrowDefaultError();

    [DllImport("bridge_native", EntryPoint = "__ExceptionPtrCopy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __ExceptionPtrCopy(void* destination, void* source);

    /// <summary>
    /// The basic allocation behind AllocateBytes, Allocate and AllocateLargeBlock; Size is in
    /// bytes.
    /// </summary>
    [DllImport("libstdc++.so.6", EntryPoint = "_Znwm", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* @new(ulong Size);

    [DllImport("bridge_native", EntryPoint = "_invoke_watson", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invoke_watson(char* expression, char* function, char* file, uint line, ulong reserved);

    [DllImport("bridge_native", EntryPoint = "calloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* calloc(ulong count, ulong size);

    /// <summary>
    /// The two DeleteArray overloads share a name but bind different entries: this one also takes
    /// the size, the next takes only the pointer and is the one CharBufferDestruct uses.
    /// </summary>
    [DllImport("libstdc++.so.6", EntryPoint = "_ZdaPvm", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void DeleteArray(void* _Ptr, ulong _Size);

    [DllImport("libstdc++.so.6", EntryPoint = "_ZdaPv", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void DeleteArray(void* _Ptr);

    [DllImport("bridge_native", EntryPoint = "__std_exception_destroy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_exception_destroy(__std_exception_data* data);

    [DllImport("bridge_native", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [DllImport("bridge_native", EntryPoint = "__current_exception_context", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception_context();

    [DllImport("bridge_native", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    [DllImport("bridge_native", EntryPoint = "__current_exception", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void** __current_exception();

    [DllImport("bridge_native", EntryPoint = "_getFiberPtrId", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void* _getFiberPtrId();

    /// <summary>
    /// Called only by ExitCallbackDefaultDomain, and only when this module's start ran the native
    /// stage.
    /// </summary>
    [DllImport("bridge_native", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("bridge_native", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    [DllImport("bridge_native", EntryPoint = "abort", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    /// <summary>
    /// The single native initializer: RunStartupStages calls it through nativeInitializers, only in
    /// the default domain and only from the uninitialized state.
    /// </summary>
    [DllImport("bridge_native", EntryPoint = "__security_init_cookie", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();
}
