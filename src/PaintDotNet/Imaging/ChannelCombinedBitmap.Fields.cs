using System;

namespace PaintDotNet.Imaging
{
    internal static partial class ChannelCombinedBitmap
    {
        private sealed partial class Impl<TPixelOutputN, TPixelChannel1>
        {
            // One buffering source per output channel, in channel order.
            private RentedArray<CopyPixelsBufferingSource<TPixelChannel1>> channelSources;

            /// <summary>
            /// Takes its own reference to each channel source; all must be the size of the first,
            /// which is the size of the combined bitmap.
            /// </summary>
            public Impl(ReadOnlySpan<IBitmapSource<TPixelChannel1>> channelSources)
                : base(channelSources[0].Size)
            {
                for (int i = 1; i < channelSources.Length; ++i)
                {
                    if (channelSources[i].Size != channelSources[0].Size)
                    {
                        throw new ArgumentException("All channel sources must be the same size");
                    }
                }

                this.channelSources = new RentedArray<CopyPixelsBufferingSource<TPixelChannel1>>(channelSources.Length, true);
                for (int i = 0; i < channelSources.Length; ++i)
                {
                    this.channelSources[i] = new CopyPixelsBufferingSource<TPixelChannel1>(channelSources[i]);
                }
            }
        }
    }
}
