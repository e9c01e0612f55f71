using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using Xunit;

public class ImagingConvertersTests
{
    private sealed class ArraySource<TPixel>(TPixel[] pixels, int width)
        : BitmapSourceBase<TPixel>(new SizeInt32(width, pixels.Length / width))
        where TPixel : unmanaged, INaturalPixelInfo
    {
        protected override unsafe void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            for (int y = 0; y < dst.Height; ++y)
            {
                for (int x = 0; x < dst.Width; ++x)
                {
                    dst.Ptr[(y * dst.Stride / sizeof(TPixel)) + x] = pixels[((srcOffset.Y + y) * width) + srcOffset.X + x];
                }
            }
        }
    }

    private static unsafe TPixel[] Read<TPixel>(IBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        var result = new TPixel[source.Size.Width * source.Size.Height];
        fixed (TPixel* p = result)
        {
            source.CopyPixels(new RegionPtr<TPixel>(p, source.Size, source.Size.Width * sizeof(TPixel)));
        }
        return result;
    }

    [Fact]
    public void Bgra32ToPbgra32AndBackPremultipliesAndRestoresThePixels()
    {
        var pixels = new[]
        {
            new ColorBgra32(200, 100, 50, 51),
            new ColorBgra32(10, 20, 30, 255),
            new ColorBgra32(0, 0, 0, 0),
        };
        using var source = new ArraySource<ColorBgra32>(pixels, 3);
        using var premultiplied = new Bgra32ToPbgra32FormatConverter(source);

        var p = Read(premultiplied);
        Assert.Equal((40, 20, 10, 51), (p[0].B, p[0].G, p[0].R, p[0].A));
        Assert.Equal((10, 20, 30, 255), (p[1].B, p[1].G, p[1].R, p[1].A));

        using var straight = new Pbgra32ToBgra32FormatConverter(premultiplied);
        Assert.Equal(pixels, Read(straight));
    }

    [Fact]
    public void SrgbToScRgbGivesLinearLightPremultipliedByAlpha()
    {
        using var source = new ArraySource<ColorBgra32>(new[] { new ColorBgra32(0, 255, 255, 51) }, 1);
        using var transformer = new Bgra32SrgbToPrgba128FScRgbColorTransformer(source);

        var c = Read(transformer)[0];
        Assert.Equal(0.2f, c.R, 5);
        Assert.Equal(0.2f, c.G, 5);
        Assert.Equal(0f, c.B, 5);
        Assert.Equal(0.2f, c.A, 5);
    }

    // A profile of the Lab colour space with one A2B0 'mAB ' tag: A curves parametric (gamma 2),
    // M curves identity ('curv' with no entries), B curves a two-entry table, a 2x2x2 CLUT.
    private static byte[] CreateAToBProfile(byte[] aCurve)
    {
        var tag = new List<byte>();
        void U32(uint v) { var b = new byte[4]; BinaryPrimitives.WriteUInt32BigEndian(b, v); tag.AddRange(b); }
        void U16(ushort v) { var b = new byte[2]; BinaryPrimitives.WriteUInt16BigEndian(b, v); tag.AddRange(b); }
        void Sig(string s) { foreach (char ch in s) { tag.Add((byte)ch); } }

        const int aOffset = 32;
        int aSize = 3 * aCurve.Length;
        int mOffset = aOffset + aSize;
        int bOffset = mOffset + (3 * 12);
        int clutOffset = bOffset + (3 * 16);

        Sig("mAB "); U32(0); tag.Add(3); tag.Add(3); U16(0);
        U32((uint)bOffset); U32(0); U32((uint)mOffset); U32((uint)clutOffset); U32(aOffset);
        for (int i = 0; i < 3; ++i) { tag.AddRange(aCurve); }
        for (int i = 0; i < 3; ++i) { Sig("curv"); U32(0); U32(0); }
        for (int i = 0; i < 3; ++i) { Sig("curv"); U32(0); U32(2); U16(0); U16(32768); }
        tag.AddRange(new byte[] { 2, 2, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 });
        for (int i = 0; i < 24; ++i) { tag.Add((byte)(i * 10)); }

        var profile = new byte[144 + tag.Count];
        "Lab "u8.CopyTo(profile.AsSpan(20));
        BinaryPrimitives.WriteUInt32BigEndian(profile.AsSpan(128), 1);
        "A2B0"u8.CopyTo(profile.AsSpan(132));
        BinaryPrimitives.WriteUInt32BigEndian(profile.AsSpan(136), 144);
        BinaryPrimitives.WriteUInt32BigEndian(profile.AsSpan(140), (uint)tag.Count);
        tag.CopyTo(profile, 144);
        return profile;
    }

    private static byte[] ParametricGamma2()
    {
        var curve = new byte[16];
        "para"u8.CopyTo(curve);
        BinaryPrimitives.WriteInt32BigEndian(curve.AsSpan(12), 2 << 16);
        return curve;
    }

    [Fact]
    public void AToBProfileCurvesAreSampledFromParametricAndTableCurves()
    {
        using var converter = IccLutAToBRgbConverter.TryCreate(CreateAToBProfile(ParametricGamma2()));

        Assert.NotNull(converter);
        int n = IccLutAToBRgbConverter.CurveLength;
        float x = 512f / (n - 1);
        Assert.Equal(x * x, converter!.ACurves[512], 5);
        Assert.Equal(x, converter.MCurves[n + 512], 5);
        Assert.Equal(x * 32768f / 65535f, converter.BCurves[(2 * n) + 512], 4);
        Assert.Equal(2, converter.GridX);
    }

    [Fact]
    public void AToBProfileWithAnUnknownCurveTypeIsRefused()
    {
        var curve = ParametricGamma2();
        "sf32"u8.CopyTo(curve);

        Assert.Null(IccLutAToBRgbConverter.TryCreate(CreateAToBProfile(curve)));
    }
}
