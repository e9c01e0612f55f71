/*
 * Wraps a native metadata stream provider, which reports persist options and a preferred vendor,
 * hands out the stream behind the metadata, and can refresh that stream. The two stream calls run
 * inside an ExceptionTunnel scope, and their HRESULT is checked through the tunnel rather than
 * directly. A successful call that still returns no stream is an error. Each member uses a
 * SelfHandle around the native call, and static factories wrap, query or proxy the native
 * interface.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IWICStreamProvider>]
internal unsafe class WICStreamProvider
    : ComObjectRef,
    IMetadataStreamProvider
{
    public WICStreamProvider(IWICStreamProvider* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public MetadataPersistOptions PersistOptions
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(uint);
            h.pWICStreamProvider->GetPersistOptions(&value).ThrowOnError();
            // The unchecked cast keeps the raw flag bits as they are, including bits that have no
            // named member.
            return unchecked((MetadataPersistOptions)value);
        }
    }

    public VendorID PreferredVendor
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(Guid);
            h.pWICStreamProvider->GetPreferredVendorGUID(&value).ThrowOnError();
            // Converted through VendorID's explicit conversion from Guid.
            return unchecked((VendorID)value);
        }
    }

    public Stream GetStream()
    {
        using var h = AcquireSelfHandle();
        using var pStream = default(ComPtr<IStream>);
        // Created before the native call so the call runs inside the tunnel's scope. The tunnel is
        // disposed when the method exits, whether it returns or throws.
        using var tunnel = new ExceptionTunnel();
        var hr = h.pWICStreamProvider->GetStream(pStream.GetAddressOf());
        tunnel.ThrowOnError(hr);

        // A success HRESULT with a null stream is reported as an InvalidOperationException rather
        // than wrapping a null pointer.
        if (pStream.Get() is null)
        {
            throw new InvalidOperationException("The handler has no stream");
        }

        // Wraps the COM IStream in a managed Stream for the caller.
        return new ComStream(pStream.Get());
    }

    public void RefreshStream()
    {
        using var h = AcquireSelfHandle();
        using var tunnel = new ExceptionTunnel();
        // Runs inside the tunnel scope like GetStream, and any failing HRESULT is thrown through
        // the tunnel.
        var hr = h.pWICStreamProvider->RefreshStream();
        tunnel.ThrowOnError(hr);
        return;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static WICStreamProvider Create(IWICStreamProvider* pObject) => new(pObject);

    internal static WICStreamProvider? TryCreate(IUnknown* pUnknown)
    {
        using var pObject = default(ComPtr<IWICStreamProvider>);
        // Null is returned when the object does not implement the interface.
        return pUnknown->QueryInterface(Windows.__uuidof<IWICStreamProvider>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICStreamProvider* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICStreamProviderProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<IWICStreamProvider>);
        return pUnknown->QueryInterface(Windows.__uuidof<IWICStreamProvider>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Checks disposal on entry, exposes the native pointer without AddRef, and keeps the wrapper
    /// alive until the using scope ends.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICStreamProvider self;

        public IWICStreamProvider* pWICStreamProvider
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICStreamProvider*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICStreamProvider self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Prevents the wrapper from being finalized while a raw pointer taken from it is still
            // in use.
            GC.KeepAlive(this.self);
        }
    }
}
