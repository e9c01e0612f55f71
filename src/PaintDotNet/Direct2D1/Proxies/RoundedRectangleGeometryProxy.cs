/*
 * Wraps an IRoundedRectangleGeometry so it can be passed wherever that interface is expected,
 * forwarding every member to InnerRef from the ObjectRefProxy base.
 * RoundedRectangleGeometryProxyFactory creates the proxy from an untyped IObjectRef by casting it.
 * The proxy holds nothing beyond what it hands to the base. Shape data comes from RoundedRect. The
 * geometry queries and the sink-based operations Outline, Simplify, Tessellate and Widen go
 * through the inner object's IGeometry implementation and write their output to the caller's sink.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class RoundedRectangleGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef is not an
            // IRoundedRectangleGeometry.
            return new RoundedRectangleGeometryProxy((IRoundedRectangleGeometry)objectRef, proxyOptions);
        }
    }

    public class RoundedRectangleGeometryProxy
        : ObjectRefProxy<IRoundedRectangleGeometry>,
          IRoundedRectangleGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RoundedRectangleGeometryProxy(IRoundedRectangleGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Read-only: the proxy offers no way to change the shape, so it is whatever the inner
        /// geometry reports on each read.
        /// </summary>
        public RoundedRectFloat RoundedRect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RoundedRect;
        }

        /// <summary>
        /// Each geometry method casts InnerRef to IGeometry before calling, so the call reaches the
        /// inner object's IGeometry member even if that member is implemented explicitly. Optional
        /// transforms and tolerances are forwarded as given, including null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(IGeometry inputGeometry, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);

        /// <summary>
        /// The result comes straight from the inner geometry; nothing is cached, so every call
        /// computes it again.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).ComputeArea(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).ComputeLength(worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2AndTangentFloat ComputePointAtLength(float length, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).ComputePointAtLength(length, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(Point2Float point, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).FillContainsPoint(point, worldTransform, flatteningTolerance);

        /// <summary>
        /// GetBounds passes only worldTransform; unlike most other queries here, it takes no
        /// flattening tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(Matrix3x2Float? worldTransform = null)
            => ((IGeometry)InnerRef).GetBounds(worldTransform);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        /// <summary>
        /// Outline, Simplify, Tessellate and Widen write into the caller-supplied sink and return
        /// nothing; the proxy itself neither opens nor closes that sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(ISimplifiedGeometrySink geometrySink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).Outline(geometrySink, worldTransform, flatteningTolerance);

        /// <summary>
        /// simplificationOption defaults to Lines only for callers typed as this proxy; callers
        /// holding the interface get the default the interface declares.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(ITessellationSink tessellationSink, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).Tessellate(tessellationSink, worldTransform, flatteningTolerance);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle = null, Matrix3x2Float? worldTransform = null, float? flatteningTolerance = null)
            => ((IGeometry)InnerRef).Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// Explicit because IFactoryProperty's Factory type differs from the public
        /// IDirect2DFactory1 property; the cast reaches the inner object's own implementation.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
