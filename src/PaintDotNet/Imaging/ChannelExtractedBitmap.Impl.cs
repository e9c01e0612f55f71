using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// The fields of the channel extractors and the generic N-channel form (one channel of an N-channel
// pixel type, every channel the size of the output pixel).
internal static partial class ChannelExtractedBitmap
{
    private abstract partial class ImplBase<TPixelSource, TPixelOutput>
    {
        /// <summary>
        /// The per-format forms reinterpret the pixels as vectors of fixed size: the source pixel
        /// must be <paramref name="sourcePixelSize"/> bytes and the output pixel
        /// <paramref name="otherPixelSize"/> bytes, or the type cannot be used.
        /// </summary>
        protected static unsafe void VerifyPixelSizes(int sourcePixelSize, int otherPixelSize)
        {
            if (sizeof(TPixelSource) != sourcePixelSize || sizeof(TPixelOutput) != otherPixelSize)
            {
                throw new System.InvalidOperationException($"{typeof(TPixelSource).Name} ({sizeof(TPixelSource)} bytes) and {typeof(TPixelOutput).Name} ({sizeof(TPixelOutput)} bytes) are not {sourcePixelSize} and {otherPixelSize} bytes");
            }
        }

        private CopyPixelsBufferingSource<TPixelSource> source;
        private readonly int channelIndex;

        protected abstract void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelSource, TPixelOutput> slice);
    }

    private sealed partial class ImplGenericNChannel<TPixelSourceN, TPixelOutput1>
    {
        private CopyPixelsBufferingSource<TPixelSourceN> source;
        private readonly int channelIndex;

        public unsafe ImplGenericNChannel(IBitmapSource<TPixelSourceN> source, int channelIndex)
            : base(source.Size)
        {
            int channelCount = sizeof(TPixelSourceN) / sizeof(TPixelOutput1);
            if ((uint)channelIndex >= (uint)channelCount)
            {
                throw new System.ArgumentOutOfRangeException(nameof(channelIndex));
            }

            this.source = new CopyPixelsBufferingSource<TPixelSourceN>(source);
            this.channelIndex = channelIndex;
        }

        /// <summary>
        /// Each output pixel is the bytes of the chosen channel of the source pixel.
        /// </summary>
        protected override unsafe void OnCopyPixels(RegionPtr<TPixelOutput1> dst, Point2Int32 srcOffset)
        {
            int channelSize = sizeof(TPixelOutput1);
            int channelByteOffset = this.channelIndex * channelSize;

            foreach (CopyPixelsBufferingSlice<TPixelSourceN, TPixelOutput1> slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource))
            {
                RegionPtr<TPixelSourceN> src = slice.Source;
                RegionPtr<TPixelOutput1> dstSlice = slice.Destination;

                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    byte* pSrc = (byte*)src.Ptr + ((nint)y * src.Stride);
                    TPixelOutput1* pDst = (TPixelOutput1*)((byte*)dstSlice.Ptr + ((nint)y * dstSlice.Stride));

                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        pDst[x] = *(TPixelOutput1*)(pSrc + ((nint)x * sizeof(TPixelSourceN)) + channelByteOffset);
                    }
                }
            }
        }
    }
}
