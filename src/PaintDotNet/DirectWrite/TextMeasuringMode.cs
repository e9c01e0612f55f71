namespace PaintDotNet.DirectWrite;

/// <summary>
/// The measuring mode used to lay out the text should be used again to draw it, or glyph advances
/// will not match.
/// </summary>
public enum TextMeasuringMode
{
    Natural = (int)TerraFX.Interop.DirectX.DWRITE_MEASURING_MODE.DWRITE_MEASURING_MODE_NATURAL,
    GdiClassic = (int)TerraFX.Interop.DirectX.DWRITE_MEASURING_MODE.DWRITE_MEASURING_MODE_GDI_CLASSIC,
    GdiNatural = (int)TerraFX.Interop.DirectX.DWRITE_MEASURING_MODE.DWRITE_MEASURING_MODE_GDI_NATURAL,
}
