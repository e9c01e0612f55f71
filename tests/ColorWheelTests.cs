/*
 * Checks that pure orange converts to HSV and back unchanged, and that mid gray has zero hue and
 * saturation.
 */
using PaintDotNet;
using Xunit;

namespace Editor.Tests;

public class ColorWheelTests
{
    [Fact]
    public void RgbToHsvAndBackKeepsTheColour()
    {
        Int32HsvColor hsv = new Int32RgbColor(255, 128, 0).ToHsv();

        // Hue is 60 * (128 - 0) / (255 - 0) ≈ 30.1, which rounds to 30; saturation and value are
        // both full.
        Assert.Equal(new Int32HsvColor(30, 100, 100), hsv);
        Assert.Equal(new Int32RgbColor(255, 128, 0), hsv.ToRgb());
        Assert.Equal(new Int32HsvColor(0, 0, 50), new Int32RgbColor(128, 128, 128).ToHsv());
    }
}
