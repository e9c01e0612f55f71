/*
 * Wraps a rectangle geometry so the wrapper itself is an IRectangleGeometry. The factory converts
 * a general IObjectRef into a RectangleGeometryProxy. The proxy exposes the rectangle read-only
 * and forwards every geometry operation to InnerRef after casting it to IGeometry. Results such as
 * areas, bounds and containment tests, and any output written to sinks, come from the wrapped
 * geometry; the proxy only passes arguments through.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class RectangleGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException if objectRef is not an
            // IRectangleGeometry.
            return new RectangleGeometryProxy((IRectangleGeometry)objectRef, proxyOptions);
        }
    }

    public class RectangleGeometryProxy
        : ObjectRefProxy<IRectangleGeometry>
        , IRectangleGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectangleGeometryProxy(IRectangleGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Only a getter exists, so the rectangle cannot be changed through this proxy.
        /// </summary>
        public RectFloat Rect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Rect;
            }
        }

        /// <summary>
        /// Each geometry method casts InnerRef to IGeometry so the call binds to the IGeometry
        /// interface member. Null transform and tolerance arguments are passed on as null rather
        /// than replaced with values here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)this.InnerRef).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        /// <summary>
        /// Default parameter values are bound by the static type the caller uses. A call through
        /// RectangleGeometryProxy gets the defaults declared here, while a call through IGeometry
        /// gets that interface's defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).ComputeArea(worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).ComputeLength(worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// The length and any transform pass through unchanged, so the handling of lengths past
        /// either end of the outline is left to the wrapped geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2AndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).ComputePointAtLength(length, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).FillContainsPoint(point, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform = null)
        {
            return ((IGeometry)this.InnerRef).GetBounds(worldTransform);
        }

        /// <summary>
        /// The stroke width, optional stroke style and transform go through unchanged; when
        /// strokeStyle is null, the wrapped geometry decides which stroke to assume.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)this.InnerRef).Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// If the caller omits simplificationOption, GeometrySimplificationOption.Lines is sent
        /// rather than a value chosen by the wrapped geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)this.InnerRef).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)this.InnerRef).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)this.InnerRef).Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)this.InnerRef).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Returns the wrapped geometry's factory as IDirect2DFactory1 without a cast, because
        /// IRectangleGeometry's own Factory member already has that type.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Factory;
            }
        }

        /// <summary>
        /// Casting InnerRef to IFactoryProperty selects that interface's IDirect2DFactory-typed
        /// Factory member rather than the IDirect2DFactory1 one read above.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IFactoryProperty)this.InnerRef).Factory;
            }
        }
    }
}
