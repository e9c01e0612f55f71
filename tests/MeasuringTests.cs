/*
 * Checks the measuring helpers: the distance between points, polygon area in either winding order,
 * the length of a curve through points on an arc, and the foot of a perpendicular on a nearly
 * level line.
 */
using System.Drawing;
using PaintDotNet.Base.CommTool;
using Xunit;

namespace Editor.Tests;

public class MeasuringTests
{
    [Fact]
    public void LengthAndAreaOfAShape()
    {
        // A 3-4-5 triangle: dx is 3 and dy is 4, so the distance is 5.
        Assert.Equal(5.0, BasicCalculationHelper.GetDistance(new PointF(1, 1), new PointF(4, 5)));
        var square = new List<PointF> { new(0, 0), new(3, 0), new(3, 3), new(0, 3) };
        Assert.Equal(9.0, BasicCalculationHelper.GetPolygonArea(square));
        square.Reverse();
        Assert.Equal(9.0, BasicCalculationHelper.GetPolygonArea(square));
    }

    [Fact]
    public void CurveThroughPointsOfAQuarterCircleIsAsLongAsTheArc()
    {
        PointF[] points = Enumerable.Range(0, 9).Select(i => new PointF((float)(10 * Math.Cos(Math.PI / 16 * i)), (float)(10 * Math.Sin(Math.PI / 16 * i)))).ToArray();
        // Nine points at π/16 steps span a quarter circle of radius 10, whose arc is 2π·10/4 = 5π,
        // about 15.71.
        Assert.Equal(5 * Math.PI, BasicCalculationHelper.curveLength(points), 0.01);
    }

    [Fact]
    public void FootOfThePerpendicularOnANearlyLevelLine()
    {
        PointF foot = BasicCalculationHelper.GetDropFeet(new PointF(0, 0), new PointF(100, 0.05f), new PointF(10, 1));
        Assert.Equal(10.0, foot.X, 2);
        Assert.Equal(0.0, foot.Y, 1);
    }
}
