/*
 * Wraps a native Direct2D bitmap brush, exposing its horizontal and vertical extend modes, its
 * interpolation mode and the bitmap it paints with. Each accessor takes a SelfHandle that rejects
 * use after disposal, supplies the native pointer without adding a reference and keeps the wrapper
 * alive through the native call. SetBitmap pulls the native bitmap out of a managed IDeviceBitmap
 * wrapper, and GetBitmap wraps the brush's current bitmap. Static factories query an IUnknown for
 * ID2D1BitmapBrush1 and return this wrapper or a proxy, or null when the interface is missing.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1BitmapBrush1>]
    internal class D2D1BitmapBrush1
        : D2D1Brush,
          IBitmapBrush
    {
        public unsafe D2D1BitmapBrush1(ID2D1BitmapBrush1* pObject)
            : base((ID2D1Brush*)pObject)
        {
        }

        public unsafe ExtendMode ExtendModeX
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // The X and Y extend modes are independent; for example, Wrap on X with Clamp on Y
                // tiles the bitmap horizontally and repeats its edge pixels vertically.
                return (ExtendMode)selfHandle.pD2D1BitmapBrush1->GetExtendModeX();
            }
            set
            {
                using var selfHandle = AcquireSelfHandle();

                selfHandle.pD2D1BitmapBrush1->SetExtendModeX((D2D1_EXTEND_MODE)value);
            }
        }

        public unsafe ExtendMode ExtendModeY
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                return (ExtendMode)selfHandle.pD2D1BitmapBrush1->GetExtendModeY();
            }
            set
            {
                using var selfHandle = AcquireSelfHandle();

                selfHandle.pD2D1BitmapBrush1->SetExtendModeY((D2D1_EXTEND_MODE)value);
            }
        }

        public unsafe InterpolationMode InterpolationMode
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // Uses the ID2D1BitmapBrush1 accessors, whose D2D1_INTERPOLATION_MODE covers more
                // modes than the older bitmap interpolation enum; the managed enum must match its
                // values.
                return (InterpolationMode)selfHandle.pD2D1BitmapBrush1->GetInterpolationMode1();
            }
            set
            {
                using var selfHandle = AcquireSelfHandle();

                selfHandle.pD2D1BitmapBrush1->SetInterpolationMode1((D2D1_INTERPOLATION_MODE)value);
            }
        }

        public unsafe IDeviceBitmap GetBitmap()
        {
            using var selfHandle = AcquireSelfHandle();

            using ComPtr<ID2D1Bitmap> spBitmap = default;
            // The brush's bitmap is returned with a reference held by spBitmap, and the using
            // releases that reference when the method returns.
            selfHandle.pD2D1BitmapBrush1->GetBitmap(spBitmap.GetAddressOf());

            return ComObjectRef.CreateRef<IDeviceBitmap>((ID2D1Bitmap*)spBitmap);
        }

        public unsafe void SetBitmap(IDeviceBitmap bitmap)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1Bitmap1> spBitmap = default;
            try
            {
                // Requires ID2D1Bitmap1 on the wrapped object; if the query fails, ThrowOnError
                // throws before SetBitmap runs, so the brush keeps its previous bitmap.
                ComObject.GetIUnknown<ID2D1Bitmap1>(bitmap, &spBitmap)
                    .ThrowOnError();

                // Under COM rules the brush takes its own reference, so releasing spBitmap in the
                // finally block does not detach the bitmap from the brush.
                selfHandle.pD2D1BitmapBrush1->SetBitmap((ID2D1Bitmap*)(ID2D1Bitmap1*)spBitmap);
            }
            finally
            {
                spBitmap.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static unsafe D2D1BitmapBrush1 Create(ID2D1BitmapBrush1* pObject)
        {
            return new D2D1BitmapBrush1(pObject);
        }

        internal static unsafe D2D1BitmapBrush1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1BitmapBrush1> spObject = default;
            // Returning null on failure lets callers probe an object without catching exceptions.
            return pUnknown->QueryInterface(__uuidof<ID2D1BitmapBrush1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1BitmapBrush1* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D2D1BitmapBrush1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1BitmapBrush1> spObject = default;
            return pUnknown->QueryInterface(__uuidof<ID2D1BitmapBrush1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Checks for disposal when it is created and keeps the brush alive until Dispose, so the
        /// pointer it hands out is never used on a disposed wrapper.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1BitmapBrush1 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1BitmapBrush1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public unsafe ID2D1BitmapBrush1* pD2D1BitmapBrush1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1BitmapBrush1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the brush reachable until here, so the native pointer obtained without a
                // reference stays valid for the whole call.
                GC.KeepAlive(self);
            }
        }
    }
}
