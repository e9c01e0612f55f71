/*
 * Wraps a transformed geometry, exposing its source geometry and its transform, and forwards every
 * geometry query and output operation to the wrapped instance. The geometry methods are called
 * through the IGeometry view of the inner object. Optional arguments are passed on exactly as
 * received, so null transforms and tolerances reach the inner implementation unchanged and it
 * applies its own defaults.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class TransformedGeometryProxy
        : ObjectRefProxy<ITransformedGeometry>,
          ITransformedGeometry
    {
        /// <summary>
        /// Only the wrapped geometry and the options are handed to the base class; nothing else is
        /// captured, so every member reads live values from InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TransformedGeometryProxy(ITransformedGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// This is the geometry before the transform is applied, as reported by the inner object.
        /// </summary>
        public IGeometry SourceGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.SourceGeometry;
        }

        /// <summary>
        /// This is the matrix the inner object applies to SourceGeometry; it is read on each access
        /// rather than stored in the proxy.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.Transform;
        }

        /// <summary>
        /// The inner object is cast to IGeometry before each call, so these operations resolve
        /// through that interface's members on the wrapped instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).ComputeArea(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).ComputeLength(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2AndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).ComputePointAtLength(length, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).FillContainsPoint(point, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform = null) =>
            ((IGeometry)this.InnerRef).GetBounds(worldTransform);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).Outline(geometrySink, worldTransform, flatteningTolerance);

        /// <summary>
        /// When the caller gives no option this defaults to Lines, and that value is forwarded
        /// explicitly rather than left to the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).Tessellate(tessellationSink, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) =>
            ((IGeometry)this.InnerRef).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        /// <summary>
        /// There are two Factory members because two interfaces each declare one with a different
        /// type; this public one returns IDirect2DFactory1 from the inner object.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.Factory;
        }

        /// <summary>
        /// This explicit implementation satisfies IFactoryProperty, returning the less specific
        /// IDirect2DFactory by asking the inner object through the same interface.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)this.InnerRef).Factory;
        }
    }
}
