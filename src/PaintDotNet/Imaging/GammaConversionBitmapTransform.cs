/*
 * Builds the bitmap sources that convert pixels from one colour profile to another and produce
 * four-float pixels, from either four-float or four-byte sources. The public overloads only choose
 * the pixel types and the default swizzle flags, then hand off to the two generic builders. The
 * float builder first looks at its source: if that source is itself a gamma conversion into the
 * same pixel type, the two steps are folded into one conversion from the inner source. When the
 * profiles are equal, no gamma work is needed and only a channel swap or a new reference is
 * returned; otherwise an Impl object does the conversion.
 */
using PaintDotNet.Buffers;
using PaintDotNet.ComponentModel;
using System;
using PaintDotNet.SimdExt;
using PaintDotNet.Direct2D1;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static partial class GammaConversionBitmapTransform
{
    /// <summary>
    /// Both swizzle flags default to true, so with equal profiles their XOR is false and the caller
    /// gets back a plain new reference to the source.
    /// </summary>
    public static IBitmapSource<ColorPrgba128Float> Create(
        IBitmapSource<ColorPrgba128Float> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        bool swizzleInputRgbToBgr = true,
        bool swizzleOutputBgrToRgb = true)
    {
        return Create4x32FTo4x32F<ColorPrgba128Float>(source, sourceProfile, dstProfile, swizzleInputRgbToBgr, swizzleOutputBgrToRgb);
    }

    public static IBitmapSource<ColorRgba128Float> Create(
        IBitmapSource<ColorRgba128Float> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        bool swizzleInputRgbToBgr = true,
        bool swizzleOutputBgrToRgb = true)
    {
        return Create4x32FTo4x32F<ColorRgba128Float>(source, sourceProfile, dstProfile, swizzleInputRgbToBgr, swizzleOutputBgrToRgb);
    }

    /// <summary>
    /// Recursive when the source is a conversion into the same pixel type: the merged call runs
    /// every check again. So if the inner source's profile equals dstProfile, the merge ends as a
    /// swizzle or a plain reference.
    /// </summary>
    private static IBitmapSource<TPixel> Create4x32FTo4x32F<TPixel>(
        IBitmapSource<TPixel> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        bool swizzleInputRgbToBgr,
        bool swizzleOutputBgrToRgb)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // If the source is itself a gamma conversion, the two steps are merged into one rather
        // than stacked.
        using (ByRefHandle<IGammaConversionBitmapTransform> unknownXform = source.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform>())
        {
            // HasRef is false when the source does not implement the interface; control then skips
            // to the profile-equality check below.
            if (unknownXform.HasRef)
            {
                // The temporary references held by these using handles are released when the
                // method returns. Each returned object holds its own reference to whatever source
                // it keeps.
                using (ByRefHandle<IGammaConversionBitmapTransform<TPixel, TPixel>> sameFormatXform = unknownXform.Ref.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<TPixel, TPixel>>())
                {
                    if (sameFormatXform.HasRef)
                    {
                        // A conversion back to the profile the inner step started from cancels
                        // out. Only the leftover channel swizzle remains.
                        if (sourceProfile.Equals(sameFormatXform.Ref.ColorProfile)
                            && dstProfile.Equals(sameFormatXform.Ref.SourceColorProfile))
                        {
                            // Each swizzle flag swaps R and B. An odd number of swaps across all
                            // four flags leaves a single swap; an even number leaves none.
                            return sameFormatXform.Ref.SwizzleInputRgbToBgr ^ sameFormatXform.Ref.SwizzleOutputBgrToRgb ^ swizzleInputRgbToBgr ^ swizzleOutputBgrToRgb
                                ? Xyzw128ToZyxw128FormatConverter<TPixel>.Create(sameFormatXform.Ref.Source)
                                : sameFormatXform.Ref.Source.CreateRefT();
                        }
                        else
                        {
                            // The profiles differ, so one conversion goes from the inner source
                            // profile straight to the target profile. The inner input swizzle is
                            // kept, and the output swizzles fold together by XOR.
                            bool newSwizzleOutputBgrToRgb = sameFormatXform.Ref.SwizzleOutputBgrToRgb ^ swizzleInputRgbToBgr ^ swizzleOutputBgrToRgb;
                            return Create4x32FTo4x32F<TPixel>(
                                sameFormatXform.Ref.Source,
                                sameFormatXform.Ref.SourceColorProfile,
                                dstProfile,
                                sameFormatXform.Ref.SwizzleInputRgbToBgr,
                                newSwizzleOutputBgrToRgb);
                        }
                    }

                    // An inner conversion from 8-bit pixels is merged the same way, giving one
                    // 8-bit-to-float conversion.
                    using (ByRefHandle<IGammaConversionBitmapTransform<ColorBgra32, TPixel>> dirtyBlitXform = unknownXform.Ref.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<ColorBgra32, TPixel>>())
                    {
                        if (dirtyBlitXform.HasRef)
                        {
                            // For example, an inner output swap of true with outer flags of true
                            // and true gives true ^ true ^ true = true, so a single swap is left
                            // on the output. The inner input swap is kept because it still applies
                            // to the inner 8-bit source.
                            bool newSwizzleOutputBgrToRgb = dirtyBlitXform.Ref.SwizzleOutputBgrToRgb ^ swizzleInputRgbToBgr ^ swizzleOutputBgrToRgb;
                            // The float case checks whether the outer step converts back to the
                            // inner source's profile, but this merge does not. It does not need
                            // to, because Create4x8To4x32F already returns a plain widening
                            // converter when the two profiles are equal.
                            return Create4x8To4x32F<ColorBgra32, TPixel>(
                                dirtyBlitXform.Ref.Source,
                                dirtyBlitXform.Ref.SourceColorProfile,
                                dstProfile,
                                dirtyBlitXform.Ref.SwizzleInputRgbToBgr,
                                newSwizzleOutputBgrToRgb);
                        }

                        // Nested inside the ColorBgra32 handle, so this cast is tried only when
                        // the ColorBgra32 cast has failed.
                        using (ByRefHandle<IGammaConversionBitmapTransform<ColorRgba32, TPixel>> dirtyAlphaXform = unknownXform.Ref.TryCastOrCreateRefUnsafe<IGammaConversionBitmapTransform<ColorRgba32, TPixel>>())
                        {
                            if (dirtyAlphaXform.HasRef)
                            {
                                bool newSwizzleOutputBgrToRgb = dirtyAlphaXform.Ref.SwizzleOutputBgrToRgb ^ swizzleInputRgbToBgr ^ swizzleOutputBgrToRgb;
                                return Create4x8To4x32F<ColorRgba32, TPixel>(
                                    dirtyAlphaXform.Ref.Source,
                                    dirtyAlphaXform.Ref.SourceColorProfile,
                                    dstProfile,
                                    dirtyAlphaXform.Ref.SwizzleInputRgbToBgr,
                                    newSwizzleOutputBgrToRgb);
                            }
                        }
                    }
                }
            }

            // Equal profiles need no gamma work, only an optional channel swap.
            if (sourceProfile.Equals(dstProfile))
            {
                // With the ColorRgba128Float defaults of true and true, this gives false, so the
                // result is CreateRefT with no swap.
                return swizzleInputRgbToBgr ^ swizzleOutputBgrToRgb
                    ? Xyzw128ToZyxw128FormatConverter<TPixel>.Create(source)
                    : source.CreateRefT();
            }

            // Reached only when no merge applied and the profiles differ. The constructor throws
            // UnsupportedPixelFormatException for any pixel type that is not 16 bytes.
            return new Impl4x32FTo4x32F<TPixel>(source, sourceProfile, dstProfile, swizzleInputRgbToBgr, swizzleOutputBgrToRgb);
        }
    }

    /// <summary>
    /// The input swizzle defaults to false and the output swizzle to true. So with equal profiles
    /// exactly one flag is set, and the widening converter that swaps channels 0 and 2 is chosen.
    /// </summary>
    public static IBitmapSource<ColorRgba128Float> Create(
        IBitmapSource<ColorBgra32> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        bool swizzleInputRgbToBgr = false,
        bool swizzleOutputBgrToRgb = true)
    {
        return Create4x8To4x32F<ColorBgra32, ColorRgba128Float>(source, sourceProfile, dstProfile, swizzleInputRgbToBgr, swizzleOutputBgrToRgb);
    }

    /// <summary>
    /// Both flags default to true. With equal profiles they cancel, and the straight widening
    /// converter is used.
    /// </summary>
    public static IBitmapSource<ColorRgba128Float> Create(
        IBitmapSource<ColorRgba32> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        bool swizzleInputRgbToBgr = true,
        bool swizzleOutputBgrToRgb = true)
    {
        return Create4x8To4x32F<ColorRgba32, ColorRgba128Float>(source, sourceProfile, dstProfile, swizzleInputRgbToBgr, swizzleOutputBgrToRgb);
    }

    /// <summary>
    /// Unlike the float builder, this method never looks at whether its source is itself a
    /// conversion.
    /// </summary>
    private static IBitmapSource<TPixel4x32FDst> Create4x8To4x32F<TPixel4x8Source, TPixel4x32FDst>(
        IBitmapSource<TPixel4x8Source> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        bool swizzleInputRgbToBgr = true,
        bool swizzleOutputBgrToRgb = true)
        where TPixel4x8Source : unmanaged, INaturalPixelInfo
        where TPixel4x32FDst : unmanaged, INaturalPixelInfo
    {
        // Equal profiles only need a precision widening, with R and B swapped when exactly one
        // swizzle flag is set.
        if (sourceProfile.Equals(dstProfile))
        {
            // False when both flags match, for example both true or both false.
            if (!(swizzleInputRgbToBgr ^ swizzleOutputBgrToRgb))
            {
                return Xyzw32ToXyzw128FloatPrecisionConverter<TPixel4x8Source, TPixel4x32FDst>.Create(source);
            }
            else
            {
                return Xyzw32ToZyxw128FloatPrecisionConverter<TPixel4x8Source, TPixel4x32FDst>.Create(source);
            }
        }
        else
        {
            // The constructor throws UnsupportedPixelFormatException when the source pixel is not
            // 4 bytes or the destination pixel is not 16 bytes.
            return new Impl4x8To4x32F<TPixel4x8Source, TPixel4x32FDst>(source, sourceProfile, dstProfile, swizzleInputRgbToBgr, swizzleOutputBgrToRgb);
        }
    }
}
