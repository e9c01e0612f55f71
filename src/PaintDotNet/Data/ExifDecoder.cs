/*
 * Reads EXIF property items from frame 0 of a bitmap decoder, holding its own reference to the
 * decoder until disposal. The public entry point collects the items from each EXIF section's
 * metadata readers, turning '/{ushort=N}' names into tag IDs and values into EXIF values, drops
 * the strip offset and byte count tags, and then appends items converted from the frame's color
 * contexts. Subclasses can replace the whole enumeration and supply the per-section readers.
 */
using System.Text.RegularExpressions;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal partial class ExifDecoder
    : Disposable,
      IExifDecoder
{
    private IBitmapDecoder source;
    protected IBitmapDecoder Source => this.source;

    public ExifDecoder(IBitmapDecoder source)
    {
        // Takes a separate reference on the decoder so the caller may release its own; Dispose
        // frees it.
        this.source = Validate.IsNotNull(source).CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems() => this.EnumerateExifPropertyItems();

    protected virtual IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
    {
        // With no frames or no metadata on frame 0 nothing is read, not even color contexts.
        if (this.Source.Frames.Count < 1 || this.Source.Frames[0].Metadata is null)
        {
            return Array.Empty<ExifPropertyItem>();
        }

        List<ExifPropertyItem> list = [];

        IBitmapFrameDecode frame0 = this.Source.Frames[0];

        if (frame0.Metadata is not null)
        {
            // Materialized at once, so each section reader is fully read and disposed before the
            // color contexts are queried.
            var metadataPropertyItems = this.EnumerateExifPropertyItems(frame0.Metadata).ToArrayEx();
            list.AddRange(metadataPropertyItems);
        }

        IReadOnlyList<IColorContext>? colorContexts;
        
        try
        {
            colorContexts = frame0.ColorContexts;
        }
        catch (Exception)
        {
            // Not all decoders will support this
            // such as HEIF thumbnails
            colorContexts = null;
        }

        // Color contexts become extra property items placed after the metadata items in the
        // returned list.
        if (colorContexts is not null && colorContexts.Any())
        {
            var colorContextPropertyItems = ColorContextUtil.ConvertToExifPropertyItems(colorContexts).ToArrayEx();
            list.AddRange(colorContextPropertyItems);
        }

        return list;
    }

    private IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems(IMetadataQueryReader metadata)
    {
        // Sections are walked in the order EnumUtil yields the ExifSection values, and each
        // section's items are filtered before being yielded lazily.
        foreach (var section in EnumUtil.GetValues<ExifSection>())
        {
            foreach (var propertyItem in EnumerateExifPropertyItems(metadata, section))
            {
                if (ShouldIncludeExifPropertyItem(propertyItem))
                {
                    yield return propertyItem;
                }
            }
        }
    }

    private static bool ShouldIncludeExifPropertyItem(ExifPropertyItem propertyItem)
    {
        // Strip offset and byte count tags are dropped; every other tag passes.
        if (propertyItem.Path == ExifPropertyKeys.Image.StripOffsets.Path ||
            propertyItem.Path == ExifPropertyKeys.Image.StripByteCounts.Path)
        {
            return false;
        }

        return true;
    }

    private IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems(IMetadataQueryReader metadata, ExifSection section)
    {
        foreach (var sectionMetadataReader in TryGetMetadataReadersForExifSection(metadata, section))
        {
            // Null values are skipped, and entries whose names carry no usable tag ID or whose
            // values cannot be encoded are dropped by the conversion.
            foreach (var kvp in sectionMetadataReader.GetValues())
            {
                if (kvp.Value is not null)
                {
                    ExifPropertyItem? propertyItem = TryConvertToExifPropertyItem(section, kvp.Key, kvp.Value);

                    if (propertyItem is not null)
                    {
                        yield return propertyItem;
                    }
                }
            }

            // Each reader is disposed after all of its values have been read.
            sectionMetadataReader.Dispose();
        }
    }

    private static IEnumerable<IMetadataQueryReader> FindNonXmpReaders(
        IMetadataQueryReader metadata,
        Func<IMetadataQueryReader, bool> predicate)
    {
        return metadata.FindReaders(
            predicate,
            r => r.Format != MetadataFormats.XMP);
    }

    /// <summary>
    /// Matches the first '/{ushort=N}' segment in a name, ignoring case, and captures the digits;
    /// the digit run may be empty.
    /// </summary>
    [GeneratedRegex("\\/\\{ushort=([0-9]*)\\}", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
    private static partial Regex GetRelativeUShortTagRegex();

    private static int? TryGetExifTagID(
        Regex regex,
        string name)
    {
        var match = regex.Match(name);

        if (match.Groups.Count < 2)
        {
            return null;
        }

        // Empty digits, as in '/{ushort=}', or a digit run too long for int fail to parse and give
        // null.
        if (!int.TryParse(match.Groups[1].Value, out int value))
        {
            return null;
        }

        // Keeps the later cast to ushort exact: '/{ushort=271}' gives 271, while '/{ushort=70000}'
        // gives null.
        if (value is < 0 or > 65535)
        {
            return null;
        }
        
        return value;
    }

    private static ExifPropertyItem? TryConvertToExifPropertyItem(
        ExifSection section,
        string name,
        object? value)
    {
        Validate.Begin()
            .IsNotNullOrWhiteSpace(name)
            .IsNotNull(value)
            .Check();

        if (value is null)
        {
            return null;
        }

        int? tagIDMaybe = TryGetExifTagID(GetRelativeUShortTagRegex(), name);

        if (tagIDMaybe is null)
        {
            return null;
        }

        ushort tagID = (ushort)tagIDMaybe.Value;

        // Values the converter cannot express as an EXIF value produce no item.
        if (ExifConverter.TryEncodeVariant(value, out ExifValue exifValue))
        {
            return new ExifPropertyItem(section, tagID, exifValue);
        }

        return null;
    }
}
