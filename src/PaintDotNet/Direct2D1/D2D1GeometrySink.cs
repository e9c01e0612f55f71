/*
 * Wraps a native Direct2D geometry sink so managed segment structs can be added as arcs, Beziers,
 * lines and quadratic Beziers. Each add method takes a self handle and then passes the struct's
 * memory straight to the native call, reinterpreting it as the matching native struct. The managed
 * segment types must therefore share the native types' layouts. The figure and close methods come
 * from the simplified-sink base class. The static helpers build a wrapper or proxy, the Try forms
 * after checking the interface with QueryInterface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GeometrySink>]
    internal unsafe class D2D1GeometrySink
        : D2D1SimplifiedGeometrySink,
          IGeometrySink
    {
        public D2D1GeometrySink(ID2D1GeometrySink* pObject)
            : base((ID2D1SimplifiedGeometrySink*)pObject)
        {
        }

        public void AddArc(in ArcSegment arc)
        {
            using var self = this.AcquireSelfHandle();
            // Pins the caller's struct, which is passed by reference, and hands its address to the
            // native call cast to D2D1_ARC_SEGMENT.
            fixed (ArcSegment* pArc = &arc)
            {
                self.pD2D1GeometrySink->AddArc((D2D1_ARC_SEGMENT*)pArc);
            }
        }

        public void AddBezier(in BezierSegment bezier)
        {
            using var self = this.AcquireSelfHandle();
            fixed (BezierSegment* pBezier = &bezier)
            {
                // The cast to D2D1_BEZIER_SEGMENT reuses the pinned managed memory without
                // copying.
                self.pD2D1GeometrySink->AddBezier((D2D1_BEZIER_SEGMENT*)pBezier);
            }
        }

        public void AddLine(Point2Float point)
        {
            using var self = this.AcquireSelfHandle();
            // Unsafe.As reinterprets the point in place as a D2D_POINT_2F, which requires the two
            // structs to have the same layout.
            self.pD2D1GeometrySink->AddLine(Unsafe.As<Point2Float, D2D_POINT_2F>(ref point));
        }

        public void AddQuadraticBezier(QuadraticBezierSegment bezier)
        {
            using var self = this.AcquireSelfHandle();
            // The parameter is a local copy on the stack, so its address can be taken without
            // pinning.
            self.pD2D1GeometrySink->AddQuadraticBezier((D2D1_QUADRATIC_BEZIER_SEGMENT*)&bezier);
        }

        public void AddQuadraticBeziers(ReadOnlySpan<QuadraticBezierSegment> beziers)
        {
            using var self = this.AcquireSelfHandle();
            // For an empty span the pinned pointer is null and the count passed below is 0.
            fixed (QuadraticBezierSegment* pBeziers = &beziers.GetPinnableReference())
            {
                self.pD2D1GeometrySink->AddQuadraticBeziers(
                    (D2D1_QUADRATIC_BEZIER_SEGMENT*)pBeziers,
                    (uint)beziers.Length);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1GeometrySink self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1GeometrySink self)
            {
                // Throws before any native call if the sink is already disposed.
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// Keeps the sink reachable until the native call that used its raw pointer has
            /// returned.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(this.self);

            public ID2D1GeometrySink* pD2D1GeometrySink
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1GeometrySink*)this.self.DangerousGetNativeObjectNoAddRef();
            }
        }

        internal static D2D1GeometrySink Create(ID2D1GeometrySink* pObject) => new(pObject);

        /// <summary>
        /// Returns null when the object does not expose the sink interface; the ComPtr releases the
        /// queried reference when the method returns.
        /// </summary>
        internal static D2D1GeometrySink? TryCreate(IUnknown* pUnknown)
        {
            using var spGeometrySink = default(ComPtr<ID2D1GeometrySink>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GeometrySink>(), (void**)spGeometrySink.GetAddressOf()).SUCCEEDED
                ? Create(spGeometrySink.Get())
                : null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1GeometrySink* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1GeometrySinkProxy(
                innerRef,
                pObject,
                proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var spGeometrySink = default(ComPtr<ID2D1GeometrySink>);

            return pUnknown->QueryInterface(__uuidof<ID2D1GeometrySink>(), (void**)spGeometrySink.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spGeometrySink.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Explicit interface members forward to the public methods so both paths share the same
        /// pinning code.
        /// </summary>
        void IGeometrySink.AddArc(in ArcSegment arc) => this.AddArc(in arc);

        void IGeometrySink.AddBezier(in BezierSegment bezier) => this.AddBezier(in bezier);
    }
}
