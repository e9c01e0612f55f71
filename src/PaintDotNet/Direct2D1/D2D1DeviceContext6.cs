/*
 * Wraps a native Direct2D device context (ID2D1DeviceContext6) behind the managed IDeviceContext
 * interface. Most members follow one pattern. They acquire a self handle for the length of the
 * call, turn managed wrapper arguments into native pointers through ComObject.GetIUnknown, and
 * reinterpret value arguments through bit casts or pinning. They then call the native method and
 * wrap any returned COM pointer in a new ComObjectRef reference for the caller. Failed HRESULTs
 * become exceptions through ThrowOnError(this), which lets the context supply an adapter-name tag
 * computed once at construction. Calls that can run managed code from native code are wrapped in
 * an ExceptionTunnel. The context also lazily caches its device wrapper and holds at most one
 * shared resource cache, and both are released on dispose.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using IUnknown = TerraFX.Interop.Windows.IUnknown;
using TextMeasuringMode = PaintDotNet.DirectWrite.TextMeasuringMode;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID2D1DeviceContext6>]
internal partial class D2D1DeviceContext6
    : D2D1Resource,
      IDeviceContext,
      IResourceCacheHolder,
      IExceptionThrowerInfo
{
    /// <summary>
    /// Built once by the constructor and never reassigned; it is handed out through
    /// IExceptionThrowerInfo so that thrown errors can name the adapter.
    /// </summary>
    private readonly string exceptionMessageStaticTag;
    /// <summary>
    /// Null until the Device getter first runs. After that it holds the cached device wrapper,
    /// which Dispose frees.
    /// </summary>
    private IDevice? device;
    /// <summary>
    /// Stays null until TrySetResourceCache stores a reference. After that first successful store
    /// it is never replaced, and Dispose frees it.
    /// </summary>
    private IObjectRef? resourceCache;

    /// <summary>
    /// Forwards every IBitmapSource member to a held IBitmap so that the object no longer casts to
    /// IBitmap. It owns its own reference to the bitmap and releases it on dispose.
    /// </summary>
    sealed private class BitmapToBitmapSourceDowngradeWrapper(IBitmap bitmap)
        : RefTrackedObject,
          IBitmapSource
    {
        /// <summary>
        /// A new reference is taken so the wrapper stays valid independently of the caller's
        /// reference.
        /// </summary>
        private IBitmap? bitmap = bitmap.CreateRef();

        /// <summary>
        /// Releases the wrapper's reference. The forwarding members below read the field with the
        /// null-forgiving operator, so they assume the wrapper has not been disposed yet.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the reference that the field initializer took with CreateRef, not the caller's
            // reference to the bitmap.
            DisposableUtil.Free(ref this.bitmap, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The format, size and resolution are read straight from the held bitmap, so the wrapper
        /// describes exactly the same image and differs only in the interfaces it exposes.
        /// </summary>
        public PixelFormat PixelFormat => bitmap!.PixelFormat;

        public SizeInt32 Size => bitmap!.Size;

        public Vector2Double Resolution => bitmap!.Resolution;

        /// <summary>
        /// Pixel copies go to the bitmap with the caller's buffer, stride, size and optional source
        /// rectangle unchanged. Anything reading through IBitmapSource therefore sees the bitmap's
        /// own pixels.
        /// </summary>
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            bitmap!.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <summary>
        /// The palette also comes from the held bitmap, so palettized formats behave as they would
        /// on the bitmap itself.
        /// </summary>
        public IPalette GetPalette() => bitmap!.GetPalette();
    }

    /// <summary>
    /// The pointer is upcast to ID2D1Resource for the base class, which is valid because
    /// ID2D1DeviceContext6 derives from ID2D1Resource in the Direct2D interface hierarchy.
    /// </summary>
    public unsafe D2D1DeviceContext6(TerraFX.Interop.DirectX.ID2D1DeviceContext6* pObject)
        : base((TerraFX.Interop.DirectX.ID2D1Resource*)pObject)
    {
        // The tag is built once, at construction, so that error messages can include the adapter
        // name without touching the device later, when it may already be in a failed state.
        exceptionMessageStaticTag = GenerateExceptionMessageStaticTag(pObject);
    }

    /// <summary>
    /// The managed wrappers held by this context are released first, and then the base class
    /// releases the native object.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.device, disposing);
        DisposableUtil.Free(ref this.resourceCache, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns the stored string with no native call, so building an error message never depends on
    /// the device's current state.
    /// </summary>
    string IExceptionThrowerInfo.GetExceptionMessageStaticTag() => exceptionMessageStaticTag;

    /// <summary>
    /// Walks from the context to its device, then to ID2D1Device6, then to the DXGI device and its
    /// adapter, and finally to the adapter name. Only the ID2D1Device6 query is required to
    /// succeed. A missing DXGI device switches to the indirect lookup.
    /// </summary>
    private static unsafe string GenerateExceptionMessageStaticTag(
        TerraFX.Interop.DirectX.ID2D1DeviceContext6* pDeviceContext)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID2D1Device> device = default;
        // GetDevice returns no HRESULT. It writes a referenced pointer into the ComPtr, which
        // releases it when the method returns.
        pDeviceContext->GetDevice(device.GetAddressOf());

        using ComPtr<TerraFX.Interop.DirectX.ID2D1Device6> device6 = default;
        // A device that does not support ID2D1Device6 throws here, so constructing the wrapper
        // requires at least that interface level.
        HRESULT hr = device.As(&device6);
        // This throws without a tag, because the tag is the thing being built and no context
        // wrapper exists yet to supply one.
        hr.ThrowOnError();

        using ComPtr<TerraFX.Interop.DirectX.IDXGIDevice> dxgiDevice = default;
        // The HRESULT is kept rather than thrown, so the branch below can choose the fallback.
        hr = device6.Get()->GetDxgiDevice(dxgiDevice.GetAddressOf());
        // When the DXGI device is not available, the adapter name is looked up by another route
        // rather than failing construction.
        if (hr.SUCCEEDED)
        {
            // The ComPtr still owns the DXGI device reference and releases it after the adapter
            // name has been produced.
            return GetAdapterName((TerraFX.Interop.DirectX.IDXGIDevice*)dxgiDevice);
        }
        else
        {
            // The indirect lookup starts again from the raw context pointer, so it does not need
            // the DXGI device that failed to arrive.
            return GetAdapterNameIndirect(pDeviceContext);
        }
    }

    /// <summary>
    /// Turns a DXGI device into its adapter, then defers to the overload that reads the name from
    /// an IDXGIAdapter.
    /// </summary>
    private static unsafe string GetAdapterName(TerraFX.Interop.DirectX.IDXGIDevice* pDxgiDevice)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDXGIAdapter> dxgiAdapter = default;
        // A failure to get the adapter throws with no tag, for the same reason as the ID2D1Device6
        // query.
        pDxgiDevice->GetAdapter(dxgiAdapter.GetAddressOf()).ThrowOnError();
        return GetAdapterName((TerraFX.Interop.DirectX.IDXGIAdapter*)dxgiAdapter);
    }

    /// <summary>
    /// Returns a new typed reference to the stored cache, or null when TrySetResourceCache has not
    /// yet succeeded.
    /// </summary>
    T? IResourceCacheHolder.TryGetResourceCache<T>() where T : class
    {
        // Volatile.Read pairs with the Interlocked store in TrySetResourceCache, so a reader sees
        // either null or a fully published cache.
        if (Volatile.Read(in this.resourceCache) is { } resourceCache)
        {
            // Each caller gets its own reference, which it must dispose; the field keeps the
            // context's reference.
            return resourceCache.CreateRef<T>();
        }

        // No cache has been stored yet, so the caller receives null and owns nothing.
        return default;
    }

    /// <summary>
    /// Stores a cache at most once per context. The return value tells the caller whether its cache
    /// became the stored one.
    /// </summary>
    bool IResourceCacheHolder.TrySetResourceCache(IObjectRef resourceCache)
    {
        // A separate reference is taken before the exchange, so the stored field owns its own
        // reference whatever the caller later does with theirs.
        var resourceCacheRef = resourceCache.CreateRef();
        // Only the first caller to store a cache wins. A later caller gets false, and its extra
        // reference is disposed so that it is not leaked.
        if (ReferenceEquals(
            Interlocked.CompareExchange(
                ref this.resourceCache,
                resourceCacheRef,
                null),
            null))
        {
            // The field now owns resourceCacheRef, so it must not be disposed here; the context's
            // Dispose releases it.
            return true;
        }
        else
        {
            resourceCacheRef.Dispose();
            return false;
        }
    }

    /// <summary>
    /// Adds memory pressure for the unmanaged memory used by <paramref name="bitmap"/>.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if <paramref name="bitmap"/> is a <see cref="ComObjectRef"/>;
    /// otherwise <see langword="false"/>.
    /// </returns>
    protected bool TryAddMemoryPressure(IDeviceBitmap bitmap)
    {
        // Only COM-backed bitmaps can carry memory pressure; any other implementation is reported
        // with false and nothing is added.
        if (bitmap is not ComObjectRef bitmapComRef)
        {
            // Nothing is recorded for this bitmap, and the caller can tell that from the false
            // result.
            return false;
        }

        // The byte estimate uses the pixel dimensions, not the DIP size, so DPI does not affect
        // it.
        var pixelSize = bitmap.PixelSize;
        var pixelFormat = bitmap.PixelFormat;
        // Bits per pixel come from the DXGI format. For example, a 4-byte-per-pixel format gives
        // 32 here, so 1000 x 1000 pixels give 32,000,000 bits, which becomes 4,000,000 bytes
        // below.
        int bitsPerPixel = pixelFormat.DxgiFormat.GetBitsPerPixel();
        // The product is widened to long before multiplying, because width * height * bits can
        // exceed int.MaxValue for large bitmaps.
        long bitmapBytes = (long)pixelSize.Width * pixelSize.Height * bitsPerPixel;

        // Convert from bits to bytes, rounding up
        const long bitsPerByte = 8;
        // Rounds up a partial byte. For example, a 3x1 bitmap at 1 bit per pixel gives 3 bits, and
        // (3 + 7) / 8 = 1 byte rather than 0.
        long roundedBytes = (bitmapBytes + (bitsPerByte - 1)) / bitsPerByte;

        // The rounded byte count is recorded on the bitmap's own ComObjectRef, so the pressure is
        // tied to that wrapper and not to this context.
        bitmapComRef.AddMemoryPressure(roundedBytes);
        // True tells the caller that pressure was actually added for this bitmap.
        return true;
    }

    #region IDeviceContext Implementation

    #region Properties

    /// <summary>
    /// Dpi.x is the horizontal DPI and Dpi.y the vertical. Changing it changes how DIP coordinates
    /// map to pixels for later drawing.
    /// </summary>
    public unsafe Vector2Float Dpi
    {
        get
        {
            // The self handle gives access to the native pointer for this call only and is
            // disposed when the accessor returns. The same pattern recurs in the members below.
            using var self = AcquireSelfHandle();

            float dpiX, dpiY;
            self.pD2D1DeviceContext6->GetDpi(&dpiX, &dpiY);
            return new(dpiX, dpiY);
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1DeviceContext6->SetDpi(value.x, value.y);
        }
    }

    /// <summary>
    /// The native limit is an unsigned count. It is cast to int without an overflow check, so the
    /// cast itself never throws.
    /// </summary>
    public unsafe int MaximumBitmapSize
    {
        get
        {
            using var self = AcquireSelfHandle();

            return (int)self.pD2D1DeviceContext6->GetMaximumBitmapSize();
        }
    }

    /// <summary>
    /// The format (DXGI format plus alpha mode) is that of the current target as the native context
    /// reports it.
    /// </summary>
    public unsafe DevicePixelFormat PixelFormat
    {
        get
        {
            using var self = AcquireSelfHandle();

            var pixelFormat = self.pD2D1DeviceContext6->GetPixelFormat();
            // The bit casts here rely on the managed and native structs having identical size and
            // layout.
            return Unsafe.BitCast<D2D1_PIXEL_FORMAT, DevicePixelFormat>(pixelFormat);
        }
    }

    /// <summary>
    /// PixelSize is measured in device pixels, while Size below is in DIPs. The two are related
    /// through Dpi.
    /// </summary>
    public unsafe SizeInt32 PixelSize
    {
        get
        {
            using var self = AcquireSelfHandle();

            var pixelSize = self.pD2D1DeviceContext6->GetPixelSize();
            return Unsafe.BitCast<D2D_SIZE_U, SizeInt32>(pixelSize);
        }
    }

    /// <summary>
    /// Direct2D reports this size in DIPs. For example, a 1920-pixel-wide target at 192 DPI gives
    /// 1920 * 96 / 192 = 960.
    /// </summary>
    public unsafe SizeFloat Size
    {
        get
        {
            using var self = AcquireSelfHandle();

            var size = self.pD2D1DeviceContext6->GetSize();
            return Unsafe.BitCast<D2D_SIZE_F, SizeFloat>(size);
        }
    }

    /// <summary>
    /// Reads and caches the device that created this context, so repeated reads return the same
    /// wrapper instead of wrapping the native device again.
    /// </summary>
    public unsafe IDevice Device
    {
        get
        {
            using var self = AcquireSelfHandle();

            // The device wrapper is created on first access and then cached; Dispose releases it
            // together with the resource cache.
            if (device is null)
            {
                using ComPtr<TerraFX.Interop.DirectX.ID2D1Device> spDevice = default;
                // GetDevice returns no HRESULT and puts a referenced pointer into spDevice, which
                // releases it when this block ends.
                self.pD2D1DeviceContext6->GetDevice(spDevice.GetAddressOf());

                // spDevice gives up its own reference at the end of the block, so the wrapper
                // created here must hold a reference of its own to stay valid in the cached field.
                device = ComObjectRef.CreateRef<IDevice>(spDevice)
                    .NotNull("ComObjectRef.CreateRef<IDevice>(spDevice)");
            }

            // Every later read returns this same cached wrapper. The context owns it and frees it
            // in Dispose.
            return device;
        }
    }

    /// <summary>
    /// The managed and native enums are cast directly, which relies on them having matching numeric
    /// values.
    /// </summary>
    public unsafe AntialiasMode AntialiasMode
    {
        get
        {
            using var self = AcquireSelfHandle();

            return (AntialiasMode)self.pD2D1DeviceContext6->GetAntialiasMode();
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1DeviceContext6->SetAntialiasMode((D2D1_ANTIALIAS_MODE)value);
        }
    }

    /// <summary>
    /// The text antialias mode is separate from AntialiasMode and affects only text drawing.
    /// </summary>
    public unsafe TextAntialiasMode TextAntialiasMode
    {
        get
        {
            using var self = AcquireSelfHandle();

            return (TextAntialiasMode)self.pD2D1DeviceContext6->GetTextAntialiasMode();
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1DeviceContext6->SetTextAntialiasMode((D2D1_TEXT_ANTIALIAS_MODE)value);
        }
    }

    /// <summary>
    /// The transform is applied to later drawing calls and is also what GetImageWorldBounds uses to
    /// map local bounds to world space.
    /// </summary>
    public unsafe Matrix3x2Float Transform
    {
        get
        {
            using var self = AcquireSelfHandle();

            // The native getter writes into this uninitialized local through its address.
            D2D_MATRIX_3X2_F matrix;
            self.pD2D1DeviceContext6->GetTransform(&matrix);

            return Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(matrix);
        }

        set
        {
            using var self = AcquireSelfHandle();

            // The value is passed by address, so the matrix is reinterpreted directly as the
            // native type without a copy.
            self.pD2D1DeviceContext6->SetTransform((D2D_MATRIX_3X2_F*)&value);
        }
    }

    /// <summary>
    /// The primitive blend controls how later primitives combine with the target. The enum values
    /// are cast directly between the managed and native types.
    /// </summary>
    public unsafe PrimitiveBlend PrimitiveBlend
    {
        get
        {
            using var self = AcquireSelfHandle();

            return (PrimitiveBlend)self.pD2D1DeviceContext6->GetPrimitiveBlend();
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1DeviceContext6->SetPrimitiveBlend((D2D1_PRIMITIVE_BLEND)value);
        }
    }

    /// <summary>
    /// UnitMode selects whether later coordinates are read as DIPs or as pixels, which changes how
    /// Dpi affects drawing.
    /// </summary>
    public unsafe UnitMode UnitMode
    {
        get
        {
            using var self = AcquireSelfHandle();

            return (UnitMode)self.pD2D1DeviceContext6->GetUnitMode();
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1DeviceContext6->SetUnitMode((D2D1_UNIT_MODE)value);
        }
    }

    /// <summary>
    /// The tile size is one field of the native rendering-controls struct. The getter returns only
    /// that field.
    /// </summary>
    public unsafe SizeInt32 EffectTileSize
    {
        get
        {
            using var self = AcquireSelfHandle();

            D2D1_RENDERING_CONTROLS renderingControls;
            // The whole struct is read even though only the tile size is used.
            self.pD2D1DeviceContext6->GetRenderingControls(&renderingControls);

            return Unsafe.BitCast<D2D_SIZE_U, SizeInt32>(renderingControls.tileSize);
        }

        set
        {
            using var self = AcquireSelfHandle();

            D2D1_RENDERING_CONTROLS renderingControls;
            // The rendering controls are read, modified and written back, so changing the tile
            // size keeps the current buffer precision, and the reverse holds in
            // EffectBufferPrecision.
            self.pD2D1DeviceContext6->GetRenderingControls(&renderingControls);

            // Only the tile size is replaced. The buffer precision read a moment earlier is
            // written back unchanged.
            renderingControls.tileSize = Unsafe.BitCast<SizeInt32, D2D_SIZE_U>(value);

            self.pD2D1DeviceContext6->SetRenderingControls(&renderingControls);
        }
    }

    /// <summary>
    /// The buffer precision is the other field of the rendering-controls struct, and it is handled
    /// the same way as EffectTileSize.
    /// </summary>
    public unsafe BufferPrecision EffectBufferPrecision
    {
        get
        {
            using var self = AcquireSelfHandle();

            D2D1_RENDERING_CONTROLS renderingControls;
            self.pD2D1DeviceContext6->GetRenderingControls(&renderingControls);

            // The native precision enum is cast to the managed BufferPrecision, which relies on
            // matching numeric values.
            return (BufferPrecision)renderingControls.bufferPrecision;
        }

        set
        {
            using var self = AcquireSelfHandle();

            D2D1_RENDERING_CONTROLS renderingControls;
            self.pD2D1DeviceContext6->GetRenderingControls(&renderingControls);

            // Only the precision changes; the tile size just read is written back unchanged.
            renderingControls.bufferPrecision = (D2D1_BUFFER_PRECISION)value;

            self.pD2D1DeviceContext6->SetRenderingControls(&renderingControls);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Wraps the context's current text rendering parameters in a new reference that the caller
    /// owns.
    /// </summary>
    public unsafe ITextRenderingParameters GetTextRenderingParameters()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams> renderingParams = default;
        // The native getter returns no HRESULT and places a referenced pointer in the ComPtr,
        // which releases its own reference when the method returns.
        self.pD2D1DeviceContext6->GetTextRenderingParams(renderingParams.GetAddressOf());

        return ComObjectRef.CreateRef<ITextRenderingParameters>(renderingParams);
    }

    public unsafe void SetTextRenderingParameters(ITextRenderingParameters parameters)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams3> renderingParams3 = default;
        // The parameters object must expose IDWriteRenderingParams3, even though the native setter
        // takes the base interface.
        var hr = ComObject.GetIUnknown(parameters, &renderingParams3);
        // A parameters object that cannot provide IDWriteRenderingParams3 throws here, before the
        // context is changed.
        hr.ThrowOnError(this);

        // The double cast narrows the version-3 pointer to the base interface that the setter
        // takes. This is valid because IDWriteRenderingParams3 derives from
        // IDWriteRenderingParams.
        self.pD2D1DeviceContext6->SetTextRenderingParams(
            renderingParams: (IDWriteRenderingParams*)(IDWriteRenderingParams3*)renderingParams3);
    }

    /// <summary>
    /// Returns a new wrapper around the current target, so the caller must dispose it independently
    /// of the context.
    /// </summary>
    public unsafe IDeviceImage GetTarget()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> spImage = default;
        // GetTarget returns no HRESULT. The ComPtr receives a referenced pointer and releases it
        // once the wrapper has been created.
        self.pD2D1DeviceContext6->GetTarget(spImage.GetAddressOf());
        return ComObjectRef.CreateRef<IDeviceImage>(spImage);
    }

    public unsafe void SetTarget(IDeviceImage? target)
    {
        // The target option is checked before the native handle is acquired, so a bitmap created
        // without BitmapOptions.Target is rejected with an ArgumentException rather than with a
        // native error. Images that are not bitmaps, such as command lists, skip the check.
        if (target is not null)
        {
            // The casted reference is disposed when the if block ends. HasRef is false when the
            // target is not a device bitmap.
            using var targetBitmap = target.TryCastOrCreateRefUnsafe<IDeviceBitmap>();
            if (targetBitmap.HasRef && !targetBitmap.Ref.Options.HasFlag(BitmapOptions.Target))
            {
                throw new ArgumentException(
                    $"When using an {nameof(IDeviceBitmap)} as a target, " +
                    $"the {nameof(BitmapOptions)} must include {nameof(BitmapOptions.Target)}.");
            }
        }

        // The handle is acquired only after argument checking, so a rejected target never touches
        // the native context.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> spTarget = default;
        // The ExceptionTunnel rethrows managed exceptions raised by managed implementations that
        // native code calls back into. It is used around calls that can reach managed code, such
        // as WIC sources, streams and effects.
        using var et = new ExceptionTunnel();
        // The conversion runs inside the tunnel, so managed exceptions raised while producing the
        // native image are rethrown by ThrowOnError rather than lost in an HRESULT.
        var hr = ComObject.GetIUnknown(target, &spTarget);
        // A failed conversion throws here, and the context's current target stays unchanged.
        et.ThrowOnError(this, hr);

        // A null target passes a null pointer, which detaches the current target.
        self.pD2D1DeviceContext6->SetTarget((ID2D1Image*)spTarget);
    }

    #endregion

    /// <summary>
    /// Asks the native context whether the given DXGI format can be used, for example before
    /// creating a bitmap or target in that format.
    /// </summary>
    public unsafe bool IsDxgiFormatSupported(DxgiFormat format)
    {
        using var self = AcquireSelfHandle();

        return self.pD2D1DeviceContext6->IsDxgiFormatSupported((DXGI_FORMAT)format);
    }

    /// <summary>
    /// Reports whether effect buffers may use the given precision. EffectBufferPrecision should
    /// only be set to supported values.
    /// </summary>
    public unsafe bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
    {
        using var self = AcquireSelfHandle();

        return self.pD2D1DeviceContext6->IsBufferPrecisionSupported((D2D1_BUFFER_PRECISION)bufferPrecision);
    }

    #region drawing methods

    /// <summary>
    /// BeginDraw returns nothing. Direct2D reports drawing errors later, from EndDraw or Flush. The
    /// trace span covers only the native call.
    /// </summary>
    public unsafe void BeginDraw()
    {
        using var self = AcquireSelfHandle();

        using (Systrace.BeginEvent("ID2D1RenderTarget::BeginDraw"))
        {
            // Drawing calls made between this and EndDraw are recorded against the current target.
            self.pD2D1DeviceContext6->BeginDraw();
        }
    }

    /// <summary>
    /// Finishes the drawing started by BeginDraw. Errors from the whole batch, including managed
    /// code run during rendering, surface here.
    /// </summary>
    public unsafe void EndDraw()
    {
        using var self = AcquireSelfHandle();
        // The tunnel is created before EndDraw, because rendering can call managed effect code
        // whose exceptions it must capture.
        using var et = new ExceptionTunnel();

        HRESULT hr;
        using (Systrace.BeginEvent("ID2D1RenderTarget::EndDraw"))
        {
            hr = self.pD2D1DeviceContext6->EndDraw();
        }

        // The HRESULT is checked after the trace span has closed, so a failure does not leave the
        // span open.
        et.ThrowOnError(this, hr);
    }

    /// <summary>
    /// Sends pending commands without ending the draw. It reports errors the same way as EndDraw,
    /// through the tunnel.
    /// </summary>
    public unsafe void Flush()
    {
        using var self = AcquireSelfHandle();
        using var et = new ExceptionTunnel();

        HRESULT hr;
        using (Systrace.BeginEvent("ID2D1RenderTarget::Flush"))
        {
            hr = self.pD2D1DeviceContext6->Flush();
        }

        // As with EndDraw, a managed exception captured during the flush takes precedence over a
        // plain HRESULT failure.
        et.ThrowOnError(this, hr);
    }

    // Calls ID2D1RenderTarget::Flush and returns false iff the render target is in the D2DERR_WRONG_STATE error state.
    public unsafe bool IsDrawing
    {
        // The flush is issued directly, without an ExceptionTunnel, unlike the Flush method.
        get
        {
            using var self = AcquireSelfHandle();

            // Querying this property flushes pending drawing commands as a side effect.
            // D2DERR_WRONG_STATE means no BeginDraw is active, which maps to false; any other
            // failure throws.
            var hr = self.pD2D1DeviceContext6->Flush();
            // A successful flush can only happen between BeginDraw and EndDraw, which is what true
            // reports.
            if (hr.SUCCEEDED)
            {
                return true;
            }
            else if (hr == D2DERR.D2DERR_WRONG_STATE)
            {
                // Only this one error code is read as "not drawing".
                return false;
            }
            else
            {
                // Any other failure, such as a device error, throws without the context tag.
                hr.ThrowOnError();
                // ThrowOnError throws for a failed HRESULT, so this return is never reached and
                // only satisfies the compiler.
                return false;
            }
        }
    }

    /// <summary>
    /// Copies the context's current drawing state into the given block so that RestoreDrawingState
    /// can reapply it later.
    /// </summary>
    public unsafe void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1DrawingStateBlock1> drawingStateBlock1 = default;
        // The block must expose ID2D1DrawingStateBlock1. A block without it throws before the
        // native call.
        var hr = ComObject.GetIUnknown(drawingStateBlock, &drawingStateBlock1);
        hr.ThrowOnError(this);

        // The version-1 pointer is narrowed to the base interface that the native method takes,
        // which is valid because the interface derives from ID2D1DrawingStateBlock.
        self.pD2D1DeviceContext6->SaveDrawingState((ID2D1DrawingStateBlock*)(ID2D1DrawingStateBlock1*)drawingStateBlock1);
    }

    /// <summary>
    /// Reapplies a state captured by SaveDrawingState, such as the transform and antialias modes,
    /// to this context.
    /// </summary>
    public unsafe void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1DrawingStateBlock1> drawingStateBlock1 = default;
        var hr = ComObject.GetIUnknown(drawingStateBlock, &drawingStateBlock1);
        hr.ThrowOnError(this);

        // The same narrowing cast as in SaveDrawingState passes the block to the native method.
        self.pD2D1DeviceContext6->RestoreDrawingState((ID2D1DrawingStateBlock*)(ID2D1DrawingStateBlock1*)drawingStateBlock1);
    }

    /// <summary>
    /// Each call must be matched by a PopLayer. Direct2D requires layers and axis-aligned clips to
    /// be popped in reverse order of pushing and before EndDraw.
    /// </summary>
    public unsafe void PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer = null)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> spGeometricMask = default;
        // A null mask converts without error to a null pointer, which means no geometric mask.
        HRESULT hr = ComObject.GetIUnknown(layerParameters.GeometricMask, &spGeometricMask);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spOpacityBrush = default;
        // A null opacity brush likewise becomes a null pointer in the native parameters.
        hr = ComObject.GetIUnknown(layerParameters.OpacityBrush, &spOpacityBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Layer> spLayer = default;
        // Unlike the mask and brush, the result of converting the optional layer is discarded, so
        // a null layer simply stays a null pointer.
        _ = ComObject.GetIUnknown(layer, &spLayer);

        // The native struct borrows the pointers held by the ComPtrs above. Those stay alive until
        // the method returns, which covers the native call.
        var d2dLayerParameters = new D2D1_LAYER_PARAMETERS1
        {
            contentBounds = (D2D_RECT_F)layerParameters.ContentBounds,
            geometricMask = (ID2D1Geometry*)spGeometricMask,
            maskAntialiasMode = (D2D1_ANTIALIAS_MODE)layerParameters.MaskAntialiasMode,
            maskTransform = Safe.As<Matrix3x2Float, D2D_MATRIX_3X2_F>(layerParameters.MaskTransform),
            opacity = layerParameters.Opacity,
            opacityBrush = (ID2D1Brush*)spOpacityBrush,
            layerOptions = (D2D1_LAYER_OPTIONS1)layerParameters.LayerOptions,
        };

        // The parameters are passed by the address of the local struct, which lives until the end
        // of the method.
        self.pD2D1DeviceContext6->PushLayer(&d2dLayerParameters, (ID2D1Layer*)spLayer);
    }

    /// <summary>
    /// Pops the most recent layer. It must pair with an earlier PushLayer and not with
    /// PushAxisAlignedClip.
    /// </summary>
    public unsafe void PopLayer()
    {
        using var self = AcquireSelfHandle();

        self.pD2D1DeviceContext6->PopLayer();
    }

    /// <summary>
    /// Pops the most recent axis-aligned clip. It must pair with an earlier PushAxisAlignedClip, in
    /// reverse order of pushing.
    /// </summary>
    public unsafe void PopAxisAlignedClip()
    {
        using var self = AcquireSelfHandle();

        self.pD2D1DeviceContext6->PopAxisAlignedClip();
    }

    /// <inheritdoc cref="IDeviceContext.PushAxisAlignedClip(RectFloat, AntialiasMode)"/>
    public unsafe void PushAxisAlignedClip(
        RectFloat clipRect,
        AntialiasMode antialiasMode)
    {
        using var self = AcquireSelfHandle();

        // The rectangle is converted through its implicit operator into a local, because the
        // native call needs its address.
        D2D_RECT_F d2dClipRect = clipRect;
        // The clip stays in effect until the matching PopAxisAlignedClip.
        self.pD2D1DeviceContext6->PushAxisAlignedClip(&d2dClipRect, (D2D1_ANTIALIAS_MODE)antialiasMode);
    }

    #endregion

    /// <inheritdoc cref="IDeviceContext.CreateBitmap(SizeInt32, void*, int, in BitmapProperties)"/>
    public unsafe IDeviceBitmap CreateBitmap(
        SizeInt32 size,
        void* pSrcData,
        int stride,
        in BitmapProperties bitmapProperties)
    {
        // Creates a device bitmap from raw pixel memory. The pixels are read during the native
        // call, so pSrcData only needs to stay valid until this method returns.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1ColorContext> spColorContext = default;
        // The struct is filled by ConvertBitmapProperties. It borrows the color context kept alive
        // by spColorContext in this scope.
        D2D1_BITMAP_PROPERTIES1 d2dBitmapProperties;
        // A failed color-context lookup throws here, before any native bitmap is created.
        HRESULT hr = ConvertBitmapProperties(in bitmapProperties, &d2dBitmapProperties, spColorContext.GetAddressOf());
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Bitmap1> spBitmap = default;
        using (Systrace.BeginEvent("ID2D1DeviceContext::CreateBitmap"))
        {
            // The stride is cast with unchecked, so the conversion to the native unsigned pitch
            // never throws.
            hr = self.pD2D1DeviceContext6->CreateBitmap(
                size: Unsafe.BitCast<SizeInt32, D2D_SIZE_U>(size),
                srcData: pSrcData,
                pitch: unchecked((uint)stride),
                bitmapProperties: &d2dBitmapProperties,
                bitmap: spBitmap.GetAddressOf());
        }

        // A native creation failure throws with the adapter tag before any wrapper is made.
        hr.ThrowOnError(this);

        // The result is a new reference owned by the caller. The ComPtr's own reference is
        // released when the method returns.
        var pResult = ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)
            .NotNull("ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateBitmap(IBitmapSource, in BitmapProperties?)"/>
    public unsafe IDeviceBitmap CreateBitmap(
        IBitmapSource bitmapSource,
        in BitmapProperties? bitmapProperties = null)
    {
        // The handle is held for the whole method, including the recursive call made for very
        // large bitmaps.
        using var self = AcquireSelfHandle();

        // Bitmaps whose buffer exceeds 4 GB are wrapped so that they are read through IBitmapSource.
        try
        {
            // The reference is obtained only when the source is an IBitmap. For other sources
            // HasRef is false and the method goes straight to the direct path.
            using (var bitmapRef = bitmapSource.TryCastOrCreateRef<IBitmap>())
            {
                if (bitmapRef.HasRef)
                {
                    // Only the height is needed, because the row stride already covers the width
                    // and pixel size.
                    var imageSize = bitmapSource.Size;
                    // Only a 1x1 region is locked; the lock exists just to read the bitmap's row
                    // stride, which is the same for any region.
                    using (var bitmapLock = bitmapRef.Ref.Lock(new RectInt32(0, 0, 1, 1), BitmapLockOptions.Read))
                    {
                        // checked throws OverflowException on a negative stride, and the catch
                        // below then turns that into the direct-creation fallback.
                        uint stride = checked((uint)bitmapLock.BufferStride);
                        // The buffer size is computed in 64 bits because it can exceed 32 bits.
                        // For example, 40,000 rows at a stride of 160,000 bytes is 6,400,000,000
                        // bytes, which is above uint.MaxValue (4,294,967,295), so the wrapper path
                        // is taken.
                        if ((ulong)imageSize.Height * stride > uint.MaxValue)
                        {
                            // The wrapper exposes only IBitmapSource, so the recursive call's
                            // TryCastOrCreateRef<IBitmap> finds no IBitmap and goes straight to
                            // the WIC path below instead of recursing again.
                            using (IBitmapSource d2dcBitmapSource = new BitmapToBitmapSourceDowngradeWrapper(bitmapRef.Ref))
                            {
                                // Exceptions thrown by this recursive call are caught by the same
                                // handler below, so a failed wrapped attempt also continues to the
                                // direct path. Direct2D copies the pixels while creating the
                                // bitmap, so disposing the wrapper afterwards leaves the result
                                // valid.
                                return CreateBitmap(d2dcBitmapSource, in bitmapProperties);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalNonOomException(ex))
        {
            // Fall back to creating the bitmap directly from the source.
        }

        using ComPtr<IWICBitmapSource> wicBitmapSource = default;
        // The source, whether the caller's own or the downgrade wrapper, is turned into a WIC
        // bitmap source for the native call.
        HRESULT hr = ComObject.GetIUnknown(bitmapSource, &wicBitmapSource);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Bitmap1> spBitmap = default;

        // Null properties pass a null pointer, so Direct2D derives the bitmap's format and DPI
        // from the source itself.
        if (bitmapProperties is not null)
        {
            using ComPtr<ID2D1ColorContext> spColorContext = default;
            // spColorContext is declared in this block so that the borrowed color context outlives
            // the native create call.
            D2D1_BITMAP_PROPERTIES1 d2dBitmapProperties;
            // DangerousGetValueOrDefaultReference is reached only after the null check above, so
            // it always reads a real value and never the default.
            hr = ConvertBitmapProperties(in Unsafe.AsRef(in bitmapProperties).DangerousGetValueOrDefaultReference(), &d2dBitmapProperties, spColorContext.GetAddressOf());
            // A property conversion failure throws before the tunnel is created or any native
            // bitmap exists.
            hr.ThrowOnError(this);

            // The tunnel is needed because Direct2D reads pixels back through the source, which
            // can be managed code.
            using var et = new ExceptionTunnel();
            using (Systrace.BeginEvent("ID2D1DeviceContext::CreateBitmapFromWicBitmap"))
            {
                hr = self.pD2D1DeviceContext6->CreateBitmapFromWicBitmap(
                    wicBitmapSource,
                    &d2dBitmapProperties,
                    spBitmap.GetAddressOf());
            }

            // A managed exception captured while reading pixels is rethrown here instead of the
            // bare HRESULT.
            et.ThrowOnError(this, hr);
        }
        else
        {
            // This branch matches the one above except that the properties pointer is null.
            using var et = new ExceptionTunnel();
            using (Systrace.BeginEvent("ID2D1DeviceContext::CreateBitmapFromWicBitmap"))
            {
                hr = self.pD2D1DeviceContext6->CreateBitmapFromWicBitmap(
                    wicBitmapSource,
                    null,
                    spBitmap.GetAddressOf());
            }

            et.ThrowOnError(this, hr);
        }

        // Either branch leaves spBitmap filled, and the caller receives a new reference to it.
        var pResult = ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)
            .NotNull("ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface, in BitmapProperties?)"/>
    public unsafe IDeviceBitmap CreateBitmapFromDxgiSurface(
        IDxgiSurface surface,
        in BitmapProperties? bitmapProperties)
    {
        // Creates a device bitmap over an existing DXGI surface. Direct2D shares the surface
        // memory, so drawing to either one is visible through the other.
        using var self = AcquireSelfHandle();

        using ComPtr<IDXGISurface> dxgiSurface = default;
        // The surface must expose IDXGISurface. Other implementations throw before the native
        // call.
        HRESULT hr = ComObject.GetIUnknown(surface, &dxgiSurface);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Bitmap1> bitmap1 = default;

        // Null properties pass a null pointer, and Direct2D then takes the format from the
        // surface.
        if (bitmapProperties is not null)
        {
            using ComPtr<ID2D1ColorContext> spColorContext = default;
            D2D1_BITMAP_PROPERTIES1 d2dBitmapProperties1;
            // The nullable is dereferenced only inside this null-checked branch, as in
            // CreateBitmap from a source.
            hr = ConvertBitmapProperties(in Unsafe.AsRef(in bitmapProperties).DangerousGetValueOrDefaultReference(), &d2dBitmapProperties1, spColorContext.GetAddressOf());
            hr.ThrowOnError(this);

            // No ExceptionTunnel is used, since creating from a surface does not read through
            // managed sources.
            hr = self.pD2D1DeviceContext6->CreateBitmapFromDxgiSurface(
                dxgiSurface,
                &d2dBitmapProperties1,
                bitmap1.GetAddressOf());
            hr.ThrowOnError(this);
        }
        else
        {
            // Same creation with a null properties pointer.
            hr = self.pD2D1DeviceContext6->CreateBitmapFromDxgiSurface(
                dxgiSurface,
                null,
                bitmap1.GetAddressOf());
            hr.ThrowOnError(this);
        }

        // The caller receives a new reference. bitmap1 releases the local reference when the
        // method returns.
        return ComObjectRef.CreateRef<IDeviceBitmap>(bitmap1)
            .NotNull("ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)");
    }

    /// <summary>
    /// Converts <see cref="BitmapProperties"/> to their native form and acquires the color context they refer to.
    /// </summary>
    private static unsafe HRESULT ConvertBitmapProperties(in BitmapProperties bitmapProperties, D2D1_BITMAP_PROPERTIES1* pBitmapProperties, ID2D1ColorContext** ppColorContext)
    {
        // Both out-pointers are required; without them there is nowhere to return the converted
        // properties or the color context reference.
        if (pBitmapProperties == null || ppColorContext == null) { return E.E_POINTER; }

        *ppColorContext = null;

        // A null color context succeeds and leaves *ppColorContext null, which native bitmap
        // properties accept as no color context.
        HRESULT hr = ComObject.GetIUnknown(
            bitmapProperties.ColorContext,
            ppColorContext);

        // On failure the output struct is left untouched, and each caller throws before reading
        // it.
        if (hr.FAILED) { return hr; }

        var pixelFormat = bitmapProperties.PixelFormat;

        // The pixel format is bit cast because the managed and native format structs share their
        // layout.
        pBitmapProperties->pixelFormat = Unsafe.BitCast<DevicePixelFormat, D2D1_PIXEL_FORMAT>(pixelFormat);
        pBitmapProperties->dpiX = bitmapProperties.Dpi.x;
        pBitmapProperties->dpiY = bitmapProperties.Dpi.y;
        // Options are cast directly between the flag enums. This is how BitmapOptions.Target
        // reaches Direct2D for bitmaps meant to be drawing targets.
        pBitmapProperties->bitmapOptions = (D2D1_BITMAP_OPTIONS)bitmapProperties.Options;
        // The native struct borrows the color context held by *ppColorContext. The caller's ComPtr
        // must therefore stay alive until the native create call has returned, which is why each
        // caller declares spColorContext in the same scope as that call.
        pBitmapProperties->colorContext = *ppColorContext;

        // Success means both the struct and the color context pointer are filled in.
        return new HRESULT(S.S_OK);
    }

    #region object creation

    #region images

    #region bitmaps

    /// <inheritdoc cref="IDeviceContext.CreateBitmapBrush(IDeviceBitmap, in BitmapBrushProperties?, in BrushProperties?)"/>
    public unsafe IBitmapBrush CreateBitmapBrush(
        IDeviceBitmap bitmap,
        in BitmapBrushProperties? bitmapBrushProperties = null,
        in BrushProperties? brushProperties = null)
    {
        // Creates a brush that paints with a device bitmap. Null properties let Direct2D apply its
        // default extend modes, interpolation and opacity.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Bitmap> d2dBitmap = default;

        // The bitmap must convert to ID2D1Bitmap, or the method throws before pinning anything.
        HRESULT hr = ComObject.GetIUnknown(bitmap, &d2dBitmap);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1BitmapBrush1> d2dBitmapBrush1 = default;
        // A null optional properties argument pins a null reference, so the native call receives a
        // null pointer and applies its own defaults.
        fixed (BitmapBrushProperties* pBitmapBrushProperties = &Unsafe.AsRef(in bitmapBrushProperties).DangerousGetValueOrNullReference())
        fixed (BrushProperties* pBrushProperties = &Unsafe.AsRef(in brushProperties).DangerousGetValueOrNullReference())
        {
            // The managed property structs are passed by reinterpreting the pinned addresses,
            // which relies on layouts identical to the native version-1 brush structs.
            self.pD2D1DeviceContext6->CreateBitmapBrush(
                bitmap: (ID2D1Bitmap*)d2dBitmap,
                bitmapBrushProperties: (D2D1_BITMAP_BRUSH_PROPERTIES1*)pBitmapBrushProperties,
                brushProperties: (D2D1_BRUSH_PROPERTIES*)pBrushProperties,
                bitmapBrush: d2dBitmapBrush1.GetAddressOf()).ThrowOnError(this);
        }

        // The brush keeps its own reference to the bitmap inside Direct2D. The caller receives a
        // new brush reference.
        return ComObjectRef.CreateRef<IBitmapBrush>(d2dBitmapBrush1)
            .NotNull("ComObjectRef.CreateRef<IBitmapBrush>(spBitmapBrush)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateColorContext(DeviceColorSpace)"/>
    public unsafe IDeviceColorContext CreateColorContext(DeviceColorSpace space)
    {
        // The handle is taken before the Custom check, so even a rejected call requires a live
        // context.
        using var self = AcquireSelfHandle();

        // Only Custom is rejected. Any other value is passed to the native call as it is.
        switch (space)
        {
            // A Custom color space has no built-in profile; it can only be made from profile bytes
            // or a color context, so it is rejected here.
            case DeviceColorSpace.Custom:
                throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(space, nameof(space));
        }

        using ComPtr<ID2D1ColorContext> spColorContext = default;
        // Built-in spaces need no profile, so a null pointer and size 0 are passed.
        self.pD2D1DeviceContext6->CreateColorContext(
            space: (D2D1_COLOR_SPACE)space,
            profile: null,
            profileSize: 0,
            colorContext: spColorContext.GetAddressOf()).ThrowOnError(this);

        // The caller owns the returned color context reference.
        var pResult = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
            .NotNull("ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateColorContext(ReadOnlySpan{byte})"/>
    public unsafe IDeviceColorContext CreateColorContext(ReadOnlySpan<byte> customProfile)
    {
        // Profile bytes that match a built-in color space are mapped to that space, so the native
        // context is created from the enum rather than from the raw profile.
        var deviceColorSpace = D2D1ColorProfileBytes.GetDeviceColorSpace(customProfile);
        // A profile recognised as a built-in space is routed to the enum overload. The resulting
        // native context is the same one CreateColorContext(space) would give.
        if (deviceColorSpace is not null)
        {
            return CreateColorContext(deviceColorSpace.Value);
        }

        // The handle is taken only on the raw-profile path. The built-in path acquires its own
        // handle in the overload.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1ColorContext> spColorContext = default;
        // Pinning an empty span yields a null pointer, which is passed with a size of 0.
        fixed (byte* pCustomProfile = &customProfile.GetPinnableReference())
        {
            // The space is left at its default while the profile bytes are supplied, so the native
            // context is built from the profile. The length cast never throws, because a span
            // length is never negative.
            self.pD2D1DeviceContext6->CreateColorContext(
                space: default,
                profile: pCustomProfile,
                profileSize: unchecked((uint)customProfile.Length),
                colorContext: spColorContext.GetAddressOf()).ThrowOnError(this);
        }

        var pResult = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
            .NotNull("ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateColorContext(IColorContext)"/>
    public unsafe IDeviceColorContext CreateColorContext(IColorContext colorContext)
    {
        // As with raw profile bytes, a color context recognised as a built-in space takes the enum
        // path instead of the WIC conversion.
        var deviceColorSpace = D2D1ColorProfileBytes.GetDeviceColorSpace(colorContext);
        // The check mirrors the byte-profile overload, so recognised profiles give the same result
        // whichever form they arrive in.
        if (deviceColorSpace is not null)
        {
            return CreateColorContext(deviceColorSpace.Value);
        }

        // The handle is acquired only for the WIC conversion path.
        using var self = AcquireSelfHandle();

        using ComPtr<IWICColorContext> wicColorContext = default;
        // The color context must expose IWICColorContext, or the method throws before Direct2D is
        // called.
        ComObject.GetIUnknown(colorContext, &wicColorContext).ThrowOnError(this);
        using ComPtr<ID2D1ColorContext> spD2DColorContext = default;
        // Direct2D reads the profile from the WIC color context.
        self.pD2D1DeviceContext6->CreateColorContextFromWicColorContext(
            wicColorContext,
            spD2DColorContext.GetAddressOf()).ThrowOnError(this);

        var pResult = ComObjectRef.CreateRef<IDeviceColorContext>(spD2DColorContext)
            .NotNull("ComObjectRef.CreateRef<IDeviceColorContext>(spD2DColorContext)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateColorContext(DxgiColorSpace)"/>
    public unsafe IDeviceColorContext CreateColorContext(DxgiColorSpace colorSpace)
    {
        // Creates a color context from a DXGI color space value, which is cast directly to the
        // native enum.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1ColorContext1> spColorContext = default;
        // The native method returns the version-1 color context, and it is wrapped like the other
        // color contexts.
        self.pD2D1DeviceContext6->CreateColorContextFromDxgiColorSpace(
            (DXGI_COLOR_SPACE_TYPE)colorSpace,
            spColorContext.GetAddressOf()).ThrowOnError(this);

        var pResult = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
            .NotNull("ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateColorContext(SimpleColorProfile)"/>
    public unsafe IDeviceColorContext CreateColorContext(SimpleColorProfile simpleProfile)
    {
        // Creates a color context from a simple profile given by primaries, white point and gamma,
        // passed by reinterpreting the parameter's address.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1ColorContext1> spColorContext = default;
        // Taking the address of a by-value parameter is valid here, because the native call
        // completes before the parameter goes out of scope.
        self.pD2D1DeviceContext6->CreateColorContextFromSimpleColorProfile(
            (D2D1_SIMPLE_COLOR_PROFILE*)&simpleProfile,
            spColorContext.GetAddressOf()).ThrowOnError(this);

        var pResult = ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)
            .NotNull("ComObjectRef.CreateRef<IDeviceColorContext>(spColorContext)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateCommandList"/>
    public unsafe ICommandList CreateCommandList()
    {
        // Creates an empty command list. Setting it as the target records drawing into it instead
        // of into pixels.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1CommandList> spCommandList = default;
        self.pD2D1DeviceContext6->CreateCommandList(spCommandList.GetAddressOf()).ThrowOnError(this);

        // The caller owns the new list.
        var pResult = ComObjectRef.CreateRef<ICommandList>(spCommandList)
            .NotNull("ComObjectRef.CreateRef<ICommandList>(spCommandList)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.CreateEffect(in DeviceEffectID)"/>
    public unsafe IDeviceEffect CreateEffect(in DeviceEffectID effectID)
    {
        // Creates an effect by its ID. The factory and exception tunnels below let managed effect
        // code run inside the native call.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Effect> effect = default;

        // This makes this context's factory available to code that runs inside the native
        // CreateEffect call, such as managed effect implementations, for exactly the duration of
        // that call.
        using (Direct2DFactoryTunnel.Push(this.Factory))
        {
            // fixed is needed because an in argument can refer to a movable field or array
            // element, and the GUID pointer must stay valid during the call.
            fixed (DeviceEffectID* pEffectID = &effectID)
            using (var et = new ExceptionTunnel())
            {
                HRESULT hr;
                // The effect ID is formatted into the event name only while tracing is on;
                // otherwise the empty string avoids allocating a string.
                using (Systrace.BeginEvent(Systrace.IsTracing
                    ? $"ID2D1DeviceContext::{nameof(CreateEffect)}({effectID})"
                    : ""))
                {
                    // The managed DeviceEffectID is passed as a GUID pointer, which relies on the
                    // two types sharing their 16-byte layout.
                    hr = self.pD2D1DeviceContext6->CreateEffect(
                        effectId: (Guid*)pEffectID,
                        effect: effect.GetAddressOf());
                }

                // The tunnel is checked while the factory is still pushed, so both are still in
                // scope when any captured exception is rethrown.
                et.ThrowOnError(this, hr);
            }
        }

        // The factory tunnel has been popped before the wrapper is created, so wrapping does not
        // run under it.
        return ComObjectRef.CreateRef<IDeviceEffect>(effect)
            .NotNull("ComObjectRef.CreateRef<IDeviceEffect>(spEffect)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateFilledGeometryRealization(IGeometry, float?)"/>
    public unsafe IGeometryRealization CreateFilledGeometryRealization(
        IGeometry geometry,
        float? flatteningTolerance)
    {
        // A realization caches the filled geometry in device-dependent form so that it can be
        // drawn repeatedly.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> spGeometry = default;
        HRESULT hr = ComObject.GetIUnknown(geometry, &spGeometry);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1GeometryRealization> spGeometryRealization = default;
        // A null tolerance is replaced by 0.25 before the call.
        self.pD2D1DeviceContext6->CreateFilledGeometryRealization(
            geometry: (ID2D1Geometry*)spGeometry,
            flatteningTolerance: flatteningTolerance ?? 0.25f,
            geometryRealization: spGeometryRealization.GetAddressOf()).ThrowOnError(this);

        return ComObjectRef.CreateRef<IGeometryRealization>(spGeometryRealization)
            .NotNull("ComObjectRef.CreateRef<IGeometryRealization>(spGeometryRealization)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateGradientMesh(scoped ReadOnlySpan{GradientMeshPatch})"/>
    public unsafe IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches)
    {
        // Builds a gradient mesh from the given patches. The patch data is read during the call
        // only.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientMesh> spGradientMesh = default;
        // An empty span pins as a null pointer, which is passed with a count of 0.
        fixed (GradientMeshPatch* pPatches = &patches.GetPinnableReference())
        {
            // Each managed patch is reinterpreted as the native patch struct, which relies on
            // identical layouts.
            self.pD2D1DeviceContext6->CreateGradientMesh(
                patches: (D2D1_GRADIENT_MESH_PATCH*)pPatches,
                patchesCount: checked((uint)patches.Length),
                gradientMesh: spGradientMesh.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IGradientMesh>(spGradientMesh)
            .NotNull("ComObjectRef.CreateRef<IGradientMesh>(spGradientMesh)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateGradientStopCollection(scoped ReadOnlySpan{GradientStop}, GradientStopGamma, ExtendMode)"/>
    public unsafe IGradientStopCollection CreateGradientStopCollection(
        ReadOnlySpan<GradientStop> gradientStops,
        GradientStopGamma colorInterpolationGamma = default,
        ExtendMode extendMode = default)
    {
        // Creates a stop collection with the older interpolation options. Defaults give the zero
        // value of each enum.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientStopCollection> spGradientStopCollection = default;
        // An empty stop span pins as a null pointer with a count of 0.
        fixed (GradientStop* pGradientStops = &gradientStops.GetPinnableReference())
        {
            // The stops are reinterpreted as native gradient stops, position followed by color,
            // which relies on GradientStop having the same layout.
            self.pD2D1DeviceContext6->CreateGradientStopCollection(
                gradientStops: (D2D1_GRADIENT_STOP*)pGradientStops,
                gradientStopsCount: checked((uint)gradientStops.Length),
                colorInterpolationGamma: (D2D1_GAMMA)colorInterpolationGamma,
                extendMode: (D2D1_EXTEND_MODE)extendMode,
                gradientStopCollection: spGradientStopCollection.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IGradientStopCollection>(spGradientStopCollection)
            .NotNull("ComObjectRef.CreateRef<IGradientStopCollection>(spGradientStopCollection)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateGradientStopCollection(scoped ReadOnlySpan{GradientStop}, DeviceColorSpace, DeviceColorSpace, BufferPrecision, ExtendMode, ColorInterpolationMode)"/>
    public unsafe IGradientStopCollection CreateGradientStopCollection(
        ReadOnlySpan<GradientStop> straightAlphaGradientStops,
        DeviceColorSpace preInterpolationSpace,
        DeviceColorSpace postInterpolationSpace,
        BufferPrecision bufferPrecision,
        ExtendMode extendMode,
        ColorInterpolationMode colorInterpolationMode)
    {
        // This overload takes straight-alpha stops and explicit interpolation spaces and
        // precision, so it returns the version-1 collection interface.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientStopCollection1> spGradientStopCollection = default;
        fixed (GradientStop* pGradientStops = &straightAlphaGradientStops.GetPinnableReference())
        {
            // The pre- and post-interpolation spaces are passed unchanged. Direct2D converts the
            // stops before interpolating and after.
            self.pD2D1DeviceContext6->CreateGradientStopCollection(
                straightAlphaGradientStops: (D2D1_GRADIENT_STOP*)pGradientStops,
                straightAlphaGradientStopsCount: checked((uint)straightAlphaGradientStops.Length),
                preInterpolationSpace: (D2D1_COLOR_SPACE)preInterpolationSpace,
                postInterpolationSpace: (D2D1_COLOR_SPACE)postInterpolationSpace,
                bufferPrecision: (D2D1_BUFFER_PRECISION)bufferPrecision,
                extendMode: (D2D1_EXTEND_MODE)extendMode,
                colorInterpolationMode: (D2D1_COLOR_INTERPOLATION_MODE)colorInterpolationMode,
                gradientStopCollection: spGradientStopCollection.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IGradientStopCollection>(spGradientStopCollection)
            .NotNull("ComObjectRef.CreateRef<IGradientStopCollection>(spGradientStopCollection)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateImageBrush(IDeviceImage, in ImageBrushProperties, in BrushProperties?)"/>
    public unsafe IImageBrush CreateImageBrush(
        IDeviceImage image,
        in ImageBrushProperties imageBrushProperties,
        in BrushProperties? brushProperties = null)
    {
        // Creates a brush that paints with any device image, such as a bitmap, effect output or
        // command list.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> spImage = default;
        // The image must convert to ID2D1Image, or the method throws before the properties are
        // built.
        HRESULT hr = ComObject.GetIUnknown(image, &spImage);
        hr.ThrowOnError(this);

        // The properties are reinterpreted wholesale, and the source rectangle is then overwritten
        // with an explicit conversion instead of relying on the raw copy for that field.
        var d2DImageBrushProperties = Safe.As<ImageBrushProperties, D2D1_IMAGE_BRUSH_PROPERTIES>(imageBrushProperties);
        // The source rectangle is converted explicitly, which can differ from the raw layout
        // copied by Safe.As.
        d2DImageBrushProperties.sourceRectangle = (D2D_RECT_F)imageBrushProperties.SourceRectangle;

        using ComPtr<ID2D1ImageBrush> imageBrush = default;
        // Null brush properties pin a null reference, so the native call receives a null pointer.
        fixed (BrushProperties* pBrushProperties = &Unsafe.AsRef(in brushProperties).DangerousGetValueOrNullReference())
        {
            // The native call receives the address of the local converted properties.
            self.pD2D1DeviceContext6->CreateImageBrush(
                image: (ID2D1Image*)spImage,
                imageBrushProperties: &d2DImageBrushProperties,
                brushProperties: (D2D1_BRUSH_PROPERTIES*)pBrushProperties,
                imageBrush: imageBrush.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IImageBrush>(imageBrush)
            .NotNull("ComObjectRef.CreateRef<IImageBrush>(spImageBrush)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateInk(InkPoint)"/>
    public unsafe IDeviceInk CreateInk(InkPoint startPoint)
    {
        // Creates ink starting at one point. The point is passed by reinterpreting its address as
        // the native ink point.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Ink> spInk = default;
        self.pD2D1DeviceContext6->CreateInk((D2D1_INK_POINT*)&startPoint, spInk.GetAddressOf()).ThrowOnError(this);

        return ComObjectRef.CreateRef<IDeviceInk>(spInk)
            .NotNull("ComObjectRef.CreateRef<IDeviceInk>(spInk)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateInkStyle(in InkStyleProperties?)"/>
    public unsafe IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties)
    {
        // Null ink style properties pin a null reference and are passed as a null pointer.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1InkStyle> spInkStyle = default;
        fixed (InkStyleProperties* pInkStyleProperties = &Unsafe.AsRef(in inkStyleProperties).DangerousGetValueOrNullReference())
        {
            // The managed style struct is reinterpreted as the native struct, which relies on a
            // matching layout.
            self.pD2D1DeviceContext6->CreateInkStyle((D2D1_INK_STYLE_PROPERTIES*)pInkStyleProperties, spInkStyle.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IDeviceInkStyle>(spInkStyle)
            .NotNull("ComObjectRef.CreateRef<IDeviceInkStyle>(spInkStyle)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateLayer(SizeFloat?)"/>
    public unsafe IDeviceLayer CreateLayer(SizeFloat? size)
    {
        // Creates a layer resource for PushLayer. A layer created here can be reused across
        // pushes.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Layer> spLayer = default;
        // A null size selects the overload without a size argument, so the native layer picks its
        // own size.
        HRESULT hr = size is not null
            ? self.pD2D1DeviceContext6->CreateLayer(
                Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(size.DangerousGetValueOrNullReference()),
                spLayer.GetAddressOf())
            : self.pD2D1DeviceContext6->CreateLayer(spLayer.GetAddressOf());
        // Whichever overload ran, its failure is reported here.
        hr.ThrowOnError(this);

        return ComObjectRef.CreateRef<IDeviceLayer>(spLayer)
            .NotNull("ComObjectRef.CreateRef<IDeviceLayer>(spLayer)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties, in BrushProperties?, IGradientStopCollection)"/>
    public unsafe ILinearGradientBrush CreateLinearGradientBrush(
        in LinearGradientBrushProperties linearGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        // Creates a linear gradient brush from start and end points and a stop collection.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientStopCollection1> spGradientStopCollection = default;
        // The collection must expose the version-1 interface, even though the native call takes
        // the base interface.
        ComObject.GetIUnknown(gradientStopCollection, &spGradientStopCollection).ThrowOnError(this);

        using ComPtr<ID2D1LinearGradientBrush> spLinearGradientBrush = default;
        // An in argument may refer to movable memory, so it is pinned before its address is
        // reinterpreted.
        fixed (LinearGradientBrushProperties* pLinearGradientProperties = &linearGradientBrushProperties)
        fixed (BrushProperties* pBrushProperties = &Unsafe.AsRef(in brushProperties).DangerousGetValueOrNullReference())
        {
            // The version-1 pointer is narrowed to the base interface, which is valid because the
            // version-1 interface derives from it.
            self.pD2D1DeviceContext6->CreateLinearGradientBrush(
                linearGradientBrushProperties: (D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES*)pLinearGradientProperties,
                brushProperties: (D2D1_BRUSH_PROPERTIES*)pBrushProperties,
                gradientStopCollection: (ID2D1GradientStopCollection*)(ID2D1GradientStopCollection1*)spGradientStopCollection,
                linearGradientBrush: spLinearGradientBrush.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<ILinearGradientBrush>(spLinearGradientBrush)
            .NotNull("ComObjectRef.CreateRef<ILinearGradientBrush>(spLinearGradientBrush)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateLookupTable3D(BufferPrecision, int, int, int, ExtentPtr{byte}, uint, uint)"/>
    public unsafe ILookupTable3D CreateLookupTable3D(
        BufferPrecision precision,
        int extentX,
        int extentY,
        int extentZ,
        ExtentPtr<byte> data,
        uint rowStride,
        uint planeStride)
    {
        // Creates a 3D lookup table from caller data. The extents, strides and byte count are
        // passed as given to the native call.
        using var self = AcquireSelfHandle();

        // Each extent is checked, so a negative extent throws OverflowException before the native
        // call.
        uint* extents = stackalloc uint[]
        {
            checked((uint)extentX),
            checked((uint)extentY),
            checked((uint)extentZ),
        };

        // The strides are passed without any check, and their cast cannot throw because they are
        // already unsigned.
        uint* strides = stackalloc uint[]
        {
            rowStride,
            planeStride
        };

        using ComPtr<ID2D1LookupTable3D> d2dLookupTable3D = default;

        // The buffer size is checked, so a value outside the uint range throws OverflowException
        // before the call.
        self.pD2D1DeviceContext6->CreateLookupTable3D(
            precision: (D2D1_BUFFER_PRECISION)precision,
            extents: extents,
            data: data.Ptr,
            dataCount: checked((uint)data.BufferSize),
            strides: strides,
            lookupTable: d2dLookupTable3D.GetAddressOf())
            .ThrowOnError(this);

        return ComObjectRef.CreateRef<ILookupTable3D>(d2dLookupTable3D)
            .NotNull("ComObjectRef.CreateRef<ILookupTable3D>(spLookupTable3D)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateMesh"/>
    public unsafe IDeviceMesh CreateMesh()
    {
        // Creates an empty mesh, to be filled through the mesh's own methods and then drawn with
        // FillMesh.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Mesh> spMesh = default;
        self.pD2D1DeviceContext6->CreateMesh(spMesh.GetAddressOf()).ThrowOnError(this);

        return ComObjectRef.CreateRef<IDeviceMesh>(spMesh)
            .NotNull("ComObjectRef.CreateRef<IDeviceMesh>(spMesh)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties, in BrushProperties?, IGradientStopCollection)"/>
    public unsafe IRadialGradientBrush CreateRadialGradientBrush(
        in RadialGradientBrushProperties radialGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        // Creates a radial gradient brush. It mirrors CreateLinearGradientBrush, including the
        // version-1 requirement on the stops.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientStopCollection1> spGradientStopCollection = default;
        // A collection that cannot provide the version-1 interface throws before anything is
        // pinned.
        ComObject.GetIUnknown(gradientStopCollection, &spGradientStopCollection).ThrowOnError(this);

        using ComPtr<ID2D1RadialGradientBrush> spRadialGradientBrush = default;
        // Both property arguments are pinned for the duration of the native call.
        fixed (RadialGradientBrushProperties* pRadialGradientBrushProperties = &radialGradientBrushProperties)
        fixed (BrushProperties* pBrushProperties = &Unsafe.AsRef(in brushProperties).DangerousGetValueOrNullReference())
        {
            self.pD2D1DeviceContext6->CreateRadialGradientBrush(
                radialGradientBrushProperties: (D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES*)pRadialGradientBrushProperties,
                brushProperties: (D2D1_BRUSH_PROPERTIES*)pBrushProperties,
                gradientStopCollection: (ID2D1GradientStopCollection*)(ID2D1GradientStopCollection1*)spGradientStopCollection,
                radialGradientBrush: spRadialGradientBrush.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IRadialGradientBrush>(spRadialGradientBrush)
            .NotNull("ComObjectRef.CreateRef<IRadialGradientBrush>(spRadialGradientBrush)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateSharedBitmap(IBitmapLock, in SharedBitmapProperties?)"/>
    public unsafe IDeviceBitmap CreateSharedBitmap(
        IBitmapLock bitmapLock,
        in SharedBitmapProperties? bitmapProperties = null)
    {
        // Creates a bitmap over the memory of a locked WIC bitmap. The lock must stay valid for as
        // long as the shared bitmap is used.
        using var self = AcquireSelfHandle();

        using ComPtr<IWICBitmapLock> wicBitmapLock = default;
        // The lock must expose IWICBitmapLock, which is the interface the IID below names.
        HRESULT hr = ComObject.GetIUnknown(bitmapLock, &wicBitmapLock);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Bitmap> spBitmap = default;
        // Null shared properties pin a null reference and are passed as a null pointer.
        fixed (SharedBitmapProperties* pBitmapProperties = &Unsafe.AsRef(in bitmapProperties).DangerousGetValueOrNullReference())
        {
            // The tunnel captures managed exceptions thrown while Direct2D reads the lock's format
            // and buffer.
            using var et = new ExceptionTunnel();

            using (Systrace.BeginEvent("ID2D1RenderTarget::CreateSharedBitmap(IWICBitmapLock)"))
            {
                // The IWICBitmapLock IID tells the native call which interface the shared pointer
                // implements; the bitmap shares that lock's memory rather than copying it.
                hr = self.pD2D1DeviceContext6->CreateSharedBitmap(
                    (Guid*)Windows.__uuidof<IWICBitmapLock>(),
                    wicBitmapLock.Get(),
                    (D2D1_BITMAP_PROPERTIES*)pBitmapProperties,
                    spBitmap.GetAddressOf());
            }

            // The tunnel is checked inside the fixed block, before the properties are unpinned.
            et.ThrowOnError(this, hr);
        }

        // The result is a new reference to the sharing bitmap, owned by the caller.
        return ComObjectRef.CreateRef<IDeviceBitmap>(spBitmap)
            .NotNull("ComObjectRef.CreateRef<IDeviceBitmap>(spSharedBitmap)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateSharedBitmap(IDeviceBitmap, in SharedBitmapProperties?)"/>
    public unsafe IDeviceBitmap CreateSharedBitmap(
        IDeviceBitmap bitmap,
        in SharedBitmapProperties? bitmapProperties = null)
    {
        // Creates a second bitmap over the storage of an existing device bitmap, for example to
        // give it different properties.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Bitmap1> d2dBitmap1 = default;
        // The source must expose ID2D1Bitmap1. It is passed as the object that the ID2D1Bitmap IID
        // describes, which is valid because ID2D1Bitmap1 derives from ID2D1Bitmap.
        HRESULT hr = ComObject.GetIUnknown(bitmap, &d2dBitmap1);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Bitmap> d2dBitmap = default;
        // The optional properties are pinned in the same way as in the lock overload.
        fixed (SharedBitmapProperties* pBitmapProperties = &Unsafe.AsRef(in bitmapProperties).DangerousGetValueOrNullReference())
        {
            using (Systrace.BeginEvent("ID2D1RenderTarget::CreateSharedBitmap(ID2D1Bitmap)"))
            {
                // Here the IID is that of ID2D1Bitmap, so the new bitmap shares the storage of an
                // existing device bitmap.
                hr = self.pD2D1DeviceContext6->CreateSharedBitmap(
                    (Guid*)Windows.__uuidof<ID2D1Bitmap>(),
                    d2dBitmap1.Get(),
                    (D2D1_BITMAP_PROPERTIES*)pBitmapProperties,
                    d2dBitmap.GetAddressOf());
            }

            // No tunnel is used here, because sharing a device bitmap does not call into managed
            // code.
            hr.ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<IDeviceBitmap>(d2dBitmap)
            .NotNull("ComObjectRef.CreateRef<IDeviceBitmap>(spSharedBitmap)");
    }

    #endregion bitmaps

    #region brushes

    /// <inheritdoc cref="IDeviceContext.CreateSolidColorBrush(ColorRgba128Float, in BrushProperties?)"/>
    public unsafe ISolidColorBrush CreateSolidColorBrush(
        ColorRgba128Float color,
        in BrushProperties? brushProperties = null)
    {
        // Creates a brush of one color. The color is reinterpreted as DXGI_RGBA, four floats in
        // red, green, blue and alpha order.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1SolidColorBrush> spSolidColorBrush = default;
        fixed (BrushProperties* pBrushProperties = &Unsafe.AsRef(in brushProperties).DangerousGetValueOrNullReference())
        {
            // The color parameter is a local copy, so its address stays valid for the call without
            // pinning.
            self.pD2D1DeviceContext6->CreateSolidColorBrush(
                (DXGI_RGBA*)&color,
                (D2D1_BRUSH_PROPERTIES*)pBrushProperties,
                spSolidColorBrush.GetAddressOf()).ThrowOnError(this);
        }

        return ComObjectRef.CreateRef<ISolidColorBrush>(spSolidColorBrush)
            .NotNull("ComObjectRef.CreateRef<ISolidColorBrush>(spSolidColorBrush)");
    }
    #endregion brushes

    #endregion images

    /// <inheritdoc cref="IDeviceContext.CreateSpriteBatch"/>
    public unsafe ISpriteBatch CreateSpriteBatch()
    {
        // Creates an empty sprite batch, filled through its own methods and drawn with
        // DrawSpriteBatch.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1SpriteBatch> spSpriteBatch = default;
        self.pD2D1DeviceContext6->CreateSpriteBatch(spSpriteBatch.GetAddressOf()).ThrowOnError(this);

        return ComObjectRef.CreateRef<ISpriteBatch>(spSpriteBatch)
            .NotNull("ComObjectRef.CreateRef<ISpriteBatch>(spSpriteBatch)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateStrokedGeometryRealization(IGeometry, float, IStrokeStyle, float?)"/>
    public unsafe IGeometryRealization CreateStrokedGeometryRealization(
        IGeometry geometry,
        float strokeWidth,
        IStrokeStyle strokeStyle,
        float? flatteningTolerance)
    {
        // Creates a device-dependent realization of the stroked outline of a geometry for repeated
        // drawing.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> spGeometry = default;
        // The geometry is required and throws if it cannot be converted.
        HRESULT hr = ComObject.GetIUnknown(geometry, &spGeometry);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1StrokeStyle> spStrokeStyle = default;
        // The stroke style is checked here too. A null style converts to a null pointer, which
        // gives a plain stroke.
        hr = ComObject.GetIUnknown(strokeStyle, &spStrokeStyle);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1GeometryRealization> spGeometryRealization = default;
        // The native argument order puts the tolerance before the width, the reverse of this
        // method's parameters. A null tolerance becomes 0.25.
        self.pD2D1DeviceContext6->CreateStrokedGeometryRealization(
            spGeometry,
            flatteningTolerance ?? 0.25f,
            strokeWidth,
            spStrokeStyle,
            spGeometryRealization.GetAddressOf()).ThrowOnError(this);

        return ComObjectRef.CreateRef<IGeometryRealization>(spGeometryRealization)
            .NotNull("ComObjectRef.CreateRef<IGeometryRealization>(spGeometryRealization)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateSvgDocument(Stream, SizeFloat)"/>
    public unsafe ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize)
    {
        // Parses an SVG document from a stream and sizes its viewport in DIPs.
        using var self = AcquireSelfHandle();

        using ComPtr<IStream> wicStream = default;
        // The managed stream is exposed to the native parser as an IStream.
        HRESULT hr = ComObject.GetIUnknown(inputXmlStream, &wicStream);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1SvgDocument> spSvgDocument = default;

        // The stream is read through managed code during parsing, so failures raised there are
        // rethrown by the tunnel.
        using var et = new ExceptionTunnel();
        // Parsing reads the whole stream during this call.
        hr = self.pD2D1DeviceContext6->CreateSvgDocument(
            inputXmlStream: wicStream,
            viewportSize: Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(viewportSize),
            svgDocument: spSvgDocument.GetAddressOf());
        et.ThrowOnError(this, hr);

        return ComObjectRef.CreateRef<ISvgDocument>(spSvgDocument)
            .NotNull("ComObjectRef.CreateRef<ISvgDocument>(spSvgDocument)");
    }

    /// <inheritdoc cref="IDeviceContext.CreateSvgGlyphStyle"/>
    public unsafe ISvgGlyphStyle CreateSvgGlyphStyle()
    {
        // Creates an SVG glyph style used to override fill and stroke in SVG glyph drawing.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1SvgGlyphStyle> spSvgGlyphStyle = default;
        self.pD2D1DeviceContext6->CreateSvgGlyphStyle(spSvgGlyphStyle.GetAddressOf()).ThrowOnError(this);

        return ComObjectRef.CreateRef<ISvgGlyphStyle>(spSvgGlyphStyle)
            .NotNull("ComObjectRef.CreateRef<ISvgGlyphStyle>(spSvgGlyphStyle)");
    }

    /// <inheritdoc cref="IDeviceContext.Clear(in ColorRgba128Float?)"/>
    public unsafe void Clear(in ColorRgba128Float? clearColor)
    {
        // Clears the current target. A clip pushed with PushAxisAlignedClip limits the area that
        // is cleared.
        using var self = AcquireSelfHandle();

        // A null color pins a null reference, so the native Clear receives a null pointer.
        fixed (ColorRgba128Float* pClearColor = &Unsafe.AsRef(in clearColor).DangerousGetValueOrNullReference())
        {
            // A null pointer clears to transparent black, as Direct2D defines for a null color.
            self.pD2D1DeviceContext6->Clear((DXGI_RGBA*)pClearColor);
        }
    }

    ///<inheritdoc />
    public unsafe void BlendImage(
        IDeviceImage image,
        BlendMode blendMode,
        Point2Float? targetOffset,
        in RectFloat? imageRect,
        InterpolationMode interpolationMode)
    {
        // Draws an image using one of the blend modes rather than a composite mode.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> spImage = default;
        // The image must convert to ID2D1Image, or the method throws before drawing.
        HRESULT hr = ComObject.GetIUnknown(image, &spImage);
        hr.ThrowOnError(this);

        // The rectangle is converted into a local nullable so that its address can be taken. A
        // null rectangle yields a null pointer, which means the whole image.
        var d2dImageRect = imageRect is { } imageRectValue
            ? (D2D_RECT_F?)imageRectValue
            : null;

        // The address of the targetOffset parameter copy is taken by ref, so a null offset becomes
        // a null pointer, which means the origin.
        self.pD2D1DeviceContext6->BlendImage(
            image: (ID2D1Image*)spImage,
            blendMode: (D2D1_BLEND_MODE)blendMode,
            targetOffset: (D2D_POINT_2F*)NullableExtensions.DangerousGetAddressOfValueOrNull(ref targetOffset),
            imageRectangle: d2dImageRect.DangerousGetAddressOfValueOrNull(),
            interpolationMode: (D2D1_INTERPOLATION_MODE)interpolationMode);
    }

    /// <inheritdoc cref="IDeviceContext.DrawBitmap(IDeviceBitmap, in RectFloat?, float, InterpolationMode, in RectFloat?, in Matrix4x4Float?)"/>
    public unsafe void DrawBitmap(
        IDeviceBitmap bitmap,
        in RectFloat? dstRect,
        float opacity,
        InterpolationMode interpolationMode,
        in RectFloat? srcRect,
        in Matrix4x4Float? perspectiveTransform)
    {
        // Draws a bitmap with optional destination and source rectangles and an optional 3D
        // perspective transform.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Bitmap> d2dBitmap = default;

        // The bitmap must convert to ID2D1Bitmap. A failed conversion throws before anything is
        // drawn.
        HRESULT hr = ComObject.GetIUnknown(bitmap, &d2dBitmap);
        hr.ThrowOnError(this);

        // A null destination becomes a null pointer, which Direct2D reads as the bitmap's own size
        // at the origin.
        var d2dDstRect = dstRect is { } dstRectValue
            ? (D2D_RECT_F?)dstRectValue
            : null;

        // A null source rectangle becomes a null pointer and selects the whole bitmap.
        var d2dSrcRect = srcRect is { } srcRectValue
            ? (D2D_RECT_F?)srcRectValue
            : null;

        // The perspective transform is optional; when it is null, a null pointer is passed.
        fixed (Matrix4x4Float* pPerspectiveTransform = &Unsafe.AsRef(in perspectiveTransform).DangerousGetValueOrNullReference())
        {
            // Both rectangles live in locals until after the call, so their addresses stay valid.
            self.pD2D1DeviceContext6->DrawBitmap(
                d2dBitmap,
                d2dDstRect.DangerousGetAddressOfValueOrNull(),
                opacity,
                (D2D1_INTERPOLATION_MODE)interpolationMode,
                d2dSrcRect.DangerousGetAddressOfValueOrNull(),
                (D2D_MATRIX_4X4_F*)pPerspectiveTransform);
        }
    }

    ///<inheritdoc />
    public unsafe void DrawColorBitmapGlyphRun(
        GlyphImageFormats glyphImageFormats,
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        TextMeasuringMode measuringMode,
        ColorBitmapGlyphSnapOption bitmapSnapOption)
    {
        // Draws a glyph run using the glyphs' bitmap images in the requested formats.
        using var self = AcquireSelfHandle();

        // The glyph run is validated before any pinning, so inconsistent array lengths fail in
        // managed code and never reach the native call.
        glyphRun.Validate();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        // The font face is required. A conversion failure throws before anything is pinned.
        HRESULT hr = ComObject.GetIUnknown(glyphRun.FontFace, &spFontFace);
        hr.ThrowOnError(this);

        // Empty advance or offset spans pin as null pointers, which the native glyph run accepts
        // for those optional arrays.
        fixed (ushort* pGlyphIndices = &glyphRun.GlyphIndices.GetPinnableReference())
        fixed (float* pGlyphAdvances = &glyphRun.GlyphAdvances.GetPinnableReference())
        fixed (GlyphOffset* pGlyphOffsets = &glyphRun.GlyphOffsets.GetPinnableReference())
        {
            // The glyph count comes from the index span. The advance and offset arrays are read in
            // step with it, which is why Validate runs first.
            var d2dGlyphRun = new DWRITE_GLYPH_RUN()
            {
                fontFace = spFontFace,
                fontEmSize = glyphRun.FontEmSize,
                glyphCount = checked((uint)glyphRun.GlyphIndices.Length),
                glyphIndices = pGlyphIndices,
                glyphAdvances = pGlyphAdvances,
                glyphOffsets = (DWRITE_GLYPH_OFFSET*)pGlyphOffsets,
                isSideways = glyphRun.IsSideways,
                bidiLevel = checked((uint)glyphRun.BidiLevel),
            };

            // The glyph run struct borrows the pinned arrays, so the call is made inside the fixed
            // block.
            self.pD2D1DeviceContext6->DrawColorBitmapGlyphRun(
                glyphImageFormat: (DWRITE_GLYPH_IMAGE_FORMATS)glyphImageFormats,
                baselineOrigin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(baselineOrigin),
                glyphRun: &d2dGlyphRun,
                measuringMode: (DWRITE_MEASURING_MODE)measuringMode,
                snapOption: (D2D1_COLOR_BITMAP_GLYPH_SNAP_OPTION)bitmapSnapOption);
        }
    }

    /// <inheritdoc cref="IDeviceContext.DrawEllipse(Ellipse, IDeviceBrush, float, IStrokeStyle)"/>
    public unsafe void DrawEllipse(
        Ellipse ellipse,
        IDeviceBrush brush,
        float strokeWidth = 1f,
        IStrokeStyle? strokeStyle = null)
    {
        // Outlines an ellipse. A null stroke style gives a solid stroke.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Brush> spBrush = default;
        // The brush is required and throws if it cannot be converted.
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1StrokeStyle> spStrokeStyle = default;
        // A null style converts without error to a null pointer.
        hr = ComObject.GetIUnknown(strokeStyle, &spStrokeStyle);
        hr.ThrowOnError(this);

        // The ellipse parameter is reinterpreted as D2D1_ELLIPSE, a center point followed by the
        // two radii.
        self.pD2D1DeviceContext6->DrawEllipse(
            ellipse: (D2D1_ELLIPSE*)&ellipse,
            brush: (ID2D1Brush*)spBrush,
            strokeWidth: strokeWidth,
            strokeStyle: (ID2D1StrokeStyle*)spStrokeStyle);
    }

    /// <inheritdoc cref="IDeviceContext.DrawGeometry(IGeometry, IDeviceBrush, float, IStrokeStyle)"/>
    public unsafe void DrawGeometry(
        IGeometry geometry,
        IDeviceBrush brush,
        float strokeWidth = 1f,
        IStrokeStyle? strokeStyle = null)
    {
        // Outlines a geometry with the given brush, width and optional style.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> spGeometry = default;
        HRESULT hr = ComObject.GetIUnknown(geometry, &spGeometry);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spBrush = default;
        hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1StrokeStyle> spStrokeStyle = default;
        hr = ComObject.GetIUnknown(strokeStyle, &spStrokeStyle);
        hr.ThrowOnError(this);

        // The ComPtrs convert implicitly to raw pointers and keep their references until the
        // method returns.
        self.pD2D1DeviceContext6->DrawGeometry(
            geometry: spGeometry,
            brush: spBrush,
            strokeWidth: strokeWidth,
            strokeStyle: spStrokeStyle);
    }

    /// <inheritdoc cref="IDeviceContext.DrawGdiMetafile(IGdiMetafile, Point2Float?)"/>
    public unsafe void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        Point2Float? targetOffset)
    {
        // Draws a GDI metafile at an optional offset. A null offset passes a null pointer.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GdiMetafile> spGdiMetafile = default;
        // The metafile must convert to ID2D1GdiMetafile.
        HRESULT hr = ComObject.GetIUnknown(gdiMetafile, &spGdiMetafile);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->DrawGdiMetafile(
            spGdiMetafile,
            (D2D_POINT_2F*)NullableExtensions.DangerousGetAddressOfValueOrNull(ref targetOffset));
    }

    /// <inheritdoc cref="IDeviceContext.DrawGdiMetafile(IGdiMetafile, RectFloat, in RectFloat?)"/>
    public unsafe void DrawGdiMetafile(
        IGdiMetafile gdiMetafile,
        RectFloat destinationRectangle,
        in RectFloat? sourceRectangle)
    {
        // This overload scales the metafile into a destination rectangle, optionally drawing only
        // part of it.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GdiMetafile> spGdiMetafile = default;
        HRESULT hr = ComObject.GetIUnknown(gdiMetafile, &spGdiMetafile);
        hr.ThrowOnError(this);

        // The destination is required and is copied into a local, so its address can be passed.
        D2D_RECT_F d2dDestinationRectangle = destinationRectangle;

        // A null source rectangle converts to a null nullable and then to a null pointer, which
        // selects the whole metafile.
        D2D_RECT_F? d2dSourceRectangle = (D2D_RECT_F?)sourceRectangle;

        self.pD2D1DeviceContext6->DrawGdiMetafile(
            spGdiMetafile,
            &d2dDestinationRectangle,
            d2dSourceRectangle.DangerousGetAddressOfValueOrNull());
    }

    /// <inheritdoc cref="IDeviceContext.DrawGlyphRun(Point2Float, in GlyphRun, in GlyphRunDescription, IDeviceBrush, TextMeasuringMode)"/>
    public unsafe void DrawGlyphRun(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        IDeviceBrush foregroundBrush,
        TextMeasuringMode measuringMode)
    {
        // Draws a glyph run that can carry its source text, locale and cluster map for text-aware
        // output.
        using var self = AcquireSelfHandle();

        // The run is validated against its description first, and then the description on its own,
        // before their arrays are pinned.
        glyphRun.Validate(glyphRunDescription);
        // The description is also validated on its own, so a description that fits the run but is
        // inconsistent in itself still fails before pinning.
        glyphRunDescription.Validate();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        // The font face is converted before the brush, so a bad font fails first.
        HRESULT hr = ComObject.GetIUnknown(glyphRun.FontFace, &spFontFace);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spForegroundBrush = default;
        // The foreground brush is required.
        hr = ComObject.GetIUnknown(foregroundBrush, &spForegroundBrush);
        hr.ThrowOnError(this);

        // Fixed on a null string yields a null pointer, so a missing locale or string is passed as
        // null.
        fixed (ushort* pGlyphIndices = &glyphRun.GlyphIndices.GetPinnableReference())
        fixed (float* pGlyphAdvances = &glyphRun.GlyphAdvances.GetPinnableReference())
        fixed (GlyphOffset* pGlyphOffsets = &glyphRun.GlyphOffsets.GetPinnableReference())
        fixed (char* pLocaleName = glyphRunDescription.LocaleName)
        fixed (char* pString = glyphRunDescription.String)
        fixed (ushort* pClusterMap = &glyphRunDescription.ClusterMap.GetPinnableReference())
        {
            // The run struct borrows the pinned pointers and the font face held by spFontFace.
            var d2dGlyphRun = new DWRITE_GLYPH_RUN
            {
                fontFace = spFontFace,
                fontEmSize = glyphRun.FontEmSize,
                glyphCount = checked((uint)glyphRun.GlyphIndices.Length),
                glyphIndices = pGlyphIndices,
                glyphAdvances = pGlyphAdvances,
                glyphOffsets = (DWRITE_GLYPH_OFFSET*)pGlyphOffsets,
                isSideways = glyphRun.IsSideways,
                bidiLevel = checked((uint)glyphRun.BidiLevel),
            };

            // The struct is created outside the branch so that it lives long enough for its
            // address to be passed.
            var d2dGlyphRunDescription = new DWRITE_GLYPH_RUN_DESCRIPTION();
            DWRITE_GLYPH_RUN_DESCRIPTION* pD2DGlyphRunDescription;
            // An empty string means no description, so a null pointer is passed and the cluster
            // map and locale are ignored.
            if (glyphRunDescription.String.IsEmpty)
            {
                // With no text, the native call receives no description at all.
                pD2DGlyphRunDescription = null;
            }
            else
            {
                // The description struct borrows the pinned locale, string and cluster map.
                d2dGlyphRunDescription = new()
                {
                    localeName = pLocaleName,
                    @string = pString,
                    stringLength = checked((uint)glyphRunDescription.String.Length),
                    clusterMap = pClusterMap,
                    textPosition = checked((uint)glyphRunDescription.TextPosition)
                };

                // The pointer refers to the local struct, which stays in scope until the call
                // below.
                pD2DGlyphRunDescription = &d2dGlyphRunDescription;
            }

            // The run and the description pointers are valid only inside this fixed block.
            self.pD2D1DeviceContext6->DrawGlyphRun(
                baselineOrigin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(baselineOrigin),
                glyphRun: &d2dGlyphRun,
                glyphRunDescription: pD2DGlyphRunDescription,
                foregroundBrush: (ID2D1Brush*)spForegroundBrush,
                measuringMode: (DWRITE_MEASURING_MODE)measuringMode);
        }
    }

    /// <inheritdoc cref="IDeviceContext.DrawSvgGlyphRun(Point2Float, in GlyphRun, IDeviceBrush?, ISvgGlyphStyle?, int, TextMeasuringMode)"/>
    public unsafe void DrawSvgGlyphRun(
        Point2Float baselineOrigin,
        in GlyphRun glyphRun,
        IDeviceBrush? defaultFillBrush = null,
        ISvgGlyphStyle? svgGlyphStyle = null,
        int colorPaletteIndex = 0,
        TextMeasuringMode measuringMode = default)
    {
        // Draws a glyph run with SVG glyphs, optionally overriding the fill and style.
        using var self = AcquireSelfHandle();

        // Only the run itself is validated, because this method takes no description.
        glyphRun.Validate();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        HRESULT hr = ComObject.GetIUnknown(glyphRun.FontFace, &spFontFace);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spDefaultFillBrush = default;
        // A null fill brush converts without error to a null pointer, which leaves the choice of
        // fill to Direct2D.
        hr = ComObject.GetIUnknown(defaultFillBrush, &spDefaultFillBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1SvgGlyphStyle> spSvgGlyphStyle = default;
        // A null SVG glyph style is passed as a null pointer.
        hr = ComObject.GetIUnknown(svgGlyphStyle, &spSvgGlyphStyle);
        hr.ThrowOnError(this);

        fixed (ushort* pGlyphIndices = &glyphRun.GlyphIndices.GetPinnableReference())
        fixed (float* pGlyphAdvances = &glyphRun.GlyphAdvances.GetPinnableReference())
        fixed (GlyphOffset* pGlyphOffsets = &glyphRun.GlyphOffsets.GetPinnableReference())
        {
            // The run is built in the same way as in the other glyph-run methods.
            var d2dGlyphRun = new DWRITE_GLYPH_RUN()
            {
                fontFace = spFontFace,
                fontEmSize = glyphRun.FontEmSize,
                glyphCount = checked((uint)glyphRun.GlyphIndices.Length),
                glyphIndices = pGlyphIndices,
                glyphAdvances = pGlyphAdvances,
                glyphOffsets = (DWRITE_GLYPH_OFFSET*)pGlyphOffsets,
                isSideways = glyphRun.IsSideways,
                bidiLevel = checked((uint)glyphRun.BidiLevel),
            };

            // The palette index is checked, so a negative index throws OverflowException before
            // drawing.
            self.pD2D1DeviceContext6->DrawSvgGlyphRun(
                baselineOrigin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(baselineOrigin),
                glyphRun: &d2dGlyphRun,
                defaultFillBrush: (ID2D1Brush*)spDefaultFillBrush,
                svgGlyphStyle: (ID2D1SvgGlyphStyle*)spSvgGlyphStyle,
                colorPaletteIndex: checked((uint)colorPaletteIndex),
                measuringMode: (DWRITE_MEASURING_MODE)measuringMode);
        }
    }

    /// <inheritdoc cref="IDeviceContext.DrawGradientMesh(IGradientMesh)"/>
    public unsafe void DrawGradientMesh(IGradientMesh gradientMesh)
    {
        // Draws a mesh made by CreateGradientMesh.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientMesh> spGradientMesh = default;
        HRESULT hr = ComObject.GetIUnknown(gradientMesh, &spGradientMesh);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->DrawGradientMesh(spGradientMesh);
    }

    /// <inheritdoc cref="IDeviceContext.DrawImage(IDeviceImage, Point2Float?, in RectFloat?, InterpolationMode, CompositeMode)"/>
    public unsafe void DrawImage(
        IDeviceImage image,
        Point2Float? targetOffset,
        in RectFloat? imageRect,
        InterpolationMode interpolationMode,
        CompositeMode compositeMode)
    {
        // Draws an image, such as an effect output, at an optional offset with a composite mode.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> spImage = default;

        // The image must convert to ID2D1Image.
        HRESULT hr = ComObject.GetIUnknown(image, &spImage);
        hr.ThrowOnError(this);

        // The rectangle is moved into a local nullable so that its address can be taken. A null
        // rectangle selects the whole image.
        var d2dImageRect = imageRect is { } imageRectValue
            ? (D2D_RECT_F?)imageRectValue
            : null;

        // A null offset parameter gives a null pointer, which means the origin.
        self.pD2D1DeviceContext6->DrawImage(
            image: (ID2D1Image*)spImage,
            targetOffset: (D2D_POINT_2F*)NullableExtensions.DangerousGetAddressOfValueOrNull(ref targetOffset),
            imageRectangle: d2dImageRect.DangerousGetAddressOfValueOrNull(),
            interpolationMode: (D2D1_INTERPOLATION_MODE)interpolationMode,
            compositeMode: (D2D1_COMPOSITE_MODE)compositeMode);
    }

    /// <inheritdoc cref="IDeviceContext.DrawInk(IDeviceInk, IDeviceBrush, IDeviceInkStyle)"/>
    public unsafe void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
    {
        // Draws ink using a brush and an ink style. All three arguments are required.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Ink> spInk = default;
        HRESULT hr = ComObject.GetIUnknown(ink, &spInk);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spBrush = default;
        hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1InkStyle> spInkStyle = default;
        hr = ComObject.GetIUnknown(inkStyle, &spInkStyle);
        hr.ThrowOnError(this);

        // The native method takes raw pointers, which the ComPtrs supply implicitly.
        self.pD2D1DeviceContext6->DrawInk(spInk, spBrush, spInkStyle);
    }

    /// <inheritdoc cref="IDeviceContext.DrawLine(Point2Float, Point2Float, IDeviceBrush, float, IStrokeStyle)"/>
    public unsafe void DrawLine(
        Point2Float point0,
        Point2Float point1,
        IDeviceBrush brush,
        float strokeWidth = 1f,
        IStrokeStyle? strokeStyle = null)
    {
        // Draws a line between two points, with the points bit cast to the native point type.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Brush> spBrush = default;
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1StrokeStyle> spStrokeStyle = default;
        hr = ComObject.GetIUnknown(strokeStyle, &spStrokeStyle);
        hr.ThrowOnError(this);

        // The points are passed by value, and only the brush and style go through pointers.
        self.pD2D1DeviceContext6->DrawLine(
            point0: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point0),
            point1: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(point1),
            brush: spBrush,
            strokeWidth: strokeWidth,
            strokeStyle: spStrokeStyle);
    }

    /// <inheritdoc cref="IDeviceContext.DrawRectangle(RectFloat, IDeviceBrush, float, IStrokeStyle)"/>
    public unsafe void DrawRectangle(
        RectFloat rect,
        IDeviceBrush brush,
        float strokeWidth = 1f,
        IStrokeStyle? strokeStyle = null)
    {
        // Outlines a rectangle. The rectangle is converted before the brush and style are
        // converted.
        using var self = AcquireSelfHandle();

        // The native call needs the rectangle's address, so it is converted into this local first.
        D2D_RECT_F d2dRect = rect;

        using ComPtr<ID2D1Brush> spBrush = default;
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1StrokeStyle> spStrokeStyle = default;
        hr = ComObject.GetIUnknown(strokeStyle, &spStrokeStyle);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->DrawRectangle(
            rect: &d2dRect,
            brush: spBrush,
            strokeWidth: strokeWidth,
            strokeStyle: spStrokeStyle);
    }

    /// <inheritdoc cref="IDeviceContext.DrawRoundedRectangle(in RoundedRect, IDeviceBrush, float, IStrokeStyle)"/>
    public unsafe void DrawRoundedRectangle(
        in RoundedRect roundedRect,
        IDeviceBrush brush,
        float strokeWidth = 1f,
        IStrokeStyle? strokeStyle = null)
    {
        // Outlines a rounded rectangle. The implicit conversion builds the native struct of
        // rectangle and radii.
        using var self = AcquireSelfHandle();

        // This local gives a stable address for the native call.
        D2D1_ROUNDED_RECT d2dRoundedRect = roundedRect;

        using ComPtr<ID2D1Brush> spBrush = default;
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1StrokeStyle> spStrokeStyle = default;
        hr = ComObject.GetIUnknown(strokeStyle, &spStrokeStyle);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->DrawRoundedRectangle(
            roundedRect: &d2dRoundedRect,
            brush: spBrush,
            strokeWidth: strokeWidth,
            strokeStyle: spStrokeStyle);
    }

    /// <inheritdoc cref="IDeviceContext.DrawSpriteBatch(ISpriteBatch, int, int, IDeviceBitmap, InterpolationMode, SpriteOptions)"/>
    public unsafe void DrawSpriteBatch(
        ISpriteBatch spriteBatch,
        int startIndex,
        int spriteCount,
        IDeviceBitmap bitmap,
        InterpolationMode interpolationMode = InterpolationMode.Linear,
        SpriteOptions spriteOptions = default)
    {
        // Draws a range of sprites from a batch using the given bitmap.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1SpriteBatch> spSpriteBatch = default;
        HRESULT hr = ComObject.GetIUnknown(spriteBatch, &spSpriteBatch);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Bitmap> spBitmap = default;
        hr = ComObject.GetIUnknown(bitmap, &spBitmap);
        hr.ThrowOnError(this);

        // Start and count are cast with unchecked, so these conversions never throw and the native
        // call receives the bit patterns.
        self.pD2D1DeviceContext6->DrawSpriteBatch(
            spriteBatch: spSpriteBatch,
            startIndex: unchecked((uint)startIndex),
            spriteCount: unchecked((uint)spriteCount),
            bitmap: spBitmap,
            interpolationMode: (D2D1_BITMAP_INTERPOLATION_MODE)interpolationMode,
            spriteOptions: (D2D1_SPRITE_OPTIONS)spriteOptions);
    }

    /// <inheritdoc cref="IDeviceContext.DrawSvgDocument(ISvgDocument)"/>
    public unsafe void DrawSvgDocument(ISvgDocument svgDocument)
    {
        // Draws an SVG document created by CreateSvgDocument, using the context's current
        // transform.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1SvgDocument> spSvgDocument = default;
        HRESULT hr = ComObject.GetIUnknown(svgDocument, &spSvgDocument);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->DrawSvgDocument(spSvgDocument);
    }

    /// <inheritdoc cref="IDeviceContext.DrawText(string, ITextFormat, RectFloat, IDeviceBrush, DrawTextOptions, TextMeasuringMode)"/>
    public unsafe void DrawText(
        string text,
        ITextFormat textFormat,
        RectFloat layoutRect,
        IDeviceBrush defaultFillBrush,
        DrawTextOptions options,
        TextMeasuringMode measuringMode)
    {
        // Lays out and draws a string in a rectangle using a text format.
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteTextFormat> spTextFormat = default;
        // The format must convert to IDWriteTextFormat, or the method throws before drawing.
        HRESULT hr = ComObject.GetIUnknown(textFormat, &spTextFormat);
        hr.ThrowOnError(this);

        // The layout rectangle is copied into a local, because the native call needs its address.
        D2D_RECT_F d2dLayoutRect = layoutRect;

        using ComPtr<ID2D1Brush> spDefaultFillBrush = default;
        hr = ComObject.GetIUnknown(defaultFillBrush, &spDefaultFillBrush);
        hr.ThrowOnError(this);

        // The string is pinned for the call only. Direct2D lays it out and draws it before
        // returning.
        fixed (char* pText = text)
        {
            // The length cast cannot lose data, because a string length is never negative.
            self.pD2D1DeviceContext6->DrawText(
                pText,
                (uint)text.Length,
                spTextFormat,
                &d2dLayoutRect,
                spDefaultFillBrush,
                (D2D1_DRAW_TEXT_OPTIONS)options,
                (DWRITE_MEASURING_MODE)measuringMode);
        }
    }

    /// <inheritdoc cref="IDeviceContext.DrawText(string, ITextFormat, RectFloat, IDeviceBrush, ISvgGlyphStyle, int, DrawTextOptions, TextMeasuringMode)"/>
    public unsafe void DrawText(
        string text,
        ITextFormat textFormat,
        RectFloat layoutRect,
        IDeviceBrush defaultFillBrush,
        ISvgGlyphStyle svgGlyphStyle,
        int colorPaletteIndex,
        DrawTextOptions options,
        TextMeasuringMode measuringMode)
    {
        // This overload adds an SVG glyph style and a color palette index to text drawing.
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteTextFormat> spTextFormat = default;
        HRESULT hr = ComObject.GetIUnknown(textFormat, &spTextFormat);
        hr.ThrowOnError(this);

        D2D_RECT_F d2dLayoutRect = layoutRect;

        using ComPtr<ID2D1Brush> spDefaultFillBrush = default;
        hr = ComObject.GetIUnknown(defaultFillBrush, &spDefaultFillBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1SvgGlyphStyle> spSvgGlyphStyle = default;
        // The style is converted like the brushes, and a failure throws with the context tag.
        hr = ComObject.GetIUnknown(svgGlyphStyle, &spSvgGlyphStyle);
        hr.ThrowOnError(this);

        fixed (char* pText = text)
        {
            // The palette index is checked, so a negative value throws OverflowException before
            // drawing.
            self.pD2D1DeviceContext6->DrawText(
                pText,
                (uint)text.Length,
                spTextFormat,
                &d2dLayoutRect,
                spDefaultFillBrush,
                spSvgGlyphStyle,
                checked((uint)colorPaletteIndex),
                (D2D1_DRAW_TEXT_OPTIONS)options,
                (DWRITE_MEASURING_MODE)measuringMode);
        }
    }

    /// <inheritdoc cref="IDeviceContext.DrawTextLayout(Point2Float, ITextLayout, IDeviceBrush, DrawTextOptions)"/>
    public unsafe void DrawTextLayout(
        Point2Float origin,
        ITextLayout textLayout,
        IDeviceBrush defaultFillBrush,
        DrawTextOptions options = DrawTextOptions.EnableColorFont)
    {
        // Draws a prebuilt text layout at an origin. Color fonts are enabled by default.
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteTextLayout> spTextLayout = default;
        HRESULT hr = ComObject.GetIUnknown(textLayout, &spTextLayout);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spDefaultFillBrush = default;
        hr = ComObject.GetIUnknown(defaultFillBrush, &spDefaultFillBrush);
        hr.ThrowOnError(this);

        // The origin is passed by value through a bit cast.
        self.pD2D1DeviceContext6->DrawTextLayout(
            origin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(origin),
            textLayout: spTextLayout,
            defaultFillBrush: spDefaultFillBrush,
            options: (D2D1_DRAW_TEXT_OPTIONS)options);
    }

    /// <inheritdoc cref="IDeviceContext.DrawTextLayout(Point2Float, ITextLayout, IDeviceBrush, ISvgGlyphStyle, int, DrawTextOptions)"/>
    public unsafe void DrawTextLayout(
        Point2Float origin,
        ITextLayout textLayout,
        IDeviceBrush defaultFillBrush,
        ISvgGlyphStyle svgGlyphStyle,
        int colorPaletteIndex = 0,
        DrawTextOptions options = DrawTextOptions.EnableColorFont)
    {
        // This adds an SVG glyph style and palette index to the layout overload.
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteTextLayout> spTextLayout = default;
        HRESULT hr = ComObject.GetIUnknown(textLayout, &spTextLayout);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spDefaultFillBrush = default;
        hr = ComObject.GetIUnknown(defaultFillBrush, &spDefaultFillBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1SvgGlyphStyle> spSvgGlyphStyle = default;
        hr = ComObject.GetIUnknown(svgGlyphStyle, &spSvgGlyphStyle);
        hr.ThrowOnError(this);

        // The palette index is checked in the same way as in DrawText.
        self.pD2D1DeviceContext6->DrawTextLayout(
            origin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(origin),
            textLayout: spTextLayout,
            defaultFillBrush: spDefaultFillBrush,
            svgGlyphStyle: spSvgGlyphStyle,
            colorPaletteIndex: checked((uint)colorPaletteIndex),
            options: (D2D1_DRAW_TEXT_OPTIONS)options);
    }

    ///<inheritdoc />
    public unsafe void FillEllipse(Ellipse ellipse, IDeviceBrush brush)
    {
        // Fills an ellipse with a brush and no stroke.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Brush> spBrush = default;
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        // The ellipse parameter is reinterpreted through its address, as in DrawEllipse.
        self.pD2D1DeviceContext6->FillEllipse(
            ellipse: (D2D1_ELLIPSE*)&ellipse,
            brush: (ID2D1Brush*)spBrush);
    }

    ///<inheritdoc />
    public unsafe void FillGeometry(
        IGeometry geometry,
        IDeviceBrush brush,
        IDeviceBrush? opacityBrush = null)
    {
        // Fills a geometry. An optional opacity brush modulates coverage.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> spGeometry = default;
        HRESULT hr = ComObject.GetIUnknown(geometry, &spGeometry);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spBrush = default;
        hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spOpacityBrush = default;
        // A null opacity brush converts to a null pointer, so the fill uses the brush alone.
        hr = ComObject.GetIUnknown(opacityBrush, &spOpacityBrush);
        hr.ThrowOnError(this);

        // The native method receives pointers held by the ComPtrs, which stay alive until the
        // method returns.
        self.pD2D1DeviceContext6->FillGeometry(
            geometry: spGeometry,
            brush: spBrush,
            opacityBrush: spOpacityBrush);
    }

    ///<inheritdoc />
    public unsafe void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
    {
        // Fills a mesh made by CreateMesh with a brush.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Mesh> spD2DMesh = default;
        HRESULT hr = ComObject.GetIUnknown(mesh, &spD2DMesh);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spD2DBrush = default;
        hr = ComObject.GetIUnknown(brush, &spD2DBrush);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->FillMesh(spD2DMesh, spD2DBrush);
    }

    ///<inheritdoc />
    public unsafe void FillOpacityMask(
        IDeviceBitmap opacityMask,
        IDeviceBrush brush,
        in RectFloat? dstRect,
        in RectFloat? srcRect)
    {
        // Paints the brush through an opacity mask bitmap, using the mask's alpha as coverage.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Bitmap> d2dOpacityMask = default;

        // The mask must convert to ID2D1Bitmap.
        HRESULT hr = ComObject.GetIUnknown(opacityMask, &d2dOpacityMask);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spD2dBrush = default;
        hr = ComObject.GetIUnknown(brush, &spD2dBrush);
        hr.ThrowOnError(this);

        // A null rectangle converts to a null nullable, which is passed as a null pointer and
        // means the full area.
        var d2dDstRect = (D2D_RECT_F?)dstRect;

        // The same null-to-null-pointer conversion applies to the source rectangle, which selects
        // the whole mask.
        var d2dSrcRect = (D2D_RECT_F?)srcRect;

        self.pD2D1DeviceContext6->FillOpacityMask(
            opacityMask: d2dOpacityMask,
            brush: spD2dBrush,
            destinationRectangle: d2dDstRect.DangerousGetAddressOfValueOrNull(),
            sourceRectangle: d2dSrcRect.DangerousGetAddressOfValueOrNull());
    }

    ///<inheritdoc />
    public unsafe void FillRectangle(RectFloat rect, IDeviceBrush brush)
    {
        // Fills a rectangle with a brush.
        using var self = AcquireSelfHandle();

        // The conversion produces a local whose address the native call needs.
        D2D_RECT_F d2DRect = rect;

        using ComPtr<ID2D1Brush> spBrush = default;
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->FillRectangle(&d2DRect, spBrush);
    }

    ///<inheritdoc />
    public unsafe void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
    {
        // Fills a rounded rectangle, converting it to the native struct first.
        using var self = AcquireSelfHandle();

        D2D1_ROUNDED_RECT d2dRoundedRect = roundedRect;

        using ComPtr<ID2D1Brush> spBrush = default;
        HRESULT hr = ComObject.GetIUnknown(brush, &spBrush);
        hr.ThrowOnError(this);

        self.pD2D1DeviceContext6->FillRoundedRectangle(roundedRect: &d2dRoundedRect, brush: spBrush);
    }

    /// <inheritdoc cref="IDeviceContext.GetColorBitmapGlyphImage(GlyphImageFormats, Point2Float, IFontFace, float, ushort, bool, in Matrix3x2Float?, Vector2Float, out Matrix3x2Float)"/>
    public unsafe IDeviceImage GetColorBitmapGlyphImage(
        GlyphImageFormats glyphImageFormat,
        Point2Float glyphOrigin,
        IFontFace fontFace,
        float fontEmSize,
        ushort glyphIndex,
        bool isSideways,
        in Matrix3x2Float? worldTransform,
        Vector2Float dpi,
        out Matrix3x2Float glyphTransform)
    {
        // Gets a glyph's color bitmap as an image, along with the transform to draw it with.
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        // The font face must convert to IDWriteFontFace, or the method throws.
        HRESULT hr = ComObject.GetIUnknown(fontFace, &spFontFace);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Image> spGlyphImage = default;

        // The out transform is pinned and written directly by the native call; a null world
        // transform passes a null pointer.
        fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
        fixed (Matrix3x2Float* pGlyphTransform = &glyphTransform)
        {
            // glyphTransform is written only by the native call. The out parameter is pinned so
            // that Direct2D can fill it in place.
            self.pD2D1DeviceContext6->GetColorBitmapGlyphImage(
                glyphImageFormat: (DWRITE_GLYPH_IMAGE_FORMATS)glyphImageFormat,
                glyphOrigin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(glyphOrigin),
                fontFace: spFontFace,
                fontEmSize: fontEmSize,
                glyphIndex: glyphIndex,
                isSideways: isSideways,
                worldTransform: (D2D_MATRIX_3X2_F*)pWorldTransform,
                dpiX: dpi.X,
                dpiY: dpi.Y,
                glyphTransform: (D2D_MATRIX_3X2_F*)pGlyphTransform,
                glyphImage: spGlyphImage.GetAddressOf()).ThrowOnError(this);
        }

        // The glyph image becomes a new reference owned by the caller.
        var pResult = ComObjectRef.CreateRef<IDeviceImage>(spGlyphImage)
            .NotNull("ComObjectRef.CreateRef<IDeviceImage>(spGlyphImage)");

        return pResult;
    }

    /// <inheritdoc cref="IDeviceContext.GetSvgGlyphImage(Point2Float, IFontFace, float, ushort, bool, in Matrix3x2Float?, IDeviceBrush?, ISvgGlyphStyle?, int, out Matrix3x2Float)"/>
    public unsafe ICommandList GetSvgGlyphImage(
        Point2Float glyphOrigin,
        IFontFace fontFace,
        float fontEmSize,
        ushort glyphIndex,
        bool isSideways,
        in Matrix3x2Float? worldTransform,
        IDeviceBrush? defaultFillBrush,
        ISvgGlyphStyle? svgGlyphStyle,
        int colorPaletteIndex,
        out Matrix3x2Float glyphTransform)
    {
        // Gets a glyph's SVG rendering as a command list, along with its transform.
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        HRESULT hr = ComObject.GetIUnknown(fontFace, &spFontFace);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1Brush> spDefaultFillBrush = default;
        // The optional fill brush and style become null pointers when null.
        hr = ComObject.GetIUnknown(defaultFillBrush, &spDefaultFillBrush);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1SvgGlyphStyle> spSvgGlyphStyle = default;
        hr = ComObject.GetIUnknown(svgGlyphStyle, &spSvgGlyphStyle);
        hr.ThrowOnError(this);

        using ComPtr<ID2D1CommandList> spGlyphImage = default;

        fixed (Matrix3x2Float* pWorldTransform = &Unsafe.AsRef(in worldTransform).DangerousGetValueOrNullReference())
        fixed (Matrix3x2Float* pGlyphTransform = &glyphTransform)
        {
            // The palette index is checked, and the transform is written directly into the pinned
            // out parameter.
            self.pD2D1DeviceContext6->GetSvgGlyphImage(
                glyphOrigin: Unsafe.BitCast<Point2Float, D2D_POINT_2F>(glyphOrigin),
                fontFace: spFontFace,
                fontEmSize: fontEmSize,
                glyphIndex: glyphIndex,
                isSideways: isSideways,
                worldTransform: (D2D_MATRIX_3X2_F*)pWorldTransform,
                defaultFillBrush: spDefaultFillBrush,
                svgGlyphStyle: spSvgGlyphStyle,
                colorPaletteIndex: checked((uint)colorPaletteIndex),
                glyphTransform: (D2D_MATRIX_3X2_F*)pGlyphTransform,
                glyphImage: spGlyphImage.GetAddressOf()).ThrowOnError(this);
        }

        // The command list is returned as a new reference owned by the caller.
        var pResult = ComObjectRef.CreateRef<ICommandList>(spGlyphImage)
            .NotNull("ComObjectRef.CreateRef<ICommandList>(spGlyphImage)");

        return pResult;
    }

    ///<inheritdoc />
    public unsafe RectFloat GetImageLocalBounds(IDeviceImage image)
    {
        // Returns an image's bounds in its own coordinates, without the context transform.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> d2dImage = default;
        HRESULT hr = ComObject.GetIUnknown(image, &d2dImage);
        hr.ThrowOnError(this);

        D2D_RECT_F d2dRect;

        // Computing bounds can run managed effect code, so its exceptions are passed through the
        // tunnel.
        using var et = new ExceptionTunnel();
        // The HRESULT and any captured managed exception are handled together by the tunnel.
        hr = self.pD2D1DeviceContext6->GetImageLocalBounds(d2dImage, &d2dRect);
        et.ThrowOnError(this, hr);

        // The native rectangle is converted back to the managed rectangle type.
        return (RectFloat)d2dRect;
    }

    ///<inheritdoc />
    public unsafe RectFloat GetImageWorldBounds(IDeviceImage image)
    {
        // Returns bounds after the context's current transform and DPI are applied.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Image> d2dImage = default;
        HRESULT hr = ComObject.GetIUnknown(image, &d2dImage);
        hr.ThrowOnError(this);

        D2D_RECT_F d2dRect;

        using var et = new ExceptionTunnel();
        // As with local bounds, effect code run during the query reports its errors through the
        // tunnel.
        hr = self.pD2D1DeviceContext6->GetImageWorldBounds(d2dImage, &d2dRect);
        et.ThrowOnError(this, hr);

        return (RectFloat)d2dRect;
    }

    /// <inheritdoc cref="IDeviceContext.GetGradientMeshWorldBounds(IGradientMesh)"/>
    public unsafe RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh)
    {
        // Returns a gradient mesh's bounds after the current transform.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1GradientMesh> spGradientMesh = default;
        HRESULT hr = ComObject.GetIUnknown(gradientMesh, &spGradientMesh);
        hr.ThrowOnError(this);

        D2D_RECT_F d2dRect;
        // A failure throws before the uninitialized rectangle is read.
        self.pD2D1DeviceContext6->GetGradientMeshWorldBounds(spGradientMesh, &d2dRect).ThrowOnError(this);

        return (RectFloat)d2dRect;
    }

    /// <inheritdoc cref="IDeviceContext.CreateEffect(in DeviceEffectID)" />
    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID) => CreateEffect(in effectID);

    #endregion

    #endregion

    #region IDeviceContext5 implementation

    /// <inheritdoc cref="IDeviceContext.InvalidateEffectInputRectangle(IDeviceEffect, int, RectFloat)"/>
    public unsafe void InvalidateEffectInputRectangle(
        IDeviceEffect effect,
        int input,
        RectFloat inputRect)
    {
        // Marks a region of one effect input as changed, so Direct2D re-renders the parts that
        // depend on it.
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Effect> spEffect = default;
        // The effect must convert to ID2D1Effect.
        HRESULT hr = ComObject.GetIUnknown(effect, &spEffect);
        hr.ThrowOnError(this);

        // The rectangle goes into a local, because the native call takes its address.
        var d2DInputRect = (D2D_RECT_F)inputRect;

        // The input index is checked, so a negative index throws OverflowException before the
        // native call.
        hr = self.pD2D1DeviceContext6->InvalidateEffectInputRectangle(spEffect, checked((uint)input), &d2DInputRect);
        // A native failure, such as an invalid input index, throws with the context tag.
        hr.ThrowOnError(this);
    }
    #endregion IDeviceContext5 implementation
}
