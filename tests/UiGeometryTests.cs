using PaintDotNet.Direct2D1;
using PaintDotNet.UI.Media;
using Xunit;

namespace Editor.Tests;

// Geometry groups and the path sink turn a fill rule into Direct2D's fill mode (and back) by a
// plain cast, so the numeric values must carry the same meaning on both sides.
public class UiGeometryTests
{
    [Fact]
    public void FillRuleCastsToTheDirect2DFillModeOfTheSameMeaning()
    {
        Assert.Equal(FillMode.Alternate, (FillMode)FillRule.EvenOdd);
        Assert.Equal(FillMode.Winding, (FillMode)FillRule.Nonzero);
        Assert.Equal(FillRule.EvenOdd, (FillRule)FillMode.Alternate);
        Assert.Equal(FillRule.Nonzero, (FillRule)FillMode.Winding);
    }
}
