using System.Collections.Generic;
using PaintDotNet.Direct2D;
using PaintDotNet.Dxgi;

namespace PaintDotNet.Imaging;

internal static partial class PixelFormatExtensions2
{
    /// <summary>
    /// The formats a Direct2D bitmap or device context can hold, with their DXGI format and alpha
    /// mode: the 8-bit BGRA/RGBA layouts (straight, premultiplied, or alpha ignored for BGRX), the
    /// 16-bit, half and float RGBA layouts, and alpha-only.
    /// </summary>
    private static readonly Dictionary<PixelFormat, (DxgiFormat dxgiFormat, AlphaMode alphaMode)> deviceFormats = new()
    {
        [PixelFormats.Bgr32] = (DxgiFormat.B8G8R8X8_UNorm, AlphaMode.Ignore),
        [PixelFormats.Bgra32] = (DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Straight),
        [PixelFormats.Pbgra32] = (DxgiFormat.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
        [PixelFormats.Rgba32] = (DxgiFormat.R8G8B8A8_UNorm, AlphaMode.Straight),
        [PixelFormats.Prgba32] = (DxgiFormat.R8G8B8A8_UNorm, AlphaMode.Premultiplied),
        [PixelFormats.Rgba64] = (DxgiFormat.R16G16B16A16_UNorm, AlphaMode.Straight),
        [PixelFormats.Prgba64] = (DxgiFormat.R16G16B16A16_UNorm, AlphaMode.Premultiplied),
        [PixelFormats.Rgba64Half] = (DxgiFormat.R16G16B16A16_Float, AlphaMode.Straight),
        [PixelFormats.Prgba64Half] = (DxgiFormat.R16G16B16A16_Float, AlphaMode.Premultiplied),
        [PixelFormats.Rgba128Float] = (DxgiFormat.R32G32B32A32_Float, AlphaMode.Straight),
        [PixelFormats.Prgba128Float] = (DxgiFormat.R32G32B32A32_Float, AlphaMode.Premultiplied),
        [PixelFormats.Alpha8] = (DxgiFormat.A8_UNorm, AlphaMode.Straight),
    };

    internal static bool TryGetDxgiFormat(this in PixelFormat pixelFormat, out DxgiFormat dxgiFormat)
    {
        bool result = deviceFormats.TryGetValue(pixelFormat, out var entry);
        dxgiFormat = entry.dxgiFormat;
        return result;
    }

    internal static bool TryGetDirect2DAlphaMode(this in PixelFormat pixelFormat, out AlphaMode alphaMode)
    {
        bool result = deviceFormats.TryGetValue(pixelFormat, out var entry);
        alphaMode = entry.alphaMode;
        return result;
    }
}
