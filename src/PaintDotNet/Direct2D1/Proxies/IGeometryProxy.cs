/*
 * Wraps a plain geometry object in a proxy that forwards every IGeometry member to the wrapped
 * instance, which the base class holds as InnerRef. The constructor checks the wrapped object once
 * at creation. Each forwarding member then runs the inherited VerifyNotDisposed check before it
 * touches InnerRef. The explicit IGeometry implementations call the public methods, so both call
 * routes share one check-then-forward path. No fields are declared here; arguments, sinks, out
 * values and HRESULTs pass through unchanged.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Implements IGeometry, so this proxy can be used wherever the wrapped geometry is expected.
    /// </summary>
    internal sealed class IGeometryProxy
        : ObjectRefProxy<IGeometry>, IGeometry
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryProxy(IGeometry objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor has taken objectRef, so the wrapped geometry is
            // checked at creation as well as on each later call.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform = default,
            float? flatteningTolerance = default)
        {
            // The check comes before InnerRef is read, so no geometry work is forwarded once the
            // proxy is disposed; the sink receives whatever InnerRef writes to it.
            VerifyNotDisposed();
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
            // The transform is passed with in, so it goes to InnerRef by reference without an
            // extra copy; null arguments are forwarded as null.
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point2Float ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            // No defaults are declared here, so every argument must be given; unitTangentVector is
            // filled by InnerRef and handed back unchanged.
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
        public RectFloat GetBounds(in Matrix3x2Float? worldTransform = default)
        {
            VerifyNotDisposed();
            // Takes no flattening tolerance, so only the optional transform reaches InnerRef.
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
            // A null strokeStyle is forwarded as null, leaving InnerRef to decide how the stroke
            // is shaped.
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            // If the caller omits simplificationOption, InnerRef receives Lines.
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

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The factory comes back exactly as InnerRef reports it, without a proxy around
                // it.
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The pointer and the resulting HRESULT pass through unchanged; no exception is raised
            // here for a failing code.
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Marked obsolete with error set to true, so code that calls it directly will not compile,
        /// yet the interface is still satisfied; the cast is needed because InnerRef exposes the
        /// member only through IInternalImpl.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Calls made through IGeometry land here and are sent to the public overload, so the
        /// disposal check is not duplicated.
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

        void IGeometry.CombineWithGeometry(ISimplifiedGeometrySink geometrySink, IGeometry inputGeometry, GeometryCombineMode combineMode, in Matrix3x2Float? inputGeometryTransform, float? flatteningTolerance)
        {
            // Forwards to the public method, as the other explicit members do.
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

        void IGeometry.Widen(ISimplifiedGeometrySink geometrySink, float strokeWidth, IStrokeStyle? strokeStyle, in Matrix3x2Float? worldTransform, float? flatteningTolerance)
        {
            Widen(geometrySink, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }
    }
}
