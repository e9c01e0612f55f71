/*
 * Lets managed code feed figures, lines and Bezier curves to a native Direct2D simplified geometry
 * sink. Each method acquires a SelfHandle, which runs the disposal check and supplies the raw
 * pointer. It then converts managed structs and enums to their native forms by pointer
 * reinterpretation, bit casts or numeric casts, and makes one native call. Close is the one call
 * whose HRESULT is examined. The static methods create wrappers or proxies, and their Try forms do
 * so only after a successful QueryInterface.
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
    [ComObjectRefImpl<ID2D1SimplifiedGeometrySink>]
    internal unsafe class D2D1SimplifiedGeometrySink
        : ComObjectRef, ISimplifiedGeometrySink
    {
        public unsafe D2D1SimplifiedGeometrySink(ID2D1SimplifiedGeometrySink* pObject)
            : base((IUnknown*)pObject)
        {
        }

        public void AddBeziers(ReadOnlySpan<BezierSegment> beziers)
        {
            using var hSelf = AcquireSelfHandle();
            // Pinning keeps the span's memory fixed during the native call, and an empty span
            // yields a null pointer with a count of 0. The elements are read as
            // D2D1_BEZIER_SEGMENT, so the two struct layouts must match.
            fixed (BezierSegment* pBeziers = &beziers.GetPinnableReference())
            {
                hSelf.pD2D1SimplifiedGeometrySink->AddBeziers(
                    (D2D1_BEZIER_SEGMENT*)pBeziers,
                    (uint)beziers.Length);
            }
        }

        public void AddLines(ReadOnlySpan<Point2Float> points)
        {
            using var hSelf = AcquireSelfHandle();
            // Pinned the same way as in AddBeziers, with each Point2Float read as a D2D_POINT_2F.
            // For example, three points give a count of 3.
            fixed (Point2Float* pPoints = &points.GetPinnableReference())
            {
                hSelf.pD2D1SimplifiedGeometrySink->AddLines((D2D_POINT_2F*)pPoints, (uint)points.Length);
            }
        }

        public void BeginFigure(
            Point2Float startPoint,
            FigureBegin figureBegin)
        {
            using var hSelf = AcquireSelfHandle();
            // Unsafe.BitCast copies the bits and needs both point types to be the same size. The
            // enum cast keeps the numeric value, so FigureBegin must share its values with
            // D2D1_FIGURE_BEGIN.
            hSelf.pD2D1SimplifiedGeometrySink->BeginFigure(Unsafe.BitCast<Point2Float, D2D_POINT_2F>(startPoint), (D2D1_FIGURE_BEGIN)figureBegin);
        }

        public void Close()
        {
            using var hSelf = AcquireSelfHandle();
            // Created before the native Close so it is in scope for that call, and disposed when
            // the method exits.
            using var exceptionTunnel = new ExceptionTunnel();
            HRESULT hr = hSelf.pD2D1SimplifiedGeometrySink->Close();
            // The other native sink methods return nothing, but Close reports failure as an
            // HRESULT, which is handed to ThrowOnError here.
            exceptionTunnel.ThrowOnError(hr);
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            using var hSelf = AcquireSelfHandle();
            // FigureEnd maps to D2D1_FIGURE_END by numeric value, so the values must match.
            hSelf.pD2D1SimplifiedGeometrySink->EndFigure((D2D1_FIGURE_END)figureEnd);
        }

        public void SetFillMode(FillMode fillMode)
        {
            using var hSelf = AcquireSelfHandle();
            hSelf.pD2D1SimplifiedGeometrySink->SetFillMode((D2D1_FILL_MODE)fillMode);
        }

        public void SetSegmentOptions(PathSegmentOptions options)
        {
            using var hSelf = AcquireSelfHandle();
            // The managed PathSegmentOptions maps onto the native SetSegmentFlags call by numeric
            // value of D2D1_PATH_SEGMENT.
            hSelf.pD2D1SimplifiedGeometrySink->SetSegmentFlags((D2D1_PATH_SEGMENT)options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        #region Static Create methods

        internal static unsafe D2D1SimplifiedGeometrySink Create(ID2D1SimplifiedGeometrySink* pObject) => new(pObject);
        /// <summary>
        /// Returns null rather than throwing when the object lacks the interface. The ComPtr's
        /// reference from QueryInterface is released as the method returns.
        /// </summary>
        internal static unsafe D2D1SimplifiedGeometrySink? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1SimplifiedGeometrySink> v = default;
            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1SimplifiedGeometrySink>(), (void**)v.GetAddressOf()).SUCCEEDED ? Create(v.Get()) : null;
        }

        #endregion

        #region Static CreateProxy methods

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SimplifiedGeometrySink* pObject, ObjectRefProxyOptions proxyOptions) => new D2D1SimplifiedGeometrySinkProxy(innerRef, pObject, proxyOptions);

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1SimplifiedGeometrySink> v = default;
            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1SimplifiedGeometrySink>(), (void**)v.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, v.Get(), proxyOptions) : null;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// The disposal check runs when the handle is created, and the wrapper is kept alive until
        /// the handle is disposed, so the pointer stays usable for one call.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SimplifiedGeometrySink self;

            public unsafe ID2D1SimplifiedGeometrySink* pD2D1SimplifiedGeometrySink
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SimplifiedGeometrySink*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SimplifiedGeometrySink self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the sink wrapper reachable until the native call has returned, because the
                // pointer holds no reference of its own.
                GC.KeepAlive(self);
            }
        }

        #endregion
    }
}
