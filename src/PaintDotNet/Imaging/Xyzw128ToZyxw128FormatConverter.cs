/*
 * Provides a float 4x32 converter with the Swizzled policy for a single pixel type, plus a factory
 * that avoids stacking it on top of another converter when the two can be merged. Create inspects
 * the innermost object of the source chain. When that object is a known converter of a matching
 * form, the factory builds the converter's counterpart directly on that converter's own source, so
 * one pass replaces two. A pair that cancels out collapses to the inner source itself. When no
 * rule matches, including a recognised source pixel type whose converter kind is not listed,
 * Create wraps the source in a new instance.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    #region Xyzw128ToZyxw128FormatConverter

    sealed class Xyzw128ToZyxw128FormatConverter<TPixel>
        : Xyzw128ToZyxw128FormatConverter<TPixel, TPixel>
          where TPixel : unmanaged, INaturalPixelInfo
    {
        public static IBitmapSource<TPixel> Create(IBitmapSource<TPixel> source)
        {
            // Every type test below uses this innermost object, while the gamma lookups further
            // down query source itself.
            var sourceInnermost = source.GetInnermostRef();

            // A source that is not a transform offers no inner converter to merge with, so it is
            // wrapped directly.
            if (sourceInnermost is not IBitmapSourceTransform)
            {
                return new Xyzw128ToZyxw128FormatConverter<TPixel>(source);
            }

            if (sourceInnermost is IBitmapSourceTransform<TPixel>)
            {
                // Two consecutive swizzles of the same pixel type cancel out, so the result is a
                // new reference to that converter's source with no conversion at all.
                if (sourceInnermost is Xyzw128ToZyxw128FormatConverter<TPixel, TPixel> xyzw128ToZyxw128FormatConverter)
                {
                    var innerSource = xyzw128ToZyxw128FormatConverter.Source;
                    return ImagingObjectRefExtensions.CreateRefT<TPixel>(innerSource);
                }
            }

            // This chain is keyed on the pixel type the innermost transform reads. Only one branch
            // can run, and a branch that finds no mergeable converter falls through to the wrapper
            // at the end.
            if (sourceInnermost is IBitmapSourceTransform<ColorBgra32>)
            {
                if (sourceInnermost is Xyzw32ToXyzw128FloatPrecisionConverter<ColorBgra32, TPixel> xyzw32ToXyzw128)
                {
                    // A plain precision widening followed by this swizzle becomes a single
                    // widening converter that swizzles, reading the same 8-bit source.
                    return Xyzw32ToZyxw128FloatPrecisionConverter<ColorBgra32, TPixel>.Create(xyzw32ToXyzw128.Source);
                }
                else if (sourceInnermost is Xyza32SrgbToPzyxa128FloatScRgbFormatConverter<ColorBgra32, TPixel> xyza32SrgbToPzyxa128FloatScRgbFormatConverter)
                {
                    // The inner converter already reorders while converting, and swapping again
                    // restores the order, so the non-swapping counterpart is built on the same
                    // source.
                    return Xyza32SrgbToPxyza128FloatScRgbFormatConverter<ColorBgra32, TPixel>.Create(xyza32SrgbToPzyxa128FloatScRgbFormatConverter.Source);
                }
                else if (typeof(TPixel) == typeof(ColorRgba128Float))
                {
                    // The lookup yields a temporary reference, which the using declaration
                    // releases once the replacement transform has been created from its
                    // properties.
                    using var gammaConverter = source.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<ColorBgra32, TPixel>>();
                    if (gammaConverter.HasRef)
                    {
                        // The gamma transform is rebuilt with the same source, profiles and input
                        // swizzle, but with its output swizzle flag inverted, which absorbs this
                        // converter's channel swap.
                        return (IBitmapSource<TPixel>)(object)GammaConversionBitmapTransform.Create(
                            gammaConverter.Ref.Source,
                            gammaConverter.Ref.SourceColorProfile,
                            gammaConverter.Ref.ColorProfile,
                            gammaConverter.Ref.SwizzleInputRgbToBgr,
                            !gammaConverter.Ref.SwizzleOutputBgrToRgb);
                    }
                }
            }
            else if (sourceInnermost is IBitmapSourceTransform<ColorPbgra32>)
            {
                if (sourceInnermost is Xyzw32ToXyzw128FloatPrecisionConverter<ColorPbgra32, TPixel> xyzw32ToXyzw128)
                {
                    // Same merge as the ColorBgra32 case, for this input pixel type.
                    return Xyzw32ToZyxw128FloatPrecisionConverter<ColorPbgra32, TPixel>.Create(xyzw32ToXyzw128.Source);
                }
            }
            else if (sourceInnermost is IBitmapSourceTransform<ColorPrgba32>)
            {
                if (sourceInnermost is Xyzw32ToXyzw128FloatPrecisionConverter<ColorPrgba32, TPixel> xyzw32ToXyzw128)
                {
                    return Xyzw32ToZyxw128FloatPrecisionConverter<ColorPrgba32, TPixel>.Create(xyzw32ToXyzw128.Source);
                }
            }
            else if (sourceInnermost is IBitmapSourceTransform<ColorRgba32>)
            {
                if (sourceInnermost is Xyzw32ToXyzw128FloatPrecisionConverter<ColorRgba32, TPixel> xyzw32ToXyzw128)
                {
                    return Xyzw32ToZyxw128FloatPrecisionConverter<ColorRgba32, TPixel>.Create(xyzw32ToXyzw128.Source);
                }
                else if (sourceInnermost is Xyza32SrgbToPzyxa128FloatScRgbFormatConverter<ColorRgba32, TPixel> xyza32SrgbToPzyxa128FloatScRgbFormatConverter)
                {
                    return Xyza32SrgbToPxyza128FloatScRgbFormatConverter<ColorRgba32, TPixel>.Create(xyza32SrgbToPzyxa128FloatScRgbFormatConverter.Source);
                }
                else if (typeof(TPixel) == typeof(ColorRgba128Float))
                {
                    using var gammaConverter = source.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<ColorRgba32, TPixel>>();
                    if (gammaConverter.HasRef)
                    {
                        return (IBitmapSource<TPixel>)(object)GammaConversionBitmapTransform.Create(
                            gammaConverter.Ref.Source,
                            gammaConverter.Ref.SourceColorProfile,
                            gammaConverter.Ref.ColorProfile,
                            gammaConverter.Ref.SwizzleInputRgbToBgr,
                            !gammaConverter.Ref.SwizzleOutputBgrToRgb);
                    }
                }
            }
            else if (sourceInnermost is IBitmapSourceTransform<ColorRgba128Float>)
            {
                if (sourceInnermost is Xyza128FloatToPxyza128FloatFormatConverter<ColorRgba128Float, TPixel> xyza128ToPxyza128)
                {
                    // A premultiplying converter followed by the swap becomes the premultiplying
                    // converter that also swaps, built on the same float source.
                    return Xyza128FloatToPzyxa128FloatFormatConverter<ColorRgba128Float, TPixel>.Create(xyza128ToPxyza128.Source);
                }
                else if (sourceInnermost is Xyza128FloatToPzyxa128FloatFormatConverter<ColorRgba128Float, TPixel> xyza128ToPzyxa128)
                {
                    // Here the inner converter already swaps, so the extra swap cancels and the
                    // non-swapping premultiplying converter is used instead.
                    return Xyza128FloatToPxyza128FloatFormatConverter<ColorRgba128Float, TPixel>.Create(xyza128ToPzyxa128.Source);
                }
                else if (typeof(TPixel) == typeof(ColorRgba128Float))
                {
                    using var gammaConverter = source.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<ColorRgba128Float, ColorRgba128Float>>();
                    if (gammaConverter.HasRef)
                    {
                        return (IBitmapSource<TPixel>)(object)GammaConversionBitmapTransform.Create(
                            gammaConverter.Ref.Source,
                            gammaConverter.Ref.SourceColorProfile,
                            gammaConverter.Ref.ColorProfile,
                            gammaConverter.Ref.SwizzleInputRgbToBgr,
                            !gammaConverter.Ref.SwizzleOutputBgrToRgb);
                    }
                }
            }
            else if (sourceInnermost is IBitmapSourceTransform<ColorPrgba128Float>)
            {
                if (sourceInnermost is Pxyza128FloatToXyza128FloatFormatConverter<ColorPrgba128Float, TPixel> pxyza128ToXyza128)
                {
                    // The same pairing holds for unpremultiplying converters: a non-swapping one
                    // followed by this swap becomes the swapping variant.
                    return Pxyza128FloatToZyxa128FloatFormatConverter<ColorPrgba128Float, TPixel>.Create(pxyza128ToXyza128.Source);
                }
                else if (sourceInnermost is Pxyza128FloatToZyxa128FloatFormatConverter<ColorPrgba128Float, TPixel> pxyza128ToZyxa128)
                {
                    // A swapping unpremultiplying converter followed by this swap becomes the
                    // non-swapping variant.
                    return Pxyza128FloatToXyza128FloatFormatConverter<ColorPrgba128Float, TPixel>.Create(pxyza128ToZyxa128.Source);
                }
                else if (typeof(TPixel) == typeof(ColorPrgba128Float))
                {
                    using var gammaConverter = source.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<ColorPrgba128Float, ColorPrgba128Float>>();
                    if (gammaConverter.HasRef)
                    {
                        return (IBitmapSource<TPixel>)(object)GammaConversionBitmapTransform.Create(
                            gammaConverter.Ref.Source,
                            gammaConverter.Ref.SourceColorProfile,
                            gammaConverter.Ref.ColorProfile,
                            gammaConverter.Ref.SwizzleInputRgbToBgr,
                            !gammaConverter.Ref.SwizzleOutputBgrToRgb);
                    }
                }
            }

            // Fallback when no rule applies. The new instance reads from the original source, not
            // from the innermost object.
            return new Xyzw128ToZyxw128FormatConverter<TPixel>(source);
        }

        /// <summary>
        /// Private, so instances come only from Create, which gets the chance to merge first.
        /// </summary>
        private Xyzw128ToZyxw128FormatConverter(IBitmapSource<TPixel> source)
            : base(source)
        {
        }
    }

    #endregion
}
