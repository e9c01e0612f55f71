using ComputeSharp;
using Xunit;

namespace Editor.Tests;

// The Hlsl stand-in must agree with HLSL's rules where the shaders lean on them.
public class HlslTests
{
    [Fact]
    public void IntrinsicsFollowHlslRules()
    {
        // smoothstep clamps outside [min, max] and is 0.5 in the middle
        Assert.Equal(new Float2(0f, 1f), Hlsl.SmoothStep(new Float2(0f, 0f), new Float2(1f, 1f), new Float2(-1f, 2f)));
        Assert.Equal(0.5f, Hlsl.SmoothStep(0f, 1f, 0.5f));
        // frac is x - floor(x), so it is positive for negative x
        Assert.Equal(0.75f, Hlsl.Frac(-1.25f));
        // frexp: 8 = 0.5 * 2^4
        Assert.Equal(0.5f, Hlsl.Frexp(8f, out float exp));
        Assert.Equal(4f, exp);
        // atan2 takes y first
        Assert.Equal(MathF.PI / 2, Hlsl.Atan2(1f, 0f), 5);
        // step(edge, x) is 1 where x >= edge
        Assert.Equal(new Float4(0f, 1f, 1f, 0f), Hlsl.Step(new Float4(0.5f), new Float4(0.25f, 0.5f, 0.75f, -1f)));
    }
}
