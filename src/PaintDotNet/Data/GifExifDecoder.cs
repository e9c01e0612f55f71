using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class GifExifDecoder
    : Disposable,
      IExifDecoder
{
    private IBitmapDecoder? source;

    public GifExifDecoder(IBitmapDecoder source)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Yields one UserComment item for each metadata reader of frame 0, where the comments are
    /// written, that has a readable TextEntry, so several GIF comments give several items.
    /// </summary>
    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        // A GIF with no frames gives no items.
        if (source.Frames.Count >= 1)
        {
            var frame0Metadata = source.Frames[0].Metadata;
            if (frame0Metadata is null)
            {
                yield break;
            }

            foreach (var metadataQueryReader in frame0Metadata.FindReaders(r => true))
            {
                // Metadata comments appear like any other metadata item in GIF, e.g. the query path for the first metadata comment item is "/Comment/TextEntry"
                ExifValue? commentProperty = null;
                try
                {
                    if (metadataQueryReader.TryGetMetadataByName("/TextEntry", out object? textEntryObj)
                        && VariantHelpers.TryAsOrToString(textEntryObj, out string? textEntry))
                    {
                        // The comment is stored as UTF-8 whatever its encoding in the file.
                        commentProperty = ExifConverter.EncodeUtf8(textEntry);
                    }
                }
                catch (Exception ex) when (!ex.IsCriticalException())
                {
                    // Some versions of Windows throw an exception for missing query paths like this one
                }

                if (commentProperty is not null)
                {
                    // GIF comments go in as Exif UserComment so they can be carried to other
                    // formats and back.
                    yield return new ExifPropertyItem(ExifPropertyKeys.Photo.UserComment.Path, commentProperty);
                }
            }
        }
    }
}
