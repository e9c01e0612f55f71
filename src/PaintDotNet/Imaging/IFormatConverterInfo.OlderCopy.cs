/*
 * Describes a pixel format converter: the formats it handles, a check for whether a given source
 * and destination pair can be converted, and creation of a converting bitmap source from dither,
 * palette, alpha-threshold and palette-translation settings.
 */
using System.Collections.Generic;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("9f34fb65-13f4-4f15-bc57-3726b5e53d9f")]
public interface IFormatConverterInfo
    : IImagingComponentInfo
{
    IReadOnlyList<PixelFormat> PixelFormats { get; }

    bool CanConvert(PixelFormat srcPixelFormat, PixelFormat dstPixelFormat);
    IBitmapSource CreateInstance(IBitmapSource source, PixelFormat dstFormat, BitmapDitherType dither, IPalette palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate);
}
