/*
 * Selects how glyph advances are measured: Natural uses ideal font metrics, and the Gdi modes
 * round widths so that text lines up with GDI output.
 */
namespace PaintDotNet.DirectWrite;

public enum TextMeasuringMode
{
    Natural = TerraFX.Interop.DirectX.DWRITE_MEASURING_MODE.DWRITE_MEASURING_MODE_NATURAL,
    GdiClassic = TerraFX.Interop.DirectX.DWRITE_MEASURING_MODE.DWRITE_MEASURING_MODE_GDI_CLASSIC,
    GdiNatural = TerraFX.Interop.DirectX.DWRITE_MEASURING_MODE.DWRITE_MEASURING_MODE_GDI_NATURAL,
}
