// Stand-in for PhotoSauce.MagicScaler (not served here): separable resampling of a pixel source.
// Pixels are read as floats with associated (premultiplied) alpha, filtered horizontally, then
// vertically, with the kernel widened by the downscale ratio, and written back in the source
// format. With linear blending, 8-bit sources are taken from sRGB to linear light and back.
using System.Drawing;
using PhotoSauce.MagicScaler.Experimental;
using PhotoSauce.MagicScaler.Interpolators;

namespace PhotoSauce.MagicScaler;

internal sealed class ScaleTransform : IPixelSource
{
    private readonly IPixelSource source;
    private readonly PixelFormatInfo format;
    private readonly IInterpolator kernel;
    private readonly double blur;
    private readonly bool linearBlend;

    public ScaleTransform(IPixelSource source, int width, int height, InterpolationSettings interpolation, bool linearBlend)
    {
        ArgumentOutOfRangeException.ThrowIfLessThan(width, 1);
        ArgumentOutOfRangeException.ThrowIfLessThan(height, 1);
        this.source = source;
        this.format = PixelFormatInfo.Get(source.Format);
        this.Width = width;
        this.Height = height;
        this.kernel = interpolation.WeightingFunction ?? new Spline36Interpolator();
        this.blur = interpolation.Blur;
        this.linearBlend = linearBlend && !this.format.IsFloat && !this.format.IsLinear;
    }

    public Guid Format => this.source.Format;

    public int Width { get; }

    public int Height { get; }

    /// <summary>For each output position: the first source index and the weights from there on.</summary>
    private (int Start, float[] Weights)[] ComputeWeights(int srcSize, int dstSize, int first, int count)
    {
        double scale = (double)srcSize / dstSize;
        double filterScale = Math.Max(1d, scale) * this.blur;
        double support = this.kernel.Support * filterScale;
        var result = new (int, float[])[count];
        for (int k = 0; k < count; k++)
        {
            double center = (first + k + 0.5) * scale - 0.5;
            int lo = (int)Math.Floor(center - support) + 1;
            int hi = (int)Math.Ceiling(center + support) - 1;
            int start = Math.Clamp(lo, 0, srcSize - 1);
            int end = Math.Clamp(hi, 0, srcSize - 1);
            var w = new double[end - start + 1];
            double sum = 0;
            for (int i = lo; i <= hi; i++)
            {
                double v = this.kernel.GetValue(Math.Abs(i - center) / filterScale);
                w[Math.Clamp(i, 0, srcSize - 1) - start] += v;
                sum += v;
            }
            if (sum == 0)
            {
                // a kernel narrower than the sample spacing: take the nearest sample
                Array.Clear(w);
                w[Math.Clamp((int)Math.Round(center), start, end) - start] = 1;
                sum = 1;
            }
            var wf = new float[w.Length];
            for (int i = 0; i < w.Length; i++)
            {
                wf[i] = (float)(w[i] / sum);
            }
            result[k] = (start, wf);
        }
        return result;
    }

    public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
    {
        if (sourceArea.X < 0 || sourceArea.Y < 0 || sourceArea.Right > this.Width || sourceArea.Bottom > this.Height)
        {
            throw new ArgumentOutOfRangeException(nameof(sourceArea));
        }
        if (sourceArea.Width == 0 || sourceArea.Height == 0)
        {
            return;
        }

        var cols = this.ComputeWeights(this.source.Width, this.Width, sourceArea.X, sourceArea.Width);
        var rows = this.ComputeWeights(this.source.Height, this.Height, sourceArea.Y, sourceArea.Height);
        int x0 = cols.Min(c => c.Start), x1 = cols.Max(c => c.Start + c.Weights.Length);
        int y0 = rows.Min(r => r.Start), y1 = rows.Max(r => r.Start + r.Weights.Length);
        int srcW = x1 - x0, srcH = y1 - y0, outW = sourceArea.Width;
        int bpp = this.format.BytesPerPixel;

        // read the needed source rows and filter each horizontally
        float[] horizontal = new float[srcH * outW * 4];
        byte[] srcRow = new byte[srcW * bpp];
        float[] line = new float[srcW * 4];
        for (int y = 0; y < srcH; y++)
        {
            this.source.CopyPixels(new Rectangle(x0, y0 + y, srcW, 1), srcRow.Length, srcRow);
            this.format.Unpack(srcRow, line, srcW);
            this.Associate(line, srcW);
            int o = y * outW * 4;
            for (int x = 0; x < outW; x++)
            {
                var (start, w) = cols[x];
                float b = 0, g = 0, r = 0, a = 0;
                int s = (start - x0) * 4;
                for (int i = 0; i < w.Length; i++, s += 4)
                {
                    b += line[s] * w[i]; g += line[s + 1] * w[i]; r += line[s + 2] * w[i]; a += line[s + 3] * w[i];
                }
                int d = o + x * 4;
                horizontal[d] = b; horizontal[d + 1] = g; horizontal[d + 2] = r; horizontal[d + 3] = a;
            }
        }

        // filter vertically and write each output row
        float[] outLine = new float[outW * 4];
        for (int y = 0; y < sourceArea.Height; y++)
        {
            var (start, w) = rows[y];
            Array.Clear(outLine);
            for (int i = 0; i < w.Length; i++)
            {
                int s = (start - y0 + i) * outW * 4;
                float wi = w[i];
                for (int j = 0; j < outLine.Length; j++)
                {
                    outLine[j] += horizontal[s + j] * wi;
                }
            }
            this.Dissociate(outLine, outW);
            this.format.Pack(outLine, buffer.Slice(y * cbStride, outW * bpp), outW);
        }
    }

    private void Associate(Span<float> px, int count)
    {
        for (int i = 0; i < count; i++)
        {
            int o = i * 4;
            if (this.linearBlend)
            {
                px[o] = (float)ParametricCurve.Srgb.ToLinear(px[o]);
                px[o + 1] = (float)ParametricCurve.Srgb.ToLinear(px[o + 1]);
                px[o + 2] = (float)ParametricCurve.Srgb.ToLinear(px[o + 2]);
            }
            float a = px[o + 3];
            px[o] *= a; px[o + 1] *= a; px[o + 2] *= a;
        }
    }

    private void Dissociate(Span<float> px, int count)
    {
        for (int i = 0; i < count; i++)
        {
            int o = i * 4;
            float a = px[o + 3];
            float inv = a > 0f ? 1f / a : 0f;
            px[o] *= inv; px[o + 1] *= inv; px[o + 2] *= inv;
            if (this.linearBlend)
            {
                px[o] = (float)ParametricCurve.Srgb.FromLinear(px[o]);
                px[o + 1] = (float)ParametricCurve.Srgb.FromLinear(px[o + 1]);
                px[o + 2] = (float)ParametricCurve.Srgb.FromLinear(px[o + 2]);
            }
        }
    }
}

/// <summary>The output of <see cref="MagicImageProcessor.BuildPipeline"/>: a pixel source that reads the processed image.</summary>
public sealed class ProcessingPipeline : IDisposable
{
    internal ProcessingPipeline(IPixelSource pixelSource, ProcessImageSettings settings)
    {
        this.PixelSource = pixelSource;
        this.Settings = settings;
    }

    public IPixelSource PixelSource { get; }

    public ProcessImageSettings Settings { get; }

    /// <summary>
    /// Disposing does nothing in this stub; MagicScaler's pipeline releases its buffers and the
    /// transforms it built.
    /// </summary>
    public void Dispose()
    {
    }
}

public static class MagicImageProcessor
{
    /// <summary>Builds a pipeline that scales <paramref name="imgSource"/> to the settings' size
    /// (Stretch: exactly that size; another mode keeps the aspect ratio within it; a zero side
    /// follows the other), in the source's format. Sharpening is not applied.</summary>
    public static ProcessingPipeline BuildPipeline(IPixelSource imgSource, ProcessImageSettings settings)
    {
        ArgumentNullException.ThrowIfNull(imgSource);
        ArgumentNullException.ThrowIfNull(settings);
        int sw = imgSource.Width, sh = imgSource.Height;
        int w = settings.Width, h = settings.Height;
        if (w == 0 && h == 0)
        {
            (w, h) = (sw, sh);
        }
        else if (w == 0)
        {
            w = Math.Max(1, (int)Math.Round((double)sw * h / sh));
        }
        else if (h == 0)
        {
            h = Math.Max(1, (int)Math.Round((double)sh * w / sw));
        }
        else if (settings.ResizeMode != CropScaleMode.Stretch)
        {
            // Every mode other than Stretch fits the image inside the box here; in MagicScaler,
            // Crop, the default mode, fills the whole box and crops what overflows, and Pad fills
            // it with borders, so only Max behaves like this.
            double ratio = Math.Min((double)w / sw, (double)h / sh);
            (w, h) = (Math.Max(1, (int)Math.Round(sw * ratio)), Math.Max(1, (int)Math.Round(sh * ratio)));
        }
        IPixelSource output = w == sw && h == sh
            ? imgSource
            : new ScaleTransform(imgSource, w, h, settings.Interpolation, settings.BlendingMode == GammaMode.Linear);
        return new ProcessingPipeline(output, settings);
    }
}
