/*
 * Forwards the simplified geometry sink calls to a wrapped sink held as InnerRef. Callers use the
 * sink in its usual order: begin a figure, add lines or Béziers, end the figure, and finally
 * close. Every member first verifies that the proxy itself is not disposed and only then forwards.
 * The generic parameter lets the full geometry sink proxy reuse these members over its wider
 * interface. The sealed non-generic subclass fixes the parameter to the simplified interface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Wraps an ISimplifiedGeometrySink: each call checks disposal and then forwards to the wrapped
/// sink.
/// </summary>
internal class ISimplifiedGeometrySinkProxy<TSink>
    : ObjectRefProxy<TSink>,
      ISimplifiedGeometrySink
    where TSink : class, ISimplifiedGeometrySink
{
    /// <summary>
    /// The base constructor runs before the body. The wrapped sink is then checked, so construction
    /// around an already disposed sink ends in an exception instead of yielding a proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISimplifiedGeometrySinkProxy(TSink objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Fails at construction if the wrapped sink is already disposed.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddBeziers(ReadOnlySpan<BezierSegment> beziers)
    {
        VerifyNotDisposed();
        // The proxy checks its own disposal; whether the wrapped sink rejects calls after its own
        // disposal is left to that sink.
        InnerRef.AddBeziers(beziers);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddLines(ReadOnlySpan<Point2Float> points)
    {
        VerifyNotDisposed();
        InnerRef.AddLines(points);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
    {
        VerifyNotDisposed();
        InnerRef.BeginFigure(startPoint, figureBegin);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Close()
    {
        VerifyNotDisposed();
        // Close is forwarded like any other call; the check in later calls is on this proxy, not
        // on whether the wrapped sink was closed.
        InnerRef.Close();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EndFigure(FigureEnd figureEnd)
    {
        VerifyNotDisposed();
        InnerRef.EndFigure(figureEnd);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetFillMode(FillMode fillMode)
    {
        VerifyNotDisposed();
        InnerRef.SetFillMode(fillMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetSegmentOptions(PathSegmentOptions options)
    {
        VerifyNotDisposed();
        InnerRef.SetSegmentOptions(options);
    }
}

/// <summary>
/// The proxy that ISimplifiedGeometrySinkProxyFactory hands out.
/// </summary>
internal sealed class ISimplifiedGeometrySinkProxy
    : ISimplifiedGeometrySinkProxy<ISimplifiedGeometrySink>
{
    /// <summary>
    /// Fixes the sink type to ISimplifiedGeometrySink and adds nothing else. Its construction
    /// therefore checks disposal exactly as the generic base does.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISimplifiedGeometrySinkProxy(ISimplifiedGeometrySink objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }
}
