/*
 * Exposes an IPathGeometry1 through a proxy. PathGeometry1ProxyFactory casts a general object
 * reference and builds the proxy, and each member makes one call on InnerRef. Path members (Open,
 * Stream, the counts, ComputePointAndSegmentAtLength) call InnerRef directly. Geometry queries and
 * sink-writing operations go through an IGeometry cast of InnerRef. The proxy holds no state
 * besides what the base class keeps, so results and sinks come straight from the inner geometry.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class PathGeometry1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef does not implement IPathGeometry1; null
            // passes through to the base constructor.
            return new PathGeometry1Proxy((IPathGeometry1)objectRef, proxyOptions);
        }
    }

    public class PathGeometry1Proxy
        : ObjectRefProxy<IPathGeometry1>, IPathGeometry1
    {
        /// <summary>
        /// AggressiveInlining asks the JIT to inline these one-line forwarders, so the wrapper adds
        /// little call cost.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PathGeometry1Proxy(IPathGeometry1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// All four arguments, including null for the optional transform and tolerance, are passed
        /// unchanged; the proxy applies no defaults of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PointDescription ComputePointAndSegmentAtLength(float length, int startSegment, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return InnerRef.ComputePointAndSegmentAtLength(length, startSegment, worldTransform, flatteningTolerance);
        }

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
        /// Returns the sink produced by the inner geometry's Open; the proxy does not track it or
        /// its closing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometrySink Open()
        {
            return InnerRef.Open();
        }

        /// <summary>
        /// Writes the inner geometry into the caller's sink; the proxy neither checks nor wraps
        /// geometrySink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Stream(IGeometrySink geometrySink)
        {
            InnerRef.Stream(geometrySink);
        }

        /// <summary>
        /// Calling through the IGeometry view of InnerRef binds to the IGeometry member, whatever
        /// IPathGeometry1 itself declares.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        /// <summary>
        /// Returns the inner geometry's relation result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        /// <summary>
        /// In C#, optional defaults come from the static type at the call site. A call through the
        /// proxy type uses the nulls written here, while a call through an interface uses that
        /// interface's defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).ComputeArea(worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// A null worldTransform or flatteningTolerance is forwarded as null, not replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).ComputeLength(worldTransform, flatteningTolerance);
        }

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
        /// Unlike the other queries, GetBounds takes no flattening tolerance.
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
        /// When called on the proxy type, an omitted simplificationOption becomes
        /// GeometrySimplificationOption.Lines before the call is forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// The optional strokeStyle is forwarded as null when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            return ((IGeometry)InnerRef).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Writes the widened outline into geometrySink via the inner geometry. The proxy adds no
        /// output of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
        {
            ((IGeometry)InnerRef).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        public IDirect2DFactory1 Factory
        {
            // Read through the inner path geometry interface, which returns IDirect2DFactory1
            // directly, so no cast is needed here.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// The cast to IFactoryProperty reaches that interface's IDirect2DFactory-typed Factory,
        /// which IPathGeometry1's narrower member would otherwise hide.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
