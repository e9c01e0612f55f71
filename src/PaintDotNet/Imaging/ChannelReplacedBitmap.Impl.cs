using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// The fields of the channel replacers and the generic N-channel form (one channel of an N-channel
// pixel type, every channel the size of the channel source's pixel, taken from the channel source).
internal static partial class ChannelReplacedBitmap
{
    private abstract partial class ImplBase<TPixelSource, TPixelChannel>
    {
        /// <summary>
        /// The per-format forms reinterpret the pixels as vectors of fixed size: the source pixel
        /// must be <paramref name="sourcePixelSize"/> bytes and the channel pixel
        /// <paramref name="otherPixelSize"/> bytes, or the type cannot be used.
        /// </summary>
        protected static unsafe void VerifyPixelSizes(int sourcePixelSize, int otherPixelSize)
        {
            if (sizeof(TPixelSource) != sourcePixelSize || sizeof(TPixelChannel) != otherPixelSize)
            {
                throw new System.InvalidOperationException($"{typeof(TPixelSource).Name} ({sizeof(TPixelSource)} bytes) and {typeof(TPixelChannel).Name} ({sizeof(TPixelChannel)} bytes) are not {sourcePixelSize} and {otherPixelSize} bytes");
            }
        }

        private IBitmapSource<TPixelSource> source;
        private readonly int channelIndex;
        private CopyPixelsBufferingSource<TPixelChannel> channelSource;

        protected abstract void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelChannel, TPixelSource> slice);
    }

    private sealed partial class ImplGenericNChannel<TPixelSourceN, TPixelChannel1>
    {
        private IBitmapSource<TPixelSourceN> source;
        private readonly int channelIndex;
        private CopyPixelsBufferingSource<TPixelChannel1> channelSource;

        public unsafe ImplGenericNChannel(IBitmapSource<TPixelSourceN> source, int channelIndex, IBitmapSource<TPixelChannel1> channelSource)
            : base(source.Size)
        {
            if (source.Size != channelSource.Size)
            {
                throw new System.ArgumentException("Source and channel source must be the same pixel size", nameof(channelSource));
            }

            int channelCount = sizeof(TPixelSourceN) / sizeof(TPixelChannel1);
            if ((uint)channelIndex >= (uint)channelCount)
            {
                throw new System.ArgumentOutOfRangeException(nameof(channelIndex));
            }

            this.source = source.CreateRef<IBitmapSource<TPixelSourceN>>();
            this.channelIndex = channelIndex;
            this.channelSource = new CopyPixelsBufferingSource<TPixelChannel1>(channelSource);
        }

        /// <summary>
        /// The source pixels are copied first; then the chosen channel of each is overwritten with
        /// the channel source's pixel at the same place.
        /// </summary>
        protected override unsafe void OnCopyPixels(RegionPtr<TPixelSourceN> dst, Point2Int32 srcOffset)
        {
            this.source.CopyPixels(dst, srcOffset);

            int channelByteOffset = this.channelIndex * sizeof(TPixelChannel1);

            foreach (CopyPixelsBufferingSlice<TPixelChannel1, TPixelSourceN> slice in this.channelSource.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource))
            {
                RegionPtr<TPixelChannel1> channel = slice.Source;
                RegionPtr<TPixelSourceN> dstSlice = slice.Destination;

                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    TPixelChannel1* pChannel = (TPixelChannel1*)((byte*)channel.Ptr + ((nint)y * channel.Stride));
                    byte* pDst = (byte*)dstSlice.Ptr + ((nint)y * dstSlice.Stride);

                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        *(TPixelChannel1*)(pDst + ((nint)x * sizeof(TPixelSourceN)) + channelByteOffset) = pChannel[x];
                    }
                }
            }
        }
    }
}
