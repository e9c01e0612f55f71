/*
 * Exposes a native Direct2D ellipse geometry as a managed IEllipseGeometry. The Ellipse getter
 * takes a SelfHandle, asks the native geometry for its D2D1_ELLIPSE and reinterprets the result as
 * the managed Ellipse struct. Every IGeometry member is implemented explicitly and forwards its
 * arguments unchanged to the same-named member inherited from D2D1Geometry. Static factories query
 * an IUnknown for ID2D1EllipseGeometry and build either a wrapper or a proxy, returning null when
 * the interface is absent.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Ellipse-specific layer over D2D1Geometry; in this class only the Ellipse getter reads native
/// state directly, while the geometry queries are handled by inherited members.
/// </summary>
[ComObjectRefImpl<ID2D1EllipseGeometry>]
internal unsafe class D2D1EllipseGeometry : D2D1Geometry, IEllipseGeometry
{
    /// <summary>
    /// The pointer is handed to the base as ID2D1Geometry*, which is valid because the ellipse
    /// interface extends the geometry interface.
    /// </summary>
    public D2D1EllipseGeometry(ID2D1EllipseGeometry* pObject)
        : base((ID2D1Geometry*)pObject)
    {
    }

    public Ellipse Ellipse
    {
        get
        {
            using var self = AcquireSelfHandle();

            D2D1_ELLIPSE native;
            self.pD2D1EllipseGeometry->GetEllipse(&native);

            // BitCast copies the bytes unchanged, so Ellipse has to match D2D1_ELLIPSE in size and
            // field order, with the center point first and then the two radii.
            return Unsafe.BitCast<D2D1_ELLIPSE, Ellipse>(native);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static D2D1EllipseGeometry Create(ID2D1EllipseGeometry* pObject)
    {
        return new(pObject);
    }

    internal static D2D1EllipseGeometry? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1EllipseGeometry> cp = default;
        // A failed query yields null instead of throwing; the local ComPtr releases the reference
        // it obtained when the method returns.
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1EllipseGeometry>(), (void**)cp.GetAddressOf());
        HRESULT hr2 = hr;
        return hr2.SUCCEEDED ? Create(cp.Get()) : default(D2D1EllipseGeometry);
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1EllipseGeometry* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new D2D1EllipseGeometryProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1EllipseGeometry> cp = default;
        // This is the same query as TryCreate, but the pointer goes to a proxy that wraps innerRef
        // with the given options.
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1EllipseGeometry>(), (void**)cp.GetAddressOf());
        HRESULT hr2 = hr;
        IObjectRefProxy? resultProxy = hr2.SUCCEEDED ? CreateProxy(innerRef, cp.Get(), proxyOptions) : null;
        return resultProxy;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1EllipseGeometry self;

        /// <summary>
        /// The pointer is read without AddRef, so it is valid only while the wrapper stays alive,
        /// which Dispose ensures for the handle's scope.
        /// </summary>
        public ID2D1EllipseGeometry* pD2D1EllipseGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (ID2D1EllipseGeometry*)self.DangerousGetNativeObjectNoAddRef();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1EllipseGeometry self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle is disposed, so it cannot be collected
            // while the raw pointer is in use.
            GC.KeepAlive(self);
        }
    }

    /// <summary>
    /// Each explicit IGeometry member forwards to the inherited member of the same name, passing
    /// null transforms and null tolerances through unchanged.
    /// </summary>
    GeometryRelation IGeometry.CompareWithGeometry(
        IGeometry inputGeometry,
        in Matrix3x2Float? inputGeometryTransform,
        float? flatteningTolerance)
    {
        return CompareWithGeometry(
            inputGeometry,
            in inputGeometryTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The nullable matrix is passed with in, so it goes by reference rather than being copied at
    /// this call.
    /// </summary>
    float IGeometry.ComputeArea(
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        return ComputeArea(
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// This uses the same forwarding as ComputeArea, with the world transform and tolerance passed
    /// straight through.
    /// </summary>
    float IGeometry.ComputeLength(
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        return ComputeLength(
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The tangent produced by the inherited call is written straight into the caller's out
    /// parameter.
    /// </summary>
    Point2Float IGeometry.ComputePointAtLength(
        float length,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance,
        out Vector2Float unitTangentVector)
    {
        return ComputePointAtLength(
            length,
            in worldTransform,
            flatteningTolerance,
            out unitTangentVector);
    }

    /// <summary>
    /// The point is tested against the filled interior, using the transform and tolerance exactly
    /// as the caller gave them.
    /// </summary>
    bool IGeometry.FillContainsPoint(
        Point2Float point,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        return FillContainsPoint(
            point,
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// GetBounds takes no flattening tolerance, so only the transform is forwarded.
    /// </summary>
    RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
    {
        return GetBounds(in worldTransform);
    }

    /// <summary>
    /// strokeStyle may be null and is forwarded as is, together with the stroke width.
    /// </summary>
    RectFloat IGeometry.GetWidenedBounds(
        float strokeWidth,
        IStrokeStyle? strokeStyle,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        return GetWidenedBounds(
            strokeWidth,
            strokeStyle,
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// Stroke width and style are forwarded in the same order as GetWidenedBounds takes them, with
    /// the point first.
    /// </summary>
    bool IGeometry.StrokeContainsPoint(
        Point2Float point,
        float strokeWidth,
        IStrokeStyle? strokeStyle,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        return StrokeContainsPoint(
            point,
            strokeWidth,
            strokeStyle,
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The combined output goes to the caller's sink from the inherited call, so nothing is
    /// returned here.
    /// </summary>
    void IGeometry.CombineWithGeometry(
        ISimplifiedGeometrySink geometrySink,
        IGeometry inputGeometry,
        GeometryCombineMode combineMode,
        in Matrix3x2Float? inputGeometryTransform,
        float? flatteningTolerance)
    {
        CombineWithGeometry(
            geometrySink,
            inputGeometry,
            combineMode,
            in inputGeometryTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The outline is written to the caller's sink; only the transform and tolerance are passed
    /// along.
    /// </summary>
    void IGeometry.Outline(
        ISimplifiedGeometrySink geometrySink,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        Outline(
            geometrySink,
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The simplification option is forwarded unchanged and decides how the inherited member writes
    /// segments to the sink.
    /// </summary>
    void IGeometry.Simplify(
        ISimplifiedGeometrySink geometrySink,
        GeometrySimplificationOption simplificationOption,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        Simplify(
            geometrySink,
            simplificationOption,
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The tessellation sink receives the output of the inherited call, with no conversion done
    /// here.
    /// </summary>
    void IGeometry.Tessellate(
        ITessellationSink tessellationSink,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        Tessellate(
            tessellationSink,
            in worldTransform,
            flatteningTolerance);
    }

    /// <summary>
    /// The widened shape is written to the sink, using the same stroke width and style parameters
    /// as StrokeContainsPoint.
    /// </summary>
    void IGeometry.Widen(
        ISimplifiedGeometrySink geometrySink,
        float strokeWidth,
        IStrokeStyle? strokeStyle,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance)
    {
        Widen(
            geometrySink,
            strokeWidth,
            strokeStyle,
            in worldTransform,
            flatteningTolerance);
    }
}
