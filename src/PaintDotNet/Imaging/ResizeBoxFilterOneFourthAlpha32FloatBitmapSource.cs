/*
 * Builds a source whose width and height are each a quarter of the input's, for inputs of
 * ColorAlpha8 or ColorAlpha32Float. For example, 400×300 becomes 100×75. The typed constructors
 * all funnel into one untyped constructor. That constructor probes the input for each interface it
 * can use and rejects sizes that are not multiples of 4. The RenderImpl overloads then pick a
 * loader by source pixel type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides a specialized resize whose destination size is 1/4 that of the source
    /// and uses a box filter to generate output.
    /// The source must be ColorAlpha8 or ColorAlpha32Float, and its width and height must be evenly divisible by 4.
    /// </summary>
    internal sealed partial class ResizeBoxFilterOneFourthAlpha32FloatBitmapSource
        : BitmapSourceBase<ColorAlpha32Float>
        , IBitmapSourceTransform
    {
        /// <summary>
        /// Each of these three fields is null unless the source implements that interface, and more
        /// than one may be set.
        /// </summary>
        private IBitmapSource<ColorAlpha8> sourceA8;
        private IBitmapSource<ColorAlpha32Float> sourceA32F;
        private IMaskFromScansBitmapSource maskFromScansSource;

        private ResizeBoxFilterOneFourthAlpha32FloatBitmapSource(IBitmapSource<ColorAlpha8> source)
            : this((IBitmapSource)source)
        {
        }

        private ResizeBoxFilterOneFourthAlpha32FloatBitmapSource(IBitmapSource<ColorAlpha32Float> source)
            : this((IBitmapSource)source)
        {
        }

        /// <summary>
        /// The base size uses integer division, but any size that would be truncated is rejected
        /// below.
        /// </summary>
        private ResizeBoxFilterOneFourthAlpha32FloatBitmapSource(IBitmapSource source)
            : base(
                new SizeInt32(
                    source.Size.Width / 4,
                    source.Size.Height / 4))
        {
            sourceA8 = source.TryCreateRef<IBitmapSource<ColorAlpha8>>();
            sourceA32F = source.TryCreateRef<IBitmapSource<ColorAlpha32Float>>();
            maskFromScansSource = source.TryCreateRef<IMaskFromScansBitmapSource>();

            // Masking with 3 tests divisibility by 4: a width of 10 gives 10 & 3 = 2, which
            // throws.
            if ((source.Size.Width & 3) != 0 ||
                (source.Size.Height & 3) != 0)
            {
                throw new ArgumentException("source must have a width and height that are multiples of 4");
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref sourceA8, disposing);
            DisposableUtil.Free(ref sourceA32F, disposing);
            DisposableUtil.Free(ref maskFromScansSource, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Prefers the ColorAlpha8 reference when one exists.
        /// </summary>
        public IBitmapSource Source => (IBitmapSource?)sourceA8 ?? sourceA32F;

        /// <summary>
        /// Passing the loader struct as a type parameter lets one generic routine read either
        /// source format, converting ColorAlpha8 to ColorAlpha32Float as it loads.
        /// </summary>
        private static void RenderImpl(RegionPtr<ColorAlpha32Float> dst, RegionPtr<ColorAlpha8> src)
        {
            RenderImpl<ColorAlpha8, Alpha8ToAlpha32FloatLoader>(dst, src);
        }

        private static void RenderImpl(RegionPtr<ColorAlpha32Float> dst, RegionPtr<ColorAlpha32Float> src)
        {
            RenderImpl<ColorAlpha32Float, Alpha32FloatLoader>(dst, src);
        }
    }
}
