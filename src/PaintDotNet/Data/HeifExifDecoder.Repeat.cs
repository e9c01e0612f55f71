/*
 * Reads EXIF property items from a HEIF image and replaces any EXIF Orientation tag with the
 * orientation value stored in the HEIF properties. It also tells the base decoder where each EXIF
 * section sits in the metadata tree. The image IFD is at "/ifd", and the Photo and GPS sub-IFDs
 * are reached through tags 34665 and 34853 under it.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class HeifExifDecoder
        : ExifDecoder
    {
        public HeifExifDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        /// <summary>
        /// Produces the base items with Orientation filtered out, then adds one Orientation item
        /// encoded as a short. That item is added only when frame 0 has metadata and
        /// "/heifProps/Orientation" is found; otherwise the result has no Orientation item.
        /// </summary>
        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
           List<ExifPropertyItem> pItems = [];

            // The Orientation tag is not taken from the EXIF data; it is read from the
            // HEIF properties instead.

            ExifPropertyItem[] legacyPropertyItems =
                [..
                    from pi
                    in base.EnumerateExifPropertyItems()
                    where pi.Path != ExifPropertyKeys.Image.Orientation.Path
                    select pi
                ];

            pItems.AddRange(legacyPropertyItems);

            if (Source.Frames[0].Metadata is { } m
                && m.TryGetMetadataByName("/heifProps/Orientation", out ushort? oValue))
            {
                ExifPropertyItem lostHeifProp = new(
                    ExifPropertyKeys.Image.Orientation.Path,
                    ExifConverter.EncodeShort(oValue.Value));

                pItems.Add(lostHeifProp);
            }

            return pItems;
        }

        /// <summary>
        /// Yields at most one reader for each section. A path that is not found, or a section other
        /// than these three, yields nothing.
        /// </summary>
        protected override IEnumerable<IMetadataQueryReader> TryGetMetadataReadersForExifSection(
            IMetadataQueryReader metadata,
            ExifSection section)
        {
            switch (section)
            {
                case ExifSection.Image:
                    if (metadata.TryGetMetadataByName("/ifd", out IMetadataQueryReader? ifd))
                    {
                        yield return ifd!;
                    }
                    break;
                case ExifSection.Photo:
                    if (metadata.TryGetMetadataByName("/ifd/{ushort=34665}", out IMetadataQueryReader? exif))
                    {
                        yield return exif!;
                    }
                    break;
                case ExifSection.GpsInfo:
                    if (metadata.TryGetMetadataByName("/ifd/{ushort=34853}", out IMetadataQueryReader? gps))
                    {
                        yield return gps!;
                    }
                    break;
            }
        }
    }
}
