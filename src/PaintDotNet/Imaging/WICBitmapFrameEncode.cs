/*
 * Wraps a native WIC frame-encoder pointer in a managed reference object and forwards each encoder
 * call to the matching native method. Every instance method first acquires a SelfHandle, which
 * checks that the wrapper is not disposed and keeps it reachable until the native call has
 * returned. The method then makes the call inside an ExceptionTunnel and passes the returned
 * HRESULT to the tunnel's ThrowOnError. Managed argument objects are turned into COM pointers with
 * ComObject.GetIUnknown before the tunnel is opened, and a failed conversion throws at once.
 * Static factories build either a direct wrapper or a proxy, and the Try variants return null when
 * QueryInterface fails.
 */
using System;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICBitmapFrameEncode>]
internal partial class WICBitmapFrameEncode
    : ComObjectRef,
    IBitmapFrameEncode
{
    /// <summary>
    /// Released in Dispose before the base object is disposed.
    /// </summary>
    private IMetadataQueryWriter? metadata;

    public unsafe WICBitmapFrameEncode(IWICBitmapFrameEncode* pObject)
        : base((IUnknown*)(PIWICBitmapFrameEncode)pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // The disposing flag is passed through, so the field is also handled on the finalizer
        // path.
        DisposableUtil.Free(ref this.metadata, disposing);
        base.Dispose(disposing);
    }

    public unsafe void Commit()
    {
        // The handle lives to the end of the method, so the wrapper cannot be collected while the
        // raw pointer from the handle is in use.
        using var @this = this.AcquireSelfHandle();
        using var tunnel = new ExceptionTunnel();

        var hr = @this.pWICBitmapFrameEncode->Commit();
        tunnel.ThrowOnError(hr);
    }

    public unsafe void Initialize(PaintDotNet.ComponentModel.IPropertyBag2 encoderOptions)
    {
        using var @this = this.AcquireSelfHandle();

        using ComPtr<TerraFX.Interop.Windows.IPropertyBag2> encoderOptionsCom = default;

        HRESULT hr;
        // The COM pointer is obtained before the tunnel is opened, so a failed conversion throws
        // directly through hr.ThrowOnError.
        hr = ComObject.GetIUnknown(encoderOptions, &encoderOptionsCom);
        hr.ThrowOnError();

        using var tunnel = new ExceptionTunnel();
        hr = @this.pWICBitmapFrameEncode->Initialize(encoderOptionsCom);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts)
    {
        using var @this = this.AcquireSelfHandle();

        HRESULT hr = default;

        // At least one slot is allocated so that GetAddressOfElement(0) is valid for an empty
        // span. For example, an empty span gives a one-slot array, and the native call receives a
        // count of 0.
        var count = Math.Max(1, colorContexts.Length);
        using var comPtrs = new ComPtrArray<IWICColorContext>(count);

        for (var i = 0; i < colorContexts.Length; ++i)
        {
            // Each converted context is written into its own slot, and the array owns the
            // references until it is disposed.
            hr = ComObject.GetIUnknown(colorContexts[i], comPtrs.GetAddressOfElement(i));
            hr.ThrowOnError();
        }

        using var tunnel = new ExceptionTunnel();
        hr = @this.pWICBitmapFrameEncode->SetColorContexts(unchecked((uint)colorContexts.Length), (IWICColorContext**)comPtrs.GetAddressOfElement(0));
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetPalette(IPalette palette)
    {
        using var @this = this.AcquireSelfHandle();

        using ComPtr<IWICPalette> paletteCom = default;

        HRESULT hr;
        hr = ComObject.GetIUnknown(palette, &paletteCom);
        hr.ThrowOnError();

        using var tunnel = new ExceptionTunnel();
        hr = @this.pWICBitmapFrameEncode->SetPalette(paletteCom);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat)
    {
        using var @this = this.AcquireSelfHandle();

        // The native SetPixelFormat reads the GUID and may overwrite it with the nearest format
        // the encoder supports, so the out value starts as the requested format.
        actualPixelFormat = requestedPixelFormat;
        // The out parameter is pinned because the native call writes through a raw pointer to it.
        fixed (PixelFormat* pActualPixelFormat = &actualPixelFormat)
        {
            using var tunnel = new ExceptionTunnel();
            var hr = @this.pWICBitmapFrameEncode->SetPixelFormat((Guid*)pActualPixelFormat);
            tunnel.ThrowOnError(hr);
        }
    }

    public unsafe void SetResolution(Vector2Double dpi)
    {
        using var @this = this.AcquireSelfHandle();

        using var tunnel = new ExceptionTunnel();
        var hr = @this.pWICBitmapFrameEncode->SetResolution(dpi.X, dpi.Y);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetSize(SizeInt32 size)
    {
        using var @this = this.AcquireSelfHandle();

        using var tunnel = new ExceptionTunnel();
        var hr = @this.pWICBitmapFrameEncode->SetSize((uint)size.Width, (uint)size.Height);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetThumbnail(IBitmapSource thumbnail)
    {
        using var @this = this.AcquireSelfHandle();

        using ComPtr<IWICBitmapSource> thumbnailCom = default;

        HRESULT hr;
        hr = ComObject.GetIUnknown(thumbnail, &thumbnailCom);
        hr.ThrowOnError();

        using var tunnel = new ExceptionTunnel();
        hr = @this.pWICBitmapFrameEncode->SetThumbnail(thumbnailCom);
        tunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// The buffer must hold lineCount rows at bufferStride bytes apart, and bufferSize is the total
    /// byte count handed to WIC.
    /// </summary>
    public unsafe void WritePixels(int lineCount, void* pBuffer, int bufferStride, uint bufferSize)
    {
        using var @this = this.AcquireSelfHandle();

        using var tunnel = new ExceptionTunnel();
        var hr = @this.pWICBitmapFrameEncode->WritePixels((uint)lineCount, (uint)bufferStride, bufferSize, (byte*)pBuffer);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void WriteSource(IBitmapSource bitmapSource, in RectInt32? sourceRect = null)
    {
        using var @this = this.AcquireSelfHandle();

        using ComPtr<IWICBitmapSource> bitmapSourceCom = default;

        HRESULT hr;
        hr = ComObject.GetIUnknown(bitmapSource, &bitmapSourceCom);
        hr.ThrowOnError();

        // When sourceRect has no value, DangerousGetValueOrNullReference yields a null reference,
        // so WIC receives a null rectangle and writes the whole source. Unsafe.AsRef drops the
        // readonly-ness of the in parameter so it can be pinned.
        fixed (RectInt32* pSourceRect = &Unsafe.AsRef(in sourceRect).DangerousGetValueOrNullReference())
        {
            using var tunnel = new ExceptionTunnel();
            hr = @this.pWICBitmapFrameEncode->WriteSource(bitmapSourceCom, (WICRect*)pSourceRect);
            tunnel.ThrowOnError(hr);
        }
    }

    /// <summary>
    /// Hides the base version so callers get a handle that exposes the typed frame-encoder pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    internal static unsafe WICBitmapFrameEncode Create(IWICBitmapFrameEncode* pObject) => new WICBitmapFrameEncode(pObject);

    internal static unsafe WICBitmapFrameEncode? TryCreate(IUnknown* pUnknown)
    {
        // Disposing the ComPtr on exit releases the reference that QueryInterface added.
        using var pObject = default(ComPtr<IWICBitmapFrameEncode>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapFrameEncode>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmapFrameEncode* pObject, ObjectRefProxyOptions proxyOptions)
        => new WICBitmapFrameEncodeProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<IWICBitmapFrameEncode>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapFrameEncode>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }
    #region APIs
    /// <summary>
    /// These explicit implementations forward the interface calls to the public methods.
    /// </summary>
    void IBitmapFrameEncode.SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat) => SetPixelFormat(in requestedPixelFormat, out actualPixelFormat);
    void IBitmapFrameEncode.WriteSource(IBitmapSource bitmapSource, in RectInt32? sourceRect) => WriteSource(bitmapSource, in sourceRect);
    #endregion

    /// <summary>
    /// Being a ref struct, the handle exists only on the stack for the length of one call.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICBitmapFrameEncode self;

        public unsafe IWICBitmapFrameEncode* pWICBitmapFrameEncode
        {
            // Returns the native pointer without adding a reference, so it is valid only while the
            // handle keeps the wrapper alive.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapFrameEncode*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmapFrameEncode self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so it cannot be finalized while its
            // native pointer is in use.
            GC.KeepAlive(this.self);
        }
    }
}
