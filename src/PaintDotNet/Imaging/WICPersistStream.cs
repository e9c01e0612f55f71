/*
 * Wraps a WIC metadata persist stream, which loads and saves metadata through managed Streams with
 * vendor and persist options, on top of the plain PersistStream base. Each call converts the
 * Stream to a native IStream, invokes the native method inside an ExceptionTunnel, and releases
 * the IStream reference in a finally block. A SelfHandle guards every call against use after
 * disposal. Static factories follow the shared wrap-or-query pattern, and the explicit interface
 * method forwards to the public LoadEx.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CA1416 // handles supported OSes

[ComObjectRefImpl<IWICPersistStream>]
internal class WICPersistStream
    : PersistStream,
      IMetadataPersistStream
{
    /// <summary>
    /// WIC's persist stream extends the standard IPersistStream, so the pointer is handed to the
    /// base class as that interface.
    /// </summary>
    public unsafe WICPersistStream(IWICPersistStream* pObject)
        : base((TerraFX.Interop.Windows.IPersistStream*)pObject)
    {
    }

    /// <summary>
    /// A null stream is allowed and is passed on as a null IStream. A null preferredVendor is
    /// passed as a null vendor pointer.
    /// </summary>
    public unsafe void LoadEx(
        Stream stream,
        in VendorID? preferredVendor,
        MetadataPersistOptions persistOptions)
    {
        using SelfHandle h = AcquireSelfHandle();

        ComPtr<IStream> pStream = default;
        try
        {
            if (stream is not null)
            {
                ComObject.GetIUnknown<IStream>(stream, &pStream).ThrowOnError();
            }

            // Unsafe.AsRef drops the readonly of the in parameter.
            // DangerousGetValueOrNullReference gives a reference to the contained value, or a null
            // reference when there is none, so pinning yields either the vendor's address or null.
            fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
            {
                using var errorTunnel = new ExceptionTunnel();
                // The VendorID is passed as a Guid pointer, and the options are cast to their uint
                // flag value.
                HRESULT hr = h.pWICPersistStream->LoadEx(
                    pStream.Get(),
                    (Guid*)pPreferredVendor,
                    (uint)persistOptions);

                errorTunnel.ThrowOnError(hr);
            }
        }
        finally
        {
            pStream.Dispose();
        }
    }

    /// <summary>
    /// Unlike LoadEx, the stream is converted unconditionally. clearDirty is passed straight to the
    /// native SaveEx.
    /// </summary>
    public unsafe void SaveEx(
        Stream stream,
        MetadataPersistOptions persistOptions,
        bool clearDirty)
    {
        using SelfHandle h = AcquireSelfHandle();

        // Declared before the try so the finally releases the stream reference even when the
        // conversion or the save fails.
        ComPtr<IStream> comStream = default;
        try
        {
            ComObject.GetIUnknown<IStream>(stream, &comStream).ThrowOnError();

            using var errorTunnel = new ExceptionTunnel();

            HRESULT hr = h.pWICPersistStream->SaveEx(
                comStream.Get(),
                (uint)persistOptions,
                clearDirty);

            errorTunnel.ThrowOnError(hr);
        }
        finally
        {
            comStream.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    /// <summary>
    /// Wraps an existing persist-stream pointer with no interface query.
    /// </summary>
    internal static unsafe WICPersistStream Create(IWICPersistStream* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support the WIC persist stream interface.
    /// </summary>
    internal static unsafe WICPersistStream? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICPersistStream> pPersistStream = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICPersistStream>(),
            (void**)pPersistStream.GetAddressOf());

        return
            hr.SUCCEEDED
            ? Create(pPersistStream.Get())
            : null;
    }

    /// <summary>
    /// Builds a proxy pairing innerRef with the persist-stream pointer.
    /// </summary>
    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICPersistStream* pObject,
        ObjectRefProxyOptions proxyOptions) =>
        new Proxies.WICPersistStreamProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// Same query as TryCreate, but the result is wrapped as a proxy.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICPersistStream> pPersistStream = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICPersistStream>(),
            (void**)pPersistStream.GetAddressOf());

        return
            hr.SUCCEEDED
            ? CreateProxy(innerRef, pPersistStream.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the public LoadEx and passes
    /// preferredVendor by reference.
    /// </summary>
    void IMetadataPersistStream.LoadEx(
        Stream stream,
        in VendorID? preferredVendor,
        MetadataPersistOptions persistOptions)
    {
        LoadEx(stream, in preferredVendor, persistOptions);
    }

    /// <summary>
    /// Stack-only handle that checks disposal on creation and keeps the wrapper alive until
    /// Dispose, because the exposed pointer is not AddRef'd.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICPersistStream self;

        public unsafe IWICPersistStream* pWICPersistStream
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICPersistStream*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICPersistStream self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(this.self);
    }
}
