/*
 * Shared helpers that let WIC wrappers fill caller-supplied buffers and objects from managed data.
 * Strings follow the size-query pattern: the required length is always reported, and a null buffer
 * means the caller is only asking for that length. String lists are joined with commas and copied
 * the same way. Palettes and color contexts are copied by initializing the caller's native object,
 * with ExceptionTunnel carrying managed failures across the native call.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal static unsafe class CWICCcwHelpers
{
    public static HRESULT CopyString(
        string value,
        uint cch,
        char* wz,
        uint* pcchActual)
    {
        Validate.IsNotNull(pcchActual);

        // An empty string reports a length of 0 and writes nothing, not even a terminator.
        if (value.Length == 0)
        {
            *pcchActual = 0;
            return HRESULT.S_OK;
        }

        // The reported length counts the terminator, so "abc" reports 4.
        uint size = checked((uint)value.Length + 1);
        *pcchActual = size;

        if (wz == null)
        {
            return HRESULT.S_OK;
        }

        if (cch == 0)
        {
            return HRESULT.E_INVALIDARG;
        }

        // For "abc" with cch 3 this fails, but *pcchActual already holds 4, so the caller can
        // retry with a larger buffer.
        if (cch < size)
        {
            return HRESULT.WINCODEC_ERR_INSUFFICIENTBUFFER;
        }

        value
            .AsSpan()
            .CopyTo(new Span<char>(wz, value.Length));

        wz[value.Length] = '\0';
        return HRESULT.S_OK;
    }

    public static HRESULT CopyStringList(
        IReadOnlyList<string> values,
        uint cch,
        char* wz,
        uint* pcchActual)
    {
        // For ["a", "bc"] the joined text is "a,bc", which reports a required length of 5.
        string joined = string.Join(',', values);
        return CopyString(joined, cch, wz, pcchActual);
    }

    public static void CopyPalette(
        IPalette palette,
        IWICPalette* pIPalette)
    {
        using var srcPalette = new ComPtr<IWICPalette>();

        // The managed palette is turned into a native IWICPalette so WIC can copy from it. The
        // ComPtr releases that reference when the method ends.
        HRESULT hr = PaintDotNet.Interop.ComObject.GetIUnknown(
            palette,
            srcPalette.GetAddressOf());

        hr.ThrowOnError();

        // The tunnel is opened before the native call so a managed exception raised inside
        // InitializeFromPalette can be rethrown here.
        using var tunnel = new PaintDotNet.Interop.ExceptionTunnel();

        hr = pIPalette->InitializeFromPalette(srcPalette.Get());
        tunnel.ThrowOnError(hr);
    }

    public static HRESULT CopyColorContexts(
        IReadOnlyList<IColorContext> colorContexts,
        uint cCount,
        IWICColorContext** ppIColorContexts,
        uint* pcActualCount)
    {
        Validate.IsNotNull(pcActualCount);

        // The full count is always reported, even when fewer entries are copied.
        int actualCount = colorContexts.Count;
        *pcActualCount = (uint)actualCount;

        if (ppIColorContexts == null)
        {
            return HRESULT.S_OK;
        }

        // Only as many entries as both sides hold are filled. With cCount 1 and 3 contexts, one
        // entry is initialized and 3 is reported.
        int dstCount = (int)Math.Min(cCount, (uint)actualCount);

        for (int i = 0; i < dstCount; ++i)
        {
            Validate.IsNotNull(ppIColorContexts[i]);

            using var tunnel = new PaintDotNet.Interop.ExceptionTunnel();

            HRESULT hr = CopyColorContext(colorContexts[i], ppIColorContexts[i]);

            // An entry answering WINCODEC_ERR_WRONGSTATE is left as it is. The tunnel is cleared
            // so its stored exception isn't raised later.
            if (hr == HRESULT.WINCODEC_ERR_WRONGSTATE)
            {
                tunnel.Clear();
                continue;
            }

            tunnel.ThrowOnError(hr);
        }

        return HRESULT.S_OK;
    }

    private static HRESULT CopyColorContext(IColorContext colorContext, IWICColorContext* pDst)
    {
        switch (colorContext.Type)
        {
            case ColorContextType.Profile:
                ReadOnlyMemory<byte> srcProfileBytesMemory = colorContext.GetProfileBytes();
                // Pinning keeps the profile bytes in place during the native call. An empty
                // profile yields a null pointer with a length of 0.
                fixed (byte* srcProfileBytes = &srcProfileBytesMemory.Span.GetPinnableReference())
                {
                    return pDst->InitializeFromMemory(srcProfileBytes, (uint)srcProfileBytesMemory.Length);
                }
            case ColorContextType.ExifColorSpace:
                return pDst->InitializeFromExifColorSpace((ushort)colorContext.ExifColorSpace);
            default:
                // Any other type returns an error code, which the caller then raises through its
                // tunnel.
                return HRESULT.WINCODEC_ERR_NOTINITIALIZED;
        }
    }
}
