using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// The other halves of the converters whose OnCopyPixels (and, for some, Dispose) stand in files of
// their own: the source they read, which each holds a reference of its own to, and their
// construction.

internal static class BitmapSourceCopyPixelsImplExtensions
{
    /// <summary>
    /// Fills all of dst with the source's pixels of the rectangle of dst's size at srcOffset, the
    /// call the converters make on their source from inside their own OnCopyPixels.
    /// </summary>
    public static void CopyPixelsImpl<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        source.CopyPixels64(dst, srcOffset);
    }
}

internal sealed partial class Bgra32ToPbgra32FormatConverter
{
    private IBitmapSource<ColorBgra32> source;

    public Bgra32ToPbgra32FormatConverter(IBitmapSource<ColorBgra32> source)
        : base(source.Size, source.Resolution)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }
}

internal sealed partial class Pbgra32ToBgra32FormatConverter
{
    private IBitmapSource<ColorPbgra32> source;

    public Pbgra32ToBgra32FormatConverter(IBitmapSource<ColorPbgra32> source)
        : base(source.Size, source.Resolution)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }
}

internal sealed partial class Bgra32SrgbToPrgba128FScRgbColorTransformer
{
    private IBitmapSource<ColorBgra32> source;

    /// <summary>
    /// Entries 0 to 255: an sRGB byte as linear light; entries 256 to 511: alpha / 255.
    /// </summary>
    private static readonly NativeAlloc<float> srgbUI8ToF32AndDivA255Table;

    public Bgra32SrgbToPrgba128FScRgbColorTransformer(IBitmapSource<ColorBgra32> source)
        : base(source.Size, source.Resolution)
    {
        this.source = source.CreateRef();
    }

    /// <summary>
    /// Each straight sRGB pixel becomes linear light premultiplied by its alpha: the colour
    /// channels through the first half of the table, times alpha from the second half.
    /// </summary>
    private static unsafe void ConvertSrgbUI8ToScRgbF32Unchecked(ExtentPtr<ColorPrgba128Float> dstF32, ExtentPtr<ColorBgra32> srcUI8)
    {
        float* pTable = (float*)Unsafe.AsPointer(ref srgbUI8ToF32AndDivA255Table[0]);
        ColorPrgba128Float* pDst = dstF32.Ptr;
        ColorBgra32* pSrc = srcUI8.Ptr;
        ColorBgra32* pSrcEnd = srcUI8.EndPtr;

        while (pSrc < pSrcEnd)
        {
            ColorBgra32 src = *pSrc;
            float a = pTable[256 + src.A];
            *pDst = new ColorPrgba128Float(pTable[src.R] * a, pTable[src.G] * a, pTable[src.B] * a, a);
            ++pSrc;
            ++pDst;
        }
    }
}

internal sealed partial class HdrToneMappedBitmapSource
{
    private CopyPixelsBufferingSource<ColorRgba128Float> source;
    private IColorProfile? colorProfile;
    private readonly HdrToneMapStatistics hdrStatistics;
    private readonly float diffuseWhiteNits;
    private readonly float sceneReferredSdrWhiteLevelNits;

    // The scale from normalized content to diffuse-white-relative values, and the Reinhard
    // roll-off coefficient (1 / peak^2, or 1 when the content does not pass diffuse white).
    private readonly float inputScale;
    private readonly float rollOffCoefficient;
}
