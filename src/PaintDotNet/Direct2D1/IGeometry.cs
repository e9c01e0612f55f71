/*
 * Exposes the queries and conversions of a Direct2D geometry. Hit tests, measurements and bounds
 * return their values directly, while the combine, outline, simplify, tessellate and widen
 * operations stream their output into a sink supplied by the caller. Most members take an optional
 * world transform, passed by readonly reference, and an optional flattening tolerance; both
 * default to null, so callers can leave them out. The PreferDerivedInterface attributes name the
 * more specific geometry interfaces that extend this one.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1Geometry"/>.
/// </summary>
[NativeInterface<ID2D1Geometry>]
[PreferDerivedInterface<IPathGeometry>]
[PreferDerivedInterface<IGeometryGroup>]
[PreferDerivedInterface<ITransformedGeometry>]
[PreferDerivedInterface<IRectangleGeometry>]
[PreferDerivedInterface<IEllipseGeometry>]
[PreferDerivedInterface<IRoundedRectangleGeometry>]
public interface IGeometry
    : IDirect2DResource,
      IInternalImpl
{
    /// <summary>
    /// The transform applies only to inputGeometry, placing it in this geometry's space before the
    /// two are compared.
    /// </summary>
    GeometryRelation CompareWithGeometry(
        IGeometry inputGeometry,
        in Matrix3x2Float? inputGeometryTransform = null,
        float? flatteningTolerance = null);

    float ComputeArea(
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    float ComputeLength(
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    /// <summary>
    /// The transform and tolerance have no defaults here because a required out parameter follows
    /// them, and C# allows optional parameters only at the end; pass null to omit them.
    /// </summary>
    Point2Float ComputePointAtLength(
        float length,
        in Matrix3x2Float? worldTransform,
        float? flatteningTolerance,
        out Vector2Float unitTangentVector);

    bool FillContainsPoint(
        Point2Float point,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    RectFloat GetBounds(in Matrix3x2Float? worldTransform = null);

    RectFloat GetWidenedBounds(
        float strokeWidth,
        IStrokeStyle? strokeStyle = null,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    bool StrokeContainsPoint(
        Point2Float point,
        float strokeWidth,
        IStrokeStyle? strokeStyle = null,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    /// <summary>
    /// The combination of this geometry and inputGeometry, chosen by combineMode, is written to
    /// geometrySink rather than returned.
    /// </summary>
    void CombineWithGeometry(
        ISimplifiedGeometrySink geometrySink,
        IGeometry inputGeometry,
        GeometryCombineMode combineMode,
        in Matrix3x2Float? inputGeometryTransform = null,
        float? flatteningTolerance = null);

    void Outline(
        ISimplifiedGeometrySink geometrySink,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    void Simplify(
        ISimplifiedGeometrySink geometrySink,
        GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    void Tessellate(
        ITessellationSink tessellationSink,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    void Widen(
        ISimplifiedGeometrySink geometrySink,
        float strokeWidth,
        IStrokeStyle? strokeStyle = null,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);
}
