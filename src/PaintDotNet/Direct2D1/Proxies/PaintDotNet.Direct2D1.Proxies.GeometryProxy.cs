/*
 * Presents an IGeometry through GeometryProxy, calling each member directly on InnerRef, the
 * geometry held by the ObjectRefProxy<IGeometry> base. Queries such as bounds, area, length and
 * hit tests return the wrapped geometry's results. Operations such as combine, outline, simplify,
 * tessellate and widen write into the sink that the caller supplies. Optional transforms,
 * tolerances and stroke styles are forwarded exactly as given, including null. Unlike
 * EllipseGeometryProxy, the geometry calls need no cast because InnerRef is already typed as
 * IGeometry.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class GeometryProxy
        : ObjectRefProxy<IGeometry>, IGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryProxy(IGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The combined result goes into geometrySink. inputGeometryTransform applies to
        /// inputGeometry, and all values are forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null) => InnerRef.CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);

        /// <summary>
        /// The returned relation comes straight from the wrapped geometry, with the optional
        /// transform and tolerance passed through.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null) => InnerRef.CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.ComputeArea(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.ComputeLength(worldTransform, flatteningTolerance);

        /// <summary>
        /// The length is forwarded as given, so out-of-range lengths are handled by the wrapped
        /// geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2AndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.ComputePointAtLength(length, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.FillContainsPoint(point, worldTransform, flatteningTolerance);

        /// <summary>
        /// With no worldTransform, null is passed on and the wrapped geometry decides how to
        /// compute the bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform = null) => InnerRef.GetBounds(worldTransform);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.Outline(geometrySink, worldTransform, flatteningTolerance);

        /// <summary>
        /// The Lines default applies only when the caller omits the argument; the chosen value is
        /// then passed explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);

        /// <summary>
        /// strokeWidth and the optional strokeStyle are forwarded together, so the hit test uses
        /// exactly the stroke the caller described.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.Tessellate(tessellationSink, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null) => InnerRef.Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        /// <summary>
        /// IGeometry's Factory is read without a cast, so no type check happens in this getter.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// The explicit IFactoryProperty implementation reaches the wrapped object's
        /// IFactoryProperty member through a cast.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
