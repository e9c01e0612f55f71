/*
 * Wraps a native WIC encoder through the write sequence: Initialize binds it to a managed stream,
 * then frames, palette, preview, thumbnail, color contexts and metadata are supplied, and Commit
 * finishes the container, as WIC requires Initialize first and Commit last. Each member first
 * acquires a SelfHandle, which rejects a disposed wrapper and keeps it alive for the native call.
 * EncoderInfo and Metadata wrappers are created on first use, cached, and freed in Dispose.
 * Initialize, Commit, SetPreview and SetThumbnail pass their native HRESULT to an ExceptionTunnel
 * instead of calling ThrowOnError directly.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICBitmapEncoder>]
internal class WICBitmapEncoder
    : ComObjectRef,
      IBitmapEncoder
{
    /// <summary>
    /// Same guard as the decoder-info handle: it throws on a disposed wrapper and keeps this object
    /// reachable until disposed.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICBitmapEncoder self;

        public unsafe IWICBitmapEncoder* pWICBitmapEncoder
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapEncoder*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmapEncoder self)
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    /// <summary>
    /// Both caches are null until first read and are released by Dispose.
    /// </summary>
    private IBitmapEncoderInfo? encoderInfo;
    private IMetadataQueryWriter? metadata;

    public unsafe WICBitmapEncoder(IWICBitmapEncoder* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The cached wrappers are freed before the base class releases the native encoder they were
    /// obtained from.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.encoderInfo, disposing);
        DisposableUtil.Free(ref this.metadata, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Must succeed before any other encoder call; it uses WICBitmapEncoderNoCache.
    /// </summary>
    public unsafe void Initialize(Stream stream)
    {
        using var self = AcquireSelfHandle();

        var spStream = default(ComPtr<IStream>);
        try
        {
            var hr = ComObject.GetIUnknown<IStream>(stream, &spStream);
            hr.ThrowOnError();

            // The tunnel covers only the native call, whose HRESULT goes to et.ThrowOnError
            // instead of ThrowOnError.
            using (var et = new ExceptionTunnel())
            {
                hr = self.pWICBitmapEncoder->Initialize(spStream.Get(), WICBitmapEncoderCacheOption.WICBitmapEncoderNoCache);
                et.ThrowOnError(hr);
            }
        }
        finally
        {
            spStream.Dispose();
        }
    }

    public unsafe ContainerFormat ContainerFormat
    {
        get
        {
            using var self = AcquireSelfHandle();

            Guid containerFormat;
            self.pWICBitmapEncoder->GetContainerFormat(&containerFormat).ThrowOnError();
            // Reinterprets the 16 GUID bytes; Unsafe.BitCast throws if ContainerFormat is not
            // exactly the size of Guid.
            return Unsafe.BitCast<Guid, ContainerFormat>(containerFormat);
        }
    }

    public unsafe IBitmapEncoderInfo EncoderInfo
    {
        get
        {
            using var self = AcquireSelfHandle();

            // Fetched and wrapped only once; later reads return the cached wrapper.
            if (this.encoderInfo == null)
            {
                using var spEncoderInfo = default(ComPtr<IWICBitmapEncoderInfo>);
                self.pWICBitmapEncoder->GetEncoderInfo(spEncoderInfo.GetAddressOf()).ThrowOnError();
                this.encoderInfo = ComObjectRef.CreateRef<IBitmapEncoderInfo>(spEncoderInfo).NotNull();
            }

            return this.encoderInfo;
        }
    }

    public unsafe IMetadataQueryWriter? Metadata
    {
        get
        {
            using var self = AcquireSelfHandle();

            if (this.metadata == null)
            {
                using var spMetadata = default(ComPtr<IWICMetadataQueryWriter>);
                var hr = self.pWICBitmapEncoder->GetMetadataQueryWriter(spMetadata.GetAddressOf());
                // Unsupported-operation and not-implemented both mean the format has no
                // container-level metadata writer and give null. Null also means "not yet read",
                // so such formats repeat the native query on every access.
                if (hr != WINCODEC_ERR_UNSUPPORTEDOPERATION && hr != E_NOTIMPL)
                {
                    hr.ThrowOnError();
                    // Unlike the other wrappers here, this result is not passed through NotNull.
                    this.metadata = ComObjectRef.CreateRef<IMetadataQueryWriter>(spMetadata.Get());
                }
                else
                {
                    this.metadata = null;
                }
            }

            return this.metadata;
        }
    }

    /// <summary>
    /// Completes the encode; under WIC rules every frame must already be committed.
    /// </summary>
    public unsafe void Commit()
    {
        using var self = AcquireSelfHandle();
        using var et = new ExceptionTunnel();

        var hr = self.pWICBitmapEncoder->Commit();
        et.ThrowOnError(hr);
    }

    /// <summary>
    /// The caller fills encoderOptions before initializing the returned frame with it; both local
    /// native references are released on return.
    /// </summary>
    public unsafe IBitmapFrameEncode CreateNewFrame(out PaintDotNet.ComponentModel.IPropertyBag2 encoderOptions)
    {
        using var self = AcquireSelfHandle();

        using var spNewFrame = default(ComPtr<IWICBitmapFrameEncode>);
        using var spEncoderOptions = default(ComPtr<TerraFX.Interop.Windows.IPropertyBag2>);
        self.pWICBitmapEncoder->CreateNewFrame(spNewFrame.GetAddressOf(), spEncoderOptions.GetAddressOf()).ThrowOnError();
        encoderOptions = ComObjectRef.CreateRef<PaintDotNet.ComponentModel.IPropertyBag2>(spEncoderOptions).NotNull();
        return ComObjectRef.CreateRef<IBitmapFrameEncode>(spNewFrame).NotNull();
    }

    public unsafe void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts)
    {
        using var self = AcquireSelfHandle();

        // Allocates at least one slot so GetAddressOfElement(0) is valid for an empty span. For
        // example, 0 contexts gives 1 empty slot with count 0, and 3 contexts give 3 slots with
        // count 3.
        var numQueryContexts = Math.Max(1, colorContexts.Length);
        using var spWICColorContexts = new ComPtrArray<IWICColorContext>(numQueryContexts);

        for (int i = 0; i < colorContexts.Length; ++i)
        {
            // Stores each context's native pointer in slot i; the array disposes all of them when
            // the method returns.
            ComObject.GetIUnknown<IWICColorContext>(colorContexts[i], spWICColorContexts.GetAddressOfElement(i)).ThrowOnError();
        }

        // The slots are passed as one contiguous pointer array starting at element 0.
        self.pWICBitmapEncoder->SetColorContexts((uint)colorContexts.Length, (IWICColorContext**)spWICColorContexts.GetAddressOfElement(0)).ThrowOnError();
    }

    public unsafe void SetPalette(IPalette palette) 
    {
        using var self = AcquireSelfHandle();

        // Declared outside a using so its address can be taken; the finally releases it whether or
        // not SetPalette throws.
        var spWICPalette = default(ComPtr<IWICPalette>);
        try
        {
            ComObject.GetIUnknown(palette, &spWICPalette).ThrowOnError();
            self.pWICBitmapEncoder->SetPalette(spWICPalette.Get()).ThrowOnError();
        }
        finally
        {
            spWICPalette.Dispose();
        }
    }

    /// <summary>
    /// The managed source is converted to its native form first, so a conversion failure throws
    /// before the tunnel is set up.
    /// </summary>
    public unsafe void SetPreview(IBitmapSource preview)
    {
        using var self = AcquireSelfHandle();

        var spWICBitmapSource = default(ComPtr<IWICBitmapSource>);
        try
        {
            var hr = ComObject.GetIUnknown(preview, &spWICBitmapSource); 
            hr.ThrowOnError();

            using var et = new ExceptionTunnel();

            hr = self.pWICBitmapEncoder->SetPreview(spWICBitmapSource.Get());
            et.ThrowOnError(hr);
        }
        finally
        {
            spWICBitmapSource.Dispose();
        }
    }

    /// <summary>
    /// Same flow as SetPreview, but it sets the container thumbnail.
    /// </summary>
    public unsafe void SetThumbnail(IBitmapSource thumbnail)
    {
        using var self = AcquireSelfHandle();

        var spWICBitmapSource = default(ComPtr<IWICBitmapSource>);
        try
        {
            var hr = ComObject.GetIUnknown(thumbnail, &spWICBitmapSource);
            hr.ThrowOnError();

            using var et = new ExceptionTunnel();

            hr = self.pWICBitmapEncoder->SetThumbnail(spWICBitmapSource.Get());
            et.ThrowOnError(hr);
        }
        finally
        {
            spWICBitmapSource.Dispose();
        }
    }

    internal static unsafe WICBitmapEncoder Create(IWICBitmapEncoder* pObject)
    {
        return new WICBitmapEncoder(pObject);
    }

    /// <summary>
    /// Returns null when the object lacks the encoder interface; the queried reference is released
    /// on return either way.
    /// </summary>
    internal static unsafe WICBitmapEncoder? TryCreate(IUnknown* pUnknown)
    {
        using var spWICBitmapEncoder = default(ComPtr<IWICBitmapEncoder>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapEncoder>(), (void**)spWICBitmapEncoder.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(spWICBitmapEncoder.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICBitmapEncoder* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICBitmapEncoderProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Same interface check as TryCreate, but wraps the result in a proxy around innerRef.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spWICBitmapEncoder = default(ComPtr<IWICBitmapEncoder>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapEncoder>(), (void**)spWICBitmapEncoder.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spWICBitmapEncoder.Get(), proxyOptions)
            : null;
    }
}
