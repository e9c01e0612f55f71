using PaintDotNet.Direct2D1;

namespace PaintDotNet.Imaging;

internal static partial class PixelFormatExtensions2
{
    /// <summary>
    /// The pixel format whose DXGI format and alpha mode are those of <paramref name="devicePixelFormat"/>;
    /// the default (empty) pixel format when no format of the table matches.
    /// </summary>
    internal static PixelFormat GetPixelFormat(this DevicePixelFormat devicePixelFormat)
    {
        foreach (var (pixelFormat, entry) in deviceFormats)
        {
            if (entry.dxgiFormat == devicePixelFormat.DxgiFormat && entry.alphaMode == devicePixelFormat.AlphaMode)
            {
                return pixelFormat;
            }
        }

        return default;
    }
}
