/*
 * Writes EXIF property items into the metadata of a bitmap encoder's first frame, under the IFD
 * query path given at construction. CommitExifPropertyItems sends each item one of two ways: items
 * that convert to a color context are gathered and set on the frame together, and the rest are
 * written one tag at a time into a query writer for their EXIF section. TryGetExifSectionWriter
 * makes sure the parent blocks exist first, then TryGetQueryWriter reuses an existing block or
 * creates and attaches a new one. Missing metadata, unsupported paths and values that can't be
 * decoded or set are skipped without error.
 */
using System.Globalization;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal class ExifEncoder
    : Disposable,
      IExifEncoder
{
    private IBitmapEncoder? target;
    private IBitmapFrameEncode? frame0;

    private readonly string ifdQueryPath;

    protected IBitmapEncoder Target => this.target;
    protected IBitmapFrameEncode Frame0 => this.frame0;

    public ExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0, string ifdQueryPath)
    {
        Validate.IsNotNullOrWhiteSpace(ifdQueryPath, nameof(ifdQueryPath));

        // Both objects get their own references here, which Dispose releases.
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
        this.ifdQueryPath = ifdQueryPath;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.target, disposing);
        DisposableUtil.Free(ref this.frame0, disposing);
        base.Dispose(disposing);
    }

    public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
    {
        // Without a frame metadata writer nothing is written, not even the color contexts.
        if (this.Frame0.Metadata is null)
        {
            return;
        }

        var convertedColorContexts = new List<IColorContext>();

        foreach (var propertyItem in propertyItems)
        {
            if (propertyItem == null)
            {
                continue;
            }

            // The converted context is disposed at the end of each pass, so the list keeps its own
            // reference taken below.
            using var colorCtx = this.TryConvertPropertyItemToColorContext(propertyItem);

            if (colorCtx is null)
            {
                this.CommitExifPropertyItem(propertyItem);
                continue;
            }

            convertedColorContexts.Add(colorCtx.CreateRef());
        }

        try
        {
            // This is called even when no item converted, in which case the list is empty.
            this.Frame0.SetColorContexts(convertedColorContexts);
        }
        catch (Exception ex) when (!ex.IsCriticalException())
        {
            // Nothing to do. This is best effort.
        }
        finally
        {
            // Releases the references added to the list, whether or not setting them succeeded.
            convertedColorContexts.FreeContents();
        }
    }

    private IColorContext? TryConvertPropertyItemToColorContext(ExifPropertyItem propertyItem)
    {
        var colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);
        if (colorContext is null)
        {
            return null;
        }

        // CICP color spaces that can't be saved as they are get converted to a profile.
        if (colorContext.Type == ColorContextType.Cicp && !this.CanSaveExifColorSpaceAsColorContext(colorContext.ExifColorSpace))
        {
            // A subclass that rejects this CICP color space gets a profile-based context instead.
            return colorContext.AsOrToProfile();
        }

        return colorContext;
    }

    /// <summary>
    /// Returning false makes every CICP color context from an EXIF item be converted to a profile
    /// before saving.
    /// </summary>
    protected virtual bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace) => true;

    private void CommitExifPropertyItem(ExifPropertyItem propertyItem)
    {
        if (this.Frame0.Metadata is null)
        {
            return;
        }

        using var sectionWriter = this.TryGetExifSectionWriter(this.Frame0.Metadata, propertyItem.Path.Section);
        if (sectionWriter is null)
        {
            return;
        }

        if (ExifConverter.TryDecodeToVariant(propertyItem.Value, out object? value))
        {
            if (value is null)
            {
                return;
            }

            // The path is relative to the section writer, for example TagID 274 gives
            // "/{ushort=274}"; the doubled braces are format escapes for literal braces.
            string queryPath = string.Format(CultureInfo.InvariantCulture, "/{{ushort={0}}}", propertyItem.Path.TagID);

            if (!sectionWriter.TrySetMetadataByName(queryPath, value))
            {
                // A value the writer refuses is dropped.
                DebugUtil.NoOp();
            }
        }
    }

    private IMetadataQueryWriter? TryGetExifSectionWriter(IMetadataQueryWriter rootMetadata, ExifSection section)
    {
        if (section == ExifSection.Ifd)
        {
            return this.TryGetIfdWriter(rootMetadata);
        }

        if (section == ExifSection.Interop)
        {
            // The Photo writer is fetched, creating it if needed, only so that block exists before
            // the nested Interop path is set; it is released right away.
            using (var exifDataWriter = this.TryGetExifSectionWriter(rootMetadata, ExifSection.Photo))
            {
                if (exifDataWriter is null)
                {
                    return null;
                }

                string queryPath = this.ifdQueryPath + "/{ushort=34665}/{ushort=40965}";
                return this.TryGetQueryWriter(rootMetadata, queryPath, MetadataFormats.Interop, VendorIDs.MicrosoftBuiltIn);
            }
        }
        else
        {
            // Only ensures the IFD block exists; the writer itself is released at once.
            using (var ifdMetadataWriter = this.TryGetIfdWriter(rootMetadata))
            {
                if (ifdMetadataWriter is null)
                {
                    return null;
                }
            }

            var format = section.GetMetadataFormatForExifSection();
            // The section's enum value, cast to ushort, is the tag number in the path.
            string sectionQueryString = string.Format(CultureInfo.InvariantCulture, "/{{ushort={0}}}", (ushort)section);
            string queryPath = this.ifdQueryPath + sectionQueryString;
            return this.TryGetQueryWriter(rootMetadata, queryPath, format, VendorIDs.MicrosoftBuiltIn);
        }
    }

    private IMetadataQueryWriter? TryGetIfdWriter(IMetadataQueryWriter rootMetadata)
    {
        return this.TryGetQueryWriter(rootMetadata, this.ifdQueryPath, MetadataFormats.Ifd, VendorIDs.MicrosoftBuiltIn);
    }

    private IMetadataQueryWriter? TryGetQueryWriter(IMetadataQueryWriter rootMetadata, string path, MetadataFormat metadataFormat, VendorID? preferredVendor)
    {
        // An existing block at the path is reused; otherwise a new writer of the requested format
        // is created and attached.
        if (!rootMetadata.TryGetMetadataByName(path, out object? value)
            || value is null)
        {
            var metadataWriter = ImagingFactory.Instance.CreateQueryWriter(metadataFormat, preferredVendor);

            try
            {
                // PropertyNotFoundException means the container can't hold this path, so null is
                // returned.
                rootMetadata.SetMetadataByName(path, metadataWriter);
            }
            catch (PropertyNotFoundException)
            {
                // The path isn't supported here. Ignore and return null.
                return null;
            }

            return metadataWriter;
        }
        else
        {
            if (value is IObjectRef objectRef)
            {
                // The reference from the lookup is released after casting; a value that isn't a
                // query writer gives null.
                var objectRefCast = objectRef.TryCreateRef<IMetadataQueryWriter>();
                objectRef.Dispose();

                if (objectRefCast is not null)
                {
                    return objectRefCast;
                }
            }

            return null;
        }
    }
}
