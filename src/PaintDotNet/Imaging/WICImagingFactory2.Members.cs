using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

// The IImagingFactory members that WICImagingFactory2.cs does not hold.
internal partial class WICImagingFactory2
{
    /// <summary>
    /// A new bitmap with memory of its own (IWICImagingFactory::CreateBitmap with
    /// WICBitmapCacheOnLoad), its pixels zero.
    /// </summary>
    public unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmap> spBitmap = default;
        fixed (PixelFormat* pPixelFormat = &pixelFormat)
        {
            self.pWICImagingFactory2->CreateBitmap(
                checked((uint)width),
                checked((uint)height),
                (Guid*)pPixelFormat,
                WICBitmapCreateCacheOption.WICBitmapCacheOnLoad,
                spBitmap.GetAddressOf()).ThrowOnError();
        }
        return ComObjectRef.CreateRef<IBitmap>(spBitmap).NotNull();
    }

    /// <summary>
    /// A source that converts the source's pixels to dstFormat as they are read (a WIC format
    /// converter); the palette may be null when the destination format is not indexed.
    /// </summary>
    public unsafe IBitmapSource CreateFormatConvertedBitmap(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICBitmapSource> spOldBitmapSource = default;
        ComPtr<IWICPalette> spPalette = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(source, &spOldBitmapSource).ThrowOnError();
            if (palette is not null)
            {
                ComObject.GetIUnknown<IWICPalette>(palette, &spPalette).ThrowOnError();
            }

            using ComPtr<IWICFormatConverter> spConverter = default;
            self.pWICImagingFactory2->CreateFormatConverter(spConverter.GetAddressOf()).ThrowOnError();
            fixed (PixelFormat* pDstFormat = &dstFormat)
            {
                spConverter.Get()->Initialize(
                    spOldBitmapSource,
                    (Guid*)pDstFormat,
                    (WICBitmapDitherType)dither,
                    spPalette,
                    alphaThresholdPercent,
                    (WICBitmapPaletteType)paletteTranslate).ThrowOnError();
            }
            return ComObjectRef.CreateRef<IBitmapSource>(spConverter).NotNull();
        }
        finally
        {
            spPalette.Dispose();
            spOldBitmapSource.Dispose();
        }
    }

    /// <summary>
    /// A custom palette with these colors, in this order (IWICPalette::InitializeCustom).
    /// </summary>
    public unsafe IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICPalette> spPalette = default;
        self.pWICImagingFactory2->CreatePalette(spPalette.GetAddressOf()).ThrowOnError();
        fixed (ColorBgra32* pColors = colors)
        {
            spPalette.Get()->InitializeCustom((uint*)pColors, checked((uint)colors.Length)).ThrowOnError();
        }
        return ComObjectRef.CreateRef<IPalette>(spPalette).NotNull();
    }
}
