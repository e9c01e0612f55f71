namespace PaintDotNet.DirectWrite;

/// <summary>
/// Mirrors DWRITE_RENDERING_MODE1 rather than the older DWRITE_RENDERING_MODE, so
/// NaturalSymmetricDownsampled is available to callers.
/// </summary>
public enum TextRenderingMode
{
    Default = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_DEFAULT,
    Aliased = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_ALIASED,
    GdiClassic = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_GDI_CLASSIC,
    GdiNatural = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_GDI_NATURAL,
    Natural = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_NATURAL,
    NaturalSymmetric = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_NATURAL_SYMMETRIC,
    Outline = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_OUTLINE,
    NaturalSymmetricDownsampled = (int)TerraFX.Interop.DirectX.DWRITE_RENDERING_MODE1.DWRITE_RENDERING_MODE1_NATURAL_SYMMETRIC_DOWNSAMPLED,
}
