/*
 * Converts pixels by copying their channels and appending an opaque one. It works slice by slice
 * from a buffering source over the destination, and row by row within each slice.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class AppendOpaqueChannelFormatConverter<TPixelIn, TPixelOut, TChannel>
{
    private CopyPixelsBufferingSource<TPixelIn> source;

    /// <summary>
    /// Copies each pixel's channels and appends one more, set to the channel's largest value (fully
    /// opaque).
    /// </summary>
    protected override unsafe void OnCopyPixels(RegionPtr<TPixelOut> dst, Point2Int32 srcOffset)
    {
        // Three byte-sized channels give 3, so each output pixel has 4 channels; this assumes
        // TPixelIn is a whole number of channels.
        int channelCount = sizeof(TPixelIn) / sizeof(TChannel);

        // Each slice pairs a destination region with source pixels read at the matching offset.
        foreach (var processSlice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing))
        {
            var tempDst = processSlice.Destination;
            var tempSrc = processSlice.Source;

            // Walks destination and source rows together, so row strides are handled by the
            // enumerator.
            var rowEnum = RegionPtr.EnumerateRowsMultiple(tempDst, tempSrc);
            while (rowEnum.MoveNext())
            {
                var tempDstRow = rowEnum.Current1;
                var tempSrcRow = rowEnum.Current2;
                TChannel* pDstCh = (TChannel*)tempDstRow.Ptr;
                TChannel* pSrcCh = (TChannel*)tempSrcRow.Ptr;

                for (int x = 0; x < tempDstRow.Width; ++x)
                {
                    for (int c = 0; c < channelCount; ++c)
                    {
                        pDstCh[c] = pSrcCh[c];
                    }

                    // The appended channel gets the channel type's maximum, for example 255 for
                    // bytes or 65535 for 16-bit channels.
                    pDstCh[channelCount] = TChannel.MaxValue;

                    // The source advances by its channel count and the destination by one more, so
                    // pixel x of both rows stays aligned.
                    pSrcCh += channelCount;
                    pDstCh += channelCount + 1;
                }
            }
        }
    }
}
