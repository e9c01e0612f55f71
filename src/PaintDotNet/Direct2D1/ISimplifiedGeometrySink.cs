using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SimplifiedGeometrySink"/>: receives a geometry as
/// figures of lines and cubic Bezier curves.
/// </summary>
[CustomImplementationAllowed]
[NativeInterface<ID2D1SimplifiedGeometrySink>]
public interface ISimplifiedGeometrySink
    : IObjectRef
{
    void AddBeziers(ReadOnlySpan<BezierSegment> beziers);

    void AddLines(ReadOnlySpan<Point2Float> points);

    void BeginFigure(Point2Float startPoint, FigureBegin figureBegin);

    /// <summary>
    /// Ends the geometry; the sink accepts no more figures afterwards.
    /// </summary>
    void Close();

    void EndFigure(FigureEnd figureEnd);

    void SetFillMode(FillMode fillMode);

    void SetSegmentOptions(PathSegmentOptions options);
}
