/*
 * Holds fallback values for text rendering settings, plus a read-only view of the native
 * rendering-parameters object that reports the same group of settings.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Supplies one default per property of ITextRenderingParameters, in the same order as those
/// properties.
/// </summary>
internal static class TextRenderingDefaults
{
    public const float Gamma = 1.8f;
    public const float EnhancedContrast = 0.5f;
    public const float GrayscaleEnhancedContrast = 1.0f;
    public const float ClearTypeLevel  = 0.5f;
    public const PixelGeometry PixelGeometry = PixelGeometry.Rgb;
    public const TextRenderingMode TextRenderingMode = TextRenderingMode.Default;
    public const GridFitMode GridFitMode = GridFitMode.Default;
}

[NativeInterface<IDWriteRenderingParams3>]
public partial interface ITextRenderingParameters
    : IObjectRef
{
    /// <summary>
    /// The native parameters object cannot be changed once created, so a different setting needs a
    /// new object.
    /// </summary>
    float Gamma { get; }
    float EnhancedContrast { get; }
    float GrayscaleEnhancedContrast { get; }
    float ClearTypeLevel { get; }
    PixelGeometry PixelGeometry { get; }
    TextRenderingMode RenderingMode { get; }
    GridFitMode GridFitMode { get; }
}
