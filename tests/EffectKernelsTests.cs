using ComputeSharp;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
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

    [Fact]
    public void WeightedAverageBlendsEachInputIntoTheRunningMean()
    {
        // Three partials resolved as the effect chains them: weight 1/2, then 1/3.
        Float4 a = new(0.9f, 0f, 0.3f, 1f), b = new(0.3f, 0.6f, 0.3f, 1f), c = new(0f, 0.3f, 0.3f, 0.4f);
        Float4 mean = WeightedAverageEffect.Impl.RunningMeanShader.Blend(a, b, 1f / 2);
        mean = WeightedAverageEffect.Impl.RunningMeanShader.Blend(mean, c, 1f / 3);
        Assert.Equal(0.4f, mean.X, 5);
        Assert.Equal(0.3f, mean.Y, 5);
        Assert.Equal(0.3f, mean.Z, 5);
        Assert.Equal(0.8f, mean.W, 5);
    }

    [Fact]
    public void LinearRgbLuminanceWeightsComeFromThePrimariesAndWhitePoint()
    {
        // Rec. 709 primaries with the D65 white (X and Z for Y = 1) give the known weights.
        Vector3Double w = LinearRgbColorimetry.FromPrimaries(
            new Point2Float(0.64f, 0.33f), new Point2Float(0.30f, 0.60f), new Point2Float(0.15f, 0.06f),
            new Vector3Double(0.95047, 1.0, 1.08883));
        Assert.Equal(0.2126, w.x, 3);
        Assert.Equal(0.7152, w.y, 3);
        Assert.Equal(0.0722, w.z, 3);
    }

    [Fact]
    public void MedianApproximationEstimatesTheMedianOfAStreamOfSamples()
    {
        // The numbers 1 to 21 in a scrambled order; each channel runs its own markers.
        float[] values = new float[21];
        for (int i = 0; i < values.Length; ++i)
        {
            values[i] = (i * 8 % 21) + 1;
        }

        Float4 q0 = values[0], q1 = values[1], q2 = values[2], q3 = values[3], q4 = values[4];
        MedianApproximationEffect.Impl.QuantileShader.Sort5(ref q0, ref q1, ref q2, ref q3, ref q4);
        Assert.True(q0.X <= q1.X && q1.X <= q2.X && q2.X <= q3.X && q3.X <= q4.X);

        Float4 n1 = 1, n2 = 2, n3 = 3, n4 = 4;
        for (int i = 5; i < values.Length; ++i)
        {
            Float4 x = new(values[i], 22 - values[i], values[i], values[i]);
            MedianApproximationEffect.Impl.QuantileShader.Insert(x, 0.5f, i, ref q0, ref q1, ref q2, ref q3, ref q4, ref n1, ref n2, ref n3, ref n4);
        }

        // The extremes are exact, the median is estimated to within a rank.
        Assert.Equal(1f, q0.X);
        Assert.Equal(21f, q4.X);
        Assert.InRange(q2.X, 10f, 12f);
        Assert.Equal(10f, n2.X);
    }

    [Fact]
    public void BokehDiskGetsARingPerPixelOfRadiusUpToItsQuality()
    {
        // A radius of 30 at quality 3 is held to 24 rings: 1 + 3*24*25 samples of equal area.
        Assert.Equal(24, BokehBlurEffect.Impl.GetRingCount(30f, 3));
        Assert.Equal(1801f, BokehBlurEffect.Impl.DiskShader.GetSampleCount(24));

        // A small radius gets one ring per pixel; below half a pixel only the pixel itself.
        Assert.Equal(5, BokehBlurEffect.Impl.GetRingCount(4.2f, 3));
        Assert.Equal(0, BokehBlurEffect.Impl.GetRingCount(0.4f, 5));
    }
}
