using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Wide basic_string: bytes 0-15 hold the chars in place or a pointer to them, 16 the size, 24 the capacity.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct wstring
    {
    }

    /// <summary>
    /// Narrow basic_string, laid out as the wide one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct @string
    {
    }

    /// <summary>
    /// The wide string's allocator and value pair, the allocator at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct wstring_pair
    {
    }

    /// <summary>
    /// The narrow string's allocator and value pair, the allocator at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct string_pair
    {
    }

    /// <summary>
    /// The wide string's value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct wstring_val
    {
        /// <summary>
        /// The chars in place or the pointer to them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        [NativeCppClass]
        internal struct _Bxty
        {
        }
    }

    /// <summary>
    /// The narrow string's value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct string_val
    {
        /// <summary>
        /// The chars in place or the pointer to them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        [NativeCppClass]
        internal struct _Bxty
        {
        }
    }

    /// <summary>
    /// Wide char allocator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct wchar_allocator
    {
    }

    /// <summary>
    /// Narrow char allocator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct char_allocator
    {
    }

    /// <summary>
    /// Shared pointer to a logger: the object, then its control block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct logger_shared_ptr
    {
    }

    /// <summary>
    /// Shared pointer to a logger: the object, then its control block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct logger_ptr
    {
    }

    /// <summary>
    /// Base of the shared pointer logger_shared_ptr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct logger_shared_ptr_base
    {
    }

    /// <summary>
    /// Base of the shared pointer logger_ptr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct logger_ptr_base
    {
    }

    /// <summary>
    /// Unique pointer to an ArchiverModuleWrapper.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct wrapper_ptr
    {
    }

    /// <summary>
    /// The unique pointer's pointer and deleter pair.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct wrapper_pair
    {
    }

    /// <summary>
    /// The unique pointer's deleter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct wrapper_deleter
    {
    }

    /// <summary>
    /// Wide string view passed by value: the chars pointer, then the length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct wstring_view
    {
    }

    /// <summary>
    /// Narrow string view passed by value: the chars pointer, then the length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct string_view
    {
    }

    /// <summary>
    /// Shared reference to a native exception.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct exception_ptr
    {
    }

    /// <summary>
    /// Iterator base: one pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct _Iterator_base12
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Container_base0
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Fake_allocator
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Fake_proxy_ptr_impl
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Zero_then_variadic_args_t
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ee
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct gd
    {
    }

    /// <summary>
    /// Empty.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct gc
    {
    }

    /// <summary>
    /// Locale information, opaque here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Locinfo
    {
    }
}
