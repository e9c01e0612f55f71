/*
 * SVG dash array that can be read and written either as SvgLength values or as plain floats; it
 * can also be shortened from the end and cloned.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgStrokeDashArray"/>.
/// </summary>
[NativeInterface<ID2D1SvgStrokeDashArray>]
public interface ISvgStrokeDashArray
    : ISvgAttribute
{
    int DashesCount { get; }

    new ISvgStrokeDashArray Clone();

    void GetDashes(Span<SvgLength> dashes, int startIndex = 0);

    void GetDashes(Span<float> dashes, int startIndex = 0);

    void UpdateDashes(ReadOnlySpan<SvgLength> dashes, int startIndex = 0);

    void UpdateDashes(ReadOnlySpan<float> dashes, int startIndex = 0);

    void RemoveDashesAtEnd(int dashesCount);
}
