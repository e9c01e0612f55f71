/*
 * Wraps a native Direct2D ID2D1Geometry pointer and exposes its geometry queries and conversions
 * through the managed IGeometry interface. Every public operation first acquires a SelfHandle,
 * which rejects a disposed wrapper and keeps the wrapper reachable while its raw pointer is in
 * use. Managed arguments such as sinks, other geometries and stroke styles are turned into native
 * COM pointers held in ComPtr locals, and finally blocks release them. An absent transform becomes
 * a null matrix pointer, and an absent tolerance becomes 0.25. Static factories wrap or proxy a
 * pointer, optionally after QueryInterface, and the explicit IGeometry members forward to the
 * public methods.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    /// <summary>
    /// Managed wrapper over one ID2D1Geometry; the pointer reaches the base class as its
    /// ID2D1Resource base interface.
    /// </summary>
    [ComObjectRefImpl<ID2D1Geometry>]
    internal class D2D1Geometry
        : D2D1Resource,
            IGeometry
    {
        /// <summary>
        /// Scope guard acquired with using at the top of each native call. It borrows the wrapper's
        /// pointer without adding a reference, so the call depends on the wrapper staying alive. As
        /// a ref struct it cannot outlive the stack frame that created it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            /// <summary>
            /// The wrapper whose pointer is borrowed, kept so Dispose can hold it reachable.
            /// </summary>
            private readonly D2D1Geometry self;

            /// <summary>
            /// Reads the raw pointer on each access without AddRef, so the result must not be
            /// stored past the handle's using scope or released by the caller.
            /// </summary>
            public unsafe ID2D1Geometry* pD2D1Geometry
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1Geometry*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1Geometry self)
            {
                // A disposed wrapper is rejected here, before its pointer is ever read.
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Marks the wrapper as used at the end of the using scope; without it the JIT may
                // treat the wrapper as dead once the raw pointer has been read, letting it be
                // collected while the native call is still running.
                GC.KeepAlive(this.self);
            }
        }

        /// <summary>
        /// Passes the pointer on as its ID2D1Resource base interface; this class keeps no fields of
        /// its own.
        /// </summary>
        public unsafe D2D1Geometry(ID2D1Geometry* pObject)
            : base((ID2D1Resource*)pObject)
        {
        }

        /// <summary>
        /// Combines this geometry with inputGeometry, after inputGeometryTransform is applied to
        /// the input, and streams the result into geometrySink. The two native pointers are fetched
        /// in turn, each under its own try/finally, so the sink pointer is still released if
        /// fetching the input geometry throws.
        /// </summary>
        public unsafe void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance
            )
        {
            // Taken before any native pointer is fetched, so a disposed wrapper fails before
            // anything needs releasing.
            using var selfHandle = AcquireSelfHandle();

            // Starts as default so the finally can dispose it even when GetIUnknown throws before
            // filling it.
            ComPtr<ID2D1SimplifiedGeometrySink> pSimplifiedGeometrySink = default;
            try
            {
                // Gets the native sink pointer for the managed sink; a failing HRESULT throws
                // here, and the outer finally still runs.
                HRESULT hr = ComObject.GetIUnknown(geometrySink, &pSimplifiedGeometrySink);
                hr.ThrowOnError();

                ComPtr<ID2D1Geometry> pInputGeometry = default;
                try
                {
                    hr = ComObject.GetIUnknown(inputGeometry, &pInputGeometry);
                    hr.ThrowOnError();

                    // Pins the value inside the nullable transform. Unsafe.AsRef drops the
                    // readonly of the in parameter so the ref extension can be called. When the
                    // nullable has no value the reference is null, so the pinned pointer is null
                    // and the native call gets no transform.
                    fixed (Matrix3x2Float* pInputGeometryTransform = &Unsafe.AsRef(in inputGeometryTransform).DangerousGetValueOrNullReference())
                    {
                        using ExceptionTunnel tunnel = new();

                        // The cast of combineMode relies on GeometryCombineMode sharing the
                        // numeric values of D2D1_COMBINE_MODE. A null tolerance becomes 0.25,
                        // Direct2D's default flattening tolerance.
                        hr = selfHandle.pD2D1Geometry->CombineWithGeometry(
                            pInputGeometry,
                            (D2D1_COMBINE_MODE)combineMode,
                            (D2D_MATRIX_3X2_F*)pInputGeometryTransform,
                            flatteningTolerance ?? 0.25f,
                            pSimplifiedGeometrySink
                            );

                        // The HRESULT goes to the tunnel instead of straight to ThrowOnError; in
                        // this file the tunnel appears exactly around the calls that are given a
                        // sink.
                        tunnel.ThrowOnError(hr);
                    }
                }
                finally
                {
                    // Releases the input geometry pointer after the call or on any throw, before
                    // the sink pointer is released in the outer finally.
                    pInputGeometry.Dispose();
                }
            }
            finally
            {
                pSimplifiedGeometrySink.Dispose();
            }
        }

        /// <summary>
        /// Returns how this geometry relates to inputGeometry once inputGeometryTransform is
        /// applied to the input. No sink is involved, so the HRESULT is checked directly without a
        /// tunnel.
        /// </summary>
        public unsafe GeometryRelation CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1Geometry> pInputGeometry = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(inputGeometry, &pInputGeometry);
                hr.ThrowOnError();

                GeometryRelation geometryRelation;

                fixed (Matrix3x2Float* pInputGeometryTransform = &Unsafe.AsRef(in inputGeometryTransform).DangerousGetValueOrNullReference())
                {
                    // The native call writes the relation straight into the managed local through
                    // a cast pointer, which relies on GeometryRelation matching
                    // D2D1_GEOMETRY_RELATION in size and values.
                    hr = selfHandle.pD2D1Geometry->CompareWithGeometry(
                        pInputGeometry,
                        (D2D_MATRIX_3X2_F*)pInputGeometryTransform,
                        flatteningTolerance ?? 0.25f,
                        (D2D1_GEOMETRY_RELATION*)&geometryRelation
                        );

                    hr.ThrowOnError();
                }

                return geometryRelation;
            }
            finally
            {
                pInputGeometry.Dispose();
            }
        }

        /// <summary>
        /// Returns the area after the optional world transform. Both arguments default to null,
        /// which means no transform and a tolerance of 0.25.
        /// </summary>
        public unsafe float ComputeArea(
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();
            float area;

            // Same nullable-to-pointer pinning as CombineWithGeometry: with no transform, a null
            // pointer is pinned.
            fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
            {
                HRESULT hr = selfHandle.pD2D1Geometry->ComputeArea(
                    (D2D_MATRIX_3X2_F*)pWorldTransform,
                    flatteningTolerance ?? 0.25f,
                    &area
                    );

                hr.ThrowOnError();
            }

            return area;
        }

        /// <summary>
        /// Returns the geometry's length under the same defaults and pinning as ComputeArea.
        /// </summary>
        public unsafe float ComputeLength(
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();
            float length;

            fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
            {
                HRESULT hr = selfHandle.pD2D1Geometry->ComputeLength(
                    (D2D_MATRIX_3X2_F*)pWorldTransform,
                    flatteningTolerance ?? 0.25f,
                    &length
                    );

                hr.ThrowOnError();
            }

            return length;
        }

        /// <summary>
        /// Finds the point at the given distance along the geometry and the unit tangent there.
        /// Both results come back as D2D_POINT_2F and are reinterpreted as the managed types.
        /// </summary>
        public unsafe Point2Float ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector
            )
        {
            using var selfHandle = AcquireSelfHandle();
            D2D_POINT_2F result;
            D2D_POINT_2F resultTangentVec;

            fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
            {
                HRESULT hr = selfHandle.pD2D1Geometry->ComputePointAtLength(
                    length,
                    (D2D_MATRIX_3X2_F*)pWorldTransform,
                    flatteningTolerance ?? 0.25f,
                    &result,
                    &resultTangentVec
                    );

                hr.ThrowOnError();
            }

            // BitCast copies raw bits, so Vector2Float and Point2Float must keep the two-float
            // layout of D2D_POINT_2F; it throws if the sizes differ.
            unitTangentVector = Unsafe.BitCast<D2D_POINT_2F, Vector2Float>(resultTangentVec);
            return Unsafe.BitCast<D2D_POINT_2F, Point2Float>(result);
        }

        /// <summary>
        /// Hit-tests point against the filled area of the geometry with the optional world
        /// transform applied to the geometry.
        /// </summary>
        public unsafe bool FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();
            BOOL result;

            fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
            {
                // The point is bit-cast to the native struct on the way in, the mirror of
                // ComputePointAtLength.
                HRESULT hr = selfHandle.pD2D1Geometry->FillContainsPoint(
                    Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point),
                    (D2D_MATRIX_3X2_F*)pWorldTransform,
                    flatteningTolerance ?? 0.25f,
                    &result
                    );

                hr.ThrowOnError();
            }

            // The native BOOL converts to bool, with any nonzero value meaning true.
            return result;
        }

        /// <summary>
        /// Returns the axis-aligned bounds after the optional transform; unlike the other queries
        /// it takes no tolerance.
        /// </summary>
        public unsafe RectFloat GetBounds(in Matrix3x2Float? worldTransform = null)
        {
            using var selfHandle = AcquireSelfHandle();

            D2D_RECT_F result;

            fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
            {
                HRESULT hr = selfHandle.pD2D1Geometry->GetBounds(
                    (D2D_MATRIX_3X2_F*)pWorldTransform,
                    &result
                    );

                hr.ThrowOnError();
            }

            // An empty geometry reports an inverted rectangle. For example, left 10 and right 5
            // maps to RectFloat.Empty instead of a rectangle with negative width.
            if (result.left > result.right)
            {
                return RectFloat.Empty;
            }
            else
            {
                // Bounds with left equal to right, such as those of a vertical line, pass the
                // check and are converted unchanged.
                return (RectFloat)CastOperators.__cast(in result);
            }
        }

        /// <summary>
        /// Like GetBounds, but for the area covered when the geometry is stroked with strokeWidth
        /// and the optional style. The stroke style pointer is fetched and released around the call
        /// the same way the sinks are.
        /// </summary>
        public unsafe RectFloat GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1StrokeStyle> pStrokeStyle = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(strokeStyle, &pStrokeStyle);
                hr.ThrowOnError();

                D2D_RECT_F result;

                fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    hr = selfHandle.pD2D1Geometry->GetWidenedBounds(
                        strokeWidth,
                        pStrokeStyle,
                        (D2D_MATRIX_3X2_F*)pWorldTransform,
                        flatteningTolerance ?? 0.25f,
                        &result
                        );

                    hr.ThrowOnError();
                }

                // Same inverted-rectangle check as GetBounds.
                if (result.left > result.right)
                {
                    return RectFloat.Empty;
                }
                else
                {
                    return (RectFloat)CastOperators.__cast(in result);
                }
            }
            finally
            {
                pStrokeStyle.Dispose();
            }
        }

        /// <summary>
        /// Streams the geometry's outline into geometrySink, after the optional world transform.
        /// </summary>
        public unsafe void Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1SimplifiedGeometrySink> pSimplifiedGeometrySink = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(geometrySink, &pSimplifiedGeometrySink);
                hr.ThrowOnError();

                fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    using ExceptionTunnel tunnel = new();

                    hr = selfHandle.pD2D1Geometry->Outline(
                        (D2D_MATRIX_3X2_F*)pWorldTransform,
                        flatteningTolerance ?? 0.25f,
                        pSimplifiedGeometrySink
                        );

                    tunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                pSimplifiedGeometrySink.Dispose();
            }
        }

        /// <summary>
        /// Streams a simplified copy of the geometry into geometrySink. The option defaults to
        /// Lines and is cast by value to D2D1_GEOMETRY_SIMPLIFICATION_OPTION.
        /// </summary>
        public unsafe void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1SimplifiedGeometrySink> pSimplifiedGeometrySink = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(geometrySink, &pSimplifiedGeometrySink);
                hr.ThrowOnError();

                fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    using var tunnel = new ExceptionTunnel();

                    hr = selfHandle.pD2D1Geometry->Simplify(
                        (D2D1_GEOMETRY_SIMPLIFICATION_OPTION)simplificationOption,
                        (D2D_MATRIX_3X2_F*)pWorldTransform,
                        flatteningTolerance ?? 0.25f,
                        pSimplifiedGeometrySink
                        );

                    tunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                pSimplifiedGeometrySink.Dispose();
            }
        }

        /// <summary>
        /// Hit-tests point against the stroke of the given width and style. Like
        /// CompareWithGeometry, it passes no sink and uses no tunnel.
        /// </summary>
        public unsafe bool StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1StrokeStyle> pStrokeStyle = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(strokeStyle, &pStrokeStyle);
                hr.ThrowOnError();

                BOOL result;

                fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    hr = selfHandle.pD2D1Geometry->StrokeContainsPoint(
                        Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point),
                        strokeWidth,
                        pStrokeStyle,
                        (D2D_MATRIX_3X2_F*)pWorldTransform,
                        flatteningTolerance ?? 0.25f,
                        &result
                        );

                    hr.ThrowOnError();
                }

                return result;
            }
            finally
            {
                pStrokeStyle.Dispose();
            }
        }

        /// <summary>
        /// Streams triangles covering the geometry into tessellationSink, which becomes an
        /// ID2D1TessellationSink pointer rather than a simplified-geometry sink.
        /// </summary>
        public unsafe void Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1TessellationSink> pTessellationSink = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(tessellationSink, &pTessellationSink);
                hr.ThrowOnError();

                fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                {
                    using var tunnel = new ExceptionTunnel();

                    hr = selfHandle.pD2D1Geometry->Tessellate(
                        (D2D_MATRIX_3X2_F*)pWorldTransform,
                        flatteningTolerance ?? 0.25f,
                        pTessellationSink
                        );

                    tunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                pTessellationSink.Dispose();
            }
        }

        /// <summary>
        /// Streams the stroked shape into geometrySink. Two pointers are held at once, the sink
        /// outside and the stroke style inside, and they are released in reverse order of
        /// acquisition.
        /// </summary>
        public unsafe void Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            in Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null
            )
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1SimplifiedGeometrySink> pSimplifiedGeometrySink = default;
            try
            {
                HRESULT hr = ComObject.GetIUnknown(geometrySink, &pSimplifiedGeometrySink);
                hr.ThrowOnError();

                ComPtr<ID2D1StrokeStyle> pStrokeStyle = default;
                try
                {
                    hr = ComObject.GetIUnknown(strokeStyle, &pStrokeStyle);
                    hr.ThrowOnError();

                    fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
                    {
                        using var tunnel = new ExceptionTunnel();

                        hr = selfHandle.pD2D1Geometry->Widen(
                            strokeWidth,
                            pStrokeStyle,
                            (D2D_MATRIX_3X2_F*)pWorldTransform,
                            flatteningTolerance ?? 0.25f,
                            pSimplifiedGeometrySink
                            );

                        tunnel.ThrowOnError(hr);
                    }
                }
                finally
                {
                    pStrokeStyle.Dispose();
                }
            }
            finally
            {
                pSimplifiedGeometrySink.Dispose();
            }
        }

        /// <summary>
        /// Protected so derived wrappers can use the same guard. Callers must dispose the handle
        /// through using, or the keep-alive at the end of the scope does not happen.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// Wraps the pointer directly, with no interface check.
        /// </summary>
        internal static unsafe D2D1Geometry Create(ID2D1Geometry* pObject)
        {
            return new D2D1Geometry(pObject);
        }

        /// <summary>
        /// Asks the object for ID2D1Geometry and wraps it, or returns null when QueryInterface
        /// fails, as it does for an object of another COM type.
        /// </summary>
        internal static unsafe D2D1Geometry? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1Geometry> result = default;
            // The using ComPtr releases the reference QueryInterface added when this method
            // returns, whether or not a wrapper was created.
            HRESULT hr = pUnknown->QueryInterface(
                Windows.__uuidof<ID2D1Geometry>(),
                result.GetVoidAddressOf()
                );

            if (hr.SUCCEEDED)
            {
                return Create(result.Get());
            }

            return null;
        }

        /// <summary>
        /// Builds a D2D1GeometryProxy around innerRef and the pointer with the given options, with
        /// no interface check.
        /// </summary>
        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1Geometry* pObject,
            ObjectRefProxyOptions proxyOptions
            )
        {
            return new D2D1GeometryProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Proxy counterpart of TryCreate: the same QueryInterface and release pattern, returning
        /// null when the interface is missing.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(
           IObjectRef innerRef,
           IUnknown* pUnknown,
           ObjectRefProxyOptions proxyOptions
           )
        {
            using ComPtr<ID2D1Geometry> result = default;
            HRESULT hr = pUnknown->QueryInterface(
                Windows.__uuidof<ID2D1Geometry>(),
                result.GetVoidAddressOf()
                );

            if (hr.SUCCEEDED)
            {
                return CreateProxy(innerRef, result.Get(), proxyOptions);
            }

            return null;
        }

        /// <summary>
        /// The explicit IGeometry members forward to the public methods, so calls through the
        /// interface and through the class run the same code; the in transforms are passed on by
        /// reference.
        /// </summary>
        GeometryRelation IGeometry.CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance
            )
        {
            return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance);
        }

        float IGeometry.ComputeArea(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            return ComputeArea(worldTransform, flatteningTolerance);
        }

        float IGeometry.ComputeLength(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            return ComputeLength(worldTransform, flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector
            )
        {
            return ComputePointAtLength(
                length,
                worldTransform,
                flatteningTolerance,
                out unitTangentVector
                );
        }

        bool IGeometry.FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            return FillContainsPoint(
                point,
                worldTransform,
                flatteningTolerance
                );
        }

        RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
        {
            return GetBounds(worldTransform);
        }

        RectFloat IGeometry.GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            return GetWidenedBounds(
                strokeWidth,
                strokeStyle,
                worldTransform,
                flatteningTolerance
                );
        }

        bool IGeometry.StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            return StrokeContainsPoint(
                point,
                strokeWidth,
                strokeStyle,
                worldTransform,
                flatteningTolerance
                );
        }

        /// <summary>
        /// The sink-based members forward the same way and return nothing; results arrive only
        /// through the sink.
        /// </summary>
        void IGeometry.CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance
            )
        {
            CombineWithGeometry(
                geometrySink,
                inputGeometry,
                combineMode,
                inputGeometryTransform,
                flatteningTolerance
                );
        }

        void IGeometry.Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            Outline(geometrySink, worldTransform, flatteningTolerance);
        }

        void IGeometry.Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            Simplify(geometrySink, simplificationOption, worldTransform, flatteningTolerance);
        }

        void IGeometry.Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            Tessellate(tessellationSink, worldTransform, flatteningTolerance);
        }

        void IGeometry.Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance
            )
        {
            Widen(geometrySink, strokeWidth, strokeStyle, worldTransform, flatteningTolerance);
        }
    }
}
