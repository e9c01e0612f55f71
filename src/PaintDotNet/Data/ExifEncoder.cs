/*
 * Writes EXIF property items into the metadata of an encoder's frame 0, holding references on the
 * encoder and frame until disposal. Items that convert to color contexts are gathered and set on
 * the frame together at the end; all others are written as '/{ushort=N}' tags under a section
 * writer. Section writers are found under the IFD root path given to the constructor, or created
 * and attached there when missing, with the parent IFD opened first so nested sections have
 * somewhere to sit.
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
    private IBitmapEncoder target;
    protected IBitmapEncoder Target => this.target;

    private IBitmapFrameEncode frame0;
    protected IBitmapFrameEncode Frame0 => this.frame0;

    /// <summary>
    /// Query path of the IFD root that every section path is built from, such as '/ifd' for HEIF.
    /// </summary>
    private readonly string ifdQueryPath;

    public ExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0, string ifdQueryPath)
    {
        Validate.IsNotNullOrWhiteSpace(ifdQueryPath);

        // Own references are taken here and released in Dispose.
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
        // Without a metadata writer on frame 0 nothing is written, color contexts included.
        if (this.Frame0.Metadata is null)
        {
            return;
        }

        List<IColorContext> colorContexts = [];

        foreach (var propertyItem in propertyItems)
        {
            if (propertyItem is not null)
            {
                using IColorContext? colorContext = TryConvertPropertyItemToColorContext(propertyItem);
                
                if (colorContext is null)
                {
                    CommitExifPropertyItem(propertyItem);
                    continue;
                }

                // The using declaration disposes the converted context, so the list keeps its own
                // reference.
                colorContexts.Add(colorContext.CreateRef());
            }
        }

        try
        {
            // Called even when the list is empty; a failure here leaves the tags already written
            // in place.
            Frame0.SetColorContexts(colorContexts);
        }
        catch (Exception)
        {
            DebugUtil.NoOp();
        }
        finally
        {
            // Releases the references taken when the contexts were collected.
            DisposableUtil.FreeContents(colorContexts);
        }
    }

    private IColorContext? TryConvertPropertyItemToColorContext(ExifPropertyItem propertyItem)
    {
        IColorContext? colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

        if (colorContext is null)
        {
            return null;
        }

        // EXIF-type color spaces the subclass rejects return null, so the item is written as an
        // ordinary tag instead.
        if (colorContext.Type == ColorContextType.Exif &&
            !CanSaveExifColorSpaceAsColorContext(colorContext.ExifColorSpace))
        {
            return null;
        }

        return colorContext;
    }

    /// <summary>
    /// Accepts every color space by default.
    /// </summary>
    protected virtual bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
    {
        return true;
    }

    private void CommitExifPropertyItem(ExifPropertyItem propertyItem)
    {
        if (this.Frame0.Metadata is null)
        {
            return;
        }

        using IMetadataQueryWriter? sectionMetadata = TryGetExifSectionWriter(this.Frame0.Metadata, propertyItem.Path.Section);

        if (sectionMetadata is null)
        {
            return;
        }

        if (ExifConverter.TryDecodeToVariant(propertyItem.Value, out object? value))
        {
            if (value is null)
            {
                return;
            }

            // A tag ID of 271 yields the name '/{ushort=271}'.
            string tagName = "/{ushort=" + propertyItem.Path.TagID.ToString(CultureInfo.InvariantCulture) + "}";

            // A tag the writer refuses is skipped without error.
            if (!sectionMetadata.TrySetMetadataByName(tagName, value))
            {
                DebugUtil.NoOp();
            }
        }
    }

    private IMetadataQueryWriter? TryGetExifSectionWriter(
        IMetadataQueryWriter rootMetadata,
        ExifSection section)
    {
        if (section == ExifSection.ImageFileDirectory)
        {
            return TryGetIfdWriter(rootMetadata);
        }
        else if (section == ExifSection.InteropIfd)
        {
            // Opening the EXIF IFD writer creates it when absent, so the interop block has a
            // parent; the writer itself is only released.
            using var exifIfdMetadata = TryGetExifSectionWriter(rootMetadata, ExifSection.ExifIfd);

            if (exifIfdMetadata is null)
            {
                return null;
            }

            // With '/ifd' as root this is '/ifd/{ushort=34665}/{ushort=40965}'.
            string sectionPath = $"{ifdQueryPath}/{{ushort=34665}}/{{ushort=40965}}";
            
            return TryGetQueryWriter(rootMetadata, sectionPath, MetadataFormats.Interop, VendorIDs.MicrosoftBuiltIn);
        }
        else
        {
            // Ensures the root IFD exists before a child section is attached; only its presence
            // matters here.
            using (var ifdMetadata = TryGetIfdWriter(rootMetadata))
            {
                if (ifdMetadata is null)
                {
                    return null;
                }
            }

            MetadataFormat metadataFormat = ExifHelpers.GetMetadataFormatForExifSection(section);
            // The section's numeric value is the tag its block sits under, so a value of 34853
            // with root '/ifd' gives '/ifd/{ushort=34853}'.
            string tagSectionName = "/{ushort=" + ((ushort)section).ToString(CultureInfo.InvariantCulture) + "}";
            string sectionPath = ifdQueryPath + tagSectionName;
            return TryGetQueryWriter(rootMetadata, sectionPath, metadataFormat, VendorIDs.MicrosoftBuiltIn);
        }
    }

    private IMetadataQueryWriter? TryGetIfdWriter(IMetadataQueryWriter rootMetadata)
    {
        return TryGetQueryWriter(rootMetadata, this.ifdQueryPath, MetadataFormats.Ifd, VendorIDs.MicrosoftBuiltIn);
    }

    private IMetadataQueryWriter? TryGetQueryWriter(
        IMetadataQueryWriter rootMetadata,
        string path,
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor)
    {
        // A missing or null entry gets a new empty writer of the requested format attached at the
        // path.
        if (!rootMetadata.TryGetMetadataByName(path, out object? subBlockWriterAsObject) || subBlockWriterAsObject is null)
        {
            using IMetadataQueryWriter subBlockWriter = ImagingFactory.Instance.CreateQueryWriter(metadataFormat, preferredVendor);

            try
            {
                rootMetadata.SetMetadataByName(path, subBlockWriter);
            }
            catch (PropertyNotFoundException)
            {
                // A path the root cannot hold yields null instead of an exception.
                return null;
            }

            // The using declaration releases the local reference, so an extra one is handed to the
            // caller.
            return subBlockWriter.CreateRef();
        }
        
        if (subBlockWriterAsObject is IObjectRef objRef)
        {
            // An existing entry is returned only if it exposes a query writer; the object
            // reference is released either way, and any other entry type gives null.
            IMetadataQueryWriter? writer = objRef.TryCreateRef<IMetadataQueryWriter>();
            objRef.Dispose();
            
            if (writer is not null)
            {
                return writer;
            }
        }

        return null;
    }
}
