/*
 * Both tests drive the native logger shared-pointer helpers by reading or building the pointer by
 * hand: the object pointer comes first and the control-block pointer sits at offset 8. The first
 * test asks the log manager for a named logger and checks the fresh counts. The second test fakes
 * a control block whose two vtable slots bump static counters, and traces each release through
 * them.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class LoggerTests
{
    /// <summary>
    /// Shared by every call of the fake slots; the second test resets both counters before it
    /// counts.
    /// </summary>
    private static int destroyed;
    private static int freed;

    [UnmanagedCallersOnly]
    private static void Destroy(void* block) => destroyed++;

    [UnmanagedCallersOnly]
    private static void Free(void* block) => freed++;

    [Fact]
    public void HostGivesANamedLoggerThatIsReleased()
    {
        std.logger_shared_ptr logger;
        fixed (char* chars = "archiver")
        {
            std.wstring_view name;
            *(char**)&name = chars;
            *(ulong*)((byte*)&name + 8) = 8;
            // The view is the chars pointer plus a length of 8, the char count of "archiver";
            // GetLogger fills the pointer in place and returns its address.
            Assert.True(Module1.GetLogger(Module1.GetLogManager(), &logger, name) == &logger);
        }

        var block = *(int**)((byte*)&logger + 8);
        Assert.True(Module1.LoggerPointerGet(&logger) != null);
        // A fresh logger has one use and one weak count.
        Assert.Equal((1, 1), (block[2], block[3]));
        Module1.LoggerSharedPointerDestruct(&logger);
    }

    [Fact]
    public void ReleaseDestroysAtTheLastUseAndFreesAtTheLastWeakReference()
    {
        var vtable = stackalloc nint[] { (nint)(delegate* unmanaged<void*, void>)&Destroy, (nint)(delegate* unmanaged<void*, void>)&Free };
        // The control block: the vtable, the use count at 8, the weak count at 12.
        var block = stackalloc int[4];
        *(nint**)block = vtable;
        std.logger_shared_ptr pointer;
        *(int**)((byte*)&pointer + 8) = block;
        (destroyed, freed) = (0, 0);

        (block[2], block[3]) = (2, 1);
        // Use count 2 goes to 1, so neither slot is called.
        Module1.LoggerSharedPointerDestruct(&pointer);
        Assert.Equal((1, 0, 0), (block[2], destroyed, freed));
        // Use count 1 goes to 0 and calls slot 0, Destroy; then weak count 1 goes to 0 and calls
        // slot 1, Free.
        Module1.LoggerPointerDestruct((std.logger_ptr*)&pointer);
        Assert.Equal((0, 0, 1, 1), (block[2], block[3], destroyed, freed));

        // A weak reference left keeps the block.
        (block[2], block[3]) = (1, 2);
        // Use count 1 goes to 0 and destroys (destroyed becomes 2), but weak count 2 only drops to
        // 1, so freed stays 1.
        Module1.PointerBaseDestruct((std.logger_ptr_base*)&pointer);
        Assert.Equal((1, 2, 1), (block[3], destroyed, freed));

        *(int**)((byte*)&pointer + 8) = null;
        // With a null block the release touches nothing and the counters stay at (2, 1).
        Module1.LoggerSharedPointerDestruct(&pointer);
        Assert.Equal((2, 1), (destroyed, freed));
    }
}
