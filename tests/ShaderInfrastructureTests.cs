using PaintDotNet.Collections;
using Xunit;

namespace Editor.Tests;

// The pooled native list under the shader transforms: growth keeps the elements, insert/remove
// shift the tail, and a disposed list comes back from the pool empty (its buffer reused).
public class ShaderInfrastructureTests
{
    [Fact]
    public void PooledNativeListGrowsShiftsAndReturnsToPool()
    {
        var list = PooledNativeList<int>.Get();
        for (int i = 0; i < 100; ++i)
        {
            list.Add(i);
        }

        Assert.Equal(100, list.Count);
        Assert.True(list.Capacity >= 100);
        Assert.Equal(Enumerable.Range(0, 100), list.ToArray());

        list.Insert(0, -1);
        list.RemoveRange(50, 10);
        Assert.Equal(91, list.Count);
        Assert.Equal(-1, list[0]);
        Assert.Equal(48, list[49]);
        Assert.Equal(59, list[50]);
        Assert.Throws<IndexOutOfRangeException>(() => list[91]);

        // Adding a list to itself reads only the elements it had before.
        list.Count = 3;
        list.AddRange(list);
        Assert.Equal(new[] { -1, 0, 1, -1, 0, 1 }, list.ToArray());

        // The extent lends the same memory: a write through it shows in the list.
        unsafe
        {
            using (var handle = list.AcquireExtent())
            {
                Assert.Equal(6, handle.Extent.Length);
                handle.Extent.Ptr[5] = 42;
            }
        }
        Assert.Equal(42, list[5]);

        int capacity = list.Capacity;
        list.Dispose();
        list.Dispose(); // a second Dispose must not park the list twice

        var again = PooledNativeList<int>.Get();
        var other = PooledNativeList<int>.Get();
        Assert.Same(list, again);
        Assert.NotSame(again, other);
        Assert.Empty(again);
        Assert.Equal(capacity, again.Capacity);
        again.Dispose();
        other.Dispose();
    }
}
