using PaintDotNet.Collections;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

/// <summary>
/// Reads EXIF from HEIF images, taking orientation from the HEIF properties instead of the EXIF
/// tag.
/// </summary>
internal sealed class HeifExifDecoder
    : ExifDecoder
{
    public HeifExifDecoder(IBitmapDecoder source)
        : base(source)
    {
    }

    protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
    {
        List<ExifPropertyItem> list = [];

        // HEIF files usually don't save Orientation correctly in EXIF.
        // https://nokiatech.github.io/heif/technical.html says that
        // "the Orientation tag in the HEIF file, is not intended for image display purposes and should be ignored by
        // a display application." Yet it still writes it to EXIF.
        var exifItems = base.EnumerateExifPropertyItems().Where((pi) => pi.Path != ExifPropertyKeys.Image.Orientation.Path).ToArrayEx();
        list.AddRange(exifItems);

        // Try to properly parse the HEIF property
        if (this.Source.Frames[0].Metadata is not null &&
            this.Source.Frames[0].Metadata!.TryGetMetadataByName("/heifProps/Orientation", out ushort? orientationProp))
        {
            var item = new ExifPropertyItem(
                ExifPropertyKeys.Image.Orientation.Path,
                ExifConverter.EncodeShort(orientationProp!.Value));
            list.Add(item);
        }

        return list;
    }

    /// <summary>
    /// Only the main, EXIF and GPS IFDs are read from HEIF; 34665 and 34853 are the tags that link
    /// to the EXIF and GPS IFDs. Other sections yield nothing.
    /// </summary>
    protected override IEnumerable<IMetadataQueryReader> TryGetMetadataReadersForExifSection(IMetadataQueryReader metadata, ExifSection section)
    {
        if (section == ExifSection.ImageFileDirectory &&
            metadata.TryGetMetadataByName("/ifd", out IMetadataQueryReader? ifdReader))
        {
            yield return ifdReader;
        }

        if (section == ExifSection.ExifIfd &&
            metadata.TryGetMetadataByName("/ifd/{ushort=34665}", out IMetadataQueryReader? exifIfdReader))
        {
            yield return exifIfdReader;
        }

        if (section == ExifSection.GpsIfd &&
            metadata.TryGetMetadataByName("/ifd/{ushort=34853}", out IMetadataQueryReader? gpsIfdReader))
        {
            yield return gpsIfdReader;
        }
    }
}
