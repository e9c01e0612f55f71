/*
 * Wraps a native Direct2D ID2D1Bitmap1 so managed code can read its DPI, pixel format, sizes,
 * options and color context, copy pixels into it from another bitmap, a device context or raw
 * memory, and map or unmap it. Every member first takes a SelfHandle, which checks that the
 * wrapper is not disposed, hands out the native pointer without adding a reference, and keeps the
 * wrapper alive until the member returns. The color context wrapper is fetched once, cached in a
 * field and freed with the bitmap. Static factories query an IUnknown for ID2D1Bitmap1 and build
 * either this wrapper or a proxy around it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1Bitmap1>]
    internal class D2D1Bitmap1
        : D2D1Image,
          IDeviceBitmap
    {
        /// <summary>
        /// Filled by the ColorContext getter on its first read and released in Dispose; null until
        /// then.
        /// </summary>
        private IDeviceColorContext? colorContext;

        public unsafe D2D1Bitmap1(ID2D1Bitmap1* pObject)
            : base((ID2D1Image*)pObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the cached color context wrapper before the base class disposes the native
            // bitmap.
            DisposableUtil.Free(ref colorContext, disposing);

            base.Dispose(disposing);
        }

        public unsafe Vector2Float Dpi
        {
            get
            {
                // The using keeps this wrapper reachable until the native call returns; every
                // member below follows the same pattern.
                using var selfHandle = AcquireSelfHandle();

                float dpiX;
                float dpiY;
                selfHandle.pD2D1Bitmap1->GetDpi(&dpiX, &dpiY);
                return new (dpiX, dpiY);
            }
        }

        public unsafe DevicePixelFormat PixelFormat
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // BitCast reinterprets the native struct as the managed one, so both must have the
                // same size and field layout; Unsafe.BitCast throws if the sizes differ.
                return Unsafe.BitCast<D2D1_PIXEL_FORMAT, DevicePixelFormat>(selfHandle.pD2D1Bitmap1->GetPixelFormat());
            }
        }

        public unsafe SizeInt32 PixelSize
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                return Unsafe.BitCast<D2D_SIZE_U, SizeInt32>(selfHandle.pD2D1Bitmap1->GetPixelSize());
            }
        }

        public unsafe SizeFloat Size
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // Size is in device-independent pixels, not pixels: a bitmap 200 pixels wide at
                // 192 DPI reports a width of 200 * 96 / 192 = 100.
                return Unsafe.BitCast<D2D_SIZE_F, SizeFloat>(selfHandle.pD2D1Bitmap1->GetSize());
            }
        }

        public unsafe BitmapOptions Options
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // A plain numeric cast, so BitmapOptions values must match D2D1_BITMAP_OPTIONS bit
                // for bit.
                return (BitmapOptions)selfHandle.pD2D1Bitmap1->GetOptions();
            }
        }

        public unsafe IDeviceColorContext? ColorContext
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                // Only the first read calls into Direct2D; later reads return the same cached
                // wrapper, which Dispose frees.
                if (this.colorContext == null)
                {
                    using ComPtr<ID2D1ColorContext> spColorContext = default;
                    selfHandle.pD2D1Bitmap1->GetColorContext(spColorContext.GetAddressOf());
                    this.colorContext = ComObjectRef.CreateRef<IDeviceColorContext>((ID2D1ColorContext*)spColorContext);
                }

                return this.colorContext;
            }
        }

        public unsafe void CopyFromBitmap(
            Point2Int32? destPoint,
            IDeviceBitmap bitmap,
            in RectInt32? srcRect)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1Bitmap> spBitmap = default;
            try
            {
                ComObject.GetIUnknown<ID2D1Bitmap>(bitmap, &spBitmap)
                    .ThrowOnError();

                D2D_RECT_U* pRect;
                // Declared outside the branch so that its address stays valid until the native
                // copy below reads it.
                D2D_RECT_U rect;

                // A null srcRect becomes a null pointer, which Direct2D treats as the whole source
                // bitmap.
                if (srcRect is not { } srcRectObj)
                {
                    pRect = null;
                }
                else
                {
                    rect = (D2D_RECT_U)CastOperators.__cast(in srcRectObj);
                    pRect = &rect;
                }

                // The nullable point is passed by address; when Direct2D receives a null pointer
                // here, it copies to (0, 0).
                D2D_POINT_2U* pDestPoint = (D2D_POINT_2U*)destPoint.DangerousGetAddressOfValueOrNull();

                selfHandle.pD2D1Bitmap1->CopyFromBitmap(
                    pDestPoint,
                    (ID2D1Bitmap*)spBitmap,
                    pRect)
                    .ThrowOnError();
            }
            finally
            {
                // Runs even when the interface query or the copy throws, so the reference held in
                // spBitmap is released on every path.
                spBitmap.Dispose();
            }
        }

        public unsafe void CopyFromDeviceContext(
            Point2Int32? destPoint,
            IDeviceContext deviceContext,
            in RectInt32? srcRect)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<ID2D1RenderTarget> spRenderTarget = default;
            try
            {
                // Throws when the native object behind deviceContext does not expose
                // ID2D1RenderTarget.
                ComObject.GetIUnknown<ID2D1RenderTarget>(deviceContext, &spRenderTarget)
                    .ThrowOnError();

                D2D_RECT_U* pRect;
                D2D_RECT_U rect;

                if (srcRect is not { } srcRectObj)
                {
                    pRect = null;
                }
                else
                {
                    rect = (D2D_RECT_U)CastOperators.__cast(in srcRectObj);
                    pRect = &rect;
                }

                D2D_POINT_2U* pDestPoint = (D2D_POINT_2U*)destPoint.DangerousGetAddressOfValueOrNull();

                selfHandle.pD2D1Bitmap1->CopyFromRenderTarget(
                    pDestPoint,
                    (ID2D1RenderTarget*)spRenderTarget,
                    pRect)
                    .ThrowOnError();
            }
            finally
            {
                spRenderTarget.Dispose();
            }
        }

        public unsafe void CopyFromMemory(
            in RectInt32? dstRect,
            void* pSrcData,
            int stride)
        {
            using var selfHandle = AcquireSelfHandle();

            D2D_RECT_U* pRect;
            D2D_RECT_U rect;

            if (dstRect is not { } dstRectObj)
            {
                pRect = null;
            }
            else
            {
                rect = (D2D_RECT_U)CastOperators.__cast(in dstRectObj);
                pRect = &rect;
            }

            // Direct2D reads pSrcData row by row, stepping stride bytes between rows; a null rect
            // means the whole bitmap. For example, a 100x50 BGRA region with a stride of 400 reads
            // 50 * 400 = 20,000 bytes.
            selfHandle.pD2D1Bitmap1->CopyFromMemory(
                pRect,
                pSrcData,
                (uint)stride)
                .ThrowOnError();
        }

        public unsafe Dxgi.IDxgiSurface GetSurface()
        {
            using var selfHandle = AcquireSelfHandle();

            using ComPtr<IDXGISurface> spSurface = default;
            // ThrowOnError turns a failing HRESULT into an exception before any wrapper is
            // created.
            selfHandle.pD2D1Bitmap1->GetSurface(spSurface.GetAddressOf())
                .ThrowOnError();

            var result = ComObjectRef.CreateRef<Dxgi.IDxgiSurface>((IDXGISurface*)spSurface);

            return result.NotNull("ComObjectRef.CreateRef<IDxgiSurface>(spSurface)");
        }

        public unsafe MappedRect Map(MapOptions options)
        {
            using var selfHandle = AcquireSelfHandle();

            D2D1_MAPPED_RECT rect;
            // Each successful Map must be paired with Unmap; the data pointer in the returned
            // MappedRect is valid only between the two calls.
            selfHandle.pD2D1Bitmap1->Map((D2D1_MAP_OPTIONS)options, &rect)
                .ThrowOnError();

            return Unsafe.BitCast<D2D1_MAPPED_RECT, MappedRect>(rect);
        }

        public unsafe void Unmap()
        {
            using var selfHandle = AcquireSelfHandle();

            selfHandle.pD2D1Bitmap1->Unmap()
                .ThrowOnError();
        }

        /// <summary>
        /// The explicit interface members forward to the public methods, so both call paths behave
        /// the same.
        /// </summary>
        void IDeviceBitmap.CopyFromBitmap(
            Point2Int32? destPoint,
            IDeviceBitmap bitmap,
            in RectInt32? srcRect)
        {
            CopyFromBitmap(destPoint, bitmap, in srcRect);
        }

        void IDeviceBitmap.CopyFromDeviceContext(
            Point2Int32? destPoint,
            IDeviceContext deviceContext,
            in RectInt32? srcRect)
        {
            CopyFromDeviceContext(destPoint, deviceContext, in srcRect);
        }

        unsafe void IDeviceBitmap.CopyFromMemory(
            in RectInt32? dstRect,
            void* pSrcData,
            int stride)
        {
            CopyFromMemory(in dstRect, pSrcData, stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static unsafe D2D1Bitmap1 Create(ID2D1Bitmap1* pObject)
        {
            return new D2D1Bitmap1(pObject);
        }

        internal static unsafe D2D1Bitmap1? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1Bitmap1> spObject = default;
            // On success QueryInterface stores a reference in spObject; on failure, for example on
            // an object that implements only ID2D1Bitmap, null is returned instead of throwing.
            return pUnknown->QueryInterface(__uuidof<ID2D1Bitmap1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1Bitmap1* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new D2D1Bitmap1Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1Bitmap1> spObject = default;
            return pUnknown->QueryInterface(__uuidof<ID2D1Bitmap1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Being a ref struct, the handle cannot outlive the member that acquires it, so the raw
        /// pointer it exposes is used only while the handle is live.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1Bitmap1 self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1Bitmap1 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            public unsafe ID2D1Bitmap1* pD2D1Bitmap1
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1Bitmap1*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable up to this point, so the GC cannot reclaim it while
                // its native pointer, held without a reference, is still in use.
                GC.KeepAlive(self);
            }
        }
    }
}
