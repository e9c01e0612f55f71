using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class ObjectRegionTests
{
    private static KeyValuePair<Point2Int32, string> Item(int x, int y, string value) => new(new Point2Int32(x, y), value);

    [Fact]
    public void MutableRegionLayersEditsAndFlattensToTheSameItems()
    {
        var region = new AsyncMutableObjectRegion<string>();
        region.SetValue(new Point2Int32(0, 0), "a");
        region.SetValue(new Point2Int32(1, 0), "b");
        region.SetValue(new Point2Int32(2, 0), "c");
        Assert.False(region.TryAddValue(new Point2Int32(1, 0), "x")); // taken points keep their value

        region.RemoveRegion(BooleanRegion.Create(new RectInt32(2, 0, 1, 1)));
        region.SetRegion(ObjectRegion.Create(new[] { Item(0, 0, "A"), Item(0, 1, "D") }));
        region.RemoveValue(new Point2Int32(1, 0));

        IObjectRegionView<string> snapshot = region.GetSnapshot();
        Assert.Equal(
            new[] { "A", "D" },
            snapshot.OrderBy(kvp => kvp.Key.Y).ThenBy(kvp => kvp.Key.X).Select(kvp => kvp.Value));
        Assert.True(snapshot.ItemsRegion.ContainsPoint(new Point2Int32(0, 1)));
        Assert.False(snapshot.ItemsRegion.ContainsPoint(new Point2Int32(1, 0)));

        ObjectRegion<string> flattened = region.ToFlattenedAsync().Result;
        Assert.True(ObjectRegion.Equals(snapshot, flattened));
        Assert.True(ObjectRegion.CheckItemsRegion(flattened));
    }

    [Fact]
    public void ViewsExceptIntersectAndOverrideReadThroughTheirBase()
    {
        IObjectRegionView<string> view = ObjectRegion.Create(new[] { Item(0, 0, "a"), Item(1, 0, "b"), Item(2, 0, "c") });

        var kept = view.Intersect(new RectInt32(1, 0, 5, 1));
        Assert.Null(kept.GetValueOrDefault(0, 0));
        Assert.Equal("b", kept.GetValueOrDefault(1, 0));
        Assert.Same(ObjectRegion<string>.Empty, view.Intersect(new RectInt32(10, 10, 1, 1)));

        var rest = view.Except(new RectInt32(1, 0, 1, 1));
        Assert.Equal(new[] { "a", "c" }, rest.Select(kvp => kvp.Value).OrderBy(v => v));

        var overridden = rest.Override(ObjectRegion.Create(new[] { Item(0, 0, "z") }));
        Assert.Equal("z", overridden.GetValueOrDefault(0, 0)); // the overriding view wins
        Assert.Equal("c", overridden.GetValueOrDefault(2, 0));
        Assert.False(overridden.TryGetValue(new Point2Int32(1, 0), out _));
    }
}
