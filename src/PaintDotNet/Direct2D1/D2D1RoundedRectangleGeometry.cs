/*
 * Wraps a native Direct2D rounded-rectangle geometry so callers can read its rounded rectangle and
 * use it through the IRoundedRectangleGeometry and IGeometry interfaces. Each native call goes
 * through a SelfHandle. Acquiring the handle runs the disposal check and yields the raw interface
 * pointer, and disposing it keeps the wrapper reachable until the call is done. The static Create
 * and CreateProxy methods build a plain wrapper or a proxy around an inner reference, and their
 * Try forms first ask the COM object for the interface with QueryInterface. The explicit IGeometry
 * members only forward to same-named members with their arguments unchanged.
 */
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [ComObjectRefImpl<ID2D1RoundedRectangleGeometry>]
    internal class D2D1RoundedRectangleGeometry
        : D2D1Geometry, IRoundedRectangleGeometry
    {
        /// <summary>
        /// The rounded-rectangle pointer is handed up as its ID2D1Geometry base interface, which
        /// Direct2D's interface inheritance makes a valid view of the same object.
        /// </summary>
        public unsafe D2D1RoundedRectangleGeometry(ID2D1RoundedRectangleGeometry* pObject)
            : base((ID2D1Geometry*)pObject)
        {
        }

        public unsafe RoundedRect RoundedRect
        {
            get
            {
                // Declared with using so that the handle's Dispose, and with it GC.KeepAlive, runs
                // only after GetRoundedRect has finished with the raw pointer.
                using var hSelf = AcquireSelfHandle();

                // Left uninitialized because GetRoundedRect writes the whole struct before it is
                // read.
                D2D1_ROUNDED_RECT roundedRect;
                hSelf.pD2D1RoundedRectangleGeometry->GetRoundedRect(&roundedRect);
                // CastOperators.__cast reads the native struct through an in reference, and the
                // result is then cast to the managed RoundedRect.
                return (RoundedRect)CastOperators.__cast(in roundedRect);
            }
        }

        /// <summary>
        /// Every native call in this class starts here, so VerifyNotDisposed runs before any
        /// pointer is handed out.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        #region Static Create methods

        /// <summary>
        /// No interface check happens here, so the caller must pass a pointer that really is an
        /// ID2D1RoundedRectangleGeometry.
        /// </summary>
        internal static unsafe D2D1RoundedRectangleGeometry Create(ID2D1RoundedRectangleGeometry* pObject) => new(pObject);

        /// <summary>
        /// Returns null instead of throwing when the object does not support the interface. The
        /// ComPtr sits in a using, so the reference QueryInterface placed in it is released as the
        /// method returns, on success or failure alike.
        /// </summary>
        internal static unsafe D2D1RoundedRectangleGeometry? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1RoundedRectangleGeometry> v = default;
            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1RoundedRectangleGeometry>(), (void**)v.GetAddressOf()).SUCCEEDED ? Create(v.Get()) : null;
        }

        #endregion

        #region Static CreateProxy methods

        /// <summary>
        /// Like Create, but builds a D2D1RoundedRectangleGeometryProxy bound to innerRef and
        /// configured by proxyOptions.
        /// </summary>
        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1RoundedRectangleGeometry* pObject, ObjectRefProxyOptions proxyOptions) => new D2D1RoundedRectangleGeometryProxy(innerRef, pObject, proxyOptions);

        /// <summary>
        /// Does the same QueryInterface check and ComPtr release as TryCreate, and returns a proxy
        /// on success or null otherwise.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1RoundedRectangleGeometry> v = default;
            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1RoundedRectangleGeometry>(), (void**)v.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, v.Get(), proxyOptions) : null;
        }

        #endregion

        #region Explicit interface methods

        /// <summary>
        /// Each explicit member passes its arguments straight through, with nullable transforms by
        /// in reference. Null transforms and null tolerances therefore reach the target members
        /// unchanged, and interface callers get the same behaviour as direct callers.
        /// </summary>
        GeometryRelation IGeometry.CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance)
        {
            return CompareWithGeometry(inputGeometry, in inputGeometryTransform, flatteningTolerance);
        }

        float IGeometry.ComputeArea(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return ComputeArea(in worldTransform, flatteningTolerance);
        }

        float IGeometry.ComputeLength(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return ComputeLength(in worldTransform, flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            // The unit tangent vector is written by the target member and only passed back out
            // here.
            return ComputePointAtLength(length, in worldTransform, flatteningTolerance, out unitTangentVector);
        }

        bool IGeometry.FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return FillContainsPoint(point, in worldTransform, flatteningTolerance);
        }

        RectFloat IGeometry.GetBounds(
            in Matrix3x2Float? worldTransform)
        {
            return GetBounds(in worldTransform);
        }

        RectFloat IGeometry.GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return GetWidenedBounds(strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        bool IGeometry.StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return StrokeContainsPoint(point, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        void IGeometry.CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance)
        {
            CombineWithGeometry(geometrySink, inputGeometry, combineMode, in inputGeometryTransform, flatteningTolerance);
        }

        void IGeometry.Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            Outline(geometrySink, in worldTransform, flatteningTolerance);
        }

        void IGeometry.Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            Simplify(geometrySink, simplificationOption, in worldTransform, flatteningTolerance);
        }

        void IGeometry.Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            Tessellate(tessellationSink, in worldTransform, flatteningTolerance);
        }

        void IGeometry.Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            Widen(geometrySink, strokeWidth, strokeStyle, in worldTransform, flatteningTolerance);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Scopes one native call. As a ref struct it cannot be boxed, stored in a class field or
        /// captured, so it cannot outlive the method that acquired it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1RoundedRectangleGeometry self;

            /// <summary>
            /// Returns the native pointer without AddRef. It is valid only while the wrapper is
            /// alive and not disposed, so it must not be kept past the handle's scope.
            /// </summary>
            public unsafe ID2D1RoundedRectangleGeometry* pD2D1RoundedRectangleGeometry
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1RoundedRectangleGeometry*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1RoundedRectangleGeometry self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable up to this point, so the garbage collector cannot
                // reclaim it while the native call still uses its unreferenced pointer.
                GC.KeepAlive(self);
            }
        }

        #endregion
    }
}
