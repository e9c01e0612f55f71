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

    [Fact]
    public void RotateZoomUndoesZoomAndTurnAndSeesNothingPastTheHorizon()
    {
        Float2 none = new(1f, 0f);

        // Zoom 2 with a quarter turn: (40, 0) from the target shows the image's (0, -20).
        Float3 turned = PdnRotateZoomEffect.Shader.GetSourceOffset(new Float2(40f, 0f), new Float2(0f, 1f), none, none, 1000f, 2f);
        Assert.Equal(0f, turned.X, 3);
        Assert.Equal(-20f, turned.Y, 3);
        Assert.Equal(1f, turned.Z);

        // Tilted edge-on (90 degrees) about the X axis: nothing is seen above the axis.
        Assert.Equal(0f, PdnRotateZoomEffect.Shader.GetSourceOffset(new Float2(0f, -10f), none, none, new Float2(0f, 1f), 1000f, 1f).Z);
    }

    [Fact]
    public void RotateZoomEdgeModesFoldIntoTheBounds()
    {
        // Bounds 0..10: wrap (1) takes 12 to 2, mirror (2) takes 12 to 8, clamp (0) stops at the last
        // pixel's centre, transparent (3) leaves it outside.
        Assert.Equal(2f, PdnRotateZoomEffect.Shader.FoldCoordinate(12f, 0f, 10f, 1), 3);
        Assert.Equal(8f, PdnRotateZoomEffect.Shader.FoldCoordinate(12f, 0f, 10f, 2), 3);
        Assert.Equal(9.5f, PdnRotateZoomEffect.Shader.FoldCoordinate(12f, 0f, 10f, 0), 3);
        Assert.Equal(12f, PdnRotateZoomEffect.Shader.FoldCoordinate(12f, 0f, 10f, 3));
    }
}
