/*
 * Initializes a native WIC format converter from managed wrappers: it unwraps the source and
 * palette to native interfaces, forwards every setting with its enums cast, and reports failure as
 * an HRESULT instead of throwing.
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

internal static class WICFormatConverter
{
    public static unsafe HRESULT Initialize(
        IWICFormatConverter* pWICFormatConverter,
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        ComPtr<IWICBitmapSource> spSource = default;
        try
        {
            HRESULT hr = ComObject.GetIUnknown(source, &spSource);

            if (hr.FAILED)
            {
                // Returning early still runs the outer finally, so the source reference is
                // released.
                return hr;
            }

            ComPtr<IWICPalette> spPalette = default;
            try
            {
                hr = ComObject.GetIUnknown(palette, &spPalette);

                if (hr.FAILED)
                {
                    return hr;
                }

                // The in argument is pinned so its address can be passed as the Guid the native
                // call expects, which requires PixelFormat to share a Guid's layout.
                fixed (PixelFormat* pDstFormat = &dstFormat)
                {
                    return pWICFormatConverter->Initialize(
                        spSource,
                        (Guid*)pDstFormat,
                        (WICBitmapDitherType)dither,
                        spPalette,
                        alphaThresholdPercent,
                        (WICBitmapPaletteType)paletteTranslate);
                }
            }
            finally
            {
                // References are released palette first, then source, the reverse of the order
                // they were acquired.
                spPalette.Dispose();
            }
        }
        finally
        {
            spSource.Dispose();
        }
    }
}
