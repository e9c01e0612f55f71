using System.Linq;
using PaintDotNet.Effects.Gpu;
using Xunit;

namespace Editor.Tests;

public class OrderedDitherTests
{
    [Fact]
    public void BayerThresholdsAreEvenlySpacedAroundZero()
    {
        // The dither effect fills its threshold texture from these; 2x2 ranks 0..3 give four steps.
        using var thresholds = PdnOrderedDitherMatrix.Bayer2x2.CreateThresholds(0);
        Assert.Equal(new[] { -0.375f, -0.125f, 0.125f, 0.375f }, thresholds.Span.ToArray().Order());
    }
}
