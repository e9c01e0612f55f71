using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// What a decoder can do with a given stream; values equal the native WICBitmapDecoderCapabilities.
/// </summary>
[Flags]
public enum BitmapDecoderCapabilities
{
    None = 0,
    SameEncoder = 0x1,
    CanDecodeAllImages = 0x2,
    CanDecodeSomeImages = 0x4,
    CanEnumerateMetadata = 0x8,
    CanDecodeThumbnail = 0x10,
}
