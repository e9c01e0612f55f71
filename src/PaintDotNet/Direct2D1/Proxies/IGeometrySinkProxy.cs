/*
 * Forwards the full geometry sink interface to a wrapped sink. Calls on the simplified members go
 * through the generic base proxy. The arc, Bézier, line and quadratic segment calls defined here
 * follow the same pattern: check that the proxy is not disposed, then pass the arguments unchanged
 * to InnerRef. The base constructor also checks that the wrapped sink is still alive.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Wraps an IGeometrySink: the simplified-sink members come from the base proxy, and the
/// single-segment members here likewise check disposal and then forward.
/// </summary>
internal sealed class IGeometrySinkProxy
    : ISimplifiedGeometrySinkProxy<IGeometrySink>,
      IGeometrySink
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGeometrySinkProxy(IGeometrySink objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddArc(in ArcSegment arc)
    {
        // Checking first means a call on a disposed proxy throws here and never reaches the
        // wrapped sink.
        VerifyNotDisposed();
        // The segment is passed by readonly reference, so the struct is not copied on the way
        // through.
        InnerRef.AddArc(in arc);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddBezier(in BezierSegment bezier)
    {
        VerifyNotDisposed();
        InnerRef.AddBezier(in bezier);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddLine(Point2Float point)
    {
        VerifyNotDisposed();
        InnerRef.AddLine(point);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddQuadraticBezier(QuadraticBezierSegment bezier)
    {
        VerifyNotDisposed();
        InnerRef.AddQuadraticBezier(bezier);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddQuadraticBeziers(ReadOnlySpan<QuadraticBezierSegment> beziers)
    {
        VerifyNotDisposed();
        // The span is handed on as is, so the caller's buffer is read by the wrapped sink without
        // an intermediate copy.
        InnerRef.AddQuadraticBeziers(beziers);
    }
}
