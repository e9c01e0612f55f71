/*
 * Reads the GIF comment extension text from the first frame and yields each one as an Exif
 * UserComment item encoded as UTF-8. It holds its own reference to the decoder and frees it on
 * dispose. Items are produced lazily, so the decoder is read through that reference while the
 * caller enumerates.
 */
using System;
using PaintDotNet.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal sealed class GifExifMetadataDecoder
    : Disposable,
      IExifMetadataDecoder
{
    private IBitmapDecoder? source;

    public GifExifMetadataDecoder(IBitmapDecoder source)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        source.Free(disposing);
        base.Dispose(disposing);
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        // A decoder with no frames yields nothing, and so does a first frame with no metadata
        // reader.
        if (source!.Frames.Count >= 1)
        {
            // GIF "Comment" tag is the Exif "UserComment" tag
            IMetadataQueryReader? frame0QueryReader = source.Frames[0].Metadata;
            if (frame0QueryReader is null)
            {
                yield break;
            }

            // Each comment extension block can supply one comment, so several blocks can yield
            // several UserComment items.
            foreach (var applicationBlock in frame0QueryReader.FindReaders(static iqr => iqr.Location == "/commentext"))
            {
                ExifValue? value = null;

                // A non-critical failure while reading or converting one block is swallowed. That
                // block is skipped and the remaining blocks are still read.
                try
                {
                    if (applicationBlock.TryGetMetadataByName("/TextEntry", out object? variant)
                        && VariantHelpers.TryAsOrToString(variant, out string? text))
                    {
                        value = ExifConverter.EncodeUtf8(text);
                    }
                }
                catch (Exception ex) when (!ex.IsCriticalException())
                {
                }

                if (value is not null)
                {
                    yield return new ExifPropertyItem(ExifPropertyKeys.Photo.UserComment.Path, value);
                }
            }
        }
    }
}
