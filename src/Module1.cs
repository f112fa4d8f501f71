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
}
