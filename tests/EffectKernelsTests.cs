using ComputeSharp;
using PaintDotNet.Effects.Gpu;
using Xunit;

namespace Editor.Tests;

public class EffectKernelsTests
{
    [Fact]
    public void DropShadowDrawsTheImageOverItsShadow()
    {
        // Half-opaque blue shadow colour, premultiplied pixels.
        Float4 color = new(0f, 0f, 1f, 0.5f);

        // An opaque pixel hides its shadow.
        Assert.Equal(new Float4(1f, 0f, 0f, 1f), PdnDropShadowEffect.Shader.Compose(1f, new Float4(1f, 0f, 0f, 1f), color, 0f));

        // Where the image is transparent, the shadow shows at its opacity times its coverage.
        Assert.Equal(new Float4(0f, 0f, 0.25f, 0.25f), PdnDropShadowEffect.Shader.Compose(0.5f, Float4.Zero, color, 0f));

        // A half-transparent pixel lets half of the full shadow through.
        Assert.Equal(new Float4(0.25f, 0f, 0.25f, 0.75f), PdnDropShadowEffect.Shader.Compose(1f, new Float4(0.25f, 0f, 0f, 0.5f), color, 0f));

        // Shadow only: the image is left out.
        Assert.Equal(new Float4(0f, 0f, 0.5f, 0.5f), PdnDropShadowEffect.Shader.Compose(1f, new Float4(1f, 0f, 0f, 1f), color, 1f));
    }

    [Fact]
    public void ReduceNoiseMovesOnlyTheOutliersOfTheDiscToItsMean()
    {
        Float4 input = new(1f, 1f, 1f, 0.5f);
        // Nine samples: the pixel itself at 1 and eight at 0.1, a mean of 0.2.
        Float4 sum = new(1.8f, 1.8f, 1.8f, 4.5f);

        // The brightest pixel of its disc takes the mean; alpha keeps its value.
        Float4 outlier = PdnReduceNoiseEffect.Impl.Shader.Reduce(input, sum, 9f, 9f, -0.08f);
        Assert.Equal(0.2f, outlier.X, 5);
        Assert.Equal(0.5f, outlier.W);

        // Zero strength keeps the pixel.
        Assert.Equal(input, PdnReduceNoiseEffect.Impl.Shader.Reduce(input, sum, 9f, 9f, 0f));
    }
}
