using PaintDotNet.Tools.Text;
using Xunit;

namespace Editor.Tests;

public class TextCursorTests
{
    [Fact]
    public void MoveHandlePulseFallsToItsMinimumAtHalfPeriodAndReturnsToFullOpacity()
    {
        using MoveHandleOpacityInterpolator interpolator = new(2.0);

        Assert.Equal(1.0, interpolator.InterpolateValue(0.0), 9);
        Assert.Equal(MoveHandleOpacityInterpolator.MinOpacity, interpolator.InterpolateValue(1.0), 9);
        Assert.Equal(1.0, interpolator.InterpolateValue(2.0), 9);
        Assert.Equal(interpolator.FinalValue, interpolator.InterpolateValue(interpolator.Duration), 9);
        Assert.True(interpolator.InterpolateVelocity(0.5) < 0 && interpolator.InterpolateVelocity(1.5) > 0);
    }
}
