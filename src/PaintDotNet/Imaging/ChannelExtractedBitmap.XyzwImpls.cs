/*
 * Exposes one channel of a four-channel bitmap as a one-channel bitmap. Each concrete class pairs
 * a source pixel layout with an output element a quarter its size: 16 to 4, 8 to 2, or 4 to 1
 * bytes. ImplBase wraps the source in a buffering source. Its OnCopyPixels splits each request
 * into slices and hands each slice to the subclass's OnCopySlicePixels. That method reinterprets
 * both regions and calls ExtractChannel with the stored channel index.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;
using static PaintDotNet.Numerics.Operators;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static partial class ChannelExtractedBitmap
{
    private abstract partial class ImplBase<
        TPixelSource,
        TPixelOutput> :
        BitmapSourceBase<TPixelOutput>,
        IBitmapSourceTransform<TPixelSource>
        where TPixelSource : unmanaged, INaturalPixelInfo
        where TPixelOutput : unmanaged, INaturalPixelInfo
    {
        protected ImplBase(IBitmapSource<TPixelSource> source, int channelIndex)
            : base(source.Size)
        {
            // The buffering wrapper produces the paired source and destination slices used in
            // OnCopyPixels, so the source and output pixel types can differ in size; Dispose
            // releases it before the base class.
            this.source = new CopyPixelsBufferingSource<TPixelSource>(source);
            this.channelIndex = channelIndex;
        }

        protected int ChannelIndex => this.channelIndex;

        public IBitmapSource<TPixelSource> Source => this.source.Source;

        protected override void Dispose(bool disposing)
        {
            this.source.Dispose(disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<TPixelOutput> dst, Point2Int32 srcOffset)
        {
            // ReadOnlySource: the slice's source region is only read, and the extracted channel is
            // written straight into the slice's destination.
            foreach (CopyPixelsBufferingSlice<TPixelSource, TPixelOutput> slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource))
            {
                OnCopySlicePixels(in slice);
            }
        }

        /// <summary>
        /// The untyped pointer call is routed to the base class's CopyPixels, so callers through
        /// the plain interface reach the same OnCopyPixels path.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    private sealed class ImplXyzw128<TPixelSourceXyzw128, TPixelOutputX32> :
        ImplBase<TPixelSourceXyzw128, TPixelOutputX32>
        where TPixelSourceXyzw128 : unmanaged, INaturalPixelInfo
        where TPixelOutputX32 : unmanaged, INaturalPixelInfo
    {
        static ImplXyzw128()
        {
            // Runs once per closed generic type before its first use; 16 and 4 match the casts
            // below, one Vector128<float> per source pixel and one float per output pixel.
            VerifyPixelSizes(16, 4);
        }

        public ImplXyzw128(IBitmapSource<TPixelSourceXyzw128> source, int channelIndex)
            : base(source, channelIndex)
        {
        }

        protected override void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelSourceXyzw128, TPixelOutputX32> slice)
        {
            // The int index is cast to ChannelIndex to pick which of the four float lanes of each
            // source pixel is written to the matching output float.
            ExtractChannel.Invoke(slice.Destination.Cast<float>(), slice.Source.Cast<Vector128<float>>(), (ChannelIndex)this.ChannelIndex);
        }
    }

    private sealed class ImplXyzw64<TPixelSourceXyzw64, TPixelOutputX16> :
        ImplBase<TPixelSourceXyzw64, TPixelOutputX16>
        where TPixelSourceXyzw64 : unmanaged, INaturalPixelInfo
        where TPixelOutputX16 : unmanaged, INaturalPixelInfo
    {
        static ImplXyzw64()
        {
            VerifyPixelSizes(8, 2);
        }

        public ImplXyzw64(IBitmapSource<TPixelSourceXyzw64> source, int channelIndex)
            : base(source, channelIndex)
        {
        }

        protected override void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelSourceXyzw64, TPixelOutputX16> slice)
        {
            // Each 8-byte source pixel is read as one ulong holding four 16-bit channels, and one
            // ushort is written per output pixel.
            ExtractChannel.Invoke(slice.Destination.Cast<ushort>(), slice.Source.Cast<ulong>(), (ChannelIndex)this.ChannelIndex);
        }
    }

    private sealed class ImplXyzw32<TPixelSourceXyzw32, TPixelOutputX8> :
        ImplBase<TPixelSourceXyzw32, TPixelOutputX8>
        where TPixelSourceXyzw32 : unmanaged, INaturalPixelInfo
        where TPixelOutputX8 : unmanaged, INaturalPixelInfo
    {
        static ImplXyzw32()
        {
            VerifyPixelSizes(4, 1);
        }

        public ImplXyzw32(IBitmapSource<TPixelSourceXyzw32> source, int channelIndex)
            : base(source, channelIndex)
        {
        }

        protected override void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelSourceXyzw32, TPixelOutputX8> slice)
        {
            // Same scheme at 8 bits: each source pixel is four byte channels packed into one uint,
            // and one byte is written per output pixel.
            ExtractChannel.Invoke(slice.Destination.Cast<byte>(), slice.Source.Cast<uint>(), (ChannelIndex)this.ChannelIndex);
        }
    }

    private sealed partial class ImplGenericNChannel<TPixelSourceN, TPixelOutput1> :
        BitmapSourceBase<TPixelOutput1>,
        IBitmapSourceTransform<TPixelSourceN>
        where TPixelSourceN : unmanaged, INaturalPixelInfo
        where TPixelOutput1 : unmanaged, INaturalPixelInfo
    {
        protected override void Dispose(bool disposing)
        {
            // Releases the source wrapper before the base class disposes.
            this.source.Dispose(disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixelSourceN> Source => this.source.Source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
