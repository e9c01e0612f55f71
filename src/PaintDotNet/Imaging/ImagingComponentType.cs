/*
 * Flags selecting which WIC component kinds to enumerate.
 */
using System;

namespace PaintDotNet.Imaging;

[Flags]
public enum ImagingComponentType
{
    Decoder = 0x1,
    Encoder = 0x2,
    PixelFormatConverter = 0x4,
    MetadataReader = 0x8,
    MetadataWriter = 0x10,
    PixelFormat = 0x20,
    PixelFormatInfo = PixelFormat,
    /// <summary>
    /// 0x3F is 0x1 | 0x2 | 0x4 | 0x8 | 0x10 | 0x20 = 63, every kind above.
    /// </summary>
    AllComponents = 0x3F,
}
