namespace PaintDotNet.Imaging;

/// <summary>
/// The kind of a palette: custom (its own colours) or one of the imaging factory's fixed palettes;
/// the values are the imaging factory's own palette types, so a native value converts by a cast.
/// </summary>
public enum BitmapPaletteType
{
    Custom = 0,
    MedianCut = 1,
    FixedBW = 2,
    FixedHalftone8 = 3,
    FixedHalftone27 = 4,
    FixedHalftone64 = 5,
    FixedHalftone125 = 6,
    FixedHalftone216 = 7,
    FixedWebPalette = FixedHalftone216,
    FixedHalftone252 = 8,
    FixedHalftone256 = 9,
    FixedGray4 = 10,
    FixedGray16 = 11,
    FixedGray256 = 12,
}
