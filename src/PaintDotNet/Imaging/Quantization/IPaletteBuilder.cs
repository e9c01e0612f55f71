/*
 * Builds a palette of up to maxColorCount colors, optionally with a transparent entry, either from
 * a bitmap or, when CanGeneratePaletteFromColorHistogram is true, from a color histogram.
 */
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging.Quantization;

internal interface IPaletteBuilder
{
    PaletteTable GeneratePalette(
        IBitmapSource source,
        int maxColorCount,
        bool addTransparentColor,
        ICancellationToken cancelToken);

    bool CanGeneratePaletteFromColorHistogram { get; }

    PaletteTable GeneratePalette(
        ColorHistogram<ColorBgr24> histogram,
        int maxColorCount,
        bool addtransparentColor,
        ICancellationToken cancelToken);
}
