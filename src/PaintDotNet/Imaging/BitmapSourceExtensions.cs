/*
 * Extension methods over bitmap sources that read pixels into caller memory, copy sources into new
 * bitmaps and wrap sources in derived ones built by the imaging factory. Lock, region and pointer
 * copies check pixel formats where no pixel type ties them together, then pass the whole read
 * window to the pointer CopyPixels64. That method checks the rect against the source's bounds and
 * copies it in row bands, each small enough for the source's 32-bit CopyPixels. ToBitmap allocates
 * a bitmap, sets its resolution and palette, and fills it through those same copy paths. The
 * Create and TryCreate methods forward to the factory, some through its shared Instance and some
 * through a counted reference that is released on return.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal static partial class BitmapSourceExtensions
{
    /// <summary>
    /// This is kept in its own non-returning method so that the throw and the string formatting
    /// stay out of the inlined callers.
    /// </summary>
    [DoesNotReturn]
    private static void ThrowMismatchedPixelFormats(
        in PixelFormat dstFormat,
        in PixelFormat srcFormat)
    {
        // The message gives the source's format first, which is the reverse of the parameter
        // order.
        throw new UnsupportedPixelFormatException($"The source ({srcFormat.GetName()}) and destination ({dstFormat.GetName()}) pixel formats do not match");
    }

    /// <summary>
    /// x and y are source coordinates. The copy goes through the nuint CopyPixels overload below,
    /// and a one-pixel buffer is always small enough to reach the source's 32-bit CopyPixels
    /// directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe TPixel GetPixelSlow<TPixel>(
        this IBitmapSource<TPixel> source,
        int x,
        int y)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Taking the address of a local counts as assigning it in C#, so it can be returned once
        // the copy has filled it.
        TPixel result;
        // This reads a single pixel by copying a 1x1 rect into a stack local. The stride and
        // buffer size are both one pixel. It is slow per call, so it is meant for occasional reads
        // rather than loops.
        source.CopyPixels(&result, sizeof(TPixel), (nuint)sizeof(TPixel), new RectInt32(x, y, 1, 1));
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static TPixel GetPixelSlow<TPixel>(
        this IBitmapSource<TPixel> source,
        Point2Int32 pt)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // This only splits the point into its coordinates for the overload above.
        return source.GetPixelSlow(pt.X, pt.Y);
    }

    /// <summary>
    /// With no pixel type known, the pixel is written as raw bytes in the source's own pixel
    /// format. The caller chooses the span length from that format.
    /// </summary>
    internal static unsafe void GetPixelSlow(
        this IBitmapSource source,
        Span<byte> dst,
        int x,
        int y)
    {
        // dst must hold at least one pixel of the source format. Its length serves as both the
        // stride and the buffer size for a 1x1 copy.
        fixed (byte* pDst = &dst.GetPinnableReference())
        {
            // The int length binds to the nint overload, so it is checked on its way to nuint and
            // then routed by size like any other copy.
            source.CopyPixels(
                pDst,
                dst.Length,
                dst.Length,
                new RectInt32(x, y, 1, 1));
        }
    }

    internal static void GetPixelSlow(
        this IBitmapSource source,
        Span<byte> dst,
        Point2Int32 pt)
    {
        // This only splits the point into its coordinates.
        source.GetPixelSlow(dst, pt.X, pt.Y);
    }

    /// <summary>
    /// A single adapter class serves as both a MagicScaler image container and a pixel source. Each
    /// call creates a new adapter over the source, with an optional colour profile.
    /// </summary>
    internal static PhotoSauce.MagicScaler.IImageContainer AsImageContainer(
        this IBitmapSource source,
        IColorProfile? colorProfile = null)
    {
        return new BitmapSourceAsPixelSource(source, colorProfile);
    }

    /// <summary>
    /// This returns the same kind of adapter as a pixel source. The output format is left to the
    /// adapter.
    /// </summary>
    internal static PhotoSauce.MagicScaler.IPixelSource AsPixelSource(
        this IBitmapSource source,
        IColorProfile? colorProfile = null)
    {
        return new BitmapSourceAsPixelSource(source, colorProfile);
    }

    /// <summary>
    /// This overload also passes the caller's pixel format Guid to the adapter.
    /// </summary>
    internal static PhotoSauce.MagicScaler.IPixelSource AsPixelSource(
        this IBitmapSource source,
        Guid pixelFormat,
        IColorProfile? colorProfile = null)
    {
        return new BitmapSourceAsPixelSource(source, pixelFormat, colorProfile);
    }

    /// <summary>
    /// This is the typed counterpart of the untyped check in the helpers file. It gives the colour
    /// back as a TPixel value instead of rented bytes, so the caller has nothing to dispose.
    /// </summary>
    internal static bool IsSolidColorBitmapSource<TPixel>(
        this IBitmapSource<TPixel> source,
        out TPixel color)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // A solid-colour source reports its colour directly. If the source is not one, a
        // metadata-only transform is unwrapped and its inner source is tested recursively, since
        // such a transform does not change the pixel values.
        using var solidSource = source.TryCastOrCreateRefUnsafe<ISolidColorBitmapSource<TPixel>>();

        if (solidSource.HasRef)
        {
            // The typed interface exposes the colour as a value, so it is read directly from the
            // cast source.
            color = solidSource.Ref.Color;
            return true;
        }
        else
        {
            using var xform = source.TryCastOrCreateRefUnsafe<IBitmapSourceMetadataOnlyTransform<TPixel>>();
            if (xform.HasRef)
            {
                // Chains of metadata-only transforms are followed one level per call. Each level's
                // handles are disposed after its return value has been computed.
                return IsSolidColorBitmapSource(xform.Ref.Source, out color);
            }
            else
            {
                // Any other source is treated as not solid, even if all its pixels happen to
                // match. The out colour is default in that case.
                color = default;
                return false;
            }
        }
    }

    /// <summary>
    /// The copy methods use this as the default rect when none is given, and as the limit that any
    /// requested rect is checked against.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectInt32 Bounds(this IBitmapSource source)
    {
        // The bounds always start at the origin and span the source's full size.
        return new RectInt32(Point2Int32.Zero, source.Size);
    }

    /// <summary>
    /// This is used by ToBitmap. Returning true means only that the source had a palette that was
    /// handed to the target.
    /// </summary>
    internal static bool CopyPaletteTo(this IBitmapSource source, IBitmap target)
    {
        // A source with no palette leaves the target unchanged and returns false.
        using var palette = source.GetPalette();
        // GetPalette returning null is the no-palette case, so nothing is set on the target.
        if (palette is null)
        {
            return false;
        }

        // The palette reference is released when the method returns, after SetPalette has been
        // called with it.
        target.SetPalette(palette);
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void CopyPixels(
        this IBitmapSource source,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize,
        in RectInt32? srcRect)
    {
        // Buffers up to uint.MaxValue bytes go straight to the 32-bit overload. Anything larger is
        // validated here and then copied in bands by CopyPixelsBig.
        if (bufferSize <= uint.MaxValue)
        {
            // The unchecked cast cannot drop any bits, because the test above has already bounded
            // the size.
            source.CopyPixels(pBuffer, bufferStride, unchecked((uint)bufferSize), srcRect);
        }
        else
        {
            // Only this path measures the needed size itself before copying in bands.
            CopyPixelsBig(source, pBuffer, bufferStride, bufferSize, srcRect);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void CopyPixels(
        this IBitmapSource source,
        void* pBuffer,
        int bufferStride,
        nint bufferSize,
        in RectInt32? srcRect)
    {
        // A negative size throws OverflowException here, rather than being turned into a huge
        // unsigned length.
        source.CopyPixels(pBuffer, bufferStride, checked((nuint)bufferSize), srcRect);
    }

    /// <summary>
    /// This is reached only for buffers larger than uint.MaxValue bytes, which cannot be passed
    /// whole to the 32-bit CopyPixels. The region is measured in bytes, not pixels.
    /// </summary>
    private static unsafe void CopyPixelsBig(
        IBitmapSource source,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize,
        RectInt32? srcRect)
    {
        int bpp = source.PixelFormat.GetBitsPerPixel();
        // The width has to be expressible in whole bytes, so sub-byte formats are rejected before
        // the size is computed.
        if ((bpp % 8) != 0)
        {
            throw new UnsupportedPixelFormatException(source.PixelFormat.GetName());
        }

        // Compute the needed buffer size.
        RectInt32 rect = srcRect ?? source.Bounds();
        // For example, 32 bpp gives 4 bytes per pixel.
        int bytesPerPixel = bpp / 8;
        // The width is counted in bytes. For example, 1000 pixels at 16 bytes each gives 16000
        // bytes per row, and checked throws if the product overflows int.
        SizeInt32 size = new SizeInt32(
            checked(rect.Width * bytesPerPixel),
            rect.Height);

        // A byte region over the caller's buffer is built only so that its BufferSize gives the
        // bytes these rows need at this stride.
        var region = new RegionPtr<byte>(source, (byte*)pBuffer, size, bufferStride);

        // Verify the buffer is big enough.
        if (bufferSize < (nuint)region.BufferSize)
        {
            // Both sizes are printed with group separators so the shortfall can be read off the
            // message.
            throw new InsufficientBufferException($"{bufferSize:N0} < {region.BufferSize:N0}");
        }

        // Copy the pixels to the buffer.
        source.CopyPixels64(pBuffer, bufferStride, srcRect, bpp);
    }

    /// <summary>
    /// The source's origin is read, with a window the size of the lock. The lock's format must
    /// match the source's.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyPixels(this IBitmapSource source, IBitmapLock dst)
    {
        source.CopyPixels64(dst);
    }

    /// <summary>
    /// The same as above, but the read window starts at srcOffset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyPixels(this IBitmapSource source, IBitmapLock dst, Point2Int32 srcOffset)
    {
        source.CopyPixels64(dst, srcOffset);
    }

    /// <summary>
    /// A byte region lets a caller copy any whole-byte format without a pixel type. Its width
    /// counts bytes and is converted to pixels before the copy.
    /// </summary>
    internal static unsafe void CopyPixels(
        this IBitmapSource source,
        RegionPtr<byte> dst,
        Point2Int32 srcOffset)
    {
        int bpp = source.PixelFormat.GetBitsPerPixel();
        // This is the same whole-byte rule as in CopyPixels64, checked early so that the width
        // division below is exact.
        if ((bpp & 7) != 0)
        {
            throw new UnsupportedPixelFormatException(source.PixelFormat.GetName());
        }

        int bytesPerPixel = bpp / 8;
        // dst.Width is in bytes. For example, with 3-byte pixels a width of 10 throws, while 9
        // copies 3 pixels.
        if ((dst.Width % bytesPerPixel) != 0)
        {
            throw new ArgumentException("The region's width is not a whole number of pixels", nameof(dst));
        }
        
        // bpp is passed on, so the banded copy does not query the pixel format again.
        source.CopyPixels64(
            dst.Ptr,
            dst.Stride,
            new RectInt32(srcOffset.X, srcOffset.Y, dst.Width / bytesPerPixel, dst.Height),
            bpp);
    }

    /// <summary>
    /// Unlike the untyped lock overloads, these typed ones check both arguments for null before
    /// copying.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyPixels<TPixel>(
        this IBitmapSource<TPixel> source,
        IBitmapLock dst)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.Begin().IsNotNull(source).IsNotNull(dst).Check();
        source.CopyPixels64(dst);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyPixels<TPixel>(
        this IBitmapSource<TPixel> source,
        IBitmapLock dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // A null dst would otherwise fail later, inside the format comparison.
        Validate.Begin().IsNotNull(source).IsNotNull(dst).Check();
        source.CopyPixels64(dst, srcOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyPixels<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Only the source is null-checked here. The region is used as given.
        Validate.IsNotNull(source);

        source.CopyPixels64(dst);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyPixels<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(source);
        source.CopyPixels64(dst, srcOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void CopyPixels<TPixel>(
        this IBitmapSource<TPixel> source,
        ExtentPtr<TPixel> dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The extent is copied as a single row of dst.Length pixels, and its buffer size is used
        // as the stride. The checked context makes the long-to-int casts throw on overflow. The
        // region is given no owner.
        source.CopyPixels(checked(new RegionPtr<TPixel>(null, dst.Ptr, new SizeInt32(dst.Length, 1), (int)dst.BufferSize)), srcOffset);
    }

    /// <summary>
    /// The copy starts at the source's origin.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void CopyPixels64<TPixel>(
        this IBitmapSource<TPixel> source,
        IBitmapLock dst)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        source.CopyPixels64(dst, Point2Int32.Zero);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64<TPixel>(
        this IBitmapSource<TPixel> source,
        IBitmapLock dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Both formats are read into locals and compared before any pixel is written.
        PixelFormat dstFormat = dst.PixelFormat;
        PixelFormat srcFormat = source.PixelFormat;
        // Raw bytes are copied with no conversion, so the lock and the source must share a pixel
        // format. A mismatch throws UnsupportedPixelFormatException.
        VerifyMatchingPixelFormats(dstFormat, srcFormat);

        // The lock's buffer is viewed as TPixel, and the read window is the lock's size placed at
        // srcOffset. A window that reaches past the source's bounds throws in the banded copy.
        source.CopyPixels64(
            (TPixel*)dst.Buffer,
            dst.BufferStride,
            new RectInt32(srcOffset, dst.Size));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void CopyPixels64<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The copy starts at the source's origin.
        source.CopyPixels64(dst, Point2Int32.Zero);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // No format check is made, because the region and the source share the pixel type TPixel.
        // The read window is the region's size placed at srcOffset.
        source.CopyPixels64(
            dst.Ptr,
            dst.Stride,
            new RectInt32(srcOffset, dst.Size));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64(
        this IBitmapSource source,
        IBitmapLock dst)
    {
        // A null bpp lets the banded copy take it from the source's format.
        source.CopyPixels64(dst, bpp: null);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64(
        this IBitmapSource source,
        IBitmapLock dst,
        int? bpp)
    {
        // The copy starts at the source's origin.
        source.CopyPixels64(dst, Point2Int32.Zero, bpp);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64(
        this IBitmapSource source,
        IBitmapLock dst,
        Point2Int32 srcOffset)
    {
        // A null bpp means the source's own format is used.
        source.CopyPixels64(dst, srcOffset, bpp: null);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64(
        this IBitmapSource source,
        IBitmapLock dst,
        Point2Int32 srcOffset,
        int? bpp)
    {
        // Raw bytes are copied, so the lock's format has to equal the source's. A mismatch throws
        // before the buffer is touched.
        PixelFormat dstFormat = dst.PixelFormat;
        PixelFormat srcFormat = source.PixelFormat;
        VerifyMatchingPixelFormats(dstFormat, srcFormat);

        // bpp passes through unchanged, and null is resolved later from the source's format.
        source.CopyPixels64(
            dst.Buffer,
            dst.BufferStride,
            new RectInt32(srcOffset, dst.Size),
            bpp);
    }

    /// <summary>
    /// This resolves to the generic region copy in the helpers file, which checks TPixel against
    /// the untyped source's format.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void CopyPixels64<TPixel>(
        this IBitmapSource source,
        RegionPtr<TPixel> dst)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        source.CopyPixels64(dst, Point2Int32.Zero);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64(
        this IBitmapSource source,
        void* pBuffer,
        int bufferStride,
        in RectInt32? sourceRect = null)
    {
        // A null sourceRect stands for the whole source. This is resolved in the overload below.
        source.CopyPixels64(pBuffer, bufferStride, sourceRect, bpp: null);
    }

    /// <summary>
    /// This is where the lock, region and big-buffer copies end up. It resolves bpp, checks the
    /// rect, then calls the source's 32-bit CopyPixels once per band, each band written at its own
    /// row of the buffer.
    /// </summary>
    internal static unsafe void CopyPixels64(
        this IBitmapSource source,
        void* pBuffer,
        int bufferStride,
        in RectInt32? sourceRect,
        int? bpp)
    {
        // A caller that already knows the bits per pixel can pass it in to avoid asking the pixel
        // format again. A null value falls back to the source's own format.
        int bpp2 = bpp ?? source.PixelFormat.GetBitsPerPixel();

        // A row copy is addressed in whole bytes, so only formats whose bits per pixel are a
        // multiple of 8 are accepted. For example, 32 bpp passes and 1 or 4 bpp throws. An
        // explicit bpp argument skips the format query but still has to pass this check.
        if ((bpp2 & 7) != 0)
        {
            // The message names the source's format even when the bad bpp came from the caller.
            throw new UnsupportedPixelFormatException(source.PixelFormat.GetName());
        }

        var sourceBounds = source.Bounds();
        // With no rect given, GetValueOrDefault picks the full bounds, which always pass the check
        // below.
        var rect = sourceRect.GetValueOrDefault(sourceBounds);
        // The rect must lie wholly within the source bounds. A rect that only partly overlaps
        // them is rejected here rather than passed on to the source's CopyPixels.
        if (rect.Left < sourceBounds.Left || rect.Top < sourceBounds.Top || rect.Right > sourceBounds.Right || rect.Bottom > sourceBounds.Bottom)
        {
            throw new ArgumentOutOfRangeException($"{nameof(sourceRect)} ({rect}) is outside the source's bounds ({sourceBounds})");
        }

        var left = rect.Left;
        var top = rect.Top;
        var right = rect.Right;

        // Copies are split into horizontal bands of at most copyHeight rows so that each band's
        // byte size fits the 32-bit buffer size that the underlying CopyPixels takes. The loop
        // bounds come from rect, so the last band is cut at rect.Bottom.
        var copyHeight = BitmapUtil.GetLargeCopyHeight(bufferStride);
        // An empty rect (height 0) runs no bands and copies nothing.
        for (int y = rect.Top; y < rect.Bottom; y += copyHeight)
        {
            // For example, with rows 0 to 2500 and a copyHeight of 1000, the bands cover 0–1000,
            // 1000–2000 and 2000–2500.
            var bottom = Math.Min(y + copyHeight, rect.Bottom);
            // FromEdges keeps the rect's left and right on every band, so each band spans the full
            // width and only the row range changes.
            var subRect = RectInt32.FromEdges(left, y, right, bottom);

            // The destination row is offset from the rect's own top, not from zero. Row rect.Top
            // of the source therefore always lands in buffer row 0, whatever srcOffset was.
            source.CopyPixels(
                BitmapUtil.GetRowPointer(pBuffer, bufferStride, subRect.y - top),
                bufferStride,
                BitmapUtil.GetBufferSize32(subRect.Width, subRect.Height, bufferStride, bpp2),
                subRect);
        }
    }

    /// <summary>
    /// This forwards to the factory's channel replacer. The ChannelIndex overloads cast the enum to
    /// int for the same factory call.
    /// </summary>
    public static IBitmapSource CreateChannelReplacer(
        this IBitmapSource source,
        int channelIndex,
        IBitmapSource channelSource)
    {
        return ImagingFactory.Instance.CreateChannelReplacedBitmap(source, channelIndex, channelSource);
    }

    internal static IBitmapSource CreateChannelReplacer(
        this IBitmapSource source,
        ChannelIndex channelIndex,
        IBitmapSource channelSource)
    {
        // The enum's numeric value is used as the channel index.
        return ImagingFactory.Instance.CreateChannelReplacedBitmap(source, (int)channelIndex, channelSource);
    }

    /// <summary>
    /// The typed form keeps the source's pixel type in its result. The replacement channel comes
    /// from an untyped source.
    /// </summary>
    public static IBitmapSource<TPixel> CreateChannelReplacer<TPixel>(
        this IBitmapSource<TPixel> source,
        int channelIndex,
        IBitmapSource channelSource)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The int index goes to the factory as it is.
        return ImagingFactory.Instance.CreateChannelReplacedBitmap<TPixel>(source, channelIndex, channelSource);
    }

    internal static IBitmapSource<TPixel> CreateChannelReplacer<TPixel>(
        this IBitmapSource<TPixel> source,
        ChannelIndex channelIndex,
        IBitmapSource channelSource)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The enum's numeric value is used as the channel index.
        return ImagingFactory.Instance.CreateChannelReplacedBitmap<TPixel>(source, (int)channelIndex, channelSource);
    }

    /// <summary>
    /// The caller picks the output format here. The generic overloads take it from TPixelOutput
    /// instead.
    /// </summary>
    public static IBitmapSource CreateChannelExtractor(
        this IBitmapSource source,
        int channelIndex,
        in PixelFormat outputPixelFormat)
    {
        return ImagingFactory.Instance.CreateChannelExtractedBitmap(source, channelIndex, in outputPixelFormat);
    }

    internal static IBitmapSource CreateChannelExtractor(
        this IBitmapSource source,
        ChannelIndex channelIndex,
        in PixelFormat outputPixelFormat)
    {
        // The enum's numeric value is used as the channel index.
        return ImagingFactory.Instance.CreateChannelExtractedBitmap(source, (int)channelIndex, in outputPixelFormat);
    }

    /// <summary>
    /// The output pixel type comes from TPixelOutput, while the source stays untyped.
    /// </summary>
    public static IBitmapSource<TPixelOutput> CreateChannelExtractor<TPixelOutput>(
        this IBitmapSource source,
        int channelIndex)
        where TPixelOutput : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateChannelExtractedBitmap<TPixelOutput>(source, channelIndex);
    }

    internal static IBitmapSource<TPixelOutput> CreateChannelExtractor<TPixelOutput>(
        this IBitmapSource source,
        ChannelIndex channelIndex)
        where TPixelOutput : unmanaged, INaturalPixelInfo
    {
        // The enum's numeric value is used as the channel index.
        return ImagingFactory.Instance.CreateChannelExtractedBitmap<TPixelOutput>(source, (int)channelIndex);
    }

    public static IBitmapSource CreateScaler(
        this IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode)
    {
        // The null is cast so that the call binds to the IColorContext overload rather than the
        // IColorProfile one, which otherwise has the same shape.
        return source.CreateScaler(dstSize, mode, (IColorContext?)null);
    }

    internal static IBitmapSource CreateScaler(
        this IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode,
        IColorContext? colorContext,
        GammaMode? gammaMode = null)
    {
        // The colour context and the optional gamma mode both go to the factory as they are.
        return ImagingFactory.Instance.CreateBitmapScaler(source, dstSize, mode, colorContext, gammaMode);
    }

    public static IBitmapSource<TPixel> CreateScaler<TPixel>(
        this IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The cast picks the IColorContext overload for the same reason as in the untyped form.
        return source.CreateScaler(dstSize, mode, (IColorContext?)null);
    }

    internal static IBitmapSource<TPixel> CreateScaler<TPixel>(
        this IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode,
        IColorContext? colorContext,
        GammaMode? gammaMode = null)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The factory result is disposed after Cast. Cast is expected to return its own reference
        // for the caller to keep.
        using var bitmapSource = ImagingFactory.Instance.CreateBitmapScaler<TPixel>(source, dstSize, mode, colorContext, gammaMode);
        return Cast<TPixel>(bitmapSource);
    }

    /// <summary>
    /// This is the profile-based counterpart of the context scaler above. The factory call differs
    /// only in the colour argument.
    /// </summary>
    internal static IBitmapSource CreateScaler(
        this IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
    {
        // The colour profile and gamma mode go to the factory as they are.
        return ImagingFactory.Instance.CreateBitmapScaler(source, dstSize, mode, colorProfile, gammaMode);
    }

    internal static IBitmapSource<TPixel> CreateScaler<TPixel>(
        this IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The result is disposed here for the same reason as the other typed scaler: Cast returns
        // the caller's reference.
        using var bitmapSource = ImagingFactory.Instance.CreateBitmapScaler<TPixel>(source, dstSize, mode, colorProfile, gammaMode);
        return Cast<TPixel>(bitmapSource);
    }

    public static IBitmapSource CreateClipper(
        this IBitmapSource source,
        RectInt32 rect)
    {
        // The rect goes to the factory as it is.
        return ImagingFactory.Instance.CreateBitmapClipper(source, rect);
    }

    public static IBitmapSource CreateClipper(
        this IBitmapSource source,
        Point2Int32 offset)
    {
        SizeInt32 size = source.Size;

        // This clips from offset to the bottom-right corner. For example, a 100x80 source with
        // offset (10,20) gives the rect (10,20,90,60).
        return source.CreateClipper(
            new RectInt32(offset, size.Width - offset.X, size.Height - offset.Y));
    }

    /// <summary>
    /// This clips a rect of the given size from the source's top-left corner.
    /// </summary>
    public static IBitmapSource CreateClipper(
        this IBitmapSource source,
        SizeInt32 size)
    {
        return source.CreateClipper(new RectInt32(0, 0, size));
    }

    /// <summary>
    /// The typed clipper keeps the source's pixel type in its result.
    /// </summary>
    public static IBitmapSource<TPixel> CreateClipper<TPixel>(
        this IBitmapSource<TPixel> source,
        RectInt32 rect)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateBitmapClipper<TPixel>(source, rect);
    }

    /// <summary>
    /// This uses the typed source's own size to reach the bottom-right corner.
    /// </summary>
    public static IBitmapSource<TPixel> CreateClipper<TPixel>(
        this IBitmapSource<TPixel> source,
        Point2Int32 offset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        SizeInt32 size = source.Size;

        // This is the same corner-to-edge clip as the untyped overload, using the source's size.
        return source.CreateClipper(
            new RectInt32(offset, size.Width - offset.X, size.Height - offset.Y));
    }

    public static IBitmapSource<TPixel> CreateClipper<TPixel>(
        this IBitmapSource<TPixel> source,
        SizeInt32 size)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The clip starts at (0,0) and has the given size.
        return source.CreateClipper(new RectInt32(0, 0, size));
    }

    /// <summary>
    /// Only the typed clipper takes an extend mode, which is passed straight to the factory along
    /// with the rect.
    /// </summary>
    public static IBitmapSource<TPixel> CreateClipper<TPixel>(
        this IBitmapSource<TPixel> source,
        RectInt32 sourceRect,
        BitmapExtendMode extendMode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateBitmapClipper<TPixel>(source, sourceRect, extendMode);
    }

    /// <summary>
    /// Colour matrix transforms are offered only for the two 128-bit float pixel types shown. Both
    /// call the same Create, and each keeps its own type.
    /// </summary>
    internal static IBitmapSource<ColorRgba128Float> CreateColorMatrixTransform(
        this IBitmapSource<ColorRgba128Float> source,
        Matrix4x4Float matrix)
    {
        return ColorMatrixBitmapTransform.Create(source, matrix);
    }

    internal static IBitmapSource<ColorPrgba128Float> CreateColorMatrixTransform(
        this IBitmapSource<ColorPrgba128Float> source,
        Matrix4x4Float matrix)
    {
        return ColorMatrixBitmapTransform.Create(source, matrix);
    }

    public static IBitmapSource CreateColorTransformer(
        this IBitmapSource source,
        IColorContext? sourceContext,
        IColorContext? dstContext,
        in PixelFormat dstPixelFormat)
    {
        // The factory reference is released on return, while the created transformer stays with
        // the caller.
        using var imagingFactory = ImagingFactory.CreateRef();
        // The destination format is a value here. The typed overloads take it from their type
        // parameter instead.
        return imagingFactory.CreateColorTransformedBitmap(source, sourceContext, dstContext, in dstPixelFormat);
    }

    /// <summary>
    /// This uses the same counted-reference pattern as the context overload, but with profiles.
    /// </summary>
    internal static IBitmapSource CreateColorTransformer(
        this IBitmapSource source,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile,
        in PixelFormat dstPixelFormat)
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap(source, sourceProfile, dstProfile, in dstPixelFormat);
    }

    /// <summary>
    /// The result's pixel type comes from TPixel, so no destination format parameter is needed.
    /// </summary>
    public static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IBitmapSource source,
        IColorContext? sourceContext,
        IColorContext? dstContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap<TPixel>(source, sourceContext, dstContext);
    }

    /// <summary>
    /// This uses profiles instead of contexts, with the output type taken from TPixel.
    /// </summary>
    internal static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IBitmapSource source,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap<TPixel>(source, sourceProfile, dstProfile);
    }

    /// <summary>
    /// Gamma conversion uses the shared factory Instance rather than a counted reference, and it
    /// keeps the source's float pixel type.
    /// </summary>
    internal static IBitmapSource<ColorPrgba128Float> CreateGammaConverter(
        this IBitmapSource<ColorPrgba128Float> sourcePrgba128F,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile)
    {
        return ImagingFactory.Instance.CreateGammaConvertedBitmap(
            sourcePrgba128F,
            sourceProfile,
            dstProfile);
    }

    /// <summary>
    /// This is the same conversion for the other float pixel type.
    /// </summary>
    internal static IBitmapSource<ColorRgba128Float> CreateGammaConverter(
        this IBitmapSource<ColorRgba128Float> sourceRgba128F,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile)
    {
        return ImagingFactory.Instance.CreateGammaConvertedBitmap(
            sourceRgba128F,
            sourceProfile,
            dstProfile);
    }

    /// <summary>
    /// The transform options go to the factory as they are. The typed form keeps the source's pixel
    /// type.
    /// </summary>
    public static IBitmapSource CreateFlipRotator(
        this IBitmapSource source,
        BitmapTransformOptions options)
    {
        return ImagingFactory.Instance.CreateBitmapFlipRotator(source, options);
    }

    public static IBitmapSource<TPixel> CreateFlipRotator<TPixel>(
        this IBitmapSource<TPixel> source,
        BitmapTransformOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateBitmapFlipRotator<TPixel>(source, options);
    }

    /// <summary>
    /// Each format-converter overload takes a factory reference only for the duration of the call.
    /// They differ in whether the target format is a value or a type parameter, and in whether a
    /// dither level is given.
    /// </summary>
    public static IBitmapSource CreateFormatConverter(
        this IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateFormatConvertedBitmap(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
    }

    public static IBitmapSource<TPixelDst> CreateFormatConverter<TPixelDst>(
        this IBitmapSource source,
        BitmapDitherType dither, 
        IPalette? palette, 
        double alphaThresholdPercent, 
        BitmapPaletteType paletteTranslate)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateFormatConvertedBitmap<TPixelDst>(source, dither, palette, alphaThresholdPercent, paletteTranslate);
    }

    /// <summary>
    /// Only the target format is given here. The dither and palette settings are left to the
    /// factory.
    /// </summary>
    public static IBitmapSource CreateFormatConverter(
        this IBitmapSource source,
        in PixelFormat dstFormat)
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateFormatConvertedBitmap(source, in dstFormat);
    }

    /// <summary>
    /// This overload adds a dither level to the settings of the first one.
    /// </summary>
    public static IBitmapSource CreateFormatConverter(
        this IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        int ditherLevel,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateFormatConvertedBitmap(source, in dstFormat, dither, ditherLevel, palette, alphaThresholdPercent, paletteTranslate);
    }

    /// <summary>
    /// The typed form with a dither level, where the target type comes from TDstPixel.
    /// </summary>
    public static IBitmapSource<TDstPixel> CreateFormatConverter<TDstPixel>(
        this IBitmapSource source,
        BitmapDitherType dither,
        int ditherLevel,
        IPalette? palette, 
        double alphaThresholdPercent, 
        BitmapPaletteType paletteTranslate)
        where TDstPixel : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateFormatConvertedBitmap<TDstPixel>(source, dither, ditherLevel, palette, alphaThresholdPercent, paletteTranslate);
    }

    /// <summary>
    /// With only a target type given, every other setting is left to the factory.
    /// </summary>
    public static IBitmapSource<TPixelDst> CreateFormatConverter<TPixelDst>(
        this IBitmapSource source)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateFormatConvertedBitmap<TPixelDst>(source);
    }

    public static IBitmapSource CreateScaler(
        this IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode interpolationMode)
    {
        // This older interpolation enum takes a separate factory path from the
        // BitmapInterpolationMode2 overloads.
        return source.CreateScaler(dstSize.width, dstSize.height, interpolationMode);
    }

    /// <summary>
    /// Width and height are passed to the factory as separate values.
    /// </summary>
    public static IBitmapSource CreateScaler(
        this IBitmapSource source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode interpolationMode)
    {
        return ImagingFactory.Instance.CreateBitmapScaler(source, dstWidth, dstHeight, interpolationMode);
    }

    /// <summary>
    /// The typed form splits the size just as the untyped one does.
    /// </summary>
    public static IBitmapSource<TPixel> CreateScaler<TPixel>(
        this IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode interpolationMode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return source.CreateScaler(dstSize.width, dstSize.height, interpolationMode);
    }

    public static IBitmapSource<TPixel> CreateScaler<TPixel>(
        this IBitmapSource<TPixel> source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode interpolationMode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The result keeps the source's pixel type.
        return ImagingFactory.Instance.CreateBitmapScaler<TPixel>(source, dstWidth, dstHeight, interpolationMode);
    }

    /// <summary>
    /// This copies the whole source into a new bitmap allocated with no special options.
    /// </summary>
    public static IBitmap ToBitmap(this IBitmapSource source)
    {
        return ToBitmap(source, BitmapAllocationOptions.None);
    }

    internal static IBitmap ToBitmap(
        this IBitmapSource source,
        BitmapAllocationOptions allocOptions)
    {
        Validate.IsNotNull(source);

        // The work is done by the rect form, with the full bounds passed as the rect.
        return source.ToBitmap(new RectInt32(0, 0, source.Size), allocOptions);
    }

    public static IBitmap ToBitmap(
        this IBitmapSource source,
        RectInt32 rect)
    {
        return source.ToBitmap(rect, BitmapAllocationOptions.None);
    }

    internal static IBitmap ToBitmap(
        this IBitmapSource source,
        RectInt32 rect,
        BitmapAllocationOptions allocOptions)
    {
        // The check runs before the pixel format or any other property is read.
        Validate.IsNotNull(source);

        PixelFormat pixelFormat = source.PixelFormat;
        // The new bitmap takes the rect's size and the source's pixel format. Resolution and
        // palette are carried over before the pixels are copied from rect.Location.
        ILockedBitmap dstBitmap = BitmapAllocator.Allocate(rect.Size, in pixelFormat, allocOptions);
        dstBitmap.Resolution = source.Resolution;
        // The palette copy result is ignored, because a source without a palette is a valid case.
        source.CopyPaletteTo(dstBitmap);
        // The read window is the bitmap's size placed at rect.Location. A rect outside the source
        // throws in the banded copy after the bitmap has been allocated.
        source.CopyPixels64(dstBitmap, rect.Location);
        // The caller owns the returned bitmap.
        return dstBitmap;
    }

    public static IBitmap<TPixel> ToBitmap<TPixel>(
        this IBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // This check is repeated in the overload it calls.
        Validate.IsNotNull(source);

        return ToBitmap(source, BitmapAllocationOptions.None);
    }

    internal static IBitmap<TPixel> ToBitmap<TPixel>(
        this IBitmapSource<TPixel> source,
        BitmapAllocationOptions allocOptions)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(source);

        // This copies the whole source into a bitmap of the same size. Here the pixels are copied
        // before the palette, which is the reverse of the order in the untyped ToBitmap.
        ILockedBitmap<TPixel> dstBitmap = BitmapAllocator.Allocate<TPixel>(source.Size, allocOptions);
        dstBitmap.Resolution = source.Resolution;
        // AsRegionPtr leads to the typed region copy, which skips the format check because the
        // types already match.
        source.CopyPixels(dstBitmap.AsRegionPtr());
        source.CopyPaletteTo(dstBitmap);
        return dstBitmap;
    }

    public static IBitmap<TPixel> ToBitmap<TPixel>(
        this IBitmapSource<TPixel> source,
        RectInt32 rect)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(source);

        // The rect form with no special allocation options.
        return ToBitmap(source, rect, BitmapAllocationOptions.None);
    }

    internal static IBitmap<TPixel> ToBitmap<TPixel>(
        this IBitmapSource<TPixel> source,
        RectInt32 rect,
        BitmapAllocationOptions allocOptions)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(source);

        // Only rect is copied. Its top-left becomes (0,0) in the new bitmap.
        ILockedBitmap<TPixel> dstBitmap = BitmapAllocator.Allocate<TPixel>(rect.Size, allocOptions);
        dstBitmap.Resolution = source.Resolution;
        // The region has the rect's size, so the read window matches rect exactly.
        source.CopyPixels(dstBitmap.AsRegionPtr(), rect.Location);
        source.CopyPaletteTo(dstBitmap);
        return dstBitmap;
    }

    /// <summary>
    /// The source is wrapped by the class's Create method and returned with the same pixel type.
    /// </summary>
    internal static IBitmapSource<TPixel> WithDoubleBufferingPerRow<TPixel>(
        this IBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return DoubleBufferedPerRowBitmapSource<TPixel>.Create(source);
    }

    internal static IBitmapSource<TPixel> WithDoubleBuffering<TPixel>(
        this IBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // This is the whole-source counterpart of the per-row wrapper above.
        return DoubleBufferedBitmapSource<TPixel>.Create(source);
    }

    /// <summary>
    /// These overloads describe the input by a CICP colour space instead of a source profile or
    /// context. Each takes a factory reference only for the duration of the call.
    /// </summary>
    public static IBitmapSource CreateColorTransformer(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext? dstColorContext,
        in PixelFormat dstFormat)
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap(source, sourceCicpColorSpace, dstColorContext, in dstFormat);
    }

    internal static IBitmapSource CreateColorTransformer(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile? dstColorProfile,
        in PixelFormat dstFormat)
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap(source, sourceCicpColorSpace, dstColorProfile, in dstFormat);
    }

    /// <summary>
    /// The output type comes from TPixelDst, while the source stays untyped.
    /// </summary>
    public static IBitmapSource<TPixelDst> CreateColorTransformer<TPixelDst>(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext? dstColorContext)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap<TPixelDst>(source, sourceCicpColorSpace, dstColorContext);
    }

    internal static IBitmapSource<TPixelDst> CreateColorTransformer<TPixelDst>(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile? dstColorProfile)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap<TPixelDst>(source, sourceCicpColorSpace, dstColorProfile);
    }

    /// <summary>
    /// The result keeps the source's own pixel type.
    /// </summary>
    public static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext? dstColorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap<TPixel>(source, sourceCicpColorSpace, dstColorContext);
    }

    internal static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile? dstColorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var imagingFactory = ImagingFactory.CreateRef();
        return imagingFactory.CreateColorTransformedBitmap<TPixel>(source, sourceCicpColorSpace, dstColorProfile);
    }

    /// <summary>
    /// The Try forms use the shared factory Instance and report failure through the bool. Under
    /// NotNullWhen, colorTransformer is non-null whenever true is returned.
    /// </summary>
    internal static bool TryCreateColorTransformer(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext? dstColorContext,
        in PixelFormat dstFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformer)
    {
        return ImagingFactory.Instance.TryCreateColorTransformedBitmap(source, sourceCicpColorSpace, dstColorContext, in dstFormat, out colorTransformer);
    }

    /// <summary>
    /// Unlike the context form, the destination profile here is non-nullable.
    /// </summary>
    internal static bool TryCreateColorTransformer(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile,
        in PixelFormat dstFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformer)
    {
        return ImagingFactory.Instance.TryCreateColorTransformedBitmap(source, sourceCicpColorSpace, dstColorProfile, in dstFormat, out colorTransformer);
    }

    /// <summary>
    /// The typed output comes from TPixelDst, and the result is passed through from the factory.
    /// </summary>
    internal static bool TryCreateColorTransformer<TPixelDst>(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext? dstColorContext,
        [NotNullWhen(true)] out IBitmapSource<TPixelDst>? colorTransformer)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.TryCreateColorTransformedBitmap<TPixelDst>(source, sourceCicpColorSpace, dstColorContext, out colorTransformer);
    }

    internal static bool TryCreateColorTransformer<TPixelDst>(
        this IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile? dstColorProfile,
        [NotNullWhen(true)] out IBitmapSource<TPixelDst>? colorTransformer)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.TryCreateColorTransformedBitmap<TPixelDst>(source, sourceCicpColorSpace, dstColorProfile, out colorTransformer);
    }

    /// <summary>
    /// This keeps the source's pixel type, and the factory's result and out value pass straight
    /// through.
    /// </summary>
    internal static bool TryCreateColorTransformer<TPixel>(
        this IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext? dstColorContext,
        [NotNullWhen(true)] out IBitmapSource<TPixel>? colorTransformer)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.TryCreateColorTransformedBitmap<TPixel>(source, sourceCicpColorSpace, dstColorContext, out colorTransformer);
    }

    internal static bool TryCreateColorTransformer<TPixel>(
        this IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile? dstColorProfile,
        [NotNullWhen(true)] out IBitmapSource<TPixel>? colorTransformer)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.TryCreateColorTransformedBitmap<TPixel>(source, sourceCicpColorSpace, dstColorProfile, out colorTransformer);
    }
}
