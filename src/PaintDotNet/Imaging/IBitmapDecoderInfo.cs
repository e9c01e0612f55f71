using System.Collections.Generic;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

// Members as implemented by WICBitmapDecoderInfo and forwarded by the imaging factory's wrappers.
public interface IBitmapDecoderInfo
    : IBitmapCodecInfo, IImagingComponentInfo, IInternalImpl
{
    /// <summary>
    /// The signatures by which the decoder recognizes its files.
    /// </summary>
    IReadOnlyList<BitmapPattern> Patterns { get; }

    IBitmapDecoder CreateInstance();

    /// <summary>
    /// Creates a decoder already initialized on <paramref name="stream"/>.
    /// </summary>
    IBitmapDecoder CreateInstance(Stream stream, BitmapDecodeOptions cacheOptions = BitmapDecodeOptions.None);

    bool MatchesPattern(Stream stream);

    BitmapDecoderCapabilities QueryCapability(Stream stream);
}
