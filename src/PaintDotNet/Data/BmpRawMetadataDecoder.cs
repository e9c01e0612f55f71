/*
 * Reads a BMP file's color space from its V5 info header and exposes it as at most one EXIF
 * property item, while IPTC and XMP are always empty. GetExifPropertyItems seeks the shared stream
 * to the start and parses the file header and then the info header. Whatever happens, it puts the
 * stream back at the position it had on entry, so other readers of the same stream are unaffected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Data;

internal sealed class BmpRawMetadataDecoder
    : IMetadataDecoder
{
    private const uint LcsSrgb = 0x73524742;
    private const uint LcsWindowsColorSpace = 0x57696E20;
    private const uint ProfileEmbedded = 0x4D424544;

    private readonly Stream stream;

    public BmpRawMetadataDecoder(Stream stream)
    {
        this.stream = stream;
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        var originalPosition = this.stream.Position;

        try
        {
            IColorContext? colorContext;

            try
            {
                // Any non-critical failure while parsing, such as a truncated or malformed file,
                // is treated as having no color information instead of reaching the caller.
                colorContext = GetColorContext(this.stream);
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                colorContext = null;
            }

            if (colorContext is null)
            {
                return [];
            }

            var exifPropertyItem = ColorContextUtil.TryConvertToExifPropertyItem(colorContext);

            return exifPropertyItem is null
                ? []
                : [exifPropertyItem];
        }
        finally
        {
            this.stream.Position = originalPosition;
        }

        static unsafe IColorContext? GetColorContext(Stream stream)
        {
            stream.Position = 0;

            if (!stream.TryReadValue<BITMAPFILEHEADER>(out var fileHeader))
            {
                return null;
            }

            var infoHeaderPosition = stream.Position;

            if (!stream.TryReadValue<BITMAPV5HEADER>(out var infoHeader))
            {
                return null;
            }

            // Smaller info headers have no color space fields, and reading a V5-sized struct over
            // them picks up the bytes that follow, so they are rejected here.
            if (infoHeader.bV5Size < sizeof(BITMAPV5HEADER))
            {
                return null;
            }

            if (infoHeader.bV5CSType == LcsSrgb
                || infoHeader.bV5CSType == LcsWindowsColorSpace)
            {
                return ColorContexts.Srgb.CreateRef();
            }
            else if (infoHeader.bV5CSType == ProfileEmbedded)
            {
                // The profile offset is relative to the start of the info header, not the file;
                // e.g. a header at 14 with bV5ProfileData 1148 puts the profile at 1162.
                var profilePosition = infoHeaderPosition + infoHeader.bV5ProfileData;

                // A profile that claims more bytes than remain after its offset yields null
                // instead of a short read.
                if (infoHeader.bV5ProfileSize > stream.Length - profilePosition)
                {
                    return null;
                }

                stream.Position = profilePosition;

                var profile = new byte[infoHeader.bV5ProfileSize];
                stream.ReadExactly(profile.AsSpan());

                return ImagingFactory.Instance.CreateColorContext(profile);
            }
            else
            {
                return null;
            }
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

    public void Dispose()
    {
    }
}
