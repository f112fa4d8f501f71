using System.Runtime.CompilerServices;
using CrtImplementationDetails;

internal unsafe partial class Module1
{
    /// <summary>
    /// These fields keep one fixed address, so native code can hold pointers to them.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleUninitialized;

    [FixedAddressValueType]
    internal static Progress nativeInitProgress;

    [FixedAddressValueType]
    internal static Progress vtableInitProgress;

    [FixedAddressValueType]
    internal static int moduleInitialized;

    [FixedAddressValueType]
    internal static bool defaultDomainFlag;

    [FixedAddressValueType]
    internal static Progress perProcessInitProgress;

    [FixedAddressValueType]
    internal static Progress perAppDomainInitProgress;

    /// <summary>
    /// Begin and end are stored encoded; the list is empty while they are equal.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;

    [FixedAddressValueType]
    internal static void* lockHandle;

    [FixedAddressValueType]
    internal static int lockRefCount;

    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// The per-process stage has run.
    /// </summary>
    [FixedAddressValueType]
    internal static bool perProcessInitialized;

    /// <summary>
    /// The native stage has run.
    /// </summary>
    [FixedAddressValueType]
    internal static bool nativeInitialized;

    /// <summary>
    /// The native stage was run by this module's start, so its exit work is this module's too.
    /// </summary>
    [FixedAddressValueType]
    internal static bool nativeInitializedByModule;

    /// <summary>
    /// The native start-up has completed.
    /// </summary>
    [FixedAddressValueType]
    internal static bool nativeInitializedFlag;

    /// <summary>
    /// The started modules that share the process-wide state.
    /// </summary>
    [FixedAddressValueType]
    internal static volatile int startedModuleCount;

    /// <summary>
    /// The process at-exit list: begin and end stored encoded, as the app-domain list is.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_m;

    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_m;

    [FixedAddressValueType]
    internal static ulong __exit_list_size_m;

    [FixedAddressValueType]
    internal static volatile __scrt_native_startup_state __scrt_current_native_startup_state;

    /// <summary>
    /// The reason of the native DllMain call that is running; uint.MaxValue while none is.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

    /// <summary>
    /// The module's initializers of the native, per-process and per-app-domain stages.
    /// </summary>
    internal static readonly delegate*<void>[] nativeInitializers = { &__security_init_cookie };

    internal static readonly delegate*<int>[] perProcessInitializers = { &_initatexit_m };

    internal static readonly delegate*<int>[] perAppDomainInitializers = { &_initatexit_app_domain };
}
