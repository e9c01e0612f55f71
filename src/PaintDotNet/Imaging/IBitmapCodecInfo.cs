/*
 * Describes an imaging codec: its container format, file extensions, MIME types, pixel formats,
 * device and color-management strings, and support for animation, chroma keys, lossless data and
 * multiple frames. MatchesMimeType tests one MIME type against the codec.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by the proxies.
public interface IBitmapCodecInfo
    : IImagingComponentInfo
{
    string ColorManagementVersion { get; }

    ContainerFormat ContainerFormat { get; }

    string DeviceManufacturer { get; }

    IReadOnlyList<string> DeviceModels { get; }

    IReadOnlyList<string> FileExtensions { get; }

    IReadOnlyList<string> MimeTypes { get; }

    IReadOnlyList<PixelFormat> PixelFormats { get; }

    bool SupportsAnimation { get; }

    bool SupportsChromaKey { get; }

    bool SupportsLossless { get; }

    bool SupportsMultiframe { get; }

    bool MatchesMimeType(string mimeType);
}
