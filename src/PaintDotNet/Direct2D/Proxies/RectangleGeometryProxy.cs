// This file is MACHINE GENERATED! Do not edit.
#nullable enable
namespace PaintDotNet.Direct2D.Proxies;

using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a proxy factory for PaintDotNet.Direct2D.IRectangleGeometry objects.
/// </summary>
[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
internal sealed class RectangleGeometryProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new RectangleGeometryProxy((IRectangleGeometry)objectRef, proxyOptions);
    }
}

/// <summary>
/// Represents an object reference proxy for an object that implements the <see
/// cref="PaintDotNet.Direct2D.IRectangleGeometry" />
/// interface.
/// </summary>
[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
public class RectangleGeometryProxy
    : ObjectRefProxy<IRectangleGeometry>,
      IRectangleGeometry
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PaintDotNet.Direct2D.Proxies.RectangleGeometryProxy" />
    /// class
    /// with the specified inner object and proxy options.
    /// </summary>
    /// <param name="objectRef">The object to proxy.</param>
    /// <param name="proxyOptions">
    /// The proxy options.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectangleGeometryProxy(IRectangleGeometry objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    /// <inheritdoc/>
    public RectFloat Rect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.Rect; }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
    {
        ((IGeometry)this.innerRefT).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float ComputeArea(Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).ComputeArea(worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public float ComputeLength(Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).ComputeLength(worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PointAndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).ComputePointAtLength(length, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).FillContainsPoint(point, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetBounds(Matrix3x2Float? worldTransform)
    {
        return ((IGeometry)this.innerRefT).GetBounds(worldTransform);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        ((IGeometry)this.innerRefT).Outline(geometrySink, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        ((IGeometry)this.innerRefT).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        return ((IGeometry)this.innerRefT).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        ((IGeometry)this.innerRefT).Tessellate(tessellationSink, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, Matrix3x2Float? worldTransform, float? flatteningTolerance)
    {
        ((IGeometry)this.innerRefT).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
    }

    /// <inheritdoc/>
    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return this.innerRefT.Factory; }
    }
}
