/*
 * Converts pixels from one color profile to another, with an optional red/blue swap on input and
 * on output. Impl4x32FTo4x32F keeps 16-byte float pixels throughout, while Impl4x8To4x32F reads
 * 4-byte pixels and writes 16-byte float pixels. Each constructor checks pixel sizes, takes
 * references to both profiles and builds a processor through MagicScalerHelpers. For each buffered
 * slice, OnCopyPixels optionally swizzles the input and runs the processor into the destination.
 * It then restores alpha from the source when the format is not premultiplied, and optionally
 * swizzles the output.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using static PaintDotNet.Numerics.Operators;

namespace PaintDotNet.Imaging;

internal static partial class GammaConversionBitmapTransform
{
    private sealed partial class Impl4x32FTo4x32F<TPixel> :
        BitmapSourceBase<TPixel>,
        IGammaConversionBitmapTransform<TPixel, TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public unsafe Impl4x32FTo4x32F(
            IBitmapSource<TPixel> source,
            IColorProfile sourceProfile,
            IColorProfile dstProfile,
            bool swizzleInputRgbToBgr,
            bool swizzleOutputBgrToRgb)
            : base(source.Size)
        {
            // Only the size is checked, so any 16-byte pixel type passes; below it is treated as
            // four floats per pixel.
            if (sizeof(TPixel) != sizeof(ColorRgba128Float))
            {
                throw new UnsupportedPixelFormatException(typeof(TPixel).FullName!);
            }

            this.source = new(source);
            this.sourceProfile = sourceProfile.CreateRef();
            this.dstProfile = dstProfile.CreateRef();
            this.swizzleInputRgbToBgr = swizzleInputRgbToBgr;
            this.swizzleOutputBgrToRgb = swizzleOutputBgrToRgb;

            {
                GammaMode sourceGammaMode = sourceProfile.GetGammaMode();
                GammaMode dstGammaMode = dstProfile.GetGammaMode();

                // Each side's gamma mode picks the companded or the linear pixel format, so the
                // same two profiles yield a different processor depending on whether each end is
                // linear.
                this.processor = MagicScalerHelpers.GetConversionProcessor(
                    sourceGammaMode.Select(compandedPixelFormat, linearPixelFormat),
                    dstGammaMode.Select(compandedPixelFormat, linearPixelFormat),
                    sourceProfile,
                    dstProfile);
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the buffering wrapper, both profile references and the cached color context,
        /// then the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.source.Dispose(disposing);
            this.sourceProfile.Free(disposing);
            this.dstProfile.Free(disposing);
            this.dstColorContext.Free(disposing);

            base.Dispose(disposing);
        }

        public IColorProfile ColorProfile => this.dstProfile;

        /// <summary>
        /// Created from the destination profile on first access and cached for later calls; Dispose
        /// frees the cached value.
        /// </summary>
        public IColorContext ColorContext => this.dstColorContext ??= this.dstProfile.GetColorContext();

        public IBitmapSource<TPixel> Source => this.source.Source;

        IBitmapSource IBitmapSourceTransform.Source => this.Source;

        public IColorProfile SourceColorProfile => this.sourceProfile;

        public bool SwizzleInputRgbToBgr => this.swizzleInputRgbToBgr;

        public bool SwizzleOutputBgrToRgb => this.swizzleOutputBgrToRgb;

        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            // ReadOnlySource means the slice source is not written, which is why the input swizzle
            // below writes into the destination instead.
            foreach (CopyPixelsBufferingSlice<TPixel, TPixel> slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource))
            {
                if (swizzleInputRgbToBgr)
                {
                    // The swapped copy goes into the destination, and the processor then converts
                    // the destination in place; without a swizzle it reads the source directly.
                    Xyzw128ToZyxw128.Invoke(slice.Destination.Cast<Vector128<float>>(), slice.Source.Cast<Vector128<float>>());
                    this.processor.Process(slice.Destination, slice.Destination);
                }
                else
                {
                    this.processor.Process(slice.Source, slice.Destination);
                }

                if (!isPremultipliedPixelFormat)
                {
                    // When the format is not premultiplied, lane W of each output pixel is set
                    // from the source pixel's W, so alpha comes through the conversion unchanged.
                    // This holds even after an input swizzle, because slice.Source still holds the
                    // original pixels.
                    SetChannel.Invoke(slice.Destination.Cast<Vector128<float>>(), slice.Destination.Cast<Vector128<float>>(), ChannelIndex.W, slice.Source.Cast<Vector128<float>>());
                }

                if (swizzleOutputBgrToRgb)
                {
                    // Runs last, after alpha has been restored, so the swap applies to the
                    // converted and alpha-restored pixels.
                    Xyzw128ToZyxw128.Invoke(slice.Destination.Cast<Vector128<float>>(), slice.Destination.Cast<Vector128<float>>());
                }
            }
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    private sealed partial class Impl4x8To4x32F<TPixel4x8Source, TPixel4x32FDst> :
        BitmapSourceBase<TPixel4x32FDst>,
        IGammaConversionBitmapTransform<TPixel4x8Source, TPixel4x32FDst>
        where TPixel4x8Source : unmanaged, INaturalPixelInfo
        where TPixel4x32FDst : unmanaged, INaturalPixelInfo
    {
        public unsafe Impl4x8To4x32F(
            IBitmapSource<TPixel4x8Source> source,
            IColorProfile sourceProfile,
            IColorProfile dstProfile,
            bool swizzleInputRgbToBgr,
            bool swizzleOutputBgrToRgb)
            : base(source.Size)
        {
            // The source must be 4 bytes per pixel and the destination 16 bytes; any types of
            // these sizes are accepted.
            if (sizeof(TPixel4x8Source) != sizeof(ColorBgra32))
            {
                throw new UnsupportedPixelFormatException(typeof(TPixel4x8Source).FullName!);
            }

            if (sizeof(TPixel4x32FDst) != sizeof(ColorRgba128Float))
            {
                throw new UnsupportedPixelFormatException(typeof(TPixel4x32FDst).FullName!);
            }

            this.source = new(source);
            this.sourceProfile = sourceProfile.CreateRef();
            this.dstProfile = dstProfile.CreateRef();
            this.swizzleInputRgbToBgr = swizzleInputRgbToBgr;
            this.swizzleOutputBgrToRgb = swizzleOutputBgrToRgb;

            {
                // The source gamma mode's result is discarded. The processor's input format is
                // always sourceMagicPixelFormat, and only the destination's gamma mode picks
                // between companded and linear output.
                _ = sourceProfile.GetGammaMode();
                GammaMode dstGammaMode = dstProfile.GetGammaMode();

                this.processor = MagicScalerHelpers.GetConversionProcessor(
                    sourceMagicPixelFormat,
                    dstGammaMode.Select(dstCompandedMagicPixelFormat, dstLinearMagicPixelFormat),
                    sourceProfile,
                    dstProfile);
            }

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            this.source.Dispose(disposing);
            this.sourceProfile.Free(disposing);
            this.dstProfile.Free(disposing);
            this.dstColorContext.Free(disposing);

            base.Dispose(disposing);
        }

        public IColorProfile ColorProfile => this.dstProfile;

        public IColorContext ColorContext => this.dstColorContext ??= this.dstProfile.GetColorContext();

        public IBitmapSource<TPixel4x8Source> Source => this.source.Source;

        IBitmapSource IBitmapSourceTransform.Source => this.Source;

        public IColorProfile SourceColorProfile => this.sourceProfile;

        public bool SwizzleInputRgbToBgr => this.swizzleInputRgbToBgr;

        public bool SwizzleOutputBgrToRgb => this.swizzleOutputBgrToRgb;

        protected override void OnCopyPixels(RegionPtr<TPixel4x32FDst> dst, Point2Int32 srcOffset)
        {
            foreach (CopyPixelsBufferingSlice<TPixel4x8Source, TPixel4x32FDst> slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.ReadOnlySource))
            {
                RegionPtr<TPixel4x8Source> regionToProcess;

                if (swizzleInputRgbToBgr)
                {
                    // Swizzled source pixels are staged in the destination itself. Viewed as
                    // 4-byte pixels, a destination row is four times its width, and the slice at x
                    // = width*3 is its last quarter. For width 10, the 160-byte row holds 40 small
                    // pixels, and staging uses small pixels 30 to 39, bytes 120 to 159.
                    RegionPtr<uint> swizzleRegion = slice.Destination.Cast<TPixel4x8Source>().Slice(new(slice.Destination.Width * 3, 0, slice.Destination.Size)).Cast<uint>();
                    Xyzw32ToZyxw32.Invoke(swizzleRegion, slice.Source.Cast<uint>());
                    regionToProcess = swizzleRegion.Cast<TPixel4x8Source>();
                }
                else
                {
                    regionToProcess = slice.Source;
                }

                // Reads either the staging area or the untouched source and writes full 16-byte
                // pixels across the whole destination row.
                this.processor.Process(regionToProcess, slice.Destination);

                if (!sourceIsPremultiplied)
                {
                    // Alpha is read from the original source pixels, viewed as ColorRgba32, and
                    // written into lane W of each float destination pixel.
                    SetChannel.Invoke(slice.Destination.Cast<Vector128<float>>(), slice.Destination.Cast<ColorRgba128Float>(), ChannelIndex.W, slice.Source.Cast<ColorRgba32>());
                }

                if (swizzleOutputBgrToRgb)
                {
                    // Same in-place output swap as the float-to-float case, applied after alpha is
                    // restored.
                    Xyzw128ToZyxw128.Invoke(slice.Destination.Cast<Vector128<float>>(), slice.Destination.Cast<Vector128<float>>());
                }
            }
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // Routes the untyped pointer call to the base class's CopyPixels, which ends in
            // OnCopyPixels above.
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
