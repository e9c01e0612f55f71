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
    public void InfiniteRectangleIntersectsAFiniteOne()
    {
        // Infinite's x + width is -inf + +inf, which is NaN; its edges must still read as +inf.
        Assert.Equal(new RectDouble(1, 2, 3, 4), RectDouble.Intersect(RectDouble.Infinite, new RectDouble(1, 2, 3, 4)));
        Assert.True(RectFloat.Infinite.IntersectsWith(new RectFloat(1, 2, 3, 4)));
    }

    [Fact]
    public void PixelBoundsOfARectangleCoverThePixelsWhoseCentresItHolds()
    {
        // 0.3..1.3 holds the centre of pixel 0 (0.5) but not that of pixel 1 (1.5).
        Assert.Equal(new RectInt32(0, 0, 1, 1), new RectDouble(0.3, 0, 1, 1).GetPixelBounds());
    }

    [Fact]
    public void UnionWithEmptyIsTheOtherRectangle()
    {
        // Empty's right and bottom edges compute to -1; they must not stretch the result.
        Assert.Equal(new RectInt64(-10, -8, 4, 5), RectInt64.Union(RectInt64.Empty, new RectInt64(-10, -8, 4, 5)));
        Assert.Equal(new RectInt32(-10, -8, 4, 5), RectInt32.Union(RectInt32.Empty, new RectInt32(-10, -8, 4, 5)));
    }

    [Fact]
    public void BoundsOfRectanglesLeftOfAndAboveTheOrigin()
    {
        RectInt32[] rects = [new(-20, -20, 5, 5), new(-10, -12, 4, 4)];
        Assert.Equal(new RectInt32(-20, -20, 14, 12), RectInt32Extensions.Bounds(rects));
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

    [Fact]
    public unsafe void PixelOperatorsOverStridedRegions()
    {
        // A 3x2 region of four-float pixels inside rows of 4 pixels: the fourth pixel of each row
        // is margin, which an operator must neither read into its results nor write.
        var a = new System.Runtime.Intrinsics.Vector128<float>[8];
        var b = new System.Runtime.Intrinsics.Vector128<float>[8];
        var o = new System.Runtime.Intrinsics.Vector128<float>[8];
        for (int i = 0; i < 8; ++i)
        {
            a[i] = System.Runtime.Intrinsics.Vector128.Create(i, 10f * i, -i, 1f);
            b[i] = System.Runtime.Intrinsics.Vector128.Create(100f, 2f * i, i, 0.5f);
            o[i] = System.Runtime.Intrinsics.Vector128.Create(-7f);
        }

        int stride = 4 * sizeof(System.Runtime.Intrinsics.Vector128<float>);
        fixed (System.Runtime.Intrinsics.Vector128<float>* pa = a, pb = b, po = o)
        {
            var ra = new RegionPtr<System.Runtime.Intrinsics.Vector128<float>>(pa, 3, 2, stride);
            var rb = new RegionPtr<System.Runtime.Intrinsics.Vector128<float>>(pb, 3, 2, stride);
            var ro = new RegionPtr<System.Runtime.Intrinsics.Vector128<float>>(po, 3, 2, stride);
            PaintDotNet.Numerics.Operators.Add.Invoke(ro, ra, rb);
            for (int i = 0; i < 8; ++i)
            {
                var expected = (i % 4 == 3) ? System.Runtime.Intrinsics.Vector128.Create(-7f) : a[i] + b[i];
                Assert.Equal(expected, o[i]);
            }

            // Max keeps the larger lane; a size mismatch is refused before anything is written.
            PaintDotNet.Numerics.Operators.Max.Invoke(ro, ra, rb);
            Assert.Equal(System.Runtime.Intrinsics.Vector128.Create(100f, 50f, 5f, 1f), o[5]);
            Assert.ThrowsAny<ArgumentException>(() => PaintDotNet.Numerics.Operators.Add.Invoke(ro, ra.SliceRows(0, 1), rb));
        }

        // Premultiplying and swapping x/z, then packing to bytes: (1, 0.5, 0.25, 0.5) premultiplied
        // is (0.5, 0.25, 0.125, 0.5), swizzled (0.125, 0.25, 0.5, 0.5), in bytes 32, 64, 128, 128.
        var src = new[] { System.Runtime.Intrinsics.Vector128.Create(1f, 0.5f, 0.25f, 0.5f) };
        var packed = new uint[1];
        PaintDotNet.Numerics.Operators.Xyza128FloatToPzyxa32.Invoke(packed, src);
        Assert.Equal(32u | (64u << 8) | (128u << 16) | (128u << 24), packed[0]);

        // Packed channels: replacing and reading back one byte leaves the others as they were.
        var pixels = new uint[] { 0x44332211u, 0xDDCCBBAAu };
        var channel = new byte[] { 0x99, 0x77 };
        PaintDotNet.Numerics.Operators.SetChannel.Invoke(pixels, pixels, PaintDotNet.Numerics.ChannelIndex.Z, channel);
        Assert.Equal(new uint[] { 0x44992211u, 0xDD77BBAAu }, pixels);
        var extracted = new byte[2];
        PaintDotNet.Numerics.Operators.ExtractChannel.Invoke(extracted, pixels, PaintDotNet.Numerics.ChannelIndex.W);
        Assert.Equal(new byte[] { 0x44, 0xDD }, extracted);

        // The division of 8-bit blending is exact over the whole ushort range.
        for (int x = 0; x <= ushort.MaxValue; ++x)
        {
            Assert.Equal(x / 255, UInt16Util.FastDivideBy255((ushort)x));
        }
    }

    [Fact]
    public void FloatsToNormalizedUInt16FillEachOutputOnce()
    {
        // 64 floats take several vector passes; each pass writes the next block of outputs, and
        // nothing lands past the last one.
        float[] input = Enumerable.Repeat(1f, 64).ToArray();
        var buffer = new ushort[128];
        PaintDotNet.Numerics.Operators.FloatToNormalizedUInt16.Invoke(buffer.AsSpan(0, 64), input);
        Assert.All(buffer.Take(64), v => Assert.Equal(ushort.MaxValue, v));
        Assert.All(buffer.Skip(64), v => Assert.Equal((ushort)0, v));
    }

    [Fact]
    public void PixelFormatDispatchHandsEachFormatItsPixelType()
    {
        // Every supported format maps to the pixel struct whose own PixelFormat is that format,
        // and the generic callback receives that struct as TPixel.
        var seen = PaintDotNet.Imaging.PixelFormats.InvokeAll(new FormatOfPixelFunc()).ToList();
        Assert.Equal(seen.Count, seen.Distinct().Count());
        foreach (var format in seen)
        {
            Assert.True(PaintDotNet.Imaging.PixelFormats.IsSupported(in format));
            Assert.Equal(format, PaintDotNet.Imaging.PixelFormats.Invoke(new FormatOfPixelFunc(), in format, 0));
        }

        Assert.Equal(typeof(PaintDotNet.Imaging.ColorBgra32), PaintDotNet.Imaging.PixelFormats.GetPixelFormatColorType(PaintDotNet.Imaging.PixelFormats.Bgra32));
        Assert.False(PaintDotNet.Imaging.PixelFormats.IsSupported(PaintDotNet.Imaging.PixelFormats.Indexed1));
        Assert.ThrowsAny<ArgumentException>(() => PaintDotNet.Imaging.PixelFormats.Invoke(new FormatOfPixelFunc(), PaintDotNet.Imaging.PixelFormats.Indexed1, 0));
    }

    private sealed class FormatOfPixelFunc
        : PaintDotNet.Imaging.IPixelFormatFunc<PaintDotNet.Imaging.PixelFormat>,
          PaintDotNet.Imaging.IPixelFormatFunc<int, PaintDotNet.Imaging.PixelFormat>
    {
        public PaintDotNet.Imaging.PixelFormat Invoke<TPixel>()
            where TPixel : unmanaged, PaintDotNet.Imaging.INaturalPixelInfo
            => default(TPixel).PixelFormat;

        public PaintDotNet.Imaging.PixelFormat Invoke<TPixel>(in int context)
            where TPixel : unmanaged, PaintDotNet.Imaging.INaturalPixelInfo
            => default(TPixel).PixelFormat;
    }

    [Fact]
    public unsafe void RegionPoolLendsZeroedContiguousRegionsAndTakesThemBack()
    {
        var pool = new RegionPtrPool();
        nint first;
        using (var ticket = pool.Use<PaintDotNet.Imaging.ColorBgra32>(new SizeInt32(5, 3)))
        {
            RegionPtr<PaintDotNet.Imaging.ColorBgra32> region = ticket;
            Assert.Equal(new SizeInt32(5, 3), region.Size);
            Assert.True(region.IsContiguous);
            first = (nint)region.Ptr;
            for (int y = 0; y < 3; ++y)
            {
                for (int x = 0; x < 5; ++x)
                {
                    Assert.Equal(0u, region[x, y].Bgra);
                    region[x, y].Bgra = 0xFFFFFFFFu;
                }
            }
        }

        // The same buffer is lent again, and cleared again unless the caller waives the fill.
        using (var ticket = pool.Use<PaintDotNet.Imaging.ColorBgra32>(4, 4))
        {
            Assert.Equal(first, (nint)ticket.Region.Ptr);
            Assert.Equal(0u, ticket.Region[3, 3].Bgra);
        }

        var empty = pool.Use<byte>(0, 7);
        Assert.True(empty.Region.IsEmpty);
        empty.Dispose();
        empty.Dispose();
    }
}
