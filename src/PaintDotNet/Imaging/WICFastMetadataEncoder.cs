/*
 * Wraps a native WIC fast metadata encoder: Metadata fetches a query writer on first use and
 * caches it for in-place metadata edits, and Commit writes the edits back through the native
 * object. The cached writer is owned by this wrapper and freed in Dispose. Native calls run inside
 * an ExceptionTunnel, and the static factories build a direct wrapper or a proxy, with the Try
 * forms returning null when the interface is absent.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WinRT;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICFastMetadataEncoder>]
internal class WICFastMetadataEncoder
    : ComObjectRef
    , IFastMetadataEncoder
{
    /// <summary>
    /// Cached writer; it is null both before the first successful fetch and after the encoder
    /// reports no writer, so those two cases look the same.
    /// </summary>
    private IMetadataQueryWriter? metadata;

    public unsafe WICFastMetadataEncoder(IWICFastMetadataEncoder* pObject)
        : base((IUnknown*)(PIWICFastMetadataEncoder)pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // The cached writer is freed before the base releases the encoder, and disposing is passed
        // on so both dispose paths follow the same rule.
        DisposableUtil.Free(ref this.metadata, disposing);
        base.Dispose(disposing);
    }

    public unsafe IMetadataQueryWriter? Metadata
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();

            // Only a null cache triggers the native call, so an encoder that reported no writer is
            // asked again on every read.
            if (this.metadata is null)
            {
                using ComPtr<IWICMetadataQueryWriter> spMetadataQueryWriter = default;

                using (var tunnel = new ExceptionTunnel())
                {
                    HRESULT hr = windowsObject.pWICFastMetadataEncoder->GetMetadataQueryWriter(spMetadataQueryWriter.GetAddressOf());
                    HRESULT WINCODEC_ERR_UNSUPPORTEDOPERATION = (HRESULT)unchecked((int)0x88982F81);
                    HRESULT E_NOTIMPL = (HRESULT)unchecked((int)0x80004001);

                    // These two results mean the encoder offers no writer: the tunnel is cleared
                    // rather than thrown and the property returns null, while any other failure is
                    // thrown through the tunnel.
                    if (hr == WINCODEC_ERR_UNSUPPORTEDOPERATION || hr == E_NOTIMPL)
                    {
                        tunnel.Clear();
                        this.metadata = null;
                    }
                    else
                    {
                        tunnel.ThrowOnError(hr);
                        // Reached only after the HRESULT has passed ThrowOnError; the local ComPtr
                        // releases its own reference once the wrapper is built.
                        this.metadata = ComObjectRef.CreateRef<IMetadataQueryWriter>(spMetadataQueryWriter);
                    }
                }
            }

            return this.metadata;
        }
    }

    public unsafe void Commit()
    {
        using var windowsObject = AcquireSelfHandle();

        using (var tunnel = new ExceptionTunnel())
        {
            // Commit has no return value, so a failure reaches the caller only as the exception
            // thrown by the tunnel.
            HRESULT hr = windowsObject.pWICFastMetadataEncoder->Commit();
            tunnel.ThrowOnError(hr);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe WICFastMetadataEncoder Create(IWICFastMetadataEncoder* pObject)
    {
        return new WICFastMetadataEncoder(pObject);
    }

    internal static unsafe WICFastMetadataEncoder? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICFastMetadataEncoder> object_ = default;

        // As in the other wrappers, a failed QueryInterface yields null, and the local reference
        // is released on return either way.
        return pUnknown->QueryInterface(__uuidof<IWICFastMetadataEncoder>(), (void**)object_.GetAddressOf()).SUCCEEDED
            ? Create(object_)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICFastMetadataEncoder* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICFastMetadataEncoderProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICFastMetadataEncoder> object_ = default;

        return pUnknown->QueryInterface(__uuidof<IWICFastMetadataEncoder>(), (void**)object_.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, object_, proxyOptions)
            : null;
    }

    // This is in a separate "readonly ref" struct to avoid a restriction that C# has
    // with using C# 13's "extended lifetime" semantics with "allow unsafe blocks" turned on,
    // i.e. "System.NotSupportedException: UnsafeBlock cannot be used with iterators or async methods"
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICFastMetadataEncoder self;

        public unsafe IWICFastMetadataEncoder* pWICFastMetadataEncoder
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICFastMetadataEncoder*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(
            WICFastMetadataEncoder self)
        {
            // The disposed check runs when the handle is built, before any native pointer is read.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the using scope that took the pointer ends.
            GC.KeepAlive(self);
        }
    }
}
