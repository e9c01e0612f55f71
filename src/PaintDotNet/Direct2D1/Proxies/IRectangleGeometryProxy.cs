/*
 * Wraps an IRectangleGeometry reference in a proxy that itself implements IRectangleGeometry, so
 * the proxy can be handed out wherever the interface is expected. Each member first calls the
 * proxy's own VerifyNotDisposed, then reads InnerRef and passes every argument through as given,
 * returning results, out values and HRESULTs unchanged. The explicit IGeometry members at the end
 * send interface calls back into the public methods, so both routes share one check-then-forward
 * sequence. The constructor also checks the wrapped object, after the base constructor has run
 * with it and the options.
 */
namespace PaintDotNet.Direct2D1.Proxies
{
    using System;
    using System.Runtime.CompilerServices;
    using ComponentModel;
    using global::TerraFX.Interop.DirectX;
    using global::TerraFX.Interop.Windows;
    using Rendering;

    /// <summary>
    /// Declares no fields of its own; all access to the wrapped geometry goes through InnerRef from
    /// ObjectRefProxy&lt;IRectangleGeometry&gt;, so any state lives in the base class or the inner
    /// object.
    /// </summary>
    internal sealed class IRectangleGeometryProxy
        : ObjectRefProxy<IRectangleGeometry>,
          IRectangleGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRectangleGeometryProxy(
            IRectangleGeometry objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor has already run by this point, so the wrapped geometry is
            // checked once when the proxy is built, not only when a member is first called.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Nothing is cached in the proxy: every get reads Rect from InnerRef again, so the value
        /// follows the wrapped geometry.
        /// </summary>
        public RectFloat Rect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Rect;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform = default,
            float? flatteningTolerance = default)
        {
            // The check comes first in every member; moving it after the forward would let the
            // wrapped object run before the proxy has been checked.
            VerifyNotDisposed();
            // inputGeometry is passed on as given, so it may itself be a proxy, and the sink
            // receives whatever the wrapped geometry writes to it.
            InnerRef.CombineWithGeometry(geometrySink, inputGeometry, combineMode, in inputGeometryTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryRelation CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            return InnerRef.CompareWithGeometry(inputGeometry, in inputGeometryTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeArea(
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            return InnerRef.ComputeArea(in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ComputeLength(
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            return InnerRef.ComputeLength(in worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Unlike its neighbours, this method gives worldTransform and flatteningTolerance no
        /// defaults, so callers holding the proxy type must pass both. unitTangentVector is
        /// assigned by the inner call, which meets the out requirement.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            VerifyNotDisposed();
            return InnerRef.ComputePointAtLength(length, in worldTransform, flatteningTolerance, out unitTangentVector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            return InnerRef.FillContainsPoint(point, in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetBounds(
            in Matrix3x2Float? worldTransform = default)
        {
            // GetBounds takes only a transform and no flattening tolerance, so there is one fewer
            // argument to forward than in the other queries.
            VerifyNotDisposed();
            return InnerRef.GetBounds(in worldTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle = default,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            return InnerRef.GetWidenedBounds(strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            InnerRef.Outline(geometrySink, in worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// When a caller of the proxy type omits simplificationOption,
        /// GeometrySimplificationOption.Lines is filled in here and forwarded explicitly. The
        /// wrapped geometry therefore never applies its own default for that argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            InnerRef.Simplify(geometrySink, simplificationOption, in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle = default,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            // strokeStyle may be null, and a null is forwarded as is; strokeWidth is not checked
            // here.
            VerifyNotDisposed();
            return InnerRef.StrokeContainsPoint(point, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            InnerRef.Tessellate(tessellationSink, in worldTransform, flatteningTolerance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle = default,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            InnerRef.Widen(geometrySink, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Each get checks the proxy and reads Factory from the inner geometry afresh.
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
        /// ppFactory7 is passed on as a raw pointer and the HRESULT comes back untouched. The proxy
        /// does nothing with either the pointer or the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Obsolete with error set to true, so any source that names this member fails to compile.
        /// The body is still written because the interface requires it, and it reaches the inner
        /// member through a cast to IInternalImpl because that member is implemented explicitly.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// These explicit members declare no default values. Under C# rules, a caller holding an
        /// IGeometry gets the interface's defaults and a caller holding the proxy gets the defaults
        /// of the public methods, but both arrive at the same public method.
        /// </summary>
        GeometryRelation IGeometry.CompareWithGeometry(IGeometry inputGeometry, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            return CompareWithGeometry(inputGeometry, in inputGeometryTransform, flatteningTolerance);
        }

        float IGeometry.ComputeArea(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeArea(in worldTransform, flatteningTolerance);
        }

        float IGeometry.ComputeLength(in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return ComputeLength(in worldTransform, flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(float length, in Matrix3x2Float? worldTransform, float? flatteningTolerance, out Vector2Float unitTangentVector)
        {
            return ComputePointAtLength(length, in worldTransform, flatteningTolerance, out unitTangentVector);
        }

        bool IGeometry.FillContainsPoint(Point2Float point, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return FillContainsPoint(point, in worldTransform, flatteningTolerance);
        }

        RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
        {
            return GetBounds(in worldTransform);
        }

        RectFloat IGeometry.GetWidenedBounds(float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return GetWidenedBounds(strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        bool IGeometry.StrokeContainsPoint(Point2Float point, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            return StrokeContainsPoint(point, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// The void members are routed the same way, so an interface call still passes through the
        /// check before the sink sees any output.
        /// </summary>
        void IGeometry.CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            CombineWithGeometry(geometrySink, inputGeometry, combineMode, in inputGeometryTransform, flatteningTolerance);
        }

        void IGeometry.Outline(ISimplifiedGeometrySink geometrySink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Outline(geometrySink, in worldTransform, flatteningTolerance);
        }

        void IGeometry.Simplify(ISimplifiedGeometrySink geometrySink, GeometrySimplificationOption simplificationOption, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Simplify(geometrySink, simplificationOption, in worldTransform, flatteningTolerance);
        }

        void IGeometry.Tessellate(ITessellationSink tessellationSink, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Tessellate(tessellationSink, in worldTransform, flatteningTolerance);
        }

        /// <summary>
        /// Last explicit member: a call to Widen through IGeometry reaches the public Widen, which
        /// checks the proxy and forwards strokeStyle, null included.
        /// </summary>
        void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Widen(geometrySink, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }
    }
}
