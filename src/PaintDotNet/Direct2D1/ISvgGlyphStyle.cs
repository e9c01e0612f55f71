/*
 * Fill and stroke settings for SVG glyphs. Brushes can be read and set, while the stroke width,
 * dash offset and dashes change only through SetStroke.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgGlyphStyle"/>.
/// </summary>
[NativeInterface<ID2D1SvgGlyphStyle>]
public interface ISvgGlyphStyle
    : IDirect2DResource,
      IInternalImpl
{
    int StrokeDashesCount { get; }

    float StrokeDashOffset { get; }

    float StrokeWidth { get; }

    IDeviceBrush? GetFill();

    void SetFill(IDeviceBrush? brush);

    /// <summary>
    /// Size the span from StrokeDashesCount.
    /// </summary>
    void GetStrokeDashes(Span<float> dashes);

    IDeviceBrush? GetStrokeBrush();

    void SetStroke(
        IDeviceBrush? brush,
        float strokeWidth = 1.0f,
        ReadOnlySpan<float> dashes = default,
        float dashOffset = 1.0f);
}
