/*
 * Wraps a native Direct2D SVG paint attribute behind ISvgPaint, with read and write properties for
 * its paint type, color and ID. Each accessor takes a SelfHandle, which checks for disposal and
 * supplies the native pointer, and then makes a single native call. The enum and color values are
 * reinterpreted directly as their Direct2D counterparts rather than converted. The factories and
 * the SelfHandle follow the same pattern as the other SVG wrappers.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
// using PaintDotNet.Rendering.Imaging;  (no such namespace here: it would hide PaintDotNet.Imaging from the Rendering files that name Imaging.X)
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Numerics.UnsafeNumericCasts;
using static PointerToolkit.PtrOperators;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgPaint>]
    internal class D2D1SvgPaint
        : D2D1SvgAttribute, ISvgPaint
    {
        public unsafe D2D1SvgPaint(ID2D1SvgPaint* pObject)
            : base((ID2D1SvgAttribute*)(PID2D1SvgPaint)pObject)
        {
        }

        public unsafe SvgPaintType PaintType
        {
            get
            {
                using var self = AcquireSelfHandle();

                // This is a plain cast, so SvgPaintType members must have the same numeric values
                // as D2D1_SVG_PAINT_TYPE.
                return (SvgPaintType)self.pD2D1SvgPaint->GetPaintType();
            }
            set
            {
                using var self = AcquireSelfHandle();

                self.pD2D1SvgPaint->SetPaintType((D2D1_SVG_PAINT_TYPE)value).ThrowOnError();
            }
        }

        public unsafe ColorRgba128Float Color
        {
            get
            {
                using var self = AcquireSelfHandle();

                ColorRgba128Float color;
                // Writes straight into the local through a DXGI_RGBA pointer, which relies on
                // ColorRgba128Float having the same four-float layout.
                self.pD2D1SvgPaint->GetColor((DXGI_RGBA*)&color);
                return color;
            }
            set
            {
                using var self = AcquireSelfHandle();

                self.pD2D1SvgPaint->SetColor((DXGI_RGBA*)&value).ThrowOnError();
            }
        }

        public unsafe string ID
        {
            get
            {
                using var self = AcquireSelfHandle();

                // checked throws an OverflowException if the native length exceeds int.MaxValue.
                var length = checked((int)self.pD2D1SvgPaint->GetIdLength());

                return string.Create(
                    length,
                    __ptr(self.pD2D1SvgPaint),
                    (Span<char> dst, Ptr<ID2D1SvgPaint> pD2D1SvgPaint) =>
                    {
                        fixed (char* dstPtr = &dst.GetPinnableReference())
                        {
                            // The capacity passed is the string length plus one, leaving room for
                            // a terminating null; for example, a 5-character ID passes 6.
                            pD2D1SvgPaint.Get()->GetId(dstPtr, 1 + checked((uint)dst.Length)).ThrowOnError();
                        }
                    });
            }
            set
            {
                using var self = AcquireSelfHandle();

                // Pinning a string gives a pointer to its characters, followed by a terminating
                // null.
                fixed (char* valuePtr = value)
                {
                    self.pD2D1SvgPaint->SetId(valuePtr).ThrowOnError();
                }
            }
        }

        /// <summary>
        /// new hides the base Clone, so callers get the typed ISvgPaint interface.
        /// </summary>
        public new ISvgPaint Clone()
        {
            return base.Clone().CastOrTransferRef<ISvgPaint>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static unsafe D2D1SvgPaint Create(ID2D1SvgPaint* pObject)
        {
            return new D2D1SvgPaint(pObject);
        }

        internal static unsafe D2D1SvgPaint? TryCreate(IUnknown* pUnknown)
        {
            using var spSvgPaint = default(ComPtr<ID2D1SvgPaint>);
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgPaint>(), (void**)spSvgPaint.GetAddressOf()).SUCCEEDED ? Create(spSvgPaint) : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SvgPaint* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1SvgPaintProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var spSvgPaint = default(ComPtr<ID2D1SvgPaint>);
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgPaint>(), (void**)spSvgPaint.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, spSvgPaint, proxyOptions) : null;
        }

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SvgPaint self;

            public unsafe ID2D1SvgPaint* pD2D1SvgPaint
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SvgPaint*)(PID2D1SvgPaint)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgPaint self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }
    }
}
