/*
 * Writes ExifPropertyItem values into the metadata of one frame being encoded.
 * CommitExifPropertyItems sorts the items: those that convert to a color context are collected and
 * set on the frame in a single call at the end, and the rest are written one by one as
 * "/{ushort=N}" entries into a writer for their section. Section writers are found at a path under
 * the IFD query path given to the constructor, and are created and attached when absent. The
 * encoder holds its own references to the target and frame, which Dispose releases.
 */
namespace PaintDotNet.Imaging;

internal class ExifMetadataEncoder
    : Disposable,
    IExifMetadataEncoder
{
    private IBitmapEncoder? target;
    private IBitmapFrameEncode? frame0;

    protected IBitmapEncoder Target => target!;

    protected IBitmapFrameEncode Frame0 => frame0!;

    /// <summary>
    /// Root query path of the IFD block; every section writer path starts with it.
    /// </summary>
    private readonly string ifdQueryPath;

    public ExifMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0,
        string ifdQueryPath)
    {
        Validate.IsNotNullOrWhiteSpace(ifdQueryPath, nameof(ifdQueryPath));

        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
        this.ifdQueryPath = ifdQueryPath;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref target, disposing);
        DisposableUtil.Free(ref frame0, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Does nothing when the frame has no metadata writer. Null items are skipped.
    /// </summary>
    public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
    {
        if (Frame0.Metadata is null)
        {
            return;
        }

        List<IColorContext> colorContexts = [];

        foreach (ExifPropertyItem epi in propertyItems)
        {
            if (epi == null)
            {
                continue;
            }

            using (IColorContext? colorContext = TryConvertPropertyItemToColorContext(epi))
            {
                if (colorContext is null)
                {
                    CommitExifPropertyItem(epi);
                }
                else
                {
                    // The using block disposes the converted context, so an extra reference is
                    // taken for the list; the finally block releases those extra references.
                    colorContexts.Add(colorContext.CreateRef());
                }
            }
        }

        try
        {
            // Called even when no item was a color context, so the frame's color contexts are
            // replaced by an empty list; a non-critical failure here is ignored and the metadata
            // already written is kept.
            Frame0.SetColorContexts(colorContexts);
        }
        catch (Exception ex) when (!ex.IsCriticalException())
        {
        }
        finally
        {
            colorContexts.FreeContents();
        }
    }

    private IColorContext? TryConvertPropertyItemToColorContext(ExifPropertyItem propertyItem)
    {
        IColorContext? colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

        if (colorContext is null)
        {
            return null;
        }

        // When a subclass reports that an Exif color space context can't be saved as such, the
        // context is converted to a profile before it is returned.
        if (colorContext.Type == ColorContextType.ExifColorSpace && !CanSaveExifColorSpaceAsColorContext(colorContext.ExifColorSpace))
        {
            return colorContext.AsOrToProfile();
        }
        else
        {
            return colorContext;
        }
    }

    /// <summary>
    /// Subclasses override this to force conversion to a profile; the default accepts every color
    /// space.
    /// </summary>
    protected virtual bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace) => true;

    private void CommitExifPropertyItem(ExifPropertyItem propertyItem)
    {
        if (Frame0.Metadata is null)
        {
            return;
        }

        // A null writer means the section's block could not be found or created, and the item is
        // silently skipped.
        using (IMetadataQueryWriter? metadata = TryGetExifSectionWriter(Frame0.Metadata, propertyItem.Path.Section))
        {
            if (metadata is null)
            {
                return;
            }

            if (ExifConverter.TryDecodeToVariant(propertyItem.Value, out object? value))
            {
                if (value is null)
                {
                    return;
                }

                // Builds a path relative to the section writer, so tag 274 becomes
                // "/{ushort=274}", the same form the decoder parses.
                string queryPath = $"/{{ushort={propertyItem.Path.TagID}}}";

                // A failed write is ignored, so one bad item does not stop the rest.
                if (!metadata.TrySetMetadataByName(queryPath, value))
                {
                    DebugUtil.NoOp();
                }
            }
        }
    }

    private IMetadataQueryWriter? TryGetExifSectionWriter(IMetadataQueryWriter rootMetadata, ExifSection section)
    {
        if (section == ExifSection.Main)
        {
            // This is the IFD section, written at the root.

            return TryGetIfdWriter(rootMetadata);
        }
        else if (section == ExifSection.Interop)
        {
            // Interop is set as a sub-object with a preferred vendor.

            using (IMetadataQueryWriter? photoWriter = TryGetExifSectionWriter(rootMetadata, ExifSection.Photo))
            {
                if (photoWriter is null)
                {
                    return null;
                }

                string path = $"{ifdQueryPath}/{{ushort=34665}}/{{ushort=40965}}";
                MetadataFormat metadataFormat = MetadataFormats.Interop;
                VendorID? preferredVendor = VendorIDs.Microsoft;

                return TryGetQueryWriter(rootMetadata, path, in metadataFormat, in preferredVendor);
            }
        }
        else
        {
            // Ensures the IFD block exists before a sub-block is attached under it; the writer
            // itself is only needed for that side effect and is disposed at once.
            using (IMetadataQueryWriter? ifdWriter = TryGetIfdWriter(rootMetadata))
            {
                if (ifdWriter is null)
                {
                    return null;
                }
            }

            MetadataFormat metadataFormat = ExifHelpers.GetMetadataFormatForExifSection(section);
            // The section's enum value is used directly as the tag of the sub-block under the IFD
            // path.
            string sectionQuery = $"/{{ushort={(ushort)section}}}";
            string path = $"{ifdQueryPath}{sectionQuery}";
            VendorID? preferredVendor = VendorIDs.Microsoft;

            return TryGetQueryWriter(rootMetadata, path, in metadataFormat, in preferredVendor);
        }
    }

    private IMetadataQueryWriter? TryGetIfdWriter(IMetadataQueryWriter rootMetadata)
    {
        return
            TryGetQueryWriter(
                rootMetadata,
                ifdQueryPath,
                MetadataFormats.Ifd,
                VendorIDs.Microsoft);
    }

    private IMetadataQueryWriter? TryGetQueryWriter(
        IMetadataQueryWriter rootMetadata,
        string path,
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor)
    {
        // A missing path or a null value both lead to creating a new writer of the requested
        // format and attaching it at the path.
        if (!rootMetadata.TryGetMetadataByName(path, out object? value)
            || value is null)
        {
            IMetadataQueryWriter writer = ImagingFactory.Instance.CreateQueryWriter(in metadataFormat, in preferredVendor);

            try
            {
                rootMetadata.SetMetadataByName(path, writer);
            }
            catch (PropertyNotFoundException)
            {
                // A PropertyNotFoundException from SetMetadataByName means the path can't be
                // attached here, so null is returned.
                return null;
            }

            return writer;
        }
        else
        {
            if (value is IObjectRef valueAsRef)
            {
                // An existing value is returned only if it can be viewed as a query writer; the
                // reference from TryGetMetadataByName is disposed either way, and anything else
                // yields null.
                IMetadataQueryWriter? valueAsWriter = valueAsRef.TryCreateRef<IMetadataQueryWriter>();
                valueAsRef.Dispose();

                if (valueAsWriter is not null)
                {
                    return valueAsWriter;
                }
            }

            return null;
        }
    }
}
