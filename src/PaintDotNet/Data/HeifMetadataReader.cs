/*
 * Reads EXIF tags from HEIF images, where the section IFDs sit at fixed query paths and
 * orientation is stored as a HEIF property rather than as the EXIF tag. Any EXIF Orientation item
 * is removed from the base result. When a UInt16 is found at "/heifProps/Orientation", a new
 * Orientation item encoded as a SHORT is appended instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class HeifMetadataReader
        : ExifMetadataReader
    {
        public HeifMetadataReader(IBitmapDecoder decoder)
            : base(decoder)
        {
        }

        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
            var pis = new List<ExifPropertyItem>();

            var content = base.EnumerateExifPropertyItems()
                .Where(pi => pi.Path != ExifPropertyKeys.Image.Orientation.Path)
                .ToArrayEx();

            pis.AddRange(content);

            // The as-cast yields null for a missing value or one of another type, and then no
            // Orientation item is added.
            var orientation = Decoder.Frames[0].Metadata!.TryGetMetadataByName("/heifProps/Orientation") as UInt16?;

            if (orientation.HasValue)
            {
                var pi = new ExifPropertyItem(ExifPropertyKeys.Image.Orientation.Path, ExifConverter.EncodeShort(orientation.Value));
                pis.Add(pi);
            }

            return pis;
        }

        /// <summary>
        /// Yields at most one reader per section, taken from the root "/ifd" or from its EXIF or
        /// GPS IFD entries. Every other section, including the interop IFD, yields none.
        /// </summary>
        protected override IEnumerable<IMetadataQueryReader> TryGetMetadataReadersForExifSection(IMetadataQueryReader metadata, ExifSection section)
        {
            IMetadataQueryReader? exifProperties;

            switch (section)
            {
                case ExifSection.ExifIfd:

                    if (metadata.TryGetMetadataByName("/ifd/{ushort=34665}", out exifProperties))
                    {
                        yield return exifProperties!;
                    }

                    break;

                case ExifSection.GpsIfd:

                    if (metadata.TryGetMetadataByName("/ifd/{ushort=34853}", out exifProperties))
                    {
                        yield return exifProperties!;
                    }

                    break;

                case ExifSection.Unknown:

                    if (metadata.TryGetMetadataByName("/ifd", out exifProperties))
                    {
                        yield return exifProperties!;
                    }

                    break;
            }
        }
    }
}
