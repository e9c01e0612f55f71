/*
 * Translates a Direct2D device pixel format, which pairs a DXGI format with an alpha mode, into
 * the matching imaging pixel format. The outer switch picks the channel layout and numeric type,
 * and the inner switch picks the premultiplied, straight or alpha-ignored variant. Any pair with
 * no mapping falls through to an ArgumentException.
 */
using System;
using PaintDotNet.Direct2D;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DevicePixelFormatExtensions
    {
        /// <summary>
        /// For example, B8G8R8A8_UNorm_Srgb with AlphaMode.Premultiplied lands in the shared
        /// B8G8R8A8 case and returns Pbgra32.
        /// </summary>
        public static PixelFormat GetPixelFormat(this DevicePixelFormat devicePixelFormat)
        {
            DxgiFormat dxgiFormat = devicePixelFormat.DxgiFormat;
            AlphaMode alphaMode = devicePixelFormat.AlphaMode;

            switch (dxgiFormat)
            {
                case DxgiFormat.R32G32B32A32_Float:
                    // An alpha mode other than the three listed breaks out of the outer switch and
                    // reaches the exception, so no format is guessed.
                    switch (alphaMode)
                    {
                        case AlphaMode.Premultiplied: return PixelFormats.Prgba128Float;
                        case AlphaMode.Straight: return PixelFormats.Rgba128Float;
                        case AlphaMode.Ignore: return PixelFormats.Rgb128Float;
                    }
                    break;

                case DxgiFormat.R16G16B16A16_Float:
                    switch (alphaMode)
                    {
                        case AlphaMode.Premultiplied: return PixelFormats.Prgba64Half;
                        case AlphaMode.Straight: return PixelFormats.Rgba64Half;
                        case AlphaMode.Ignore: return PixelFormats.Rgb64Half;
                    }
                    break;

                case DxgiFormat.R16G16B16A16_UNorm:
                    switch (alphaMode)
                    {
                        case AlphaMode.Premultiplied: return PixelFormats.Prgba64;
                        case AlphaMode.Straight: return PixelFormats.Rgba64;
                        case AlphaMode.Ignore: return PixelFormats.Rgb64;
                    }
                    break;

                case DxgiFormat.B8G8R8A8_UNorm:
                // The sRGB and non-sRGB DXGI formats yield the same pixel format, so the sRGB flag
                // is not carried into the result.
                case DxgiFormat.B8G8R8A8_UNorm_Srgb:
                    switch (alphaMode)
                    {
                        case AlphaMode.Premultiplied: return PixelFormats.Pbgra32;
                        case AlphaMode.Straight: return PixelFormats.Bgra32;
                        case AlphaMode.Ignore: return PixelFormats.Bgr32;
                    }
                    break;

                case DxgiFormat.R8G8B8A8_UNorm:
                case DxgiFormat.R8G8B8A8_UNorm_Srgb:
                    switch (alphaMode)
                    {
                        case AlphaMode.Premultiplied: return PixelFormats.Prgba32;
                        case AlphaMode.Straight: return PixelFormats.Rgba32;
                        case AlphaMode.Ignore: return PixelFormats.Rgb32;
                    }
                    break;

                case DxgiFormat.A8_UNorm:
                    // Alpha-only data maps to Alpha8 whatever the alpha mode is.
                    return PixelFormats.Alpha8;
            }

            // Reached for unlisted DXGI formats and for unmatched alpha modes; the message names
            // both values to show which pair failed.
            throw new ArgumentException($"Don't know which WIC pixel format this corresponds to: {nameof(DxgiFormat)}={dxgiFormat}, {nameof(AlphaMode)}={alphaMode}");
        }
    }
}
