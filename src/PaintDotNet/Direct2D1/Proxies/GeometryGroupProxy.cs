/*
 * Wraps a geometry group so that every property and geometry operation is forwarded to InnerRef,
 * the reference held by the ObjectRefProxy base class, with arguments passed on unchanged. The
 * proxy keeps no state of its own. Each result is whatever the wrapped group returns, so behaviour
 * on empty geometry, null sinks or failing calls is decided there. The constructor hands the
 * reference and options to the base class before any member can be used.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Implements IGeometryGroup by forwarding, so callers can use it wherever the interface is
/// expected.
/// </summary>
public class GeometryGroupProxy
    : ObjectRefProxy<IGeometryGroup>,
        IGeometryGroup
{
    /// <summary>
    /// Has no body; storing the reference and applying the options are left to the base
    /// constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GeometryGroupProxy(IGeometryGroup objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// Each of these getters reads through to the wrapped group on every access rather than
    /// caching, so changes on the wrapped object show up immediately.
    /// </summary>
    public FillMode FillMode => InnerRef.FillMode;

    public IReadOnlyList<IGeometry> SourceGeometries => InnerRef.SourceGeometries;

    public IDirect2DFactory1 Factory => InnerRef.Factory;

    /// <summary>
    /// Each geometry operation calls through the IGeometry interface on InnerRef. Nullable
    /// transform and tolerance arguments, including null, are passed on as given. The proxy adds no
    /// defaults beyond the ones in its own signatures.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CombineWithGeometry(
        ISimplifiedGeometrySink geometrySink,
        IGeometry inputGeometry,
        GeometryCombineMode combineMode,
        Matrix3x2Float? inputGeometryTransform = null,
        float? flatteningTolerance = null
    )
    {
        ((IGeometry)InnerRef).CombineWithGeometry(
            geometrySink,
            inputGeometry,
            combineMode,
            inputGeometryTransform,
            flatteningTolerance
        );
    }

    /// <summary>
    /// Returns the wrapped group's relation to inputGeometry as is.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GeometryRelation CompareWithGeometry(
        IGeometry inputGeometry,
        Matrix3x2Float? inputGeometryTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).CompareWithGeometry(
            inputGeometry, 
            inputGeometryTransform, 
            flatteningTolerance
        );
    }

    /// <summary>
    /// The area is computed entirely by the wrapped group; null arguments go straight through.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float ComputeArea(
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).ComputeArea(
            worldTransform,
            flatteningTolerance
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float ComputeLength(
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).ComputeLength(
            worldTransform,
            flatteningTolerance
        );
    }

    /// <summary>
    /// The length is forwarded untouched, with no range check here on negative values or values
    /// past the end.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Point2AndTangentFloat ComputePointAtLength(
        float length,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).ComputePointAtLength(
            length,
            worldTransform,
            flatteningTolerance
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool FillContainsPoint(
        Point2Float point,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).FillContainsPoint(
            point,
            worldTransform,
            flatteningTolerance
        );
    }

    /// <summary>
    /// Only the transform is forwarded, since bounds take no flattening tolerance.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetBounds(
        Matrix3x2Float? worldTransform = null
    )
    {
        return ((IGeometry)InnerRef).GetBounds(
            worldTransform
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetWidenedBounds(
        float strokeWidth,
        IStrokeStyle? strokeStyle = null,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).GetWidenedBounds(
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Outline(
        ISimplifiedGeometrySink geometrySink,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        ((IGeometry)InnerRef).Outline(
            geometrySink,
            worldTransform,
            flatteningTolerance
        );
    }

    /// <summary>
    /// The default of Lines applies at this proxy's call site: a caller who omits the option always
    /// sends Lines to the wrapped group, whatever default the wrapped object might use.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Simplify(
        ISimplifiedGeometrySink geometrySink,
        GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        ((IGeometry)InnerRef).Simplify(
            geometrySink,
            simplificationOption,
            worldTransform,
            flatteningTolerance
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool StrokeContainsPoint(
        Point2Float point,
        float strokeWidth,
        IStrokeStyle? strokeStyle = null,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        return ((IGeometry)InnerRef).StrokeContainsPoint(
            point,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Tessellate(
        ITessellationSink tessellationSink,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        ((IGeometry)InnerRef).Tessellate(
            tessellationSink,
            worldTransform,
            flatteningTolerance
        );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Widen(
        ISimplifiedGeometrySink geometrySink,
        float strokeWidth,
        IStrokeStyle? strokeStyle = null,
        Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null
    )
    {
        ((IGeometry)InnerRef).Widen(
            geometrySink,
            strokeWidth,
            strokeStyle,
            worldTransform,
            flatteningTolerance
        );
    }

    /// <summary>
    /// The explicit IFactoryProperty version casts InnerRef to that interface and returns its
    /// less-derived factory. The public Factory above returns the IDirect2DFactory1 from
    /// IGeometryGroup instead.
    /// </summary>
    IDirect2DFactory IFactoryProperty.Factory => ((IFactoryProperty)InnerRef).Factory;
}
