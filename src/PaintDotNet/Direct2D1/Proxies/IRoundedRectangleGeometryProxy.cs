/*
 * Wraps one IRoundedRectangleGeometry in a proxy that exposes the same interface and forwards each
 * member to the wrapped object held as InnerRef. Every public member calls VerifyNotDisposed on
 * the proxy first and only then reads or calls InnerRef, so the proxy's disposal check is settled
 * before the inner geometry is touched. The constructor also checks the incoming object once, when
 * the proxy is built. The explicit IGeometry members at the end send calls made through an
 * IGeometry reference back into the public methods, so both routes share one check-then-forward
 * step. The class declares no fields of its own.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Sealed proxy over a single rounded-rectangle geometry; InnerRef is used without casts for
    /// the geometry members, and only the IInternalImpl member needs an explicit cast.
    /// </summary>
    internal sealed class IRoundedRectangleGeometryProxy
        : ObjectRefProxy<IRoundedRectangleGeometry>,
          IRoundedRectangleGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRoundedRectangleGeometryProxy(
            IRoundedRectangleGeometry objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor runs before this body, so by now the proxy is set up; this line
            // then checks the incoming objectRef itself, so the wrapped object is tested when it
            // is wrapped as well as on each later call through the proxy.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Read-only and not cached: each get fetches the rounded rectangle from InnerRef again, so
        /// it reports whatever the inner geometry holds at call time.
        /// </summary>
        public RoundedRect RoundedRect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RoundedRect;
            }
        }

        /// <summary>
        /// Results are written to geometrySink rather than returned; a null transform or tolerance
        /// stays null on the way through, leaving its meaning to the inner geometry. The in
        /// modifier passes the nullable matrix by read-only reference instead of copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        /// <summary>
        /// Returns InnerRef's float unchanged; the proxy neither scales the result nor fills in a
        /// default tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.ComputeArea(worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.ComputeLength(worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Unlike its neighbours, this method has no default arguments, so callers must pass a
        /// transform and a tolerance, even if null; unitTangentVector is assigned by the inner
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            VerifyNotDisposed();
            return InnerRef.ComputePointAtLength(length, worldTransform, flatteningTolerance, out unitTangentVector);
        }

        /// <summary>
        /// The point is handed to the inner geometry as given; the proxy does not transform it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.FillContainsPoint(point, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Takes only a transform, with no tolerance, matching the inner GetBounds signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(in Matrix3x2Float? worldTransform = null)
        {
            VerifyNotDisposed();
            return InnerRef.GetBounds(worldTransform);
        }

        /// <summary>
        /// strokeStyle may be null and is forwarded as-is, together with strokeWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// The Lines default applies only when a caller leaves the argument out; any explicit
        /// option is passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            InnerRef.Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Same pass-through as FillContainsPoint, plus the stroke width and an optional style that
        /// shape the stroked area being tested.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
            return InnerRef.StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Output goes to an ITessellationSink, not the ISimplifiedGeometrySink used by Outline,
        /// Simplify, Widen and CombineWithGeometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null)
        {
            VerifyNotDisposed();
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
            InnerRef.Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Fetched from InnerRef on every get, after the check.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// The unsafe modifier is required by the pointer-to-pointer parameter; the proxy neither
        /// reads nor writes ppFactory7 and returns the inner HRESULT unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// InnerRef is cast to IInternalImpl to reach its explicit implementation; if the inner
        /// object does not implement that interface, the cast throws InvalidCastException.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// The explicit IGeometry implementations begin here. Each one calls the public method of
        /// the same name instead of InnerRef, so the disposal check lives in one place. For
        /// example, ComputeArea(null, null) called on an IGeometry variable runs this member, then
        /// the public ComputeArea, then VerifyNotDisposed, then InnerRef.ComputeArea(null, null).
        /// </summary>
        GeometryRelation IGeometry.CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        float IGeometry.ComputeArea(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeArea(worldTransform, flatteningTolerance);
        }

        float IGeometry.ComputeLength(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeLength(worldTransform, flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector)
        {
            return ComputePointAtLength(length, worldTransform, flatteningTolerance, out unitTangentVector);
        }

        bool IGeometry.FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return FillContainsPoint(point, worldTransform, flatteningTolerance);
        }

        RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
        {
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

        /// <summary>
        /// The void members take the same route: the sink argument passes unchanged through two
        /// calls before the inner geometry writes to it.
        /// </summary>
        void IGeometry.CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            CombineWithGeometry(geometrySink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
        }

        void IGeometry.Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        void IGeometry.Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
    }
}
