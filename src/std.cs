using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Wide basic_string: bytes 0-15 hold the chars in place or a pointer to them, 16 the size, 24 the capacity.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct eg
    {
    }

    /// <summary>
    /// Narrow basic_string, laid out as the wide one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct ef
    {
    }

    /// <summary>
    /// The wide string's allocator and value pair, the allocator at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct hz
    {
    }

    /// <summary>
    /// The narrow string's allocator and value pair, the allocator at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct ic
    {
    }

    /// <summary>
    /// The wide string's value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct ie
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
    internal struct ii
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
    internal struct ge
    {
    }

    /// <summary>
    /// Narrow char allocator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct gb
    {
    }

    /// <summary>
    /// Shared pointer to a logger: the object, then its control block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct gg
    {
    }

    /// <summary>
    /// Shared pointer to a logger: the object, then its control block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct fe
    {
    }

    /// <summary>
    /// Base of the shared pointer gg.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct jb
    {
    }

    /// <summary>
    /// Base of the shared pointer fe.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct gj
    {
    }

    /// <summary>
    /// Unique pointer to an ArchiverModuleWrapper.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct gh
    {
    }

    /// <summary>
    /// The unique pointer's pointer and deleter pair.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct io
    {
    }

    /// <summary>
    /// The unique pointer's deleter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct jd
    {
    }

    /// <summary>
    /// Wide string view passed by value: the chars pointer, then the length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct au
    {
    }

    /// <summary>
    /// Narrow string view passed by value: the chars pointer, then the length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct bi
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
