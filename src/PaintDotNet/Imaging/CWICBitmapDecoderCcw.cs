/*
 * Exposes a managed bitmap decoder, reached through GetObject(), to native WIC callers as an
 * IWICBitmapDecoder. Each method checks its pointer arguments, calls the managed object, writes
 * results through the caller's out-pointers and returns an HRESULT. Every method catches all
 * exceptions, passes them to ExceptionTunnel and returns the exception's HResult, so failures
 * reach the caller as codes rather than thrown exceptions. Absent optional data, such as a
 * palette, metadata, preview, thumbnail, color contexts or a frame index past the end, is reported
 * with a specific WINCODEC error code instead of an exception.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static System.Text.Unicode.Utf16;
using static TerraFX.Interop.Windows.D2D_DRAW_TEXT_OPTIONS;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.HRESULT;
using static TerraFX.Interop.Windows.WICComponentType;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICBitmapDecoder, IBitmapDecoder>]
internal partial struct CWICBitmapDecoderCcw
    : IWICBitmapDecoder.Interface
{
    public unsafe HRESULT QueryCapability(IStream* pIStream, uint* pdwCapability)
    {
        try
        {
            Validate.Begin()
                .IsNotNull(pIStream, nameof(pIStream))
                .IsNotNull(pdwCapability, nameof(pdwCapability))
                .Check();

            // The native stream is wrapped only for the duration of this call, because `using var`
            // disposes the ComStream when the method returns.
            using var ccs = new ComStream(pIStream);
            *pdwCapability = (uint)GetObject().QueryCapability(ccs);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // The exception's HResult is cast as is, so the caller receives whatever failure code
            // that exception type carries.
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT Initialize(IStream* pIStream, WICDecodeOptions cacheOptions)
    {
        try
        {
            Validate.IsNotNull(pIStream);

            using var ccs = new ComStream(pIStream);

            // The WIC cache option is converted by numeric cast, so this relies on both enums
            // using the same values for the same options.
            GetObject().Initialize(ccs, (BitmapDecodeOptions)cacheOptions);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetContainerFormat(Guid* pguidContainerFormat)
    {
        try
        {
            Validate.IsNotNull(pguidContainerFormat);

            *pguidContainerFormat = GetObject().ContainerFormat;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetDecoderInfo(IWICBitmapDecoderInfo** ppIDecoderInfo)
    {
        try
        {
            Validate.IsNotNull(ppIDecoderInfo);
            *ppIDecoderInfo = null;

            // The HRESULT from GetIUnknown is returned unchanged as this method's result.
            return ComObject.GetIUnknown(GetObject().DecoderInfo, ppIDecoderInfo);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT CopyPalette(IWICPalette* pIPalette)
    {
        try
        {
            Validate.IsNotNull(pIPalette);

            var palette = GetObject().Palette;

            if (palette is null)
            {
                // A null palette becomes WINCODEC_ERR_PALETTEUNAVAILABLE, and pIPalette is left
                // untouched.
                return HRESULT.WINCODEC_ERR_PALETTEUNAVAILABLE;
            }

            CWICCcwHelpers.CopyPalette(palette, pIPalette);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetMetadataQueryReader(IWICMetadataQueryReader** ppIMetadataQueryReader)
    {
        try
        {
            Validate.IsNotNull(ppIMetadataQueryReader);
            *ppIMetadataQueryReader = null;

            // The `is not { } metadata` pattern tests for null and binds the value in one step.
            if (GetObject().Metadata is not { } metadata)
            {
                return HRESULT.WINCODEC_ERR_UNSUPPORTEDOPERATION;
            }

            return ComObject.GetIUnknown(metadata, ppIMetadataQueryReader);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetPreview(IWICBitmapSource** ppIBitmapSource)
    {
        try
        {
            Validate.IsNotNull(ppIBitmapSource);
            *ppIBitmapSource = null;

            if (GetObject().Preview is not { } preview)
            {
                return HRESULT.WINCODEC_ERR_UNSUPPORTEDOPERATION;
            }

            return ComObject.GetIUnknown(preview, ppIBitmapSource);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetColorContexts(uint cCount, IWICColorContext** ppIColorContexts, uint* pcActualCount)
    {
        try
        {
            // The argument pointers go straight to CopyColorContexts, whose HRESULT becomes the
            // result. An empty list returns WINCODEC_ERR_UNSUPPORTEDOPERATION before either
            // pointer is used.
            var colorContexts = GetObject().ColorContexts;
            if (colorContexts.Count == 0)
            {
                return HRESULT.WINCODEC_ERR_UNSUPPORTEDOPERATION;
            }

            return CWICCcwHelpers.CopyColorContexts(colorContexts, cCount, ppIColorContexts, pcActualCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetThumbnail(IWICBitmapSource** ppIThumbnail)
    {
        try
        {
            Validate.IsNotNull(ppIThumbnail);
            *ppIThumbnail = null;

            if (GetObject().Thumbnail is not { } thumbnail)
            {
                // A missing thumbnail uses WINCODEC_ERR_CODECNOTHUMBNAIL, unlike the
                // UNSUPPORTEDOPERATION returned for missing preview or metadata.
                return WINCODEC_ERR_CODECNOTHUMBNAIL;
            }

            return ComObject.GetIUnknown(thumbnail, ppIThumbnail);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetFrameCount(uint* pCount)
    {
        try
        {
            Validate.IsNotNull(pCount);
            *pCount = (uint)GetObject().Frames.Count;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public unsafe HRESULT GetFrame(uint index, IWICBitmapFrameDecode** ppIBitmapFrame)
    {
        try
        {
            Validate.IsNotNull(ppIBitmapFrame);
            *ppIBitmapFrame = null;

            var frames = GetObject().Frames;
            // Because index is unsigned, this single comparison rejects every out-of-range value.
            // For example, with 3 frames, index 3 returns WINCODEC_ERR_FRAMEMISSING, while index 2
            // passes.
            if (index >= (uint)frames.Count)
            {
                return WINCODEC_ERR_FRAMEMISSING;
            }

            // The cast to int is lossless here because the check above guarantees index is less
            // than frames.Count.
            return ComObject.GetIUnknown(frames[(int)index], ppIBitmapFrame);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
}
