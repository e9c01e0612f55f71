/*
 * Wraps a native WIC JPEG frame decoder interface pointer so callers can query, set and clear its
 * indexing. Each member opens a SelfHandle, which rejects a disposed wrapper and hands out the raw
 * pointer. It then makes one native call and turns a failing HRESULT into an exception through
 * ThrowOnError. Static factories build either a plain wrapper or a proxy around an inner
 * reference, and the Try forms first QueryInterface an IUnknown for the JPEG interface.
 */
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

using static TerraFX.Interop.Windows.ERROR;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICJpegFrameDecode>]
internal unsafe class WICJpegFrameDecode(IWICJpegFrameDecode* pObject)
    : ComObjectRef((IUnknown*)pObject), IJpegFrameDecode
{
    /// <summary>
    /// Queried from the native decoder on every read and never cached; the native BOOL converts
    /// implicitly to the returned bool.
    /// </summary>
    public bool IsIndexingSupported
    {
        get
        {
            using var self = AcquireSelfHandle();
            BOOL value;
            self.pWICJpegFrameDecode->DoesSupportIndexing(&value)
                .ThrowOnError();
            return value;
        }
    }

    public void ClearIndexing()
    {
        using var self = AcquireSelfHandle();
        self.pWICJpegFrameDecode->ClearIndexing()
            .ThrowOnError();
    }

    /// <summary>
    /// The options enum is cast straight to the native WICJpegIndexingOptions, so their values must
    /// line up. The checked cast makes a negative interval such as -1 throw OverflowException
    /// instead of reaching native code as 4294967295.
    /// </summary>
    public void SetIndexing(JpegIndexingOptions options, int horizontalIntervalSize)
    {
        using var self = AcquireSelfHandle();
        self.pWICJpegFrameDecode->SetIndexing(
            (WICJpegIndexingOptions)options,
            checked((uint)horizontalIntervalSize))
            .ThrowOnError();
    }

    internal static WICJpegFrameDecode Create(IWICJpegFrameDecode* pObject)
    {
        return new WICJpegFrameDecode(pObject);
    }

    /// <summary>
    /// Returns null instead of throwing when QueryInterface fails, for example when the object is
    /// not a JPEG frame decoder. spObject releases the reference QueryInterface added when the
    /// method returns.
    /// </summary>
    internal static WICJpegFrameDecode? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICJpegFrameDecode> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICJpegFrameDecode>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(spObject.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICJpegFrameDecode* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICJpegFrameDecodeProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICJpegFrameDecode> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICJpegFrameDecode>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
    }

    #region Self

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICJpegFrameDecode self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICJpegFrameDecode self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IWICJpegFrameDecode* pWICJpegFrameDecode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICJpegFrameDecode*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the using scope ends, covering the native call
            // made through the borrowed pointer.
            GC.KeepAlive(self);
        }
    }

    #endregion
}
