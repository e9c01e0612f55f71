/*
 * Gathers the first frame's PNG text chunks and bundles them into one custom property item. It
 * skips the XMP keyword, compared without regard to case, and any keyword that maps to an Exif
 * property path. When no text chunk remains, nothing is yielded.
 */
using PaintDotNet.Collections;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngCustomMetadataDecoder
    : CustomMetadataDecoder
{
    public PngCustomMetadataDecoder(IBitmapDecoder source)
        : base(source)
    {
    }

    protected override IEnumerable<CustomPropertyItem> EnumerateCustomPropertyItems()
    {
        var frame0 = this.Source.Frames[0];

        using var textChunkItems = PooledArrayList<(string, string)>.Get();

        foreach ((string keyword, string text) in PngMetadataHelpers.EnumerateTextChunks(frame0))
        {
            if (!keyword.Equals("XML:com.adobe.xmp", StringComparison.OrdinalIgnoreCase) &&
                !PngExifMetadataMapping.TryGetExifPropertyPath(keyword, out _))
            {
                textChunkItems.Add((keyword, text));
            }
        }

        if (textChunkItems.Count > 0)
        {
            var propertyItem = PngMetadataHelpers.ConvertTextChunksToCustomPropertyItem(textChunkItems);
            yield return propertyItem;
        }
    }
}
