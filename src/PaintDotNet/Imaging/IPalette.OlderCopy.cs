/*
 * Native palette exposing its BGRA colors and type, plus flags for alpha, black-and-white and
 * grayscale content.
 */
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("00000040-a8f2-4877-ba0a-fd2b6645fb94")]
public interface IPalette
    : IObjectRef
{
    IReadOnlyList<ColorBgra32> Colors { get; }
    BitmapPaletteType PaletteType { get; }

    bool HasAlpha { get; }
    bool IsBlackWhite { get; }
    bool IsGrayscale { get; }
}
