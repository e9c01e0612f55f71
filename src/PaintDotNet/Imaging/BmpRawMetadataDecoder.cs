/*
 * Reads a BMP stream's color space from its BITMAPV5HEADER and reports it as an Exif property
 * item; every other metadata kind comes back empty. GetColorContext parses the headers and
 * extracts an embedded ICC profile. GetExifPropertyItems calls it and puts the stream position
 * back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PaintDotNet.IO;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

internal sealed class BmpRawMetadataDecoder : IMetadataDecoder
{
    private readonly Stream stream;

    public BmpRawMetadataDecoder(Stream stream)
    {
        this.stream = stream;
    }

    public void Dispose()
    {
    }

    public bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata)
    {
        metadata = default;
        return false;
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        // The position is saved here and restored in finally, so reading metadata leaves the
        // caller's stream position as it was.
        var position = stream.Position;
        try
        {
            IColorContext? colorContext;
            try
            {
                colorContext = GetColorContext(stream);
            }
            catch (Exception ex)
            {
                // A malformed header or profile yields no color item instead of an error; only
                // critical exceptions escape.
                if (ExceptionUtil.IsCriticalException(ex)) { throw; }

                colorContext = null;
            }

            if (colorContext is null)
            {
                return [];
            }

            var exifProps = ColorContextUtil.TryConvertToExifPropertyItem(colorContext);

            return exifProps is null
                ? []
                : [exifProps];
        }
        finally
        {
            stream.Position = position;
        }
    }

    private static unsafe IColorContext? GetColorContext(Stream stream)
    {
        stream.Position = 0;
        BITMAPFILEHEADER fileHeader = default;
        if (!stream.TryReadValue(ref fileHeader))
        {
            return null;
        }

        var fileHeaderOffset = stream.Position;

        BITMAPV5HEADER header = default;
        if (!stream.TryReadValue(ref header))
        {
            return null;
        }

        // A file whose info header is smaller than a V5 header has no color space field, so it
        // gives null. The read above may still succeed here by taking the bytes that follow the
        // smaller header.
        if (header.bV5Size < sizeof(BITMAPV5HEADER))
        {
            return null;
        }

        // Both the sRGB color space and the system default color space map to the shared sRGB
        // context.
        if (header.bV5CSType is LCS_sRGB or LCS_WINDOWS_COLOR_SPACE)
        {
            return ColorContexts.Srgb.CreateRef();
        }
        else if (header.bV5CSType is PROFILE_EMBEDDED)
        {
            // bV5ProfileData is counted from the start of the info header, right after the file
            // header. For example, a 3000-byte profile at offset 1148 in a 10000-byte file starts
            // at 14 + 1148 = 1162 and passes, since 3000 <= 10000 - 1162.
            var profileDataOffset = fileHeaderOffset + header.bV5ProfileData;
            if (profileDataOffset > stream.Length
                || header.bV5ProfileSize == 0
                || header.bV5ProfileSize > stream.Length - profileDataOffset)
            {
                return null;
            }

            stream.Position = profileDataOffset;

            using var profileBytes = new RentedArray<byte>(checked((int)header.bV5ProfileSize), true);

            stream.ReadExactly((Span<byte>)profileBytes);

            return ImagingFactory.Instance.CreateColorContext(profileBytes);
        }
        else
        {
            return null;
        }
    }

    public IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
    {
        return [];
    }

    public XmpPacket? TryGetXmpPacket()
    {
        return null;
    }

    public IEnumerable<CustomPropertyItem> GetCustomPropertyItems()
    {
        return [];
    }
}
