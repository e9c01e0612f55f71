// Stand-in for PhotoSauce.MagicScaler.Experimental (not served here): pixel processors and pixel
// source transforms for format/colour conversion and scaling.
using System.Drawing;

namespace PhotoSauce.MagicScaler.Experimental;

/// <summary>Converts a run of pixels from one buffer to another.</summary>
public unsafe interface IPixelProcessor
{
    void Process(byte* pbIn, nint cbIn, byte* pbOut, nint cbOut);
}

public static class TransformFactory
{
    /// <summary>A processor that converts pixels between two formats and two colour profiles (null: sRGB).</summary>
    public static IPixelProcessor CreateConversionProcessor(Guid sourceFormat, Guid destFormat, IColorProfileHandle? sourceProfile, IColorProfileHandle? destProfile) =>
        new ConversionProcessor(PixelFormatInfo.Get(sourceFormat), PixelFormatInfo.Get(destFormat), AsProfile(sourceProfile), AsProfile(destProfile));

    /// <summary>A pixel source that reads <paramref name="source"/> converted to <paramref name="destFormat"/>.</summary>
    public static IPixelSource CreateConversionTransform(IPixelSource source, Guid destFormat, IColorProfileHandle? sourceProfile, IColorProfileHandle? destProfile)
    {
        ArgumentNullException.ThrowIfNull(source);
        var processor = (ConversionProcessor)CreateConversionProcessor(source.Format, destFormat, sourceProfile, destProfile);
        return new ConversionTransform(source, processor);
    }

    /// <summary>A pixel source that reads <paramref name="source"/> resampled to <paramref name="width"/> x <paramref name="height"/>, in the same format.</summary>
    public static IPixelSource CreateScaleTransform(IPixelSource source, int width, int height, InterpolationSettings interpolation)
    {
        ArgumentNullException.ThrowIfNull(source);
        return new ScaleTransform(source, width, height, interpolation, linearBlend: false);
    }

    private static IccProfile AsProfile(IColorProfileHandle? handle) => handle switch
    {
        null => IccProfile.Srgb,
        IccProfile p => p,
        _ => throw new ArgumentException("not a profile handle made by ColorProfileHandle.Create", nameof(handle)),
    };
}

internal sealed unsafe class ConversionProcessor : IPixelProcessor
{
    private readonly PixelFormatInfo src, dst;
    private readonly IccProfile srcProfile, dstProfile;
    private readonly double[,]? matrix;       // source linear RGB to destination linear RGB
    private readonly double[]? greyWeights;   // source linear RGB to grey luminance

    public ConversionProcessor(PixelFormatInfo src, PixelFormatInfo dst, IccProfile srcProfile, IccProfile dstProfile)
    {
        this.src = src;
        this.dst = dst;
        this.srcProfile = srcProfile;
        this.dstProfile = dstProfile;
        if (!ReferenceEquals(srcProfile, dstProfile) && srcProfile.ToXyz is { } ms)
        {
            if (dstProfile.ToXyz is { } md)
            {
                double[,] m = Multiply(Invert(md), ms);
                this.matrix = IsIdentity(m) ? null : m;
            }
            else if (dstProfile.IsGrey)
            {
                this.greyWeights = [ms[1, 0], ms[1, 1], ms[1, 2]];
            }
        }
    }

    public PixelFormatInfo Source => this.src;

    public PixelFormatInfo Destination => this.dst;

    public void Process(byte* pbIn, nint cbIn, byte* pbOut, nint cbOut)
    {
        int count = checked((int)(cbIn / this.src.BytesPerPixel));
        if (cbOut < (nint)count * this.dst.BytesPerPixel)
        {
            throw new ArgumentException("the output buffer is too small", nameof(cbOut));
        }
        const int chunk = 1024;
        float[] buffer = new float[chunk * 4];
        for (int start = 0; start < count; start += chunk)
        {
            int n = Math.Min(chunk, count - start);
            this.src.Unpack(new ReadOnlySpan<byte>(pbIn + (nint)start * this.src.BytesPerPixel, n * this.src.BytesPerPixel), buffer, n);
            this.Convert(buffer, n);
            this.dst.Pack(buffer, new Span<byte>(pbOut + (nint)start * this.dst.BytesPerPixel, n * this.dst.BytesPerPixel), n);
        }
    }

    /// <summary>Converts straight-alpha B, G, R, A floats in place.</summary>
    public void Convert(Span<float> px, int count)
    {
        bool sameEncoding = ReferenceEquals(this.srcProfile, this.dstProfile) && this.src.IsLinear == this.dst.IsLinear;
        if (sameEncoding)
        {
            return;
        }
        ToneCurve[] sc = this.srcProfile.Curves, dc = this.dstProfile.Curves;
        for (int i = 0; i < count; i++)
        {
            int o = i * 4;
            double b = px[o], g = px[o + 1], r = px[o + 2];
            if (!this.src.IsLinear)
            {
                r = sc[0].ToLinear(r); g = sc[1].ToLinear(g); b = sc[2].ToLinear(b);
            }
            if (this.matrix is { } m)
            {
                double r2 = m[0, 0] * r + m[0, 1] * g + m[0, 2] * b;
                double g2 = m[1, 0] * r + m[1, 1] * g + m[1, 2] * b;
                double b2 = m[2, 0] * r + m[2, 1] * g + m[2, 2] * b;
                r = r2; g = g2; b = b2;
            }
            else if (this.greyWeights is { } w)
            {
                r = g = b = w[0] * r + w[1] * g + w[2] * b;
            }
            if (!this.dst.IsLinear)
            {
                r = dc[0].FromLinear(r); g = dc[1].FromLinear(g); b = dc[2].FromLinear(b);
            }
            px[o] = (float)b; px[o + 1] = (float)g; px[o + 2] = (float)r;
        }
    }

    private static double[,] Multiply(double[,] a, double[,] b)
    {
        var r = new double[3, 3];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j];
            }
        }
        return r;
    }

    private static double[,] Invert(double[,] m)
    {
        double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                   - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                   + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
        double inv = 1 / det;
        return new double[,]
        {
            { (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) * inv, (m[0, 2] * m[2, 1] - m[0, 1] * m[2, 2]) * inv, (m[0, 1] * m[1, 2] - m[0, 2] * m[1, 1]) * inv },
            { (m[1, 2] * m[2, 0] - m[1, 0] * m[2, 2]) * inv, (m[0, 0] * m[2, 2] - m[0, 2] * m[2, 0]) * inv, (m[0, 2] * m[1, 0] - m[0, 0] * m[1, 2]) * inv },
            { (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]) * inv, (m[0, 1] * m[2, 0] - m[0, 0] * m[2, 1]) * inv, (m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0]) * inv },
        };
    }

    private static bool IsIdentity(double[,] m)
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (Math.Abs(m[i, j] - (i == j ? 1 : 0)) > 1e-4)
                {
                    return false;
                }
            }
        }
        return true;
    }
}

internal sealed class ConversionTransform : IPixelSource
{
    private readonly IPixelSource source;
    private readonly ConversionProcessor processor;

    public ConversionTransform(IPixelSource source, ConversionProcessor processor)
    {
        this.source = source;
        this.processor = processor;
    }

    public Guid Format => this.processor.Destination.Guid;

    public int Width => this.source.Width;

    public int Height => this.source.Height;

    public unsafe void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
    {
        int srcRowBytes = sourceArea.Width * this.processor.Source.BytesPerPixel;
        int dstRowBytes = sourceArea.Width * this.processor.Destination.BytesPerPixel;
        byte[] row = new byte[srcRowBytes];
        for (int y = 0; y < sourceArea.Height; y++)
        {
            this.source.CopyPixels(new Rectangle(sourceArea.X, sourceArea.Y + y, sourceArea.Width, 1), srcRowBytes, row);
            Span<byte> dstRow = buffer.Slice(y * cbStride, dstRowBytes);
            fixed (byte* pIn = row)
            fixed (byte* pOut = dstRow)
            {
                this.processor.Process(pIn, srcRowBytes, pOut, dstRowBytes);
            }
        }
    }
}
