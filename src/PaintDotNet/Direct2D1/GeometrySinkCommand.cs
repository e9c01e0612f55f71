/*
 * Names the geometry-sink operations; implicit values run from AddArc at 0 to SetSegmentOptions at
 * 10.
 */
namespace PaintDotNet.Direct2D1;

internal enum GeometrySinkCommand
{
    AddArc,
    AddBezier,
    AddBeziers,
    AddLine,
    AddLines,
    AddQuadraticBezier,
    AddQuadraticBeziers,
    BeginFigure,
    EndFigure,
    SetFillMode,
    SetSegmentOptions,
}
