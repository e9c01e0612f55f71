/*
 * Wraps a native Direct2D image source built from a WIC bitmap so managed callers can read its WIC
 * source, fill its cache for a rectangle and trim that cache. Each member first takes a
 * SelfHandle, which checks that the wrapper is not disposed and keeps it reachable until the
 * native call returns, then calls through the unowned native pointer. The Source wrapper is
 * created on first read and kept in a field that Dispose frees. The static Create and CreateProxy
 * methods build plain wrappers or proxies, and their Try forms return null when QueryInterface
 * fails.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1ImageSourceFromWic>]
internal class D2D1ImageSourceFromWic
    : D2D1ImageSource,
      IImageSourceFromBitmap
{
    /// <summary>
    /// Null until the Source getter first runs, and again after Dispose frees it.
    /// </summary>
    private IBitmapSource? source;

    public unsafe D2D1ImageSourceFromWic(ID2D1ImageSourceFromWic* pObject)
        : base((ID2D1ImageSource*)pObject)
    {
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public unsafe IBitmapSource Source
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            // GetSource is called and wrapped only once; later reads return the same wrapper,
            // which this object frees on Dispose.
            if (this.source == null)
            {
                using ComPtr<IWICBitmapSource> spSource = default;
                selfHandle.pD2D1ImageSourceFromWic->GetSource(spSource.GetAddressOf());
                this.source = ComObjectRef.CreateRef<IBitmapSource>(spSource).NotNull();
            }

            return this.source;
        }
    }

    public unsafe void EnsureCached(RectInt32 rectToFill)
    {
        using var selfHandle = AcquireSelfHandle();

        // The managed rectangle is converted to Direct2D's unsigned rectangle so it can be passed
        // by address.
        D2D_RECT_U rectToFill_ = (D2D_RECT_U)CastOperators.__cast(in rectToFill);
        // Unlike TrimCache, a failing HRESULT here is reported through the exception tunnel, which
        // is disposed after ThrowOnError runs.
        using var et = new ExceptionTunnel();

        HRESULT hr = selfHandle.pD2D1ImageSourceFromWic->EnsureCached(&rectToFill_);
        et.ThrowOnError(hr);
    }

    public unsafe void TrimCache(in RectInt32? rectToPreserve)
    {
        using var selfHandle = AcquireSelfHandle();

        HRESULT hr;

        // No rectangle is passed as a null pointer; a value is converted to a D2D_RECT_U on the
        // stack and passed by address.
        if (rectToPreserve == null)
        {
            hr = selfHandle.pD2D1ImageSourceFromWic->TrimCache(null);
        }
        else
        {
            D2D_RECT_U rectToPreserve_ = (D2D_RECT_U)CastOperators.__cast(rectToPreserve.Value);
            hr = selfHandle.pD2D1ImageSourceFromWic->TrimCache(&rectToPreserve_);
        }

        // A failing HRESULT is turned into a managed exception.
        hr.ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new (this);

    internal static unsafe D2D1ImageSourceFromWic Create(ID2D1ImageSourceFromWic* pObject)
    {
        return new D2D1ImageSourceFromWic(pObject);
    }

    /// <summary>
    /// Returns null instead of throwing when the native object lacks the interface; the local
    /// ComPtr releases the QueryInterface reference when the method returns.
    /// </summary>
    internal static unsafe D2D1ImageSourceFromWic? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1ImageSourceFromWic> pObject = default;
        return pUnknown->QueryInterface(__uuidof<ID2D1ImageSourceFromWic>(), (void**)pObject.GetAddressOf()).SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1ImageSourceFromWic* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1ImageSourceFromWicProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1ImageSourceFromWic> pObject = default;
        return pUnknown->QueryInterface(__uuidof<ID2D1ImageSourceFromWic>(), (void**)pObject.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    void IImageSourceFromBitmap.TrimCache(in RectInt32? rectToPreserve) => TrimCache(in rectToPreserve);

    /// <summary>
    /// Stack-only guard: construction throws on a disposed wrapper, and Dispose calls GC.KeepAlive
    /// so the wrapper stays reachable while its raw pointer is in use.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1ImageSourceFromWic self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1ImageSourceFromWic self)
        {
            self.VerifyNotDisposed();

            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference and stays valid only while the handle keeps the
        /// wrapper alive.
        /// </summary>
        public unsafe ID2D1ImageSourceFromWic* pD2D1ImageSourceFromWic
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ImageSourceFromWic*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(this.self);
        }
    }
}
