using System.Drawing;
using PaintDotNet.Base.CommTool;
using Xunit;

namespace Editor.Tests;

public class MeasuringTests
{
    [Fact]
    public void LengthAndAreaOfAShape()
    {
        Assert.Equal(5.0, BasicCalculationHelper.GetDistance(new PointF(1, 1), new PointF(4, 5)));
        var square = new List<PointF> { new(0, 0), new(3, 0), new(3, 3), new(0, 3) };
        Assert.Equal(9.0, BasicCalculationHelper.GetPolygonArea(square));
        square.Reverse();
        Assert.Equal(9.0, BasicCalculationHelper.GetPolygonArea(square));
    }
}
