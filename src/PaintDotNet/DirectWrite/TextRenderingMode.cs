/*
 * Names the DirectWrite text rendering modes, and each member holds its native
 * DWRITE_RENDERING_MODE1 value, so a plain cast converts in either direction without a lookup
 * table.
 */
namespace PaintDotNet.DirectWrite;

/// <summary>
/// Mirrors DWRITE_RENDERING_MODE1 rather than the older DWRITE_RENDERING_MODE, so
/// NaturalSymmetricDownsampled is available to callers.
/// </summary>
public enum TextRenderingMode
{
    /// <summary>
    /// Default lets DirectWrite pick the actual mode from the font, size and rendering parameters;
    /// TextRenderingDefaults uses it.
    /// </summary>
    Default = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_DEFAULT,
    Aliased = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_ALIASED,
    GdiClassic = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_GDI_CLASSIC,
    GdiNatural = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_GDI_NATURAL,
    Natural = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_NATURAL,
    NaturalSymmetric = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_NATURAL_SYMMETRIC,
    /// <summary>
    /// Outline draws glyphs from their geometric outlines rather than from rasterized glyph
    /// bitmaps.
    /// </summary>
    Outline = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_OUTLINE,
    NaturalSymmetricDownsampled = TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_NATURAL_SYMMETRIC_DOWNSAMPLED,
}
