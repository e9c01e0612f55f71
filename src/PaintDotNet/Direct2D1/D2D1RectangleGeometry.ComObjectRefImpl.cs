/*
 * Supplies the native-wrapping half of D2D1RectangleGeometry and its explicit IGeometry members.
 * Create and CreateProxy wrap a pointer already known to be an ID2D1RectangleGeometry, either
 * directly or behind a D2D1RectangleGeometryProxy around innerRef. TryCreate and TryCreateProxy
 * first ask an arbitrary IUnknown for that interface and return null when it isn't supported, so
 * callers can probe an unknown COM object without exceptions. Every IGeometry query and
 * sink-writing operation is handed to the class's own member of the same name with its arguments
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal partial class D2D1RectangleGeometry
{
    /// <summary>
    /// Wraps a pointer the caller already knows is an ID2D1RectangleGeometry; no interface query
    /// happens here.
    /// </summary>
    internal static unsafe D2D1RectangleGeometry Create(
        ID2D1RectangleGeometry* pObject)
    {
        return new(pObject);
    }

    /// <summary>
    /// The pointer is converted through PID2D1RectangleGeometry and then viewed as ID2D1Geometry,
    /// which is the pointer type the base constructor receives.
    /// </summary>
    public unsafe D2D1RectangleGeometry(
        ID2D1RectangleGeometry* pObject)
        : base((ID2D1Geometry*)(PID2D1RectangleGeometry)pObject)
    {
    }

    internal static unsafe D2D1RectangleGeometry? TryCreate(
        IUnknown* pUnknown)
    {
        using ComPtr<ID2D1RectangleGeometry> pObject = default;

        // On a failed query the method returns null instead of throwing; on either path the using
        // ComPtr releases the reference QueryInterface added once the method returns.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1RectangleGeometry>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        ComponentModel.IObjectRef innerRef,
        ID2D1RectangleGeometry* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        // proxyOptions and innerRef are passed to the proxy unchanged.
        return new D2D1RectangleGeometryProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        ComponentModel.IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1RectangleGeometry> pObject = default;

        // Same probe as TryCreate, but a successful query yields a proxy instead of a direct
        // wrapper, and null again means the interface isn't supported.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1RectangleGeometry>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Explicit interface members are not reachable through the class type, so
    /// this.CompareWithGeometry binds to the class's own member rather than calling itself; the
    /// same holds for every forwarder below.
    /// </summary>
    GeometryRelation IGeometry.CompareWithGeometry(
        IGeometry inputGeometry,
        in Matrix3x2Float? inputGeometryTransform,
        float? flatteningTolerance) =>
        this.CompareWithGeometry(inputGeometry, in inputGeometryTransform, flatteningTolerance);

    float IGeometry.ComputeArea(
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance) =>
        this.ComputeArea(in worldTransform, flatteningTolerance);

    float IGeometry.ComputeLength(
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance) =>
        this.ComputeLength(in worldTransform, flatteningTolerance);

    /// <summary>
    /// The unit tangent at the computed point comes back through the out parameter directly from
    /// the class's member.
    /// </summary>
    Point2Float IGeometry.ComputePointAtLength(
        float length,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance,
        out Vector2Float unitTangentVector) =>
        this.ComputePointAtLength(length, in worldTransform, flatteningTolerance, out unitTangentVector);

    bool IGeometry.FillContainsPoint(
        Point2Float point,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance) =>
        this.FillContainsPoint(point, in worldTransform, flatteningTolerance);

    RectFloat IGeometry.GetBounds(
        in Matrix3x2Float? worldTransform) =>
        this.GetBounds(in worldTransform);

    RectFloat IGeometry.GetWidenedBounds(
        float strokeWidth,
        IStrokeStyle? strokeStyle,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance) =>
        this.GetWidenedBounds(strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);

    bool IGeometry.StrokeContainsPoint(
        Point2Float point,
        float strokeWidth,
        IStrokeStyle? strokeStyle,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance) =>
        this.StrokeContainsPoint(point, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);

    /// <summary>
    /// From here on the operations write their output into the supplied sink instead of returning a
    /// value.
    /// </summary>
    void IGeometry.CombineWithGeometry(
        ISimplifiedGeometrySink geometrySink,
        IGeometry inputGeometry,
        GeometryCombineMode combineMode,
        in Matrix3x2Float? inputGeometryTransform,
        float? flatteningTolerance) =>
        this.CombineWithGeometry(geometrySink, inputGeometry, combineMode, in inputGeometryTransform, flatteningTolerance);

    void IGeometry.Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform, float? flatteningTolerance) =>
        this.Outline(geometrySink, in worldTransform, flatteningTolerance);

    void IGeometry.Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, in Matrix3x2Float? worldTransform, float? flatteningTolerance) =>
        this.Simplify(geometrySink, simplificationOption, in worldTransform, flatteningTolerance);

    void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance) =>
        this.Tessellate(tessellationSink, in worldTransform, flatteningTolerance);

    void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance) =>
        this.Widen(geometrySink, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
}
