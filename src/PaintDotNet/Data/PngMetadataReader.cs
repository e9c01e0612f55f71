/*
 * Maps PNG metadata onto EXIF property items. A tEXt chunk with the keyword Software becomes the
 * EXIF Software tag encoded as ASCII, and the first frame's color contexts follow as converted
 * items. The method is an iterator, so the decoder is queried only when the result is enumerated,
 * and again on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class PngMetadataReader
        : MetadataReader
    {
        public PngMetadataReader(IBitmapDecoder decoder)
            : base(decoder)
        {
        }

        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
            if (Decoder.Frames.Count < 1 ||
                Decoder.Frames[0].Metadata is null)
            {
                yield break;
            }

            var frame0 = Decoder.Frames[0];
            var metadata = frame0.Metadata;

            if (metadata.TryGetMetadataByName("/tEXt/{str=Software}", out string software))
            {
                yield return new ExifPropertyItem(ExifPropertyKeys.Image.Software.Path, ExifConverter.EncodeAscii(software!.ToCharArray()));
            }

            IReadOnlyList<IColorContext>? colorContexts;

            // A failing ColorContexts read is treated as having no color contexts, so the Software
            // item already yielded still stands.
            try
            {
                colorContexts = frame0.ColorContexts;
            }
            catch (Exception)
            {
                colorContexts = Array.Empty<IColorContext>();
            }

            if (colorContexts is not null &&
                colorContexts.Any())
            {
                foreach (var pi in ColorContextUtil.ConvertToExifPropertyItems(colorContexts))
                {
                    yield return pi;
                }
            }
        }
    }
}
