using ComputeSharp;
using PaintDotNet.Effects.Gpu;
using Xunit;

namespace Editor.Tests;

public class DistortionKernelsTests
{
    [Fact]
    public void TwistTurnsMostAtTheCentreAndNotPastTheRim()
    {
        float quarter = System.MathF.PI / 2f;

        // Halfway out, a quarter turn at the centre falls to a quarter of it: (50, 0) turns by pi/8.
        Float2 half = PdnTwistEffect.Shader.GetSourceOffset(new Float2(50f, 0f), 100f, quarter);
        Assert.Equal(50f * System.MathF.Cos(quarter / 4f), half.X, 3);
        Assert.Equal(50f * System.MathF.Sin(quarter / 4f), half.Y, 3);

        // On and past the rim the image stays.
        Assert.Equal(new Float2(0f, 100f), PdnTwistEffect.Shader.GetSourceOffset(new Float2(0f, 100f), 100f, quarter));
        Assert.Equal(new Float2(150f, 0f), PdnTwistEffect.Shader.GetSourceOffset(new Float2(150f, 0f), 100f, quarter));
    }

    [Fact]
    public void PolarInversionMirrorsThroughTheCircle()
    {
        // Radius 100, amount 1: the circle stays, half the radius goes to twice it, in the same direction.
        Assert.Equal(new Float2(100f, 0f), PdnPolarInversionEffect.Shader.GetSourceOffset(new Float2(100f, 0f), 10000f));
        Assert.Equal(new Float2(0f, 200f), PdnPolarInversionEffect.Shader.GetSourceOffset(new Float2(0f, 50f), 10000f));

        // A negative amount also turns the point through the centre.
        Assert.Equal(new Float2(-200f, 0f), PdnPolarInversionEffect.Shader.GetSourceOffset(new Float2(50f, 0f), -10000f));
    }
}
