namespace PaintDotNet.DirectWrite;

/// <summary>
/// How a layer of a color glyph is combined with the layers beneath it; values equal the native DWRITE_COLOR_COMPOSITE_MODE.
/// Clear to Plus are the Porter-Duff composite modes, Screen to HslLuminosity the blend modes.
/// </summary>
public enum ColorCompositeMode
{
    Clear = 0,
    Source = 1,
    Destination = 2,
    SourceOver = 3,
    DestinationOver = 4,
    SourceIn = 5,
    DestinationIn = 6,
    SourceOut = 7,
    DestinationOut = 8,
    SourceAtop = 9,
    DestinationAtop = 10,
    Xor = 11,
    Plus = 12,
    Screen = 13,
    Overlay = 14,
    Darken = 15,
    Lighten = 16,
    ColorDodge = 17,
    ColorBurn = 18,
    HardLight = 19,
    SoftLight = 20,
    Difference = 21,
    Exclusion = 22,
    Multiply = 23,
    HslHue = 24,
    HslSaturation = 25,
    HslColor = 26,
    HslLuminosity = 27,
}
