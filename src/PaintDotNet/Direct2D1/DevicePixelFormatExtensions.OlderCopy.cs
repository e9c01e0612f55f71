/*
 * Maps a Direct2D device pixel format, which is a DXGI format plus an alpha mode, onto the
 * matching imaging pixel format, and throws when no mapping exists.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DevicePixelFormatExtensions
    {
        public static PixelFormat ToPixelFormat(this DevicePixelFormat devicePixelFormat)
        {
            var dxgiFormat = devicePixelFormat.DxgiFormat;
            var alphaMode = devicePixelFormat.AlphaMode;

            // The alpha mode is not consulted for the alpha-only format.
            if (dxgiFormat == DxgiFormat.A8UNorm)
            {
                return PixelFormats.Alpha8;
            }
            else if (dxgiFormat == DxgiFormat.B8G8R8A8UNorm)
            {
                // One channel layout gives three outcomes: for example, Straight gives Bgra32,
                // while Premultiplied gives the premultiplied Pbgra32.
                switch (alphaMode)
                {
                    case AlphaMode.Premultiplied:
                        return PixelFormats.Pbgra32;

                    case AlphaMode.Straight:
                        return PixelFormats.Bgra32;

                    case AlphaMode.Ignore:
                        return PixelFormats.Bgr32;
                }
            }
            else if (dxgiFormat == DxgiFormat.R16G16B16A16UNorm)
            {
                // Only Premultiplied and Straight map here; Ignore falls out of the switch and
                // reaches the throw below.
                switch (alphaMode)
                {
                    case AlphaMode.Premultiplied:
                        return PixelFormats.Prgba64;

                    case AlphaMode.Straight:
                        return PixelFormats.Rgba64;
                }
            }
            else if (dxgiFormat == DxgiFormat.R32G32B32A32Float)
            {
                switch (alphaMode)
                {
                    case AlphaMode.Premultiplied:
                        return PixelFormats.Prgba128Float;

                    case AlphaMode.Straight:
                        return PixelFormats.Rgba128Float;

                    case AlphaMode.Ignore:
                        return PixelFormats.Rgb128Float;
                }
            }

            // Reached by every DXGI format not listed above and by any alpha mode that a listed
            // format's switch does not handle.
            throw new ArgumentException($"Don't know which WIC pixel format this corresponds to: DxgiFormat={dxgiFormat}, AlphaMode={alphaMode}");
        }
    }
}
