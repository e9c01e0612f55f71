using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class FunctionInterpolatorTests
{
    [Fact]
    public void LinearLookupTableSamplesTheRangeEndsIncludedAndHoldsTheEnds()
    {
        var interpolator = FunctionInterpolator.Create(
            FunctionInterpolationMode.Linear,
            new[] { new Point2Double(0.25, 10), new Point2Double(0.75, 30) });

        // Five samples over (0, 1): 0 and 1 lie outside the keys, so the end values are held;
        // 0.5 lies halfway between them.
        Assert.Equal(new[] { 10.0, 10.0, 20.0, 30.0, 30.0 }, interpolator.CreateLookupTable<double>(5));

        // Point mode keeps the value of the nearest key at or below x; bytes saturate.
        var steps = FunctionInterpolator.Create(
            FunctionInterpolationMode.Point,
            new[] { new Point2Double(0, 100), new Point2Double(0.5, 300) });
        Assert.Equal(new byte[] { 100, 100, 255 }, steps.CreateLookupTable<byte>(3, 0.0, 0.75));
    }
}
