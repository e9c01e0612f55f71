/*
 * Wraps a geometry group in a proxy that forwards every IGeometryGroup and IGeometry member to the
 * wrapped instance, which the base class holds as InnerRef. IGeometryGroupProxyFactory is the
 * entry point: given an IObjectRef and ObjectRefProxyOptions, it builds the proxy, and the
 * constructor checks the wrapped object once at creation. After that, each forwarding member runs
 * the inherited VerifyNotDisposed check before it reads InnerRef, so the check always comes first.
 * The proxy declares no fields of its own, so results, sinks and out values pass straight through
 * unchanged.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Turns a general IObjectRef into an IGeometryGroupProxy, so callers that work only with the
    /// base factory type can still get a geometry-group proxy.
    /// </summary>
    internal sealed class IGeometryGroupProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException when objectRef is not an
            // IGeometryGroup, so this factory suits only objects that implement that interface.
            return new IGeometryGroupProxy((IGeometryGroup)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Implements IGeometryGroup itself, so the proxy can stand in anywhere the wrapped group is
    /// accepted while every call still goes through the disposal check first.
    /// </summary>
    internal sealed class IGeometryGroupProxy
        : ObjectRefProxy<IGeometryGroup>, IGeometryGroup
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryGroupProxy(IGeometryGroup objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor has already run with objectRef when this check executes, so the
            // wrapped object is checked once here at creation, before any member can forward to
            // it.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public FillMode FillMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The check runs before InnerRef is read, so a call on a disposed proxy stops here
                // instead of reaching the wrapped group.
                VerifyNotDisposed();
                return InnerRef.FillMode;
            }
        }

        public IReadOnlyList<IGeometry> SourceGeometries
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The list comes back exactly as InnerRef returns it; neither it nor its
                // geometries are wrapped in proxies here.
                return InnerRef.SourceGeometries;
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
            VerifyNotDisposed();
            // Passing inputGeometryTransform with in hands the nullable matrix on by reference, so
            // the proxy adds no copy of the struct, and a null transform or tolerance reaches
            // InnerRef as null.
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
            // A null worldTransform or flatteningTolerance is forwarded as null, so what those
            // defaults mean is decided by InnerRef, not by the proxy.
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
            // Unlike its sibling methods, this one declares no default values, so callers must
            // pass the transform and tolerance; InnerRef assigns unitTangentVector, and the proxy
            // returns it untouched.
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            in Matrix3x2Float? worldTransform = default,
            float? flatteningTolerance = default)
        {
            VerifyNotDisposed();
            // When the caller omits the option, the default Lines is what InnerRef receives.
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
                // The factory is returned as InnerRef reports it, with no proxy wrapped around it.
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The raw pointer is handed straight to InnerRef, and its HRESULT is returned as-is,
            // not turned into an exception here.
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Obsolete with error set to true makes any direct use of this member a compile error,
        /// while the explicit implementation still satisfies IInternalImpl; InnerRef is cast
        /// because the member is reachable only through that interface.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Calls made through an IGeometry reference arrive here and go to the public overload, so
        /// the disposal check and the forwarding live in one place for both routes.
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
            // Like the other explicit members, this adds nothing and simply reuses the public
            // method.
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
