/*
 * Tests of the plug-in's exported entry points and of the wrapper that gives native code the
 * managed ArchiverModule through a GCHandle slot. The wrapper is owned by a unique pointer, whose
 * destructor deletes it.
 */
using System;
using weldavik.bridge.archiver.details;
using weldavik.module.archiver;
using Xunit;

public unsafe class PluginTests
{
    [Fact]
    public void PluginHasOneInterfaceAndHelperVersion1()
    {
        Assert.Equal(1UL, Module1.weldavikGetNumPluginInterfaces());
        Assert.Equal(1, Module1.PluginHelperGetVersion(null));
    }

    [Fact]
    public void WrapperHandsOverTheArchiverModule()
    {
        // 8 bytes: the size of the wrapper's one handle slot.
        var wrapper = (ArchiverModuleWrapper*)Module1.@new(8);
        Module1.ArchiverModuleWrapperConstruct(wrapper);
        std.wrapper_ptr owner;
        Module1.WrapperPointerConstruct(&owner, wrapper);

        Assert.IsType<ArchiverModule>(Module1.ArchiverModuleWrapperGetModule(Module1.WrapperPointerGet(&owner)));
        // Deletes the wrapper that it owns.
        Module1.WrapperPointerDestruct(&owner);
    }

    [Fact]
    public void DestroyedWrapperHoldsNoModuleAndAnEmptyPointerDeletesNothing()
    {
        ArchiverModuleWrapper wrapper;
        var wrapperPointer = Module1.ArchiverModuleWrapperConstruct(&wrapper);
        // Without bit 0 the wrapper is destroyed but not deleted: it lives on the stack here.
        Module1.ArchiverModuleWrapperDestruct(wrapperPointer, 0);
        // Destruction freed the handle in the slot, so reading the slot throws.
        Assert.Throws<InvalidOperationException>(() => Module1.GcRootGet((gcroot_module*)wrapperPointer));

        std.wrapper_ptr owner;
        // An empty owner must delete nothing when it is destructed.
        Module1.WrapperPointerConstruct(&owner, null);
        Module1.WrapperPointerDestruct(&owner);
    }
}
