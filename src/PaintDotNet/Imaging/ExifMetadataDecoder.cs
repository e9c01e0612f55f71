/*
 * Reads Exif metadata from the first frame of a bitmap decoder and turns it into a flat list of
 * ExifPropertyItem values. Each ExifSection is visited in turn, its readers are queried by name,
 * and every entry whose name has the "/{ushort=N}" form and whose value can be encoded becomes an
 * item. Strip offset and byte count entries are dropped. Any color contexts on the frame are then
 * converted to items and appended after the metadata items. The decoder holds its own reference to
 * the source, which Dispose releases, so Source must not be used after disposal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PaintDotNet.Imaging;

internal partial class ExifMetadataDecoder : Disposable, IExifMetadataDecoder
{
    private IBitmapDecoder? source;

    protected IBitmapDecoder Source => source!;

    public ExifMetadataDecoder(IBitmapDecoder source)
    {
        // Takes a separate reference so the decoder's lifetime is independent of the caller's
        // copy, and Dispose can free it unconditionally.
        this.source = Validate.IsNotNull(source).CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);

        base.Dispose(disposing);
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        return EnumerateExifPropertyItems();
    }

    /// <summary>
    /// Returns an empty sequence when there are no frames or the first frame has no metadata; only
    /// frame 0 is ever read.
    /// </summary>
    protected virtual IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
    {
        if (Source.Frames.Count < 1)
        {
            return [];
        }
        else if (Source.Frames[0].Metadata is null)
        {
            return [];
        }

        List<ExifPropertyItem> epis = [];

        IBitmapFrameDecode frame0 = Source.Frames[0];

        if (frame0.Metadata is not null)
        {
            // ToArray drains the lazy enumerator right away, which also runs the per-reader
            // Dispose calls inside it before the list is returned.
            ExifPropertyItem[] epiArray = EnumerateExifPropertyItems(frame0.Metadata).ToArray();
            epis.AddRange(epiArray);
        }

        IReadOnlyList<IColorContext>? colorContexts;
        try
        {
            // Reading ColorContexts can throw for some images; a non-critical exception is treated
            // the same as having no color contexts, so metadata items are still returned.
            colorContexts = frame0.ColorContexts;
        }
        catch (Exception ex) when (!ex.IsCriticalException())
        {
            colorContexts = null;
        }

        if (colorContexts is not null && colorContexts.Any())
        {
            ExifPropertyItem[] epiArray = ColorContextUtil.ConvertToExifPropertyItems(colorContexts).ToArray();
            epis.AddRange(epiArray);
        }

        return epis;
    }

    private IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems(
        IMetadataQueryReader metadata)
    {
        // Visits every ExifSection value, and within a section the items come in reader order, so
        // the result is grouped by section.
        foreach (ExifSection section in EnumUtil.GetValues<ExifSection>())
        {
            foreach (ExifPropertyItem epi in EnumerateExifPropertyItems(metadata, section))
            {
                if (ShouldIncludeExifPropertyItem(epi))
                {
                    yield return epi;
                }
            }
        }
    }

    /// <summary>
    /// Strip offsets and byte counts describe where pixel data sat in the source file, so they are
    /// excluded; every other path is kept.
    /// </summary>
    protected static bool ShouldIncludeExifPropertyItem(ExifPropertyItem propertyItem)
    {
        if (propertyItem.Path == ExifPropertyKeys.Image.StripOffsets.Path ||
            propertyItem.Path == ExifPropertyKeys.Image.StripByteCounts.Path)
        {
            return false;
        }

        return true;
    }

    private IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems(
        IMetadataQueryReader metadata,
        ExifSection section)
    {
        // Entries with a null value are skipped before conversion, because
        // TryConvertToExifPropertyItem validates that its value is not null.
        foreach (IMetadataQueryReader reader in TryGetMetadataReadersForExifSection(metadata, section))
        {
            foreach ((string? name, object? value) in reader.GetValues())
            {
                if (value is not null)
                {
                    ExifPropertyItem? epi = TryConvertToExifPropertyItem(section, name, value);

                    if (epi != null)
                    {
                        yield return epi;
                    }
                }
            }

            // The reader is disposed only after all of its values have been enumerated.
            reader.Dispose();
        }
    }

    /// <summary>
    /// Passes the caller's predicate together with a second condition that is false for any reader
    /// whose format is XMP.
    /// </summary>
    private static IEnumerable<IMetadataQueryReader> FindNonXmpReaders(IMetadataQueryReader metadata, Func<IMetadataQueryReader, bool> predicate) =>
        metadata.FindReaders(
            predicate,
            r => r.GetMetadataFormat() != MetadataFormats.Xmp);

    /// <summary>
    /// Matches a relative query name such as "/{ushort=274}" and captures the digits, here "274".
    /// </summary>
    [GeneratedRegex(@"\/\{ushort=([0-9]*)\}", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
    private static partial Regex GetRelativeUShortTagRegex();

    /// <summary>
    /// Returns null when the digits are missing or fail to parse, for example when they overflow
    /// int, and also when the number is above 65535, so "/{ushort=70000}" gives null and
    /// "/{ushort=274}" gives 274.
    /// </summary>
    private static int? TryGetExifTagID(Regex regex, string name)
    {
        Match match = regex.Match(name);

        if (match.Groups.Count < 2)
        {
            return null;
        }

        if (!int.TryParse(match.Groups[1].Value, out int result))
        {
            return null;
        }

        if (result < 0 || result > ushort.MaxValue)
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Throws when name is blank or value is null; it returns null when the name carries no tag ID
    /// or the value can't be encoded as an ExifValue.
    /// </summary>
    private static ExifPropertyItem? TryConvertToExifPropertyItem(ExifSection section, string name, object value)
    {
        Validate.Begin()
            .IsNotNullOrWhiteSpace(name, nameof(name))
            .IsNotNull(value, nameof(value))
            .Check();

        if (value is null)
        {
            return null;
        }

        int? tagIDn = TryGetExifTagID(GetRelativeUShortTagRegex(), name);
        if (tagIDn is null)
        {
            return null;
        }
        // The cast can't truncate because TryGetExifTagID already limits the result to 0..65535.
        ushort tagID = (ushort)tagIDn;

        if (ExifConverter.TryEncodeVariant(value, out ExifValue ev))
        {
            return new ExifPropertyItem(section, tagID, ev);
        }
        else
        {
            return null;
        }
    }
}
