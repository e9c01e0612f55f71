/*
 * Builds EXIF items from a PNG's first frame. The tEXt Software entry becomes the EXIF Software
 * tag, and the frame's color contexts become EXIF items via ConvertToExifPropertyItems. The items
 * are yielded lazily, so nothing is read until the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class PngExifDecoder
        : ExifDecoder
    {
        public PngExifDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
            // With no frames, the sequence is empty. If the first frame has no metadata, yield
            // break ends it before color contexts are read as well.
            if (this.Source.Frames.Count >= 1)
            {
                if (Source.Frames[0].Metadata is null)
                {
                    yield break;
                }

                var frame0 = this.Source.Frames[0];
                var frame0Metadata = frame0.Metadata;

                if (frame0Metadata != null)
                {
                    if (frame0Metadata.TryGetMetadataByName("/tEXt/{str=Software}", out string? frame0Software))
                    {
                        // The text is re-encoded as EXIF ASCII bytes under the Software tag's
                        // path.
                        yield return new(ExifPropertyKeys.Image.Software.Path, ExifConverter.EncodeAscii(frame0Software.ToCharArray()));
                    }
                }

                IReadOnlyList<IColorContext>? frameColorContexts;
                // A failure reading color contexts counts as having none, so any Software item
                // already yielded still stands.
                try
                {
                    frameColorContexts = frame0.ColorContexts;
                }
                catch (Exception)
                {
                    frameColorContexts = Array.Empty<IColorContext>();
                }

                if (frameColorContexts is not null && frameColorContexts.Any())
                {
                    foreach (var exifPropertyItem in frameColorContexts.ConvertToExifPropertyItems())
                    {
                        yield return exifPropertyItem;
                    }
                }
            }
        }
    }
}
