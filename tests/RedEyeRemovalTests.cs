/*
 * Checks that RedEyeRemovalBitmapEffect.AreCornersTouching is true only when two rectangles meet
 * at a single corner point, not when they share an edge or leave a gap.
 */
using PaintDotNet.Effects;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class RedEyeRemovalTests
{
    [Fact]
    public void OnlyOppositeCornersMeetingCountAsCornersTouching()
    {
        RectInt32 a = new(0, 0, 10, 10);

        Assert.True(RedEyeRemovalBitmapEffect.AreCornersTouching(a, new RectInt32(10, 10, 5, 5)));
        Assert.True(RedEyeRemovalBitmapEffect.AreCornersTouching(a, new RectInt32(-5, 10, 5, 5)));
        // (10,0) shares a's right edge, and (11,11) leaves a one-pixel gap past a's corner at
        // (10,10).
        Assert.False(RedEyeRemovalBitmapEffect.AreCornersTouching(a, new RectInt32(10, 0, 5, 5)));
        Assert.False(RedEyeRemovalBitmapEffect.AreCornersTouching(a, new RectInt32(11, 11, 5, 5)));
    }
}
