using ComputeSharp;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects.Gpu;
using Xunit;

namespace Editor.Tests;

public class SampleMapTests
{
    [Fact]
    public void BulgeReadsNearerTheCentreAndSqueezeFartherWithinItsReach()
    {
        Float2 center = new(100f, 100f);
        float invRadius = 1f / 50f;
        Float2 halfway = new(125f, 100f);

        // Strength 0.45 (a = 0.45): halfway out reads from 25 · exp(-0.45 · 0.75²) ≈ 19.4 from the centre.
        Float2 bulged = PdnBulgeSampleMap.SampleMapShader.GetSourcePosition(halfway, center, invRadius, 0.45f);
        Assert.Equal(100f + 25f * System.MathF.Exp(-0.45f * 0.5625f), bulged.X, 3);
        Assert.Equal(100f, bulged.Y, 3);

        // The full squeeze (a = -0.9) reads from farther out.
        Float2 squeezed = PdnBulgeSampleMap.SampleMapShader.GetSourcePosition(halfway, center, invRadius, -0.9f);
        Assert.True(squeezed.X > 125f);

        // The centre, the rim and what lies past it stay where they are.
        Assert.Equal(center, PdnBulgeSampleMap.SampleMapShader.GetSourcePosition(center, center, invRadius, 0.45f));
        Assert.Equal(new Float2(100f, 150f), PdnBulgeSampleMap.SampleMapShader.GetSourcePosition(new Float2(100f, 150f), center, invRadius, 0.45f));
        Assert.Equal(new Float2(170f, 100f), PdnBulgeSampleMap.SampleMapShader.GetSourcePosition(new Float2(170f, 100f), center, invRadius, 0.45f));

        // Strength 0.45 on a 1000-pixel circle may reach 500 · (1 - exp(-0.45)) ≈ 181.2, so 183.
        Assert.Equal(new PaintDotNet.Rendering.Vector2Int32(183, 183), PdnBulgeSampleMap.GetMaxSampleOffset(0.45f, 1000f));
    }

    [Fact]
    public void SampleMapBorderBringsPositionsIntoTheBoundsByEdgeMode()
    {
        // Bounds 10..110 on one axis.
        Assert.Equal(10f, SampleMapBorderEffect.Shader.ApplyEdgeMode(-5f, 10f, 110f, (int)SampleMapEdgeMode.Clamp));
        Assert.Equal(15f, SampleMapBorderEffect.Shader.ApplyEdgeMode(115f, 10f, 110f, (int)SampleMapEdgeMode.Wrap), 3);
        Assert.Equal(105f, SampleMapBorderEffect.Shader.ApplyEdgeMode(-95f, 10f, 110f, (int)SampleMapEdgeMode.Wrap), 3);
        Assert.Equal(105f, SampleMapBorderEffect.Shader.ApplyEdgeMode(115f, 10f, 110f, (int)SampleMapEdgeMode.Mirror), 3);
        Assert.Equal(15f, SampleMapBorderEffect.Shader.ApplyEdgeMode(5f, 10f, 110f, (int)SampleMapEdgeMode.Mirror), 3);
        Assert.Equal(-5f, SampleMapBorderEffect.Shader.ApplyEdgeMode(-5f, 10f, 110f, (int)SampleMapEdgeMode.Transparent));

        // Inside the bounds every mode leaves the position as it is.
        Assert.Equal(60f, SampleMapBorderEffect.Shader.ApplyEdgeMode(60f, 10f, 110f, (int)SampleMapEdgeMode.Mirror), 3);
    }
}
