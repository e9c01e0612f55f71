/*
 * Forwards each ITransformedGeometry, IGeometry and factory member to the wrapped geometry that
 * the ObjectRefProxy base keeps as InnerRef. Before forwarding, each member calls
 * VerifyNotDisposed on this proxy. The public members do both the check and the forward. The
 * explicit IGeometry implementations at the end only call those public members, so a call made
 * through the interface is checked once, in the public member. Arguments, out values, HRESULTs and
 * returned objects pass through as the wrapped object gives them, and nothing returned here is
 * wrapped in another proxy.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Wraps an ITransformedGeometry so that every member first checks that this proxy is still
    /// alive, then forwards the call to the wrapped object.
    /// </summary>
    internal sealed class ITransformedGeometryProxy
        : ObjectRefProxy<ITransformedGeometry>,
          ITransformedGeometry
    {
        /// <summary>
        /// The base initializer runs before this body, so the wrapped object is already stored in
        /// the base when its own disposal check runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedGeometryProxy(ITransformedGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object at construction, so a proxy is never built around an
            // object that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        public IGeometry SourceGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Every member checks this proxy before touching InnerRef, so use after dispose
                // fails here instead of reaching the wrapped object.
                VerifyNotDisposed();
                // The source geometry comes back exactly as the wrapped object returns it, not
                // wrapped in a proxy, so later calls on it skip this proxy's disposal check.
                return InnerRef.SourceGeometry;
            }
        }

        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Matrix3x2Float is returned by value, so the caller gets its own copy of the
                // transform.
                return InnerRef.Transform;
            }
        }

        // IGeometry
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            // The cast to IGeometry routes the call through the wrapped object's interface member,
            // including any explicit implementation it has.
            VerifyNotDisposed();
            // Any exception or result from the wrapped object reaches the caller unchanged, and
            // output goes straight into the caller's geometrySink.
            InnerRef.CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        /// <summary>
        /// The optional arguments pass through unchanged, so a null transform or tolerance means
        /// whatever the wrapped geometry treats as its default.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // Passes the arguments on in the same order as the signature, with the nullable
            // transform still passed by reference as an in argument.
            return InnerRef.CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // The area comes from the wrapped geometry alone, and this proxy does no caching. Each
            // call repeats both the disposal check and the wrapped computation.
            return InnerRef.ComputeArea(worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // Like ComputeArea, this is a straight pass-through, with null arguments left for the
            // wrapped geometry to interpret.
            return InnerRef.ComputeLength(worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            // This overload has no defaults, so callers must pass the transform and tolerance,
            // even as null; unitTangentVector comes straight from the wrapped call.
            VerifyNotDisposed();
            // If the disposal check throws, unitTangentVector is never assigned, but the exception
            // keeps the caller from reading it.
            return InnerRef.ComputePointAtLength(length, worldTransform, flatteningTolerance, out unitTangentVector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // The point is tested only by the wrapped geometry. This proxy applies no transform or
            // tolerance of its own before the call.
            return InnerRef.FillContainsPoint(point, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(in Matrix3x2Float? worldTransform = null)
        {
            VerifyNotDisposed();
            // Only the world transform is forwarded here. Bounds take no flattening tolerance,
            // unlike most of the other geometry queries.
            return InnerRef.GetBounds(worldTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // A null strokeStyle is forwarded as null, so how a missing style is handled is left
            // to the wrapped geometry.
            return InnerRef.GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // Output goes into geometrySink during the wrapped call. If the proxy is already
            // disposed, the check throws before the sink receives anything.
            InnerRef.Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// The default simplification option is Lines, and it applies only when the caller goes
        /// through this class rather than through IGeometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // The simplification option reaches the wrapped geometry as given, whether the caller
            // passed it or took the Lines default.
            InnerRef.Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // This has the same argument order as GetWidenedBounds with a point added in front,
            // and it forwards everything unchanged.
            return InnerRef.StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // The tessellationSink is filled by the wrapped geometry. This proxy neither opens nor
            // closes the sink.
            InnerRef.Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            // This combines the widening arguments of GetWidenedBounds with an output sink like
            // Outline's, forwarding all of them as given.
            InnerRef.Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        // IFactoryProperty
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The factory is returned as the wrapped object gives it, with no proxy around it.
                // The check runs on each read, so reading this after dispose throws.
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// Returns the HRESULT unchanged. The caller owns whatever ends up in ppFactory7, and
        /// nothing is written before the check passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The pointer is handed to the wrapped object unchanged, so the wrapped object decides
            // what is written through it.
            return InnerRef.GetFactory(ppFactory7);
        }

        // IInternalImpl
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Like every other member, this checks the proxy first. The wrapped object's member is
            // reached through a cast to IInternalImpl.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        // IGeometry
        GeometryRelation IGeometry.CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            // The in argument is passed on by reference, so the nullable transform struct is not
            // copied again at each hop.
            return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        float IGeometry.ComputeArea(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            // Inside the class, the simple name resolves to the public method and not to this
            // explicit member, so the call does not recurse. The disposal check happens in the
            // public method.
            return ComputeArea(worldTransform, flatteningTolerance);
        }

        float IGeometry.ComputeLength(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeLength(worldTransform, flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector)
        {
            // The out parameter is passed straight through to the public overload, which assigns
            // it from the wrapped call.
            return ComputePointAtLength(length, worldTransform, flatteningTolerance, out unitTangentVector);
        }

        bool IGeometry.FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return FillContainsPoint(point, worldTransform, flatteningTolerance);
        }

        RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
        {
            // Calls through IGeometry land here and then in the public GetBounds, which checks
            // this proxy and forwards the call.
            return GetBounds(worldTransform);
        }

        RectFloat IGeometry.GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        bool IGeometry.StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        void IGeometry.CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            // As with the other explicit members, the interface call goes to the public
            // CombineWithGeometry, so the disposal check and the forwarding stay in one place.
            CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        void IGeometry.Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        void IGeometry.Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            // The interface signature here has no defaults. The caller's simplificationOption is
            // always passed on, and the public method's Lines default never applies on this path.
            Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            // This is the last of the explicit IGeometry forwards. Like the others, it adds no
            // behaviour beyond calling the public Widen.
            Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
    }
}
