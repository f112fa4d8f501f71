/*
 * Tests the native wide-string helpers used by filesystem paths. Each path is built in managed
 * code in the native layout: chars in place or a pointer to them at 0, the size at 16 and the
 * capacity at 24. Chars picks the buffer by capacity, and Text converts size chars back to a
 * managed string. The tests check copies and assigns, buffer growth and reuse, allocation limits,
 * and the ownership of char buffers.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class StringTests
{
    /// <summary>
    /// Lays a path out as the native side does: text under 8 chars in place with capacity 7, longer
    /// text behind a pointer.
    /// </summary>
    private static void MakePath(std.filesystem.path* path, string text)
    {
        var counts = (ulong*)((byte*)path + 16);
        counts[0] = (ulong)text.Length;
        // Example: "a.zip" gets size 5 and capacity 7 in place; 30 chars get size 30 and capacity
        // 30, behind a pointer.
        counts[1] = text.Length < 8 ? 7UL : (ulong)text.Length;
        // For long text, the first 8 bytes hold the pointer to a global block.
        var chars = text.Length < 8 ? (char*)path : (char*)(*(nint*)path = Marshal.StringToHGlobalUni(text));
        text.AsSpan().CopyTo(new Span<char>(chars, text.Length));
        chars[text.Length] = '\0';
    }

    /// <summary>
    /// A capacity under 8 means the chars sit in the path itself.
    /// </summary>
    private static char* Chars(std.filesystem.path* path) =>
        *(ulong*)((byte*)path + 24) < 8 ? (char*)path : *(char**)path;

    private static string Text(std.filesystem.path* path) =>
        Module1.StringFromWideChars(Chars(path), *(ulong*)((byte*)path + 16));

    [Fact]
    public void PathsAreCopiedAndAssignedShortAndLong()
    {
        // The three texts cover chars in place, a small block and a big block.
        foreach (var text in new[] { "a.zip", new string('x', 30), new string('y', 3000) })
        {
            std.filesystem.path source, copy, assigned;
            MakePath(&source, text);
            MakePath(&assigned, "old");
            // PathCopy fills a path that has not been set up, and PathAssign replaces the existing
            // "old".
            Module1.PathCopy(&copy, &source);
            Module1.PathAssign(&assigned, &source);

            Assert.Equal(text, Text(&copy));
            Assert.Equal(text, Text(&assigned));
        }
    }

    [Fact]
    public void AssignGrowsTheBufferOnlyForLongerText()
    {
        std.filesystem.path path, source;
        MakePath(&path, "short");
        MakePath(&source, new string('a', 30));
        Module1.PathAssign(&path, &source);
        var grown = Chars(&path);
        // Assigning 30 chars over a capacity of 7 grows the capacity to 31.
        Assert.Equal(31UL, *(ulong*)((byte*)&path + 24));

        MakePath(&source, "shorter text");
        Module1.PathAssign(&path, &source);
        // 12 chars fit in the capacity of 31, so the same buffer is reused.
        Assert.True(grown == Chars(&path));
        Assert.Equal("shorter text", Text(&path));

        // Big blocks, aligned to 32 bytes; the old big block is freed as it was allocated.
        MakePath(&source, new string('b', 3000));
        Module1.PathAssign(&path, &source);
        MakePath(&source, new string('c', 4000));
        Module1.PathAssign(&path, &source);
        Assert.Equal(0, (nint)Chars(&path) % 32);
        // 4000 chars leave a capacity of 4007.
        Assert.Equal((4007UL, new string('c', 4000)), (*(ulong*)((byte*)&path + 24), Text(&path)));
    }

    [Fact]
    public void AllocationKeepsTheCapacityAndRefusesSizesPast64Bits()
    {
        // A request for 2047 chars keeps the capacity at 2047 and returns a block aligned to 32
        // bytes.
        var capacity = stackalloc ulong[] { 2047 };
        var chars = Module1.AllocateWideForCapacity(null, capacity);
        Assert.Equal((2047UL, 0L), (*capacity, (nint)chars % 32));

        *capacity = long.MaxValue;
        // At 2 bytes a char, long.MaxValue chars come to about 2^64 bytes, more than 64 bits hold,
        // so allocation throws instead of wrapping.
        Assert.Throws<OutOfMemoryException>(() => Module1.AllocateWideForCapacity(null, capacity));
        // 0x8000_0000 chars is more than int.MaxValue, the longest a managed string can be, so the
        // conversion throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.StringFromWideChars(chars, 0x8000_0000));
    }

    [Fact]
    public void ReleasedCharBufferIsNotFreedByItsDestructor()
    {
        msclr.interop.details.char_buffer buffer;
        Module1.CharBufferConstruct(&buffer, 16);
        var chars = Module1.CharBufferGet(&buffer);
        *chars = 42;

        // Release hands the chars to the caller and empties the buffer, so the destructor leaves
        // them in place and they must be freed with DeleteArray.
        Assert.True(Module1.CharBufferRelease(&buffer) == chars);
        Assert.True(Module1.CharBufferGet(&buffer) == null);
        Module1.CharBufferDestruct(&buffer);
        Assert.Equal(42, *chars);
        Module1.DeleteArray(chars);
    }
}
