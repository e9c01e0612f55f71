/*
 * Writes Exif property items into a GIF's first frame. Only UserComment is supported; it is stored
 * as a GIF comment extension whose TextEntry holds the text, and every other item is skipped. It
 * holds references to the encoder, the frame and the imaging component factory, and frees them all
 * on dispose.
 */
using PaintDotNet.Collections;
using System.Collections.Generic;

#pragma warning disable IDE0060

namespace PaintDotNet.Imaging;

internal sealed class GifExifMetadataEncoder
    : Disposable,
      IExifMetadataEncoder
{
    private IBitmapEncoder? target;
    private IBitmapFrameEncode? frame0;
    private IImagingComponentFactory? factory;

    public GifExifMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
    {
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
        factory = ImagingFactory.Instance!.CreateRef<IImagingComponentFactory>();
    }

    protected override void Dispose(bool disposing)
    {
        target.Free(disposing);
        frame0.Free(disposing);
        factory.Free(disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The bool from each attempt is ignored, so items that cannot be written are dropped without
    /// any report to the caller.
    /// </summary>
    public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
    {
        foreach (var propertyItem in propertyItems)
        {
            TryCommitExifPropertyItem(propertyItem);
        }
    }

    private bool TryCommitExifPropertyItem(ExifPropertyItem propertyItem)
    {
        // Only a UserComment that decodes to a variant is handled. Any other path, a failed
        // decode, or a variant that is not text returns false.
        if (propertyItem.Path == ExifPropertyKeys.Photo.UserComment.Path
            && ExifConverter.TryDecodeToVariant(propertyItem.Value, out object? variant))
        {
            if (!VariantHelpers.TryAsOrToCharArray(variant, out char[]? chars))
            {
                return false;
            }

            // The frame's block writer and the comment writer are both disposed at method end by
            // these using declarations, after AddWriter has run.
            var frameQueryWriter = frame0!.CreateRef<IMetadataBlockWriter>();
            using var frameQueryWriterCleanup = frameQueryWriter;

            MetadataFormat metadataFormat = MetadataFormats.GifComment;
            VendorID? vendorID = VendorIDs.Microsoft;

            var commentWriter = this.factory!.CreateMetadataWriter(in metadataFormat, in vendorID, MetadataCreationOptions.Default);
            using var commentWriterCleanup = commentWriter;

            // Each call builds a new comment writer and adds it, so several UserComment items add
            // several comment blocks.
            commentWriter.SetValue(null, "/TextEntry", chars);
            frameQueryWriter.AddWriter(commentWriter);

            return true;
        }

        return false;
    }
}
