/*
 * Tests of the module's start-up and shutdown, which they run against Module1's process-wide
 * fields. The first call of an exported function starts the module, and Start repeats that start
 * by hand. Restart unloads the module before it starts it again. Append pushes work onto an exit
 * list, whose end pointer is stored encoded. Each test that stops or breaks the module calls
 * Restart before it returns, so the next test finds the module started.
 */
using System;
using System.Collections.Generic;
using CrtImplementationDetails;
using Xunit;

// The module's state is process-wide: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class ModuleStartTests
{
    /// <summary>
    /// Records the order in which exit-list entries run.
    /// </summary>
    private static readonly List<int> calls = new List<int>();

    private static void First() => calls.Add(1);

    private static void Second() => calls.Add(2);

    private static void Third() => calls.Add(3);

    /// <summary>
    /// Starts the module again, as its first use does.
    /// </summary>
    private static void Start()
    {
        LanguageSupport support;
        Module1.LanguageSupportConstruct(&support);
        try
        {
            // A stage that fails throws ModuleLoadException; the finally destructs the support
            // object either way.
            Module1.Initialize(&support);
        }
        finally
        {
            Module1.LanguageSupportDestruct(&support);
        }
    }

    private static void Restart()
    {
        Module1.DomainUnload(null, EventArgs.Empty);
        Module1.ResetModuleUninitialized();
        Start();
    }

    /// <summary>
    /// Decodes the list end to find the free slot, stores the entry there encoded, then stores the
    /// encoded address one slot further on. There is no capacity check, so it relies on the room
    /// the lists get at start.
    /// </summary>
    private static void Append(ref delegate*<void>* encodedEnd, delegate*<void> entry)
    {
        var end = (delegate*<void>*)Module1.DecodePointer(encodedEnd);
        *end = (delegate*<void>)Module1.EncodePointer(entry);
        encodedEnd = (delegate*<void>*)Module1.EncodePointer(end + 1);
    }

    [Fact]
    public void FirstUseStartsTheModule()
    {
        Module1.weldavikGetNumPluginInterfaces();

        Assert.Equal(1, Module1.moduleInitialized);
        Assert.Equal(new[] { Progress.Finished, Progress.Finished, Progress.Finished, Progress.Finished },
            new[] { Module1.vtableInitProgress, Module1.nativeInitProgress, Module1.perProcessInitProgress, Module1.perAppDomainInitProgress });
        Assert.True(Module1.GetNativeInitializedFlag());
        // Each exit list gets room for 32 entries and starts empty, with begin equal to end.
        Assert.Equal((32UL, 32UL), (Module1.__exit_list_size_m, Module1.__exit_list_size_app_domain));
        Assert.True(Module1.__onexitbegin_m == Module1.__onexitend_m &&
            Module1.__onexitbegin_app_domain == Module1.__onexitend_app_domain);
        Assert.True(Module1.IsLockInitialized());
    }

    [Fact]
    public void AStageThatFailsIsNamedAndCleanedUp()
    {
        Module1.weldavikGetNumPluginInterfaces();
        // A DllMain attach is running: the native stage refuses to start.
        Module1.__scrt_native_dllmain_reason = 1;
        try
        {
            var error = Assert.Throws<ModuleLoadException>(Start);
            Assert.Equal("The C++ module failed to load during native initialization.\n", error.Message);
            // The failed start was cleaned up: the app-domain exit list holds no room anymore.
            Assert.Equal(0UL, Module1.__exit_list_size_app_domain);
        }
        finally
        {
            // Puts the DllMain reason back so that the native stage can start again, then restarts
            // for the tests that follow.
            Module1.__scrt_native_dllmain_reason = uint.MaxValue;
            Restart();
        }
    }

    [Fact]
    public void UnloadRunsTheExitWorkOnceLastFirstAndDropsTheLock()
    {
        Module1.weldavikGetNumPluginInterfaces();
        calls.Clear();
        // Two entries go on the app-domain list and one on the process list.
        Append(ref Module1.__onexitend_app_domain, &First);
        Append(ref Module1.__onexitend_app_domain, &Second);
        Append(ref Module1.__onexitend_m, &Third);

        Module1.DomainUnload(null, EventArgs.Empty);
        // The second unload must run nothing again.
        Module1.DomainUnload(null, EventArgs.Empty);

        // The app-domain list runs first, last added first, and then the process list runs.
        Assert.Equal(new[] { 2, 1, 3 }, calls);
        Assert.Equal((0UL, 0UL), (Module1.__exit_list_size_m, Module1.__exit_list_size_app_domain));
        Assert.False(Module1.TryEnterLock());

        // The lock object is made on the first reference and dropped at the last.
        Assert.True(Module1.InitializeLock());
        var lockObject = Module1.GetLockObject();
        // The reference count is now two, so the first TerminateLock keeps the object and the
        // second drops it.
        Module1.AddLockRef();
        Module1.TerminateLock();
        Assert.Same(lockObject, Module1.GetLockObject());
        Module1.TerminateLock();
        Assert.False(Module1.IsLockInitialized());

        Restart();
        Assert.Equal(1, Module1.moduleInitialized);
    }
}
