/*
 * Describes one registered WIC pixel-format converter: the formats it handles, whether a given
 * pair is convertible, and how to create it.
 */
using System.Collections.Generic;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICFormatConverterInfo>]
public interface IFormatConverterInfo
    : IImagingComponentInfo
{
    IReadOnlyList<PixelFormat> PixelFormats { get; }

    bool CanConvert(in PixelFormat srcPixelFormat, in PixelFormat dstPixelFormat);

    /// <summary>
    /// Takes the same parameters as IImagingFactory.CreateFormatConvertedBitmap, but uses this
    /// specific converter component.
    /// </summary>
    IBitmapSource CreateInstance(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate);
}
