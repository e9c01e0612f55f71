using ComputeSharp;
using PaintDotNet.Direct2D1.Effects;
using Xunit;

namespace Editor.Tests;

// The constant-only HLSL function shaders, made by their static Create as the value transforms
// make them: the joined ternary FaceForward keeps or negates value1 by the sign of dot(value2, value3).
public class HlslFunctionShaderTests
{
    private static T Create<T>(Float4 v1, Float4 v2, Float4 v3)
        where T : unmanaged, HlslTransform.IValue1Value2Value3Shader<T> => T.Create(v1, v2, v3);

    [Fact]
    public void FaceForwardOfConstants()
    {
        Float4 n = new(1, 0, 0, 0.5f);
        Float4 kept = Create<HlslTernaryFunctionTransform.FaceForwardValueValueValueShader>(n, new(1, 0, 0, 0), new(-1, 0, 0, 0)).Execute();
        Float4 negated = Create<HlslTernaryFunctionTransform.FaceForwardValueValueValueShader>(n, new(1, 0, 0, 0), new(0, 0, 0, 1)).Execute();
        Assert.Equal(n, kept);
        Assert.Equal(new Float4(-1, 0, 0, -0.5f), negated);
    }
}
