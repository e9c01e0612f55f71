/*
 * Extends the simplified sink with arc, line and Bezier segment calls. CustomImplementationAllowed
 * marks it as an interface callers may implement themselves, for example to pass to
 * IPathGeometry.Stream.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1GeometrySink"/>.
/// </summary>
[CustomImplementationAllowed]
[NativeInterface<ID2D1GeometrySink>]
public interface IGeometrySink
    : ISimplifiedGeometrySink
{
    void AddArc(in ArcSegment arc);

    void AddBezier(in BezierSegment bezier);

    void AddLine(Point2Float point);

    void AddQuadraticBezier(QuadraticBezierSegment bezier);

    void AddQuadraticBeziers(ReadOnlySpan<QuadraticBezierSegment> beziers);
}
