/*
 * Exposes an IPathGeometry through a proxy. PathGeometryProxyFactory casts a general reference and
 * constructs the proxy. Path members (Open, Stream, FigureCount, SegmentCount) call InnerRef
 * directly. Every geometry query and sink-writing operation calls through an IGeometry cast of
 * InnerRef. Nothing is cached, so each result is computed by the inner geometry at call time.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class PathGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef does not implement IPathGeometry; a null
            // reference is passed on as null.
            return new PathGeometryProxy((IPathGeometry)objectRef, proxyOptions);
        }
    }

    public class PathGeometryProxy
        : ObjectRefProxy<IPathGeometry>, IPathGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PathGeometryProxy(IPathGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Both counts are read from the inner geometry on each access, never stored.
        /// </summary>
        public int FigureCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.FigureCount;
        }

        public int SegmentCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.SegmentCount;
        }

        /// <summary>
        /// The returned sink belongs to the inner geometry's Open result; the proxy keeps no handle
        /// to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometrySink Open()
        {
            return InnerRef.Open();
        }

        /// <summary>
        /// geometrySink goes to the inner object unchecked; what happens on null is up to that
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Stream(IGeometrySink geometrySink)
        {
            InnerRef.Stream(geometrySink);
        }

        /// <summary>
        /// The IGeometry cast keeps the call bound to the IGeometry member rather than to anything
        /// IPathGeometry redeclares.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        /// <summary>
        /// Defaults are taken from the static type at the call site. Calling through
        /// PathGeometryProxy uses the nulls here, while calling through an interface uses that
        /// interface's defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).ComputeArea(worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).ComputeLength(worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// length and the optional arguments are forwarded as given; the proxy does no range
        /// checking.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2AndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).ComputePointAtLength(length, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).FillContainsPoint(point, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Takes only a transform; there is no flattening tolerance for this query.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform = null)
        {
            return ((IGeometry)InnerRef).GetBounds(worldTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// If simplificationOption is omitted on a proxy-typed call, Lines is forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// A missing strokeStyle is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Triangles are written by the inner geometry into tessellationSink; the proxy adds none.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Returned directly as IDirect2DFactory1 from the inner path geometry.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// The cast to IFactoryProperty selects that interface's IDirect2DFactory-typed member over
        /// the IDirect2DFactory1 one declared by the inner interface.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
