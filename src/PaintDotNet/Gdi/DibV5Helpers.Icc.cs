using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi;

internal static partial class DibV5Helpers
{
    // bV5CSType of a DIBv5 whose ICC profile follows the header ('MBED').
    private const uint ProfileEmbedded = 0x4D424544;

    /// <summary>
    /// Like <see cref="TryCreateBitmapSourceFromBitmapV5Unsafe"/>, with the colour profile the
    /// header names: an embedded ICC profile (bV5ProfileData is its offset from the start of the
    /// header) is read, any other colour space counts as sRGB (no profile). The source reads the
    /// given memory directly, so it may be used only while that memory is valid.
    /// </summary>
    public static unsafe bool TryCreateDibV5IccBitmapSource(ExtentPtr<byte> pBitmapV5Header, [NotNullWhen(true)] out IIccBitmapSource? iccSource)
    {
        if (!TryCreateBitmapSourceFromBitmapV5Unsafe(pBitmapV5Header, out IBitmapSource? source))
        {
            iccSource = null;
            return false;
        }

        using (source)
        {
            ref BITMAPV5HEADER header = ref pBitmapV5Header.Cast<BITMAPV5HEADER>()[0];

            IColorProfile? colorProfile = null;
            if (header.bV5CSType == ProfileEmbedded &&
                header.bV5ProfileData != 0 &&
                header.bV5ProfileSize != 0 &&
                (long)header.bV5ProfileData + header.bV5ProfileSize <= pBitmapV5Header.Length)
            {
                ReadOnlySpan<byte> profileBytes = new(pBitmapV5Header.Ptr + header.bV5ProfileData, checked((int)header.bV5ProfileSize));
                colorProfile = ColorProfile.Create(profileBytes);
            }

            using (colorProfile)
            {
                iccSource = IccBitmapSource.Create(source, colorProfile);
            }
        }

        return true;
    }
}
