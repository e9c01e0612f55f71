/*
 * Expands single-channel gray pixels into four-channel pixels. It writes the gray value into the
 * first three channels and a fixed alpha value, given at creation, into the fourth. The static
 * constructor checks the pixel sizes once per type combination, which makes the raw
 * channel-pointer walk in OnCopyPixels valid. Source pixels are read slice by slice through a
 * CopyPixelsBufferingSource and converted row by row.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class GrayToOpaqueRgbaFormatConverter<TPixelGray, TPixelRgba, TChannel>
    : BitmapSourceBase<TPixelRgba>, IBitmapSourceTransform<TPixelGray>
    where TPixelGray : unmanaged, INaturalPixelInfo
    where TPixelRgba : unmanaged, INaturalPixelInfo
    where TChannel : unmanaged
{
    /// <summary>
    /// Requires a gray pixel to be exactly one TChannel and an RGBA pixel exactly four. A mismatch
    /// throws during type initialization, so no instance with unsuitable types can be created.
    /// </summary>
    static unsafe GrayToOpaqueRgbaFormatConverter()
    {
        if (sizeof(TPixelGray) != sizeof(TChannel))
        {
            throw new InternalErrorException($"The size of {typeof(TPixelGray).FullName} must equal the size of {typeof(TChannel).FullName}");
        }

        if (sizeof(TPixelRgba) != 4 * sizeof(TChannel))
        {
            throw new InternalErrorException($"The size of {typeof(TPixelRgba).FullName} must be four times the size of {typeof(TChannel).FullName}");
        }
    }

    public static IBitmapSource<TPixelRgba> Create(
        IBitmapSource<TPixelGray> source,
        TChannel opaqueAlpha)
    {
        return new GrayToOpaqueRgbaFormatConverter<TPixelGray, TPixelRgba, TChannel>(
            source,
            opaqueAlpha);
    }

    private GrayToOpaqueRgbaFormatConverter(
        IBitmapSource<TPixelGray> source,
        TChannel opaqueAlpha)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelGray>(source);
        this.opaqueAlpha = opaqueAlpha;
        // Suppressing finalization means no finalizer runs for this instance, so the wrapped
        // source is released only through Dispose.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelGray> Source => source.Source;

    protected override unsafe void OnCopyPixels(RegionPtr<TPixelRgba> dst, Point2Int32 srcOffset)
    {
        // Copied into a local once per call so the per-pixel loop does not reload the field.
        var alpha = this.opaqueAlpha;

        using var e = source
            .EnumerateSlices<TPixelRgba>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource)
            .GetEnumerator();

        while (e.MoveNext())
        {
            var slice = e.Current;

            var rows = RegionPtr.EnumerateRowsMultiple(slice.Destination, slice.Source);

            while (rows.MoveNext())
            {
                var destinationRow = rows.Current1;
                TChannel* pDstChannels = (TChannel*)destinationRow.Ptr;
                TChannel* pSrcChannels = (TChannel*)rows.Current2.Ptr;

                // Source pixel i becomes destination channels 4i..4i+3 as (gray, gray, gray,
                // alpha). For example, gray g at index 2 fills channels 8-11 with g, g, g, alpha.
                // The source advances one channel per pixel and the destination four.
                for (int i = 0; i < destinationRow.Width; ++i)
                {
                    var gray = *pSrcChannels;
                    pDstChannels[0] = gray;
                    pDstChannels[1] = gray;
                    pDstChannels[2] = gray;
                    pDstChannels[3] = alpha;

                    ++pSrcChannels;
                    pDstChannels += 4;
                }
            }
        }
    }

    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect) => this.CopyPixels(
            pBuffer,
            bufferStride,
            bufferSize,
            in srcRect);
}
