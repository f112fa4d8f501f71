/*
 * Runs the module's start-up and exit, and supplies the native-layout helpers used by wide
 * strings, shared pointers and the wrapper that holds the managed archiver module through a
 * GCHandle. The static constructor makes an error-message slot, counts the module as started and
 * runs the vtable, native, per-process and per-app-domain stages in order; a failure undoes the
 * count, runs the exit lists and throws a module load exception carrying the message of the stage
 * that was running. The two initializers each take a reference on a shared lock and set up an
 * at-exit list; DomainUnload later runs those lists, dropping the references. Blocks from the
 * size-split allocators must return through Deallocate with their original size.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

internal unsafe partial class Module1
{
    /// <summary>
    /// Placement form: no memory is taken; the caller's _Where comes back as is, and the size and
    /// tag arguments are ignored.
    /// </summary>
    internal static void* @new(ulong __unnamed000, void* _Where, __clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static sbyte* cast_to_char8_t(sbyte* ansi)
    {
        return ansi;
    }

    /// <summary>
    /// The same placement form without the tag: returns _Where, so construction happens in storage
    /// the caller already owns.
    /// </summary>
    internal static void* @new(ulong _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Passes the exception pointer's own address on; this method frees no storage itself.
    /// </summary>
    internal static void DestroyExceptionPtr(std.exception_ptr* @this)
    {
        __ExceptionPtrDestroy(@this);
    }

    internal static void* AllocateBytes(ulong _Bytes)
    {
        return @new(_Bytes);
    }

    /// <summary>
    /// Has nothing to run, like the swap and allocator proxy methods below.
    /// </summary>
    internal static void ContainerBaseConstruct(std._Container_base0* @this)
    {
    }

    internal static void ContainerBaseSwapProxy(std._Container_base0* @this, std._Container_base0* _Right)
    {
    }

    internal static void ContainerBaseAllocProxy(std._Container_base0* @this, std._Fake_allocator* __unnamed000)
    {
    }

    internal static std._Iterator_base12* IteratorBaseAssign(std._Iterator_base12* @this, std._Iterator_base12* _Right)
    {
        *(nint*)@this = *(nint*)_Right;
        return @this;
    }

    internal static std._Fake_proxy_ptr_impl* FakeProxyConstruct(std._Fake_proxy_ptr_impl* @this, std._Fake_allocator* __unnamed000,
        std._Container_base0* _Proxy)
    {
        return @this;
    }

    internal static void FakeProxyRelease(std._Fake_proxy_ptr_impl* @this)
    {
    }

    [SpecialName]
    internal static std.ee* EeAssign(std.ee* @this, std.ee* __unnamed000)
    {
        return @this;
    }

    /// <summary>
    /// A path is read as a wide string at the same address, so copying the string at its start
    /// copies the path.
    /// </summary>
    internal static std.filesystem.path* PathCopy(std.filesystem.path* @this, std.filesystem.path* _Right)
    {
        WideStringCopy((std.wstring*)@this, (std.wstring*)_Right);
        return @this;
    }

    [SpecialName]
    internal static std.filesystem.path* PathAssign(std.filesystem.path* @this, std.filesystem.path* _Source)
    {
        WideStringAssign((std.wstring*)@this, (std.wstring*)_Source);
        return @this;
    }

    /// <summary>
    /// Copy-constructs a wide string at @this: an empty one in place, then assigned, so that a heap
    /// buffer is taken only when the text does not fit in place.
    /// </summary>
    internal static void WideStringCopy(std.wstring* @this, std.wstring* _Right)
    {
        *(ulong*)((byte*)@this + 24) = 7;
        // With capacity 7 the assign reads @this's first bytes as the in-place buffer and frees
        // nothing, whatever the pointer slot held; text of 8 or more chars makes it allocate.
        WideStringAssign(@this, _Right);
    }

    /// <summary>
    /// Assigns a wide string: @this keeps its buffer when the text fits its capacity, else it takes a
    /// new one of capacity length | 7 and frees the old heap buffer. Bytes 0-15 hold the chars in place
    /// while the capacity is under 8, else the pointer to them; 16 is the size and 24 the capacity.
    /// </summary>
    internal static void WideStringAssign(std.wstring* @this, std.wstring* _Right)
    {
        // _Length excludes the terminator; the capacity test and the copy below both allow one
        // more char for it. Example: _Right holds 10 chars and @this has capacity 7, so 10 > 7 and
        // a new buffer is taken.
        var _Length = *(ulong*)((byte*)_Right + 16);
        var _Capacity = (ulong*)((byte*)@this + 24);
        // The in-place test uses @this's old capacity, read before any change, so _Old addresses
        // the buffer the text lives in now.
        var _Old = *_Capacity < 8 ? (char*)@this : *(char**)@this;
        var _Ptr = _Old;
        // Equal lengths fit: a capacity of N holds N chars plus the terminator.
        if (_Length > *_Capacity)
        {
            var _Max = WideStringMaxSize(@this);
            // Or-ing with 7 gives capacities of the form 8k - 1, so the buffer with its terminator
            // is a multiple of 8 chars. Example: length 10 gives 15, a 16-char, 32-byte buffer
            // through @new; length 3000 gives 3007, 6016 bytes, which goes to AllocateLargeBlock.
            var _NewCapacity = _Length | 7;
            // Capped at WideStringMaxSize; MinPointer keeps the left value on a tie.
            _NewCapacity = *MinPointer(&_NewCapacity, &_Max);
            // Returns a buffer of _NewCapacity + 1 chars; the capacity it was handed comes back
            // unchanged.
            _Ptr = AllocateWideForCapacity(WideStringGetAllocator(@this), &_NewCapacity);
            // Only a capacity of 8 or more owned a heap buffer; the in-place bytes of @this are
            // never freed.
            if (*_Capacity >= 8)
            {
                // (capacity + 1) * 2 is the byte size the buffer was taken with, which Deallocate
                // needs to choose the same path. Example: capacity 15 frees 32 bytes through
                // delete.
                Deallocate(_Old, (*_Capacity + 1) * 2);
            }

            // The pointer is stored before the capacity, but neither is read again before the
            // copy, which writes through _Ptr directly.
            ConstructWidePointer((char**)@this, &_Ptr);
            *_Capacity = _NewCapacity;
        }

        // _Right's own capacity decides whether its text is in place or on the heap, independently
        // of @this's.
        var _Source = *(ulong*)((byte*)_Right + 24) < 8 ? (char*)_Right : *(char**)_Right;
        // Copies the terminator too, hence _Length + 1 chars; the destination size equals the
        // count, so the buffer must have that room, which the capacity test above provides.
        Buffer.MemoryCopy(_Source, _Ptr, (_Length + 1) * 2, (_Length + 1) * 2);
        *(ulong*)((byte*)@this + 16) = _Length;
    }

    /// <summary>
    /// Sets nothing up, and BaseInterfaceConstruct below is the same without the info argument.
    /// </summary>
    internal static void BaseInterfaceConstructWithInfo(weldavik.plugin.BaseInterface* @this, weldavik.application.InformationInterface* _info)
    {
    }

    internal static void BaseInterfaceConstruct(weldavik.plugin.BaseInterface* @this)
    {
    }

    /// <summary>
    /// A logger pointer shares the shared pointer's layout, so releasing it drops the same use and
    /// weak counts.
    /// </summary>
    internal static void LoggerPointerDestruct(std.logger_ptr* @this)
    {
        PointerBaseRelease((std.logger_ptr_base*)@this);
    }

    /// <summary>
    /// Copies _count chars from _src into a new managed string; counts above int.MaxValue throw, as
    /// a string's length is an int. Example: 2^31 throws, 2^31 - 1 does not.
    /// </summary>
    internal static string StringFromWideChars(char* _src, ulong _count)
    {
        return _count > int.MaxValue ? throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.") :
            new string(_src, 0, (int)_count);
    }

    internal static weldavik.bridge.archiver.details.ArchiverModuleWrapper* ArchiverModuleWrapperConstruct(
        weldavik.bridge.archiver.details.ArchiverModuleWrapper* @this)
    {
        // A normal GCHandle keeps the new module alive while native memory holds only the handle
        // value; that value fills the wrapper's 8 bytes until ArchiverModuleWrapperDestruct frees
        // it.
        nint gcHandle = (nint)GCHandle.Alloc(new weldavik.module.archiver.ArchiverModule());
        *(void**)@this = gcHandle.ToPointer();
        return @this;
    }

    internal static weldavik.module.archiver.ArchiverModuleInterface ArchiverModuleWrapperGetModule(
        weldavik.bridge.archiver.details.ArchiverModuleWrapper* @this)
    {
        // Works because the wrapper's only field is the handle slot, laid out the same as gcroot_module.
        return GcRootGet((gcroot_module*)@this);
    }

    /// <summary>
    /// One plugin interface is reported; the count is fixed here.
    /// </summary>
    internal static ulong weldavikGetNumPluginInterfaces()
    {
        return 1;
    }

    /// <summary>
    /// Has nothing to run; the same holds for the three destructors that follow.
    /// </summary>
    internal static void PluginHelperDestruct(weldavik.plugin.PluginHelper* @this)
    {
    }

    internal static void ArchiverPluginInterfaceDestruct(weldavik.bridge.ArchiverPluginInterface* @this)
    {
    }

    internal static void PluginInterfaceDestruct(weldavik.plugin.PluginInterface* @this)
    {
    }

    internal static void BaseInterfaceDestruct(weldavik.plugin.BaseInterface* @this)
    {
    }

    /// <summary>
    /// Returns the same address; nothing is moved or cleared in the source.
    /// </summary>
    internal static std.logger_ptr* MoveLoggerPointer(std.logger_ptr* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The logger object's pointer is the shared pointer's first 8 bytes; the control block follows
    /// at offset 8.
    /// </summary>
    internal static weldavik.log.LoggerInterface* LoggerPointerGet(std.logger_shared_ptr* @this)
    {
        return *(weldavik.log.LoggerInterface**)@this;
    }

    /// <summary>
    /// Stores _Ptr without touching any old value; WrapperPointerDestruct later destroys and frees
    /// what it holds.
    /// </summary>
    internal static std.wrapper_ptr* WrapperPointerConstruct(std.wrapper_ptr* @this, weldavik.bridge.archiver.details.ArchiverModuleWrapper* _Ptr)
    {
        *(weldavik.bridge.archiver.details.ArchiverModuleWrapper**)@this = _Ptr;
        return @this;
    }

    [SecuritySafeCritical]
    internal static weldavik.module.archiver.ArchiverModuleInterface GcRootGet(gcroot_module* @this)
    {
        // The slot holds the handle's IntPtr; once GcRootFree has zeroed it, this conversion
        // throws instead of using a freed handle.
        var gcHandle = (GCHandle)new IntPtr(*(nint*)@this);
        // The cast throws InvalidCastException for a target of another type; a null target gives
        // null.
        return (weldavik.module.archiver.ArchiverModuleInterface)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void GcRootFree(gcroot_module* @this)
    {
        // After Free the handle is invalid; zeroing the slot next makes a later GcRootGet or
        // GcRootFree throw rather than reuse it.
        var gcHandle = (GCHandle)new IntPtr(*(nint*)@this);
        gcHandle.Free();
        *(nint*)@this = 0;
    }

    internal static gcroot_module* GcRootConstruct(gcroot_module* @this, weldavik.module.archiver.ArchiverModuleInterface value)
    {
        // GCHandle.Alloc makes a strong handle, so value stays alive until GcRootFree; the slot's
        // old contents are overwritten, not freed.
        var gcHandle = (nint)GCHandle.Alloc(value);
        *(void**)@this = gcHandle.ToPointer();
        return @this;
    }

    /// <summary>
    /// Hands the buffer to the caller and nulls the slot, so CharBufferDestruct afterwards passes
    /// null to DeleteArray rather than the handed-out buffer.
    /// </summary>
    internal static sbyte* CharBufferRelease(msclr.interop.details.char_buffer* @this)
    {
        var returnValue = *(sbyte**)@this;
        *(sbyte**)@this = null;
        return returnValue;
    }

    internal static sbyte* CharBufferGet(msclr.interop.details.char_buffer* @this)
    {
        return *(sbyte**)@this;
    }

    internal static void CharBufferDestruct(msclr.interop.details.char_buffer* @this)
    {
        // Frees with the DeleteArray that partners CharBufferConstruct's NewArray; a buffer from
        // another allocator must not reach here.
        DeleteArray(*(sbyte**)@this);
    }

    /// <summary>
    /// _size counts bytes, one per sbyte.
    /// </summary>
    internal static msclr.interop.details.char_buffer* CharBufferConstruct(msclr.interop.details.char_buffer* @this, ulong _size)
    {
        *(sbyte**)@this = (sbyte*)NewArray(_size);
        return @this;
    }

    internal static void LoggerSharedPointerDestruct(std.logger_shared_ptr* @this)
    {
        PointerBaseRelease((std.logger_shared_ptr_base*)@this);
    }

    /// <summary>
    /// Releases a shared pointer: its control block, at offset 8, holds the use count at 8 and the
    /// weak count at 12. The last use destroys the object through the block's first virtual
    /// function; the last weak reference then frees the block through its second.
    /// </summary>
    internal static void PointerBaseRelease(std.logger_shared_ptr_base* @this)
    {
        // A null control block means an empty pointer, with no counts to drop.
        var _Rep = *(byte**)((byte*)@this + 8);
        if (_Rep == null)
        {
            return;
        }

        var _Vtable = *(delegate* unmanaged<void*, void>**)_Rep;
        // Interlocked keeps the counts right when several threads drop copies at once; only the
        // thread that takes the use count to 0 destroys the object. Example: a use count of 2
        // becomes 1 and nothing runs; the next release makes it 0 and the object is destroyed.
        if (Interlocked.Decrement(ref *(int*)(_Rep + 8)) == 0)
        {
            _Vtable[0](_Rep);
            // The weak count drops only here, on the last use, so all uses together stand for one
            // weak reference; the block outlives the object while other weak references remain.
            if (Interlocked.Decrement(ref *(int*)(_Rep + 12)) == 0)
            {
                _Vtable[1](_Rep);
            }
        }
    }

    /// <summary>
    /// Same release at the same offsets as the shared-pointer overload.
    /// </summary>
    internal static void PointerBaseRelease(std.logger_ptr_base* @this)
    {
        PointerBaseRelease((std.logger_shared_ptr_base*)@this);
    }

    internal static void PointerBaseDestruct(std.logger_ptr_base* @this)
    {
        PointerBaseRelease(@this);
    }

    internal static weldavik.bridge.archiver.details.ArchiverModuleWrapper* WrapperPointerGet(std.wrapper_ptr* @this)
    {
        return *(weldavik.bridge.archiver.details.ArchiverModuleWrapper**)@this;
    }

    internal static void WrapperPointerDestruct(std.wrapper_ptr* @this)
    {
        weldavik.bridge.archiver.details.ArchiverModuleWrapper* ptr =
            *(weldavik.bridge.archiver.details.ArchiverModuleWrapper**)@this;
        // An empty pointer frees nothing; otherwise flags 1 makes the destructor free the
        // wrapper's 8 bytes as well as its handle.
        if (ptr != null)
        {
            ArchiverModuleWrapperDestruct(ptr, 1);
        }
    }

    /// <summary>
    /// The wrapper's deleting destructor: frees its module's handle, then, when bit 0 of the flags is
    /// set, the wrapper itself.
    /// </summary>
    internal static void ArchiverModuleWrapperDestruct(weldavik.bridge.archiver.details.ArchiverModuleWrapper* @this,
        int flags)
    {
        // The handle goes first, while the wrapper's memory can still be read.
        GcRootFree((gcroot_module*)@this);
        if ((flags & 1) != 0)
        {
            // 8 is the wrapper's size, its single handle slot; the sized free must get the size it
            // was allocated with.
            delete(@this, 8);
        }
    }

    internal static int PluginHelperGetVersion(weldavik.plugin.PluginHelper* __unnamed000)
    {
        return 1;
    }

    /// <summary>
    /// A fixed length bound; WideStringAssign caps new capacities at it.
    /// </summary>
    internal static ulong WideStringMaxSize(std.wstring* __unnamed000)
    {
        return 0x7fff_ffff_ffff_fffe;
    }

    /// <summary>
    /// Returns the pointer to the larger value; on a tie, _Left.
    /// </summary>
    internal static ulong* MaxPointer(ulong* _Left, ulong* _Right)
    {
        return *_Left >= *_Right ? _Left : _Right;
    }

    internal static std.wchar_allocator* WideAllocatorConstruct(std.wchar_allocator* @this)
    {
        return @this;
    }

    internal static std.char_allocator* NarrowAllocatorConstruct(std.char_allocator* @this)
    {
        return @this;
    }

    internal static void WidePairDestruct(std.wstring_pair* @this)
    {
    }

    internal static void NarrowPairDestruct(std.string_pair* this_)
    {
    }

    internal static void WideStringValDestruct(std.wstring_val* @this)
    {
    }

    internal static void NarrowStringValDestruct(std.string_val* @this)
    {
    }

    /// <summary>
    /// Returns the pointer to the smaller value; on a tie, _Left, since _Right &gt;= _Left then
    /// holds.
    /// </summary>
    internal static ulong* MinPointer(ulong* _Left, ulong* _Right)
    {
        return *_Right >= *_Left ? _Left : _Right;
    }

    internal static ulong ToSizeType(ulong _Len)
    {
        return _Len;
    }

    /// <summary>
    /// Copies the wrapper pointer into the pair's first 8 bytes; the tag argument only picks this
    /// overload.
    /// </summary>
    internal static std.wrapper_pair* WrapperPairConstruct(std.wrapper_pair* @this, std._Zero_then_variadic_args_t __unnamed0,
        weldavik.bridge.archiver.details.ArchiverModuleWrapper**
            _Right)
    {
        *(nint*)@this = *(nint*)_Right;
        return @this;
    }

    internal static long MaxDifference()
    {
        return long.MaxValue;
    }

    internal static std.wstring_val* AddressOfWideStringVal(std.wstring_val* _Val)
    {
        return _Val;
    }

    internal static std.wchar_allocator* ForwardWideAllocator(std.wchar_allocator* _Arg)
    {
        return _Arg;
    }

    internal static std.string_val* AddressOfNarrowStringVal(std.string_val* _Val)
    {
        return _Val;
    }

    internal static std.char_allocator* ForwardNarrowAllocator(std.char_allocator* _Arg)
    {
        return _Arg;
    }

    internal static weldavik.log.LoggerInterface* PointerBaseGet(std.logger_shared_ptr_base* @this)
    {
        return *(weldavik.log.LoggerInterface**)@this;
    }

    internal static std.wrapper_deleter* WrapperPairGetDeleter(std.wrapper_pair* @this)
    {
        return (std.wrapper_deleter*)@this;
    }

    internal static void DeleteWrapper(std.wrapper_deleter* @this, weldavik.bridge.archiver.details.ArchiverModuleWrapper* _Ptr)
    {
        // Null frees nothing, as in WrapperPointerDestruct.
        if (_Ptr != null)
        {
            ArchiverModuleWrapperDestruct(_Ptr, 1);
        }
    }

    internal static void WideBufferDestruct(std.wstring_val._Bxty* @this)
    {
    }

    internal static std.wchar_allocator* WideAllocatorRebind(std.wchar_allocator* @this, std.wchar_allocator* _Al)
    {
        return @this;
    }

    /// <summary>
    /// long.MaxValue chars is the same limit WideByteCount enforces, so twice the count still fits
    /// in a ulong.
    /// </summary>
    internal static ulong WideAllocatorMaxSize(std.wchar_allocator* __unnamed000)
    {
        return long.MaxValue;
    }

    internal static void NarrowBufferDestruct(std.string_val._Bxty* @this)
    {
    }

    internal static std.char_allocator* NarrowAllocatorRebind(std.char_allocator* @this, std.char_allocator* _Al)
    {
        return @this;
    }

    /// <summary>
    /// The allocator is viewed at the string's own address; the allocate functions here never read
    /// their allocator argument.
    /// </summary>
    internal static std.wchar_allocator* WideStringGetAllocator(std.wstring* @this)
    {
        return (std.wchar_allocator*)@this;
    }

    internal static std.wchar_allocator* WideStringGetAllocatorConst(std.wstring* this_)
    {
        return (std.wchar_allocator*)this_;
    }

    internal static std.char_allocator* NarrowStringGetAllocator(std.@string* @this)
    {
        return (std.char_allocator*)@this;
    }

    internal static std.char_allocator* NarrowStringGetAllocatorConst(std.@string* this_)
    {
        return (std.char_allocator*)this_;
    }

    internal static void AssignWideChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    [SpecialName]
    internal static std.wchar_allocator* WideAllocatorConstruct(std.wchar_allocator* @this, std.wchar_allocator* _Al)
    {
        return @this;
    }

    [SpecialName]
    internal static std.gd* AssignFirstTraits(std.gd* @this, std.gd* _Other)
    {
        return @this;
    }

    [SpecialName]
    internal static std.gc* AssignSecondTraits(std.gc* @this, std.gc* _Other)
    {
        return @this;
    }

    [SpecialName]
    internal static std.char_allocator* NarrowAllocatorConstruct(std.char_allocator* @this, std.char_allocator* _Al)
    {
        return @this;
    }

    internal static char** ForwardWidePointer(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Takes the capacity by reference and allocates one more char for the terminator; the += 1 and
    /// -= 1 leave *_Capacity as it came in. Example: capacity 15 gives 16 chars, 32 bytes.
    /// </summary>
    internal static char* AllocateWideForCapacity(std.wchar_allocator* _Al, ulong* _Capacity)
    {
        *_Capacity += 1;
        var _Size = *_Capacity;
        // Above long.MaxValue chars the byte count would not fit in a ulong, so it throws before
        // multiplying.
        if (_Size > long.MaxValue)
        {
            ThrowBadArrayNewLength();
        }

        var _Bytes = _Size * 2;
        // Blocks of 4096 bytes or more go through AllocateLargeBlock and all others through @new, so
        // each block must be freed by the matching path. A zero size gives null.
        void* ptr = _Bytes == 0 ? null : _Bytes >= 0x1000 ? AllocateLargeBlock(_Bytes) : @new(_Bytes);
        *_Capacity -= 1;
        return (char*)ptr;
    }

    internal static void ConstructWidePointer(char** _Obj, char** _Right)
    {
        *_Obj = *_Right;
    }

    internal static char* UnfancyWide(char* _Ptr)
    {
        return _Ptr;
    }

    internal static weldavik.bridge.archiver.details.ArchiverModuleWrapper** ForwardWrapperPointer(
        weldavik.bridge.archiver.details.ArchiverModuleWrapper** _Arg)
    {
        return _Arg;
    }

    internal static std.wchar_allocator* AddressOfWideAllocator(std.wchar_allocator* _Arg)
    {
        return _Arg;
    }

    internal static sbyte* AllocateNarrowForCapacity(std.char_allocator* _Al, ulong* _Capacity)
    {
        *_Capacity += 1;
        var _Size = *_Capacity;
        void* ptr = _Size == 0 ? null : _Size >= 0x1000 ? AllocateLargeBlock(_Size) : @new(_Size);
        *_Capacity -= 1;
        return (sbyte*)ptr;
    }

    internal static sbyte* UnfancyNarrow(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static void ConstructNarrowPointer(sbyte** _Obj, sbyte** _Right)
    {
        *_Obj = *_Right;
    }

    internal static std.char_allocator* AddressOfNarrowAllocator(std.char_allocator* _Arg)
    {
        return _Arg;
    }

    internal static void AssignWidePointer(char** _Obj, char** _Right)
    {
        *_Obj = *_Right;
    }

    internal static void AssignNarrowPointer(sbyte** _Obj, sbyte** _Right)
    {
        *_Obj = *_Right;
    }

    internal static std.wchar_allocator* WidePairGetFirst(std.wstring_pair* @this)
    {
        return (std.wchar_allocator*)@this;
    }

    internal static std.wchar_allocator* WidePairGetFirstConst(std.wstring_pair* this_)
    {
        return (std.wchar_allocator*)this_;
    }

    internal static void WideBufferConstruct(std.wstring_val._Bxty* __unnamed000)
    {
    }

    internal static void WideStringValConstruct(std.wstring_val* @this)
    {
    }

    internal static std.char_allocator* NarrowPairGetFirst(std.string_pair* @this)
    {
        return (std.char_allocator*)@this;
    }

    internal static std.char_allocator* NarrowPairGetFirstConst(std.string_pair* this_)
    {
        return (std.char_allocator*)this_;
    }

    internal static void NarrowBufferConstruct(std.string_val._Bxty* __unnamed000)
    {
    }

    internal static void NarrowStringValConstruct(std.string_val* @this)
    {
    }

    internal static void WideStringSwapProxy(std.wstring* @this, std.wstring* _Right)
    {
    }

    internal static void NarrowStringSwapProxy(std.@string* @this, std.@string* _Right)
    {
    }

    internal static ulong NarrowStringMaxSize(std.@string* __unnamed000)
    {
        return long.MaxValue;
    }

    internal static void AssignNarrowChar(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Like AllocateWideForCapacity but for an exact count with no terminator slot, leaving *_Count
    /// unchanged. Example: 2048 chars are 4096 bytes, the smallest count that takes the large path.
    /// </summary>
    internal static char* AllocateWideForCount(std.wchar_allocator* _Al, ulong* _Count)
    {
        var _Size = *_Count;
        if (_Size > long.MaxValue)
        {
            ThrowBadArrayNewLength();
        }

        var _Bytes = _Size * 2;
        void* ptr = _Bytes == 0 ? null : _Bytes >= 0x1000 ? AllocateLargeBlock(_Bytes) : @new(_Bytes);
        return (char*)ptr;
    }

    internal static char** MoveWidePointer(char** _Val)
    {
        return _Val;
    }

    internal static char** AddressOfWidePointer(char** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Narrow count form: the byte size is the count itself.
    /// </summary>
    internal static sbyte* AllocateNarrowForCount(std.char_allocator* _Al, ulong* _Count)
    {
        var _Size = *_Count;
        void* ptr = _Size == 0 ? null : _Size >= 0x1000 ? AllocateLargeBlock(_Size) : @new(_Size);
        return (sbyte*)ptr;
    }

    internal static sbyte** MoveNarrowPointer(sbyte** _Val)
    {
        return _Val;
    }

    internal static sbyte** AddressOfNarrowPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static sbyte** ForwardNarrowPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static void DestroyWidePointer(char** _Obj)
    {
    }

    internal static void DestroyNarrowPointer(sbyte** _Obj)
    {
    }

    /// <summary>
    /// The narrow allocator reports ulong.MaxValue, while NarrowStringMaxSize reports
    /// long.MaxValue.
    /// </summary>
    internal static ulong NarrowAllocatorMaxSize(std.char_allocator* __unnamed000)
    {
        return ulong.MaxValue;
    }

    internal static void* Allocate(ulong _Bytes)
    {
        // Same size split as the allocators: 0 gives null, 4096 or more uses AllocateLargeBlock, and anything
        // smaller uses @new.
        return _Bytes == 0 ? null : _Bytes >= 0x1000 ? AllocateLargeBlock(_Bytes) : @new(_Bytes);
    }

    /// <summary>
    /// Frees a block of Allocate's by the path it came from.
    /// </summary>
    internal static void Deallocate(void* _Ptr, ulong _Bytes)
    {
        // The path is chosen by size alone, so _Bytes must be the size passed when allocating.
        // Example: Allocate(5000) took a 5039-byte block; Deallocate(p, 5000) reads the holder at
        // p[-1] and frees 5039 bytes there.
        if (_Bytes >= 0x1000)
        {
            // AllocateLargeBlock keeps the block's own pointer just before the aligned one.
            _Bytes += 39;
            _Ptr = ((void**)_Ptr)[-1];
        }

        delete(_Ptr, _Bytes);
    }

    /// <summary>
    /// Allocates a big block aligned to 32 bytes, with the block's own pointer stored in the 8 bytes
    /// before the returned one: 39 extra bytes leave room for both.
    /// </summary>
    internal static void* AllocateLargeBlock(ulong _Bytes)
    {
        var _Block_size = _Bytes + 39;
        // A sum that wraps past 64 bits comes out no bigger than _Bytes. Example: _Bytes of
        // ulong.MaxValue - 10 gives a sum of 28, so it throws.
        if (_Block_size <= _Bytes)
        {
            ThrowBadArrayNewLength();
        }

        var _Holder = (ulong)@new(_Block_size);
        // Adding 39 and clearing the low 5 bits lands 8 to 39 bytes past the holder, so slot [-1]
        // lies inside the block and _Ptr plus _Bytes ends within it. Example: a holder at 4096
        // gives 4128, with the holder stored at 4120.
        var _Ptr = (void**)((_Holder + 39) & ~31UL);
        _Ptr[-1] = (void*)_Holder;
        return _Ptr;
    }

    /// <summary>
    /// The allocators' length error: the byte size would pass 64 bits. Native exceptions cannot
    /// cross managed frames here, so it is a managed one.
    /// </summary>
    internal static void ThrowBadArrayNewLength()
    {
        throw new OutOfMemoryException("bad array new length");
    }

    /// <summary>
    /// Same overflow check and size split as AllocateWideForCount, with the count passed by value.
    /// </summary>
    internal static char* WideAllocatorAllocate(std.wchar_allocator* _Al, ulong _Count)
    {
        if (_Count > long.MaxValue)
        {
            ThrowBadArrayNewLength();
        }

        var _Bytes = _Count * 2;
        void* ptr = _Bytes == 0 ? null : _Bytes >= 0x1000 ? AllocateLargeBlock(_Bytes) : @new(_Bytes);
        return (char*)ptr;
    }

    /// <summary>
    /// Narrow form: the count is the byte size, split at 4096 like the others.
    /// </summary>
    internal static sbyte* NarrowAllocatorAllocate(std.char_allocator* _Al, ulong _Count)
    {
        void* ptr = _Count == 0 ? null : _Count >= 0x1000 ? AllocateLargeBlock(_Count) : @new(_Count);
        return (sbyte*)ptr;
    }

    /// <summary>
    /// Bytes for _Count wide chars; counts above long.MaxValue throw, as their doubling would not
    /// fit.
    /// </summary>
    internal static ulong WideByteCount(ulong _Count)
    {
        if (_Count > long.MaxValue)
        {
            ThrowBadArrayNewLength();
        }

        return _Count * 2;
    }

    internal static ulong NarrowByteCount(ulong _Count)
    {
        return _Count;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void __ehvec_dtor(
        void* ptr,
        ulong size,
        int count,
        delegate*<void*, void> destructor)
    {
        // Widens count to ulong; the loop is in the overload below.
        __ehvec_dtor(ptr, size, (ulong)count, destructor);
    }

    /// <summary>
    /// Destroys the count elements of size bytes at ptr, the last first.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void __ehvec_dtor(
        void* ptr,
        ulong size,
        ulong count,
        delegate*<void*, void> destructor)
    {
        // Starts one past the last element and steps back, so elements are destroyed in reverse
        // address order. Example: size 16 and count 3 at P call destructor on P + 32, P + 16, then
        // P; a count of 0 calls nothing.
        var element = (byte*)ptr + size * count;
        while (count-- > 0)
        {
            element -= size;
            destructor(element);
        }
    }

    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        // Keeps both exceptions: the load failure as inner and the cleanup failure as nested,
        // which may be null.
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception " +
            "that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// The handler runs when ModuleUninitializer fires; RegisterUnloadEvents adds DomainUnload
    /// here.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // False for a reason of 0 or 1 only; any other, including uint.MaxValue, gives true.
        // RunStartupStages throws on false before running native initializers.
        return __scrt_native_dllmain_reason is not (0u or 1u);
    }

    [SecuritySafeCritical]
    internal static int DefaultDomainCookieCallback(void* cookie)
    {
        // Ignores the cookie and returns 0; the default domain's start work runs in
        // RunStartupStages.
        return 0;
    }
    
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsNativeInitialization()
    {
#pragma warning disable 420
        // True while per-process initializers exist and have not run, or native ones exist, have
        // not run and native start-up has not begun; with Module1's arrays this is true before the
        // first start.
        return (HasPerProcessInitializers() && !perProcessInitialized) ||
            (HasNativeInitializers() && !nativeInitialized &&
                __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
#pragma warning restore 420
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetNativeInitializedFlag()
    {
        // Set only after the native initializers have all run.
        return nativeInitializedFlag;
    }

    /// <summary>
    /// These resets put the start flags and progress markers back to zero or default values;
    /// RunStartupStages sets them again.
    /// </summary>
    internal static void ResetModuleInitialized()
    {
        moduleInitialized = 0;
    }

    internal static void ResetModuleUninitialized()
    {
        moduleUninitialized = 0;
    }

    internal static void ResetDefaultDomainFlag()
    {
        defaultDomainFlag = false;
    }

    internal static void ResetPerProcessInitProgress()
    {
        perProcessInitProgress = default(Progress);
    }

    internal static void ResetNativeInitProgress()
    {
        nativeInitProgress = default(Progress);
    }

    internal static void ResetPerAppDomainInitProgress()
    {
        perAppDomainInitProgress = default(Progress);
    }

    internal static void ResetVtableInitProgress()
    {
        vtableInitProgress = default(Progress);
    }

    [SecuritySafeCritical]
    internal static void InitializeDefaultDomain(LanguageSupport* _support)
    {
        // The message is set first, so a failure in the callback reports this stage.
        SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        RunDefaultDomainCallback();
    }

    /// <summary>
    /// Runs the start-up stages in order. Each first sets its failure message, so a failure reports the
    /// stage that was running, and marks its progress Started, then Finished.
    /// </summary>
    [SecurityCritical]
    internal static void RunStartupStages(LanguageSupport* _support)
    {
        SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load during vtable initialization.\n");
        vtableInitProgress = Progress.Started;
        // Managed code has no vtables to fix up.
        vtableInitProgress = Progress.Finished;

        // Only the default domain runs the native and per-process stages; any other calls
        // InitializeDefaultDomain when NeedsNativeInitialization reports pending work, and both
        // then go on to the per-app-domain stage.
        defaultDomainFlag = AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (!defaultDomainFlag)
        {
            if (NeedsNativeInitialization())
            {
                InitializeDefaultDomain(_support);
            }
        }
        else
        {
            SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load during native initialization.\n");
            nativeInitProgress = Progress.Started;
            // Checked before any native initializer runs; the throw fails the load with the
            // native-stage message set above.
            if (!__scrt_is_safe_for_managed_code())
            {
                throw new InvalidOperationException("Managed code cannot start while the loader lock is held.");
            }

            // Runs only from the uninitialized state; setting initializing first keeps a second
            // start from running the initializers again while they run.
            if (HasNativeInitializers() && !nativeInitialized &&
                __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
            {
                __scrt_current_native_startup_state = __scrt_native_startup_state.initializing;
                // An initializer that throws leaves the state at initializing and the flags false;
                // Initialize then reports the native-stage message.
                foreach (var initializer in nativeInitializers)
                {
                    initializer();
                }

                __scrt_current_native_startup_state = __scrt_native_startup_state.initialized;
                nativeInitialized = true;
                // Tells ExitCallbackDefaultDomain that this start ran the native stage, so it must
                // call _cexit and reset the state.
                nativeInitializedByModule = true;
                nativeInitializedFlag = true;
            }

            nativeInitProgress = Progress.Finished;

            SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load during process initialization.\n");
            perProcessInitProgress = Progress.Started;
            // With Module1's arrays this runs _initatexit_m, which takes a lock reference and sets
            // up the process at-exit list; its 0 when no lock results fails the stage.
            if (HasPerProcessInitializers() && !perProcessInitialized)
            {
                RunInitializers(perProcessInitializers);
                perProcessInitialized = true;
            }

            perProcessInitProgress = Progress.Finished;
        }

        SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load during appdomain initialization.\n");
        perAppDomainInitProgress = Progress.Started;
        // Runs in every domain, guarded by no flag; here that is _initatexit_app_domain, which
        // takes a second lock reference and sets up the app-domain list.
        RunInitializers(perAppDomainInitializers);
        perAppDomainInitProgress = Progress.Finished;

        // Set only after every stage passed; DomainUnload checks it, so it ignores a start that
        // failed earlier.
        moduleInitialized = 1;
        // Registration comes last; an earlier failure leaves no unload handler.
        RegisterUnloadEvents(_support);
    }

    /// <summary>
    /// An initializer that returns 0 fails its stage.
    /// </summary>
    internal static void RunInitializers(delegate*<int>[] initializers)
    {
        foreach (var initializer in initializers)
        {
            // Stops at the first failing initializer, so later ones do not run. Example: with { a,
            // b } where a returns 0, b is never called.
            if (initializer() == 0)
            {
                throw new InvalidOperationException("A module initializer failed.");
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNativeInitializers()
    {
        return nativeInitializers.Length != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPerProcessInitializers()
    {
        return perProcessInitializers.Length != 0;
    }

    /// <summary>
    /// Runs the default domain's start work there; this runtime has only the default domain, so it
    /// runs here.
    /// </summary>
    [SecuritySafeCritical]
    internal static void RunDefaultDomainCallback()
    {
        // The cookie is not read, so null is passed.
        DefaultDomainCookieCallback(null);
    }

    /// <summary>
    /// Runs the default domain's exit work there, as RunDefaultDomainCallback runs its start work.
    /// </summary>
    [SecurityCritical]
    internal static void RunDefaultDomainExitCallback()
    {
        ExitCallbackDefaultDomain(null);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void RegisterUnloadEvents(LanguageSupport* _support)
    {
        SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load during registration for the unload events.\n");
        // DomainUnload runs the exit lists, but only for a module whose start finished.
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void RunExitCallbacks()
    {
        // Runs only the app-domain list; the process list runs later through
        // ExitCallbackDefaultDomain, for the last started module.
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static void _app_exit_callback()
    {
        RunAtExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
    }

    [SecurityCritical]
    internal static void _exit_callback()
    {
        RunAtExitList(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size_m);
    }

    /// <summary>
    /// If the list was set up: under the lock, calls its entries from the last to the first, frees it
    /// and marks it empty; then drops the lock reference that set it up.
    /// </summary>
    [SecurityCritical]
    internal static void RunAtExitList(ref delegate*<void>* _Begin, ref delegate*<void>* _End, ref ulong _Size)
    {
        // A size of 0 means the list was never set up or has already run, so a second call does
        // nothing and drops no lock reference.
        if (_Size == 0)
        {
            return;
        }

        // The lock object exists here because each initializer that set a list up also took a
        // reference on it.
        EnterLock();
        try
        {
            var begin = (delegate*<void>*)DecodePointer(_Begin);
            // Decodes end once and walks backward, so the last entry runs first; with begin equal
            // to end, as the _initatexit functions leave it, nothing runs.
            for (var entry = (delegate*<void>*)DecodePointer(_End); entry-- > begin;)
            {
                ((delegate*<void>)DecodePointer(*entry))();
            }

            // Frees the decoded address, which is the one AllocHGlobal returned; the fields are
            // cleared only after all entries ran.
            Marshal.FreeHGlobal((IntPtr)begin);
            _Begin = null;
            _End = null;
            _Size = 0;
        }
        finally
        {
            ExitLock();
        }

        // Drops the reference its initializer took, after ExitLock, since freeing the handle first
        // would leave ExitLock with no object. Example: after start lockRefCount is 2; the
        // app-domain list leaves 1, the process list leaves 0 and frees the lock's handle.
        TerminateLock();
    }

    [SecurityCritical]
    internal static int ExitCallbackDefaultDomain(void* cookie)
    {
#pragma warning disable 420
        // The process list runs first; the flags then reset so a later start would run those
        // stages again.
        _exit_callback();
        perProcessInitialized = false;
        if (nativeInitializedByModule)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            nativeInitializedByModule = false;
        }

        nativeInitialized = false;
#pragma warning restore 420
        return 0;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object sender, EventArgs eventArgs)
    {
#pragma warning disable 420
        // Needs a finished start; Interlocked.Exchange lets only the first call through, even with
        // two concurrent unload events.
        if (moduleInitialized != 0 && Interlocked.Exchange(ref moduleUninitialized, 1) == 0)
        {
            // Decrementing before the lists run tells whether this is the last started module;
            // only that one runs the default-domain exit, with the process list and native exit.
            bool lastDecrement = Interlocked.Decrement(ref startedModuleCount) == 0;
            RunExitCallbacks();
            if (lastDecrement)
            {
                RunDefaultDomainExitCallback();
            }
        }
#pragma warning restore 420
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void CleanupOnLoadFailure(LanguageSupport* _support, Exception innerException)
    {
        try
        {
#pragma warning disable 420
            // Undoes Initialize's increment and runs the exit lists at once; DomainUnload runs
            // them only for a start that reached moduleInitialized = 1.
            bool lastDecrement = Interlocked.Decrement(ref startedModuleCount) == 0;
            RunExitCallbacks();
            if (lastDecrement)
            {
                RunDefaultDomainExitCallback();
            }
#pragma warning restore 420
        }
        catch (Exception exception)
        {
            // A failure during cleanup throws from here with both exceptions, so Initialize's
            // ThrowModuleLoadException is not reached.
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            // Throws that are not Exception objects land here, with nothing to pass as the nested
            // exception.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal static LanguageSupport* LanguageSupportConstruct(LanguageSupport* _support)
    {
        // Allocates a handle with a null target; SetErrorMessage changes that target, so the slot
        // must exist before Initialize runs.
        AllocErrorMessage((gcroot_string*)_support);
        return _support;
    }

    [SecurityCritical]
    internal static void LanguageSupportDestruct(LanguageSupport* _support)
    {
        // Frees the message handle and zeroes the slot, after which GetErrorMessage on it would
        // throw.
        FreeErrorMessage((gcroot_string*)_support);
    }

    /// <summary>
    /// Starts the module on the first use of its code, as a C++ module starts.
    /// </summary>
    [SecuritySafeCritical]
    static Module1()
    {
        // Lives on the stack; its only content is the message handle, which the finally frees
        // whether the start succeeded or threw.
        LanguageSupport languageSupport;
        LanguageSupportConstruct(&languageSupport);
        try
        {
            Initialize(&languageSupport);
        }
        finally
        {
            LanguageSupportDestruct(&languageSupport);
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void Initialize(LanguageSupport* _support)
    {
        // Records whether the start count was taken, so cleanup runs only when there is a count to
        // undo.
        bool doEnterCriticalRegion = false;
#pragma warning disable 420
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((gcroot_string*)_support, "The C++ module failed to load.\n");
            // Doing the increment in the finally of an empty try keeps it and the flag together:
            // in a constrained region, a thread abort cannot fall between them.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref startedModuleCount);
                doEnterCriticalRegion = true;
            }

            // Any failure in the stages leaves the error slot holding the message of the stage
            // that was running.
            RunStartupStages(_support);
        }
        catch (Exception exception)
        {
            if (doEnterCriticalRegion)
            {
                CleanupOnLoadFailure(_support, exception);
            }

            // The thrown message is the last one set; the caught exception becomes its inner
            // exception.
            ThrowModuleLoadException(GetErrorMessage((gcroot_string*)_support), exception);
        }
        catch
        {
            if (doEnterCriticalRegion)
            {
                CleanupOnLoadFailure(_support, null);
            }

            ThrowModuleLoadException(GetErrorMessage((gcroot_string*)_support), null);
        }
#pragma warning restore 420
    }

    [SecuritySafeCritical]
    internal static string GetErrorMessage(gcroot_string* @value)
    {
        // The slot's first 8 bytes are the handle value; its target is the current message, null
        // until the first SetErrorMessage.
        var gcHandle = (GCHandle)new IntPtr(*(nint*)@value);
        return (string)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static gcroot_string* SetErrorMessage(gcroot_string* @value, string messageText)
    {
        // Changes only the target; the handle value in the slot stays the same, so the slot is not
        // written.
        var gcHandle = (GCHandle)new IntPtr(*(nint*)@value);
        gcHandle.Target = messageText;
        return @value;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeErrorMessage(gcroot_string* @value)
    {
        var gcHandle = (GCHandle)new IntPtr(*(nint*)@value);
        gcHandle.Free();
        *(nint*)@value = 0;
    }
    
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static gcroot_string* AllocErrorMessage(gcroot_string* @value)
    {
        // A null target is allowed; GCHandle.Alloc still gives a valid handle whose target can be
        // set later.
        var gcHandle = (nint)GCHandle.Alloc(null);
        *(void**)@value = gcHandle.ToPointer();
        return @value;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ValueType GetLockObjectHandle()
    {
        // Returns the handle boxed as a ValueType, so null can mean no lock; callers unbox it with
        // a cast.
        if (lockHandle != null)
        {
            var ptr = new IntPtr(lockHandle);
            return GCHandle.FromIntPtr(ptr);
        }

        return null;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void SetLockObject(object value)
    {
        // Clearing lockHandle first makes StoreLockObject allocate a new handle.
        lockHandle = null;
        StoreLockObject(value);
    }
    
    /// <summary>
    /// Keeps the lock object in lockHandle's GCHandle, allocating one when there is none.
    /// </summary>
    [SecurityCritical]
    internal static void StoreLockObject(object value)
    {
        if (lockHandle == null)
        {
            // Only the handle's IntPtr is kept, as a raw pointer in lockHandle.
            lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
        }
        else
        {
            // Reuses the existing handle, changing only its target.
            var gcHandle = (GCHandle)GetLockObjectHandle();
            gcHandle.Target = value;
        }
    }

    /// <summary>
    /// The lock object, or null when there is none.
    /// </summary>
    [SecurityCritical]
    internal static object GetLockObject()
    {
        var gcHandle = GetLockObjectHandle();
        // A handle whose target is null also gives null, which IsLockInitialized treats as no
        // lock.
        return gcHandle == null ? null : ((GCHandle)gcHandle).Target;
    }

    /// <summary>
    /// Must be called only while a handle exists: with none, unboxing GetLockObjectHandle's null
    /// throws. Clearing lockHandle afterwards makes IsLockInitialized false.
    /// </summary>
    [SecurityCritical]
    internal static void FreeLockObject()
    {
        ((GCHandle)GetLockObjectHandle()).Free();
        lockHandle = null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        // True only when a handle exists and its target is not null.
        return GetLockObject() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockRef()
    {
        if (!IsLockInitialized())
        {
            // The count restarts from 0 here, so the first reference leaves it at 1 whatever it
            // held before.
            SetLockObject(new object());
            lockRefCount = 0;
        }

        lockRefCount++;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLockRef()
    {
        // Each call must match an earlier AddLockRef; the one that reaches 0 frees the lock's
        // handle.
        lockRefCount--;
        if (lockRefCount == 0)
        {
            FreeLockObject();
        }
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // The lock must exist: with none, GetLockObject gives null and Monitor.Enter throws
        // ArgumentNullException.
        Monitor.Enter(GetLockObject());
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        // Must run on the thread that entered; Monitor.Exit throws SynchronizationLockException
        // otherwise.
        Monitor.Exit(GetLockObject());
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool returnValue = false;
        // With no lock nothing is entered and false comes back; TryExitLock then also returns
        // false without exiting.
        if (IsLockInitialized())
        {
            EnterLock();
            returnValue = true;
        }

        return returnValue;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool returnValue = false;
        if (IsLockInitialized())
        {
            ExitLock();
            returnValue = true;
        }

        return returnValue;
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Takes a reference even when a lock already exists; the result is false only when no lock
        // object resulted.
        AddLockRef();
        return IsLockInitialized();
    }
    
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void TerminateLock()
    {
        ReleaseLockRef();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static int _initatexit_m()
    {
        var returnValue = 0;
        // Returns 0 when no lock results, which RunInitializers turns into a failed per-process
        // stage.
        if (InitializeLock())
        {
            // 256 bytes hold the 32 entries recorded in __exit_list_size_m, 8 bytes each.
            IntPtr initialAtExits = Marshal.AllocHGlobal(256);
            // Begin is stored encoded and end equals it, an empty list; RunAtExitList decodes
            // begin, end and each entry before use.
            __onexitbegin_m = (delegate*<void>*)EncodePointer(initialAtExits.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32;
            returnValue = 1;
        }

        return returnValue;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            IntPtr ptr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(ptr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }

        // Returns 1 even when no lock resulted, so this stage cannot fail here; the list size then
        // stays as it was, 0 at the first start.
        return 1;
    }
    
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // The module that holds the ThisModule type; ResolveFunctionPointer resolves its tokens
        // there.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        // The pointer's value is treated as a method token of this module, not called: it is
        // resolved to a method handle, whose native entry point is returned.
        IntPtr pointer = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }
}
