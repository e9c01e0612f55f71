/*
 * Exposes a managed IBitmapSource to native code as a WIC IWICBitmapSource. Each vtable method
 * forwards `ref this` to a static generic Impl method. The Impl method gets the managed object
 * through GetObject() and writes the results into the caller's out-pointers. Any exception is
 * stored in ExceptionTunnel, and its HResult becomes the COM return value, so no managed exception
 * reaches the native caller. A module initializer registers the wrapper's factory under the
 * IWICBitmapSource interface ID.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#nullable enable
[PaintDotNet.Interop.ComCallableWrapperImpl<IWICBitmapSource, IBitmapSource>]
internal unsafe partial struct CWICBitmapSourceCcw
    : IWICBitmapSource.Interface
    , INativeGuid
    , PaintDotNet.Interop.IComCallableWrapper<IBitmapSource>
    , PaintDotNet.Interop.IComGetObject<IBitmapSource>
{
    private GeneratedFields generatedFields;

    #region IWICBitmapSource

    #region VTable member #3
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSize(
        global::System.UInt32* puiWidth,
        global::System.UInt32* puiHeight
    )
    {
        // The static generic form lets any unmanaged type that can produce an IBitmapSource reuse
        // this body, not only this struct.
        return GetSizeImpl(ref this, puiWidth, puiHeight);
    }

    internal static HRESULT GetSizeImpl<TSelf>(
        ref TSelf self,
        global::System.UInt32* puiWidth,
        global::System.UInt32* puiHeight
    )
        where TSelf
        : unmanaged
        , PaintDotNet.Interop.IComGetObject<IBitmapSource>
    {
        // The catch-all converts every failure, including validation and overflow, into an
        // HRESULT, because exceptions must not unwind into native frames.
        try
        {
            Validate
                .Begin()
                .IsNotNull(puiWidth, nameof(puiWidth))
                .IsNotNull(puiHeight, nameof(puiHeight))
                .Check();

            // The checked casts reject negative dimensions: a width of -1 throws
            // OverflowException, and that exception's HResult is returned instead of a huge
            // unsigned value.
            SizeInt32 size = self.GetObject().Size;
            *puiWidth = checked((uint)size.Width);
            *puiHeight = checked((uint)size.Height);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    #endregion

    #region VTable member #4
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetPixelFormat(
        global::System.Guid* pPixelFormat
    )
    {
        return GetPixelFormatImpl(ref this, pPixelFormat);
    }

    internal static HRESULT GetPixelFormatImpl<TSelf>(
        ref TSelf self,
        global::System.Guid* pPixelFormat
    )
        where TSelf
        : unmanaged
        , PaintDotNet.Interop.IComGetObject<IBitmapSource>
    {
        try
        {
            // PixelFormat is written directly into the Guid slot, which relies on PixelFormat
            // having the same size and layout as a Guid.
            Validate.IsNotNull(pPixelFormat);

            *(PixelFormat*)pPixelFormat = self.GetObject().PixelFormat;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    #endregion

    #region VTable member #5
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetResolution(
        global::System.Double* pDpiX,
        global::System.Double* pDpiY
    )
    {
        return GetResolutionImpl(ref this, pDpiX, pDpiY);
    }

    internal static HRESULT GetResolutionImpl<TSelf>(
        ref TSelf self,
        global::System.Double* pDpiX,
        global::System.Double* pDpiY
    )
        where TSelf
        : unmanaged
        , PaintDotNet.Interop.IComGetObject<IBitmapSource>
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(pDpiX, nameof(pDpiX))
                .IsNotNull(pDpiY, nameof(pDpiY))
                .Check();

            // Both values are read from one Resolution call, so X and Y always come from the same
            // snapshot.
            Vector2Double resolution = self.GetObject().Resolution;
            *pDpiX = resolution.X;
            *pDpiY = resolution.Y;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    #endregion

    #region VTable member #6
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT CopyPalette(
        IWICPalette* pIPalette
    )
    {
        return CopyPaletteImpl(ref this, pIPalette);
    }

    internal static HRESULT CopyPaletteImpl<TSelf>(
        ref TSelf self,
        IWICPalette* pIPalette
    )
        where TSelf
        : unmanaged
        , PaintDotNet.Interop.IComGetObject<IBitmapSource>
    {
        try
        {
            Validate.IsNotNull(pIPalette);

            IBitmapSource @this = self.GetObject();

            // The palette is disposed after it is copied or found missing. A source with no
            // palette yields WINCODEC_ERR_PALETTEUNAVAILABLE rather than an exception.
            using (IPalette? palette = @this.GetPalette())
            {
                if (palette is null)
                {
                    return HRESULT.WINCODEC_ERR_PALETTEUNAVAILABLE;
                }

                CWICCcwHelpers.CopyPalette(palette, pIPalette);
                return HRESULT.S_OK;
            }
        }
        catch (Exception ex)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    #endregion

    #region VTable member #7
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT CopyPixels(
        WICRect* prc,
        global::System.UInt32 cbStride,
        global::System.UInt32 cbBufferSize,
        global::System.Byte* pbBuffer
    )
    {
        return CopyPixelsImpl(ref this, prc, cbStride, cbBufferSize, pbBuffer);
    }

    internal static HRESULT CopyPixelsImpl<TSelf>(
        ref TSelf self,
        WICRect* prc,
        global::System.UInt32 cbStride,
        global::System.UInt32 cbBufferSize,
        global::System.Byte* pbBuffer
    )
        where TSelf
        : unmanaged
        , PaintDotNet.Interop.IComGetObject<IBitmapSource>
    {
        try
        {
            Validate.IsNotNull(pbBuffer);

            IBitmapSource @this = self.GetObject();

            void* buffer = pbBuffer;
            // A stride above int.MaxValue throws OverflowException and fails the call. The buffer
            // size is passed through unchanged for the source to check.
            int stride = checked((int)cbStride);
            uint bufferSize = cbBufferSize;

            // A null rectangle pointer becomes a null region, which asks for the whole bitmap.
            // Otherwise the WICRect is reinterpreted bit for bit as a RectInt32, which requires
            // the two structs to have identical layouts.
            RectInt32? region =
                prc == default
                    ? null
                    : Unsafe.BitCast<WICRect, RectInt32>(*prc);

            @this.CopyPixels(
                buffer,
                stride,
                bufferSize,
                region);

            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            PaintDotNet.Interop.ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Running as a module initializer, registration happens when the assembly loads, before any
    /// code in it can ask ComObject for this wrapper.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        PaintDotNet.Interop.ComObject.RegisterCcwFactory<CWICBitmapSourceCcw, IBitmapSource>(
            __uuidof<IWICBitmapSource>(),
            default);
    }
}
