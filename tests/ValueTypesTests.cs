using PaintDotNet;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class ValueTypesTests
{
    [Fact]
    public void ColourBlendingArithmetic()
    {
        // FastScale is a * b / 255 rounded to nearest, for every pair of bytes.
        for (int a = 0; a < 256; ++a)
        {
            for (int b = 0; b < 256; ++b)
            {
                Assert.Equal((byte)Math.Round(a * b / 255.0, MidpointRounding.AwayFromZero), ByteUtil.FastScale((byte)a, (byte)b));
            }
        }

        // The blend divides alpha-weighted sums by the summed alpha (1..510): the quotient must
        // be exact, or blends drift by one level.
        for (ushort d = 1; d <= 510; ++d)
        {
            FastDivisionHelpers.GetMasValues(d, out uint mul, out uint shift, out int negative);
            for (uint n = 0; n <= 255u * 510u; n += 7)
            {
                Assert.Equal(n / d, FastDivisionHelpers.ApplyMasValues(n, mul, shift, negative));
            }
        }

        // Unscaling undoes premultiplication: value * 255 / alpha, rounded.
        Assert.Equal(255, ByteUtil.FastUnscale(ref ByteUtil.UnscaleLookupRef, 128, 128));
        Assert.Equal(0, ByteUtil.FastUnscale(ref ByteUtil.UnscaleLookupRef, 0, 0));
    }

    [Fact]
    public void RectangleIntersectionUnionAndEmptyEdges()
    {
        RectInt32 a = new(0, 0, 10, 10);
        Assert.Equal(new RectInt32(5, 2, 5, 3), RectInt32.Intersect(a, new RectInt32(5, 2, 10, 3)));
        Assert.Equal(new RectInt32(0, 0, 6, 6), RectInt32.Union(new RectInt32(0, 0, 2, 2), new RectInt32(5, 5, 1, 1)));

        // Rectangles that only share an edge do not intersect; no overlap gives Empty, not Zero.
        RectInt32 touching = new(10, 0, 5, 5);
        Assert.False(a.IntersectsWith(touching));
        Assert.True(RectInt32.Intersect(a, touching).IsEmpty);
        Assert.False(RectInt32.Zero.IsEmpty);
        Assert.False(RectInt32.Zero.HasArea);

        // Left and top are inside, right and bottom are not.
        Assert.True(a.Contains(9, 9));
        Assert.False(a.Contains(10, 0));
        Assert.False(RectInt32.Empty.Contains(0, 0));

        // Edges may come in either order.
        Assert.Equal(new RectInt32(2, 1, 8, 4), RectInt32.FromEdges(10, 5, 2, 1));
        Assert.Equal(new RectFloat(2, 1, 8, 4), RectFloat.FromEdges(10, 5, 2, 1));
        Assert.Equal(100L, a.Area);
    }

    [Fact]
    public void MatrixInverseAndTransform()
    {
        // A product applies its left operand first: translate, then scale.
        Matrix3x2Double m = Matrix3x2Double.Translation(1, 0) * Matrix3x2Double.Scaling(2, 2);
        Assert.Equal(new Point2Double(2, 0), m.Transform(new Point2Double(0, 0)));

        // Quarter turns are exact, clockwise on a y-down surface, about the given centre.
        Matrix3x2Double r = Matrix3x2Double.RotationAt(90, 1, 1);
        Assert.Equal(new Point2Double(1, 2), r.Transform(new Point2Double(2, 1)));
        Assert.Equal(new Point2Double(1, 1), r.Transform(new Point2Double(1, 1)));

        // The inverse undoes the transform.
        Matrix3x2Double t = Matrix3x2Double.Rotation(30) * Matrix3x2Double.Translation(5, -3) * Matrix3x2Double.ScalingAt(2, 0.5, 4, 4);
        Point2Double p = new(7, -2);
        Point2Double back = t.Inverse.Transform(t.Transform(p));
        Assert.Equal(p.X, back.X, 9);
        Assert.Equal(p.Y, back.Y, 9);

        // Vectors are displacements: translation does not move them.
        Assert.Equal(new Vector2Double(3, 4), Matrix3x2Double.Translation(10, 10).Transform(new Vector2Double(3, 4)));

        // A singular matrix has no inverse.
        Assert.False(Matrix3x2Double.Scaling(0, 1).HasInverse);
        Assert.Throws<InvalidOperationException>(() => Matrix3x2Double.Scaling(0, 1).Inverse);

        // Text round-trips.
        Assert.Equal(t, Matrix3x2Double.Parse(t.ToString(null, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(Matrix3x2Double.Identity, Matrix3x2Double.Parse("Identity"));
    }
}
