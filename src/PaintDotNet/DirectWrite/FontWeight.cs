namespace PaintDotNet.DirectWrite;

/// <summary>
/// The density of a typeface, in terms of the lightness or heaviness of the strokes; values equal the native DWRITE_FONT_WEIGHT
/// (100 to 950, with 400 as the normal weight and 700 as bold).
/// </summary>
public enum FontWeight
{
    Thin = 100,
    ExtraLight = 200,
    UltraLight = 200,
    Light = 300,
    SemiLight = 350,
    Normal = 400,
    Regular = 400,
    Medium = 500,
    DemiBold = 600,
    SemiBold = 600,
    Bold = 700,
    ExtraBold = 800,
    UltraBold = 800,
    Black = 900,
    Heavy = 900,
    ExtraBlack = 950,
    UltraBlack = 950,
}
