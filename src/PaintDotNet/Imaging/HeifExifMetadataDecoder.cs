/*
 * Builds Exif items for a HEIF image from the base decoder's items and replaces two kinds.
 * Orientation is reread from the HEIF image properties, and color-space items are rebuilt from the
 * frame's color contexts. Sections are found under "/ifd", with Photo and GpsInfo reached through
 * tags 34665 and 34853. The whole result is built into a list before it is returned.
 */
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS1734 // XML comment has a typeparamref tag for 'XYZ', but there is no type parameter by that name

namespace PaintDotNet.Imaging;

internal sealed class HeifExifMetadataDecoder
    : ExifMetadataDecoder
{
    public HeifExifMetadataDecoder(IBitmapDecoder source)
        : base(source)
    {
    }

    protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
    {
        // Requires at least one frame, since frame 0 is read directly.
        IBitmapFrameDecode frame0 = Source.Frames[0];

        List<ExifPropertyItem> properties = [];

        // Everything except Orientation and ColorSpace
        foreach (var item in base.EnumerateExifPropertyItems().ToArrayIfDebug())
        {
            if (item.Path == ExifPropertyKeys.Image.Orientation.Path)
            {
                continue;
            }
            else if (ColorContextUtil.TryConvertFromExifPropertyItem(item) is IColorContext cc)
            {
                cc.Dispose();
                continue;
            }
            else
            {
                properties.Add(item);
            }
        }

        // Orientation
        if (frame0.Metadata?.TryGetMetadataByName("/heifProps/Orientation", out ushort? orientationOrNull) is true)
        {
            properties.Add(new ExifPropertyItem(ExifPropertyKeys.Image.Orientation.Path, ExifConverter.EncodeShort(orientationOrNull!.Value)));
        }

        // With no embedded contexts, the pixel format's default context is used instead, so a
        // color item can still be produced if it converts.
        var colorContexts = frame0.ColorContexts.ToList();

        if (colorContexts.Count == 0)
        {
            // Fall back to the default color context for the source's pixel format.
            colorContexts.Add(frame0.PixelFormat.CreateDefaultColorContext());
        }

        foreach (var cc in colorContexts)
        {
            if (ColorContextUtil.TryConvertToExifPropertyItem(cc) is ExifPropertyItem item)
            {
                properties.Add(item);
            }
        }

        return properties;
    }

    /// <summary>
    /// Each section yields at most one reader, and any other section yields none.
    /// </summary>
    protected override IEnumerable<IMetadataQueryReader> TryGetMetadataReadersForExifSection(IMetadataQueryReader metadata, ExifSection section)
    {
        switch (section)
        {
            case ExifSection.Image:
                if (metadata.TryGetMetadataByName("/ifd", out IMetadataQueryReader? imageSection))
                {
                    yield return imageSection!; // IFD0 is directly under the first /ifd element
                }

                break;

            case ExifSection.Photo:
                if (metadata.TryGetMetadataByName("/ifd/{ushort=34665}", out IMetadataQueryReader? photoSection))
                {
                    yield return photoSection!;
                }

                break;

            case ExifSection.GpsInfo:
                if (metadata.TryGetMetadataByName("/ifd/{ushort=34853}", out IMetadataQueryReader? gpsInfoSection))
                {
                    yield return gpsInfoSection!;
                }

                break;
        }
    }
}
