/*
 * Builds each output pixel by interleaving values from several single-channel sources, with one
 * source per channel slot. Dispose releases every channel source, then the container that holds
 * them, then the base class. OnCopyPixels walks the sources in order. For each source it
 * enumerates slices of the destination region, reads that source's pixels for the slice, and
 * scatters them into the slot that matches the source's index.
 */
using System;

using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal static partial class ChannelCombinedBitmap
    {
        private sealed partial class Impl<TPixelOutputN, TPixelChannel1>
            : BitmapSourceBase<TPixelOutputN>
              where TPixelOutputN : unmanaged, INaturalPixelInfo
              where TPixelChannel1 : unmanaged, INaturalPixelInfo
        {
            protected override void Dispose(bool disposing)
            {
                var channelSources = this.channelSources;
                if (channelSources.Length > 0)
                {
                    for (int i = 0; i < channelSources.Length; ++i)
                    {
                        DisposableExtensions.Dispose(ref channelSources[i], disposing);
                    }

                    // The field is reset before the container is disposed, so the instance no
                    // longer refers to the released storage.
                    this.channelSources = default;
                    channelSources.Dispose();
                }

                base.Dispose(disposing);
            }

            protected override unsafe void OnCopyPixels(
                RegionPtr<TPixelOutputN> dst,
                Point2Int32 srcOffset)
            {
                var channelSourcesSpan = channelSources.Span;
                var channelSourcesCount = channelSourcesSpan.Length;

                for (int channelIndex = 0; channelIndex < channelSourcesSpan.Length; ++channelIndex)
                {
                    CopyPixelsBufferingSource<TPixelChannel1> channelSource = channelSourcesSpan[channelIndex];

                    using var enumerator = channelSource.EnumerateSlices<TPixelOutputN>(
                            dst,
                            srcOffset,
                            CopyPixelsBufferingOptions.ReadOnlySource).
                        GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        var slice = enumerator.Current;

                        for (int y = 0; y < slice.Source.Height; ++y)
                        {
                            TPixelChannel1* pChannel1 = slice.Source.GetAddressOfRow(y);
                            // The destination row is viewed as a run of channel values, and adding
                            // channelIndex selects this source's slot in the first pixel. For
                            // example, with three sources and channelIndex 1, writes land at
                            // elements 1, 4, 7 and so on, because pOutput then steps by the source
                            // count.
                            TPixelChannel1* pOutput = ((TPixelChannel1*)slice.Destination.GetAddressOfRow(y)) + channelIndex;

                            for (int x = 0; x < slice.Source.Width; ++x)
                            {
                                *pOutput = *pChannel1;
                                ++pChannel1;
                                pOutput += channelSourcesCount;
                            }
                        }
                    }
                }
            }
        }
    }
}
