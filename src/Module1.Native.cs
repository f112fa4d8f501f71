/*
 * Declares the system calls that encode and decode a pointer; the at-exit lists keep their begin,
 * end and entry pointers only in encoded form and decode them before each use.
 */
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern void* EncodePointer(void* _Ptr);
}
