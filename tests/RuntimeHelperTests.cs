/*
 * Tests two runtime helpers: one turns a metadata token into a callable function pointer, and one
 * destroys array elements through a callback.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public unsafe class RuntimeHelperTests
{
    private static readonly List<long> destroyed = new List<long>();

    private static void Destroy(void* element) => destroyed.Add(*(long*)element);

    [Fact]
    public void MethodTokenResolvesToACallableFunctionPointer()
    {
        var token = typeof(Module1).GetMethod(nameof(Module1.MaxDifference), BindingFlags.Static | BindingFlags.NonPublic).MetadataToken;

        // The token travels in the pointer's place.
        var function = (delegate*<long>)Module1.ResolveFunctionPointer((delegate*<void*>)token);

        Assert.Equal(long.MaxValue, function());
    }

    [Fact]
    public void ArrayElementsAreDestroyedOnceLastFirst()
    {
        var elements = stackalloc long[] { 10, 20, 30 };

        // 3 elements of 8 bytes each: the callback gets elements 2, 1 and 0 in turn, so the values
        // come out as 30, 20, 10.
        Module1.__ehvec_dtor(elements, sizeof(long), 3, &Destroy);

        Assert.Equal(new long[] { 30, 20, 10 }, destroyed);
    }
}
