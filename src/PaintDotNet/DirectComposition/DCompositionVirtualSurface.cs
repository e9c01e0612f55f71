/*
 * Wraps a native DirectComposition virtual surface so callers can resize it and trim its stored
 * content, and builds wrappers or proxies for it from raw COM pointers. Each instance method first
 * takes a SelfHandle. The handle checks that the wrapper is not disposed and reads the native
 * pointer without adding a reference. It also keeps the wrapper reachable until the handle is
 * disposed at the end of the method. Native HRESULT failures become exceptions through
 * ThrowOnError, and the Try factories return null when the object does not support the interface.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.Pointers;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionVirtualSurface>]
    internal class DCompositionVirtualSurface
        : DCompositionSurface,
          ICompositionVirtualSurface
    {
        /// <summary>
        /// Negative sizes are rejected before the native call: the checked casts turn, say, width
        /// -1 into an OverflowException instead of passing 4294967295.
        /// </summary>
        public unsafe void Resize(int width, int height)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVirtualSurface->Resize(checked((uint)width), checked((uint)height)).ThrowOnError();
        }

        public unsafe void Trim(ReadOnlySpan<RectInt32> rectangles)
        {
            using var selfHandle = AcquireSelfHandle();

            // An empty span is sent as a null array with count zero, so no zero-length buffer is
            // allocated.
            if (rectangles.IsEmpty)
            {
                selfHandle.pDCompositionVirtualSurface->Trim(null, 0u).ThrowOnError();
            }
            else
            {
                // Each RectInt32 is converted into a native RECT in this buffer. The buffer is
                // freed when the else block ends, which is after Trim has returned.
                using var tempNativeRegion = NativeAlloc.New<RECT>((nint)rectangles.Length, true);
                WindowsUtil.ConvertToRECTs(rectangles, tempNativeRegion.Span);
                selfHandle.pDCompositionVirtualSurface->Trim(tempNativeRegion.Get(), checked((uint)tempNativeRegion.Length)).ThrowOnError();
            }
        }

        TUpdateObject ICompositionSurface.BeginDraw<TUpdateObject>(in RectInt32? updateRect, out Point2Int32 updateOffset) => BeginDraw<TUpdateObject>(in updateRect, out updateOffset);

        void ICompositionSurface.Scroll(RectInt32 scrollRect, in RectInt32? clipRect, int offsetX, int offsetY) => Scroll(scrollRect, in clipRect, offsetX, offsetY);

        #region ComObject compatibility

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// As a ref struct it lives only on the stack, so the unowned pointer it hands out cannot
        /// outlive the method that acquired it.
        /// </summary>
        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionVirtualSurface self;

            public unsafe IDCompositionVirtualSurface* pDCompositionVirtualSurface
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionVirtualSurface*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionVirtualSurface self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// GC.KeepAlive holds the wrapper reachable up to this point, so it cannot be collected
            /// while the calling method still uses the raw pointer.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }

        #endregion

        #region ComObjectRef Implementation

        public unsafe DCompositionVirtualSurface(IDCompositionVirtualSurface* pObject)
            : base((IDCompositionSurface*)__cast(pObject))
        {
        }

        internal static unsafe DCompositionVirtualSurface Create(IDCompositionVirtualSurface* pObject)
        {
            return new DCompositionVirtualSurface(pObject);
        }

        /// <summary>
        /// Returns null rather than throwing when QueryInterface fails. On both paths the using
        /// ComPtr releases the reference QueryInterface added when the method returns.
        /// </summary>
        internal static unsafe DCompositionVirtualSurface? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionVirtualSurface> dCompositionVirtualSurface = default;

            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionVirtualSurface>(), (void**)dCompositionVirtualSurface.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(dCompositionVirtualSurface.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionVirtualSurface* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionVirtualSurfaceProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionVirtualSurface> dCompositionVirtualSurface = default;

            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionVirtualSurface>(), (void**)dCompositionVirtualSurface.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, dCompositionVirtualSurface.Get(), proxyOptions)
                : null;
        }

        #endregion
    }
}
