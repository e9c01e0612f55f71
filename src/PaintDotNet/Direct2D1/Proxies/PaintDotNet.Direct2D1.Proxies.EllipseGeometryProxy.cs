/*
 * Exposes an IEllipseGeometry through EllipseGeometryProxy, passing every query and geometry
 * operation to InnerRef, the object held by the ObjectRefProxy<IEllipseGeometry> base. The Ellipse
 * property is read directly from InnerRef. The geometry operations first cast InnerRef to
 * IGeometry, so each one dispatches to the wrapped object's IGeometry members. Transforms,
 * tolerances and sinks are passed through unchanged, with null meaning whatever the wrapped
 * geometry treats it as. The factory is exposed twice: once as IDirect2DFactory1 and once as
 * IDirect2DFactory through IFactoryProperty.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class EllipseGeometryProxy
        : ObjectRefProxy<IEllipseGeometry>, IEllipseGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public EllipseGeometryProxy(IEllipseGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The ellipse is read from the wrapped geometry on every access and is never cached here.
        /// </summary>
        public EllipseFloat Ellipse
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Ellipse;
        }

        /// <summary>
        /// The IGeometry cast ensures the call binds to the IGeometry member of the wrapped object;
        /// the same pattern is used by each geometry operation below. Results go into geometrySink
        /// rather than being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);

        /// <summary>
        /// A null worldTransform or flatteningTolerance is forwarded as null, not replaced with a
        /// value here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).ComputeArea(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).ComputeLength(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2AndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).ComputePointAtLength(length, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).FillContainsPoint(point, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform = null) => ((IGeometry)InnerRef).GetBounds(worldTransform);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).Outline(geometrySink, worldTransform, flatteningTolerance);

        /// <summary>
        /// The default option of Lines applies only when a caller omits the argument; the chosen
        /// value is then forwarded explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).Tessellate(tessellationSink, worldTransform, flatteningTolerance);

        /// <summary>
        /// The widened outline is written to geometrySink, using strokeWidth and the optional
        /// strokeStyle exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => ((IGeometry)InnerRef).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        /// <summary>
        /// Read from IEllipseGeometry without a cast, so this getter has no cast that could fail
        /// here.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// Casting to IFactoryProperty selects that interface's Factory member on the wrapped
        /// object, which is typed as IDirect2DFactory.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
