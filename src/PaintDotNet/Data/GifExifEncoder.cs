using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class GifExifEncoder
    : Disposable,
      IExifEncoder
{
    private IBitmapEncoder? target;
    private IBitmapFrameEncode? frame0;
    private IImagingComponentFactory? factory;

    public GifExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        this.target = target.CreateRef();
        this.frame0 = frame0.CreateRef();
        // Holds its own factory reference for making comment writers and releases it on dispose.
        this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.target, disposing);
        DisposableUtil.Free(ref this.frame0, disposing);
        DisposableUtil.Free(ref this.factory, disposing);
        base.Dispose(disposing);
    }

    public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
    {
        // Results are ignored: items other than UserComment, and ones that can't be read as text,
        // are skipped.
        foreach (var item in propertyItems)
        {
            this.TryCommitExifPropertyItem(item);
        }
    }

    private bool TryCommitExifPropertyItem(ExifPropertyItem propertyItem)
    {
        if (propertyItem.Path == ExifPropertyKeys.Photo.UserComment.Path
            && ExifConverter.TryDecodeToVariant(propertyItem.Value, out object? value))
        {
            if (!VariantHelpers.TryAsOrToCharArray(value, out char[]? text))
            {
                return false;
            }

            // GIF only has one extension block per frame, so always add the metadata comment to the Metadata root reader.
            // If we place the comment under /Comment, then GIF will treat it as a separate item and add a new comment block every time we save.
            using var blockWriter = frame0.CreateRef<IMetadataBlockWriter>();
            using var metadataWriter = this.factory.CreateMetadataWriter(MetadataFormats.GifComment, VendorIDs.MicrosoftBuiltIn);
            // Each call adds a new comment block, so duplicate UserComment items give duplicate
            // comments.
            metadataWriter.SetValue(null, "TextEntry", text);
            blockWriter.AddWriter(metadataWriter);
            return true;
        }

        return false;
    }
}
