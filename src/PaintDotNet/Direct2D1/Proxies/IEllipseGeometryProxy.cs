/*
 * Wraps an IEllipseGeometry in a proxy that checks for disposal before forwarding each member to
 * the wrapped geometry. The constructor checks the wrapped object once. Each public member then
 * calls the base VerifyNotDisposed and passes its arguments unchanged to InnerRef, returning
 * whatever comes back. The explicit IGeometry members near the end route interface calls into
 * those public members, so a caller holding the proxy as an IGeometry gets the same check.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Derives from ObjectRefProxy, which supplies InnerRef and VerifyNotDisposed, and implements
/// IEllipseGeometry itself so the proxy can stand wherever that interface is expected.
/// </summary>
internal sealed class IEllipseGeometryProxy : ObjectRefProxy<IEllipseGeometry>, IEllipseGeometry
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEllipseGeometryProxy(IEllipseGeometry objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object, not the proxy, so a geometry that is already disposed is
        // caught when the proxy is built rather than at its first call.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    /// <summary>
    /// The ellipse is read from the wrapped geometry on every access and nothing is cached, so the
    /// disposal check runs each time.
    /// </summary>
    public Ellipse Ellipse { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Ellipse; } }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
    {
        // The proxy is checked before anything else so that, once it is disposed, no argument
        // reaches the wrapped geometry.
        VerifyNotDisposed();
        // The sink and inputGeometry go through as given; inputGeometry is not unwrapped, so it
        // may itself be a proxy.
        InnerRef.CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        // The relation is computed by the wrapped geometry and returned unaltered.
        return InnerRef.CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float ComputeArea(in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        // Both optional arguments default to null and are forwarded as null, which leaves the
        // choice of transform and tolerance to the wrapped geometry.
        return InnerRef.ComputeArea(worldTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float ComputeLength(in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        return InnerRef.ComputeLength(worldTransform, flatteningTolerance);
    }

    /// <summary>
    /// Unlike its neighbours, this method gives worldTransform and flatteningTolerance no defaults,
    /// so callers must pass them, even if only as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point2Float ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector)
    {
        VerifyNotDisposed();
        // The out tangent is assigned only by the wrapped call, so its value comes straight from
        // InnerRef.
        return InnerRef.ComputePointAtLength(length, worldTransform, flatteningTolerance, out unitTangentVector);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        return InnerRef.FillContainsPoint(point, worldTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetBounds(in Matrix3x2Float? worldTransform = null)
    {
        VerifyNotDisposed();
        // Bounds take only the optional transform, with no flattening tolerance.
        return InnerRef.GetBounds(worldTransform);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        // A null strokeStyle is forwarded as null rather than replaced here.
        return InnerRef.GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        InnerRef.Outline(geometrySink, worldTransform, flatteningTolerance);
    }

    /// <summary>
    /// When no option is given, the simplification defaults to GeometrySimplificationOption.Lines.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        InnerRef.Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        return InnerRef.StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        InnerRef.Tessellate(tessellationSink, worldTransform, flatteningTolerance);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, in Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
    {
        VerifyNotDisposed();
        InnerRef.Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    }

    /// <summary>
    /// Calls made through an IGeometry reference land on these explicit members and are handed to
    /// the public members above, so they pass the same disposal check before reaching the wrapped
    /// geometry.
    /// </summary>
    GeometryRelation IGeometry.CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance) => CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
    float IGeometry.ComputeArea(in Matrix3x2Float? worldTransform, float? flatteningTolerance) => ComputeArea(worldTransform, flatteningTolerance);
    float IGeometry.ComputeLength(in Matrix3x2Float? worldTransform, float? flatteningTolerance) => ComputeLength(worldTransform, flatteningTolerance);
    Point2Float IGeometry.ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector) => ComputePointAtLength(length, worldTransform, flatteningTolerance, out unitTangentVector);
    bool IGeometry.FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => FillContainsPoint(point, worldTransform, flatteningTolerance);
    RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform) => GetBounds(worldTransform);
    RectFloat IGeometry.GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    bool IGeometry.StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    void IGeometry.CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance) => CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
    void IGeometry.Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => Outline(geometrySink, worldTransform, flatteningTolerance);
    void IGeometry.Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
    void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => Tessellate(tessellationSink, worldTransform, flatteningTolerance);
    void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance) => Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

    /// <summary>
    /// The factory is fetched from the wrapped geometry on each read, after the disposal check.
    /// </summary>
    public IDirect2DFactory Factory { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.Factory; } }

    /// <summary>
    /// This is the raw-pointer form of the factory query. The pointer is passed straight to the
    /// wrapped geometry, and its HRESULT is returned unchanged; the proxy adds only the disposal
    /// check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// The member is marked obsolete with error set. When it is reached, it still checks disposal
    /// and forwards, through a cast to IInternalImpl, to the wrapped object's own implementation.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly() { VerifyNotDisposed(); ((IInternalImpl)this.InnerRef).InternalImplementationOnly(); }
}
