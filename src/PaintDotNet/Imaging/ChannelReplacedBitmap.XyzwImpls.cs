/*
 * Produces a bitmap equal to a four-channel source, except that one channel comes from a separate
 * one-channel bitmap of the same size. ImplBase holds a counted reference to the main source and a
 * buffering wrapper around the channel source. OnCopyPixels first copies the main source into the
 * destination, then walks slices of the channel source. For each slice, the subclass's
 * OnCopySlicePixels overwrites the chosen channel in place with SetChannel. The subclasses differ
 * only in width: 16, 8 or 4 bytes per source pixel and 4, 2 or 1 bytes per channel value.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System;
using System.Runtime.Intrinsics;
using static PaintDotNet.Numerics.Operators;

namespace PaintDotNet.Imaging;

internal static partial class ChannelReplacedBitmap
{
    private abstract partial class ImplBase<
        TPixelSource,
        TPixelChannel> :
        BitmapSourceBase<TPixelSource>,
        IBitmapSourceTransform<TPixelSource>
        where TPixelSource : unmanaged, INaturalPixelInfo
        where TPixelChannel : unmanaged, INaturalPixelInfo
    {
        protected ImplBase(IBitmapSource<TPixelSource> source, int channelIndex, IBitmapSource<TPixelChannel> channelSource)
            : base(source.Size)
        {
            // Sizes must match exactly because each destination pixel takes its new channel value
            // from the channel source at the same coordinates; the check throws before any field
            // is assigned.
            if (source.Size != channelSource.Size)
            {
                throw new ArgumentException("Source and channel source must be the same pixel size", nameof(channelSource));
            }

            // A new reference to the main source is taken here and released with Free in Dispose,
            // so this object owns that reference for its lifetime.
            this.source = source.CreateRefT();
            this.channelIndex = channelIndex;
            // Only the channel source is wrapped for buffering; the main source is copied into the
            // destination directly, without slicing.
            this.channelSource = new(channelSource);
        }

        protected int ChannelIndex => this.channelIndex;

        public IBitmapSource<TPixelSource> Source => this.source;

        protected override void Dispose(bool disposing)
        {
            this.source.Free(disposing);
            this.channelSource.Dispose(disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// The two steps must stay in this order: the full copy fills every channel, and the slice
        /// loop then overwrites just one; reversed, the copy would put the original channel values
        /// back.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixelSource> dst, Point2Int32 srcOffset)
        {
            // Call CopyPixels on original source pixels
            this.source.CopyPixels(dst, srcOffset);

            // Read channel source into the destination's channel
            foreach (CopyPixelsBufferingSlice<TPixelChannel, TPixelSource> slice in this.channelSource.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource))
            {
                OnCopySlicePixels(in slice);
            }
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // Routes the untyped pointer call to the base class's CopyPixels, which ends in
            // OnCopyPixels above.
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    private sealed class ImplXyzw128<TPixelSourceXyzw128, TPixelChannelX32> :
        ImplBase<TPixelSourceXyzw128, TPixelChannelX32>
        where TPixelSourceXyzw128 : unmanaged, INaturalPixelInfo
        where TPixelChannelX32 : unmanaged, INaturalPixelInfo
    {
        static ImplXyzw128()
        {
            // 16 and 4 match the casts below: each source pixel is viewed as one Vector128<uint>
            // and each channel value as one uint.
            VerifyPixelSizes(16, 4);
        }

        public ImplXyzw128(IBitmapSource<TPixelSourceXyzw128> source, int channelIndex, IBitmapSource<TPixelChannelX32> channelSource)
            : base(source, channelIndex, channelSource)
        {
        }

        protected override void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelChannelX32, TPixelSourceXyzw128> slice)
        {
            // The destination is passed as both output and input, so each pixel is rewritten in
            // place. The three other lanes keep the values copied from the main source in
            // OnCopyPixels, and the chosen lane takes the channel source's uint.
            SetChannel.Invoke(
                slice.Destination.Cast<Vector128<uint>>(),
                slice.Destination.Cast<Vector128<uint>>(),
                (ChannelIndex)this.ChannelIndex,
                slice.Source.Cast<uint>());
        }
    }

    private sealed class ImplXyzw64<TPixelSourceXyzw64, TPixelChannelX16> :
        ImplBase<TPixelSourceXyzw64, TPixelChannelX16>
        where TPixelSourceXyzw64 : unmanaged, INaturalPixelInfo
        where TPixelChannelX16 : unmanaged, INaturalPixelInfo
    {
        static ImplXyzw64()
        {
            VerifyPixelSizes(8, 2);
        }

        public ImplXyzw64(IBitmapSource<TPixelSourceXyzw64> source, int channelIndex, IBitmapSource<TPixelChannelX16> channelSource)
            : base(source, channelIndex, channelSource)
        {
        }

        protected override void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelChannelX16, TPixelSourceXyzw64> slice)
        {
            // Each destination pixel is viewed as one ulong of four 16-bit channels, and one
            // ushort from the channel source replaces the chosen one.
            SetChannel.Invoke(
                slice.Destination.Cast<ulong>(),
                slice.Destination.Cast<ulong>(),
                (ChannelIndex)this.ChannelIndex,
                slice.Source.Cast<ushort>());
        }
    }

    private sealed class ImplXyzw32<TPixelSourceXyzw32, TPixelChannelX8> :
        ImplBase<TPixelSourceXyzw32, TPixelChannelX8>
        where TPixelSourceXyzw32 : unmanaged, INaturalPixelInfo
        where TPixelChannelX8 : unmanaged, INaturalPixelInfo
    {
        static ImplXyzw32()
        {
            VerifyPixelSizes(4, 1);
        }

        public ImplXyzw32(IBitmapSource<TPixelSourceXyzw32> source, int channelIndex, IBitmapSource<TPixelChannelX8> channelSource)
            : base(source, channelIndex, channelSource)
        {
        }

        protected override void OnCopySlicePixels(in CopyPixelsBufferingSlice<TPixelChannelX8, TPixelSourceXyzw32> slice)
        {
            // 8-bit version: each destination pixel is one uint of four byte channels, and one
            // byte from the channel source replaces the chosen one.
            SetChannel.Invoke(
                slice.Destination.Cast<uint>(),
                slice.Destination.Cast<uint>(),
                (ChannelIndex)this.ChannelIndex,
                slice.Source.Cast<byte>());
        }
    }

    private sealed partial class ImplGenericNChannel<TPixelSourceN, TPixelChannel1> :
        BitmapSourceBase<TPixelSourceN>,
        IBitmapSourceTransform<TPixelSourceN>
        where TPixelSourceN : unmanaged, INaturalPixelInfo
        where TPixelChannel1 : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Same release order as ImplBase: the counted reference to the main source, then the
        /// channel source's buffering wrapper, then the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.source.Free(disposing);
            this.channelSource.Dispose(disposing);

            base.Dispose(disposing);
        }

        public IBitmapSource<TPixelSourceN> Source => this.source;

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
