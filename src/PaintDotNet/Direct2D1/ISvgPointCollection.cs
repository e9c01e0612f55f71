/*
 * SVG list of points that can be read or overwritten from a start index, shortened from the end
 * and cloned; PointsCount gives its current length.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgPointCollection"/>.
/// </summary>
[NativeInterface<ID2D1SvgPointCollection>]
public interface ISvgPointCollection
    : ISvgAttribute
{
    int PointsCount { get; }

    new ISvgPointCollection Clone();

    void GetPoints(Span<Point2Float> points, int startIndex = 0);

    void UpdatePoints(ReadOnlySpan<Point2Float> points, int startIndex = 0);

    void RemovePointsAtEnd(int pointsCount);
}
