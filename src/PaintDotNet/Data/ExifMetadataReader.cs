/*
 * Reads EXIF tags from the first frame of a decoded image and turns them into ExifPropertyItem
 * values, then adds the frame's color contexts as further items. For every ExifSection value, it
 * asks TryGetMetadataReadersForExifSection for matching metadata readers, and subclasses may
 * override that method. Each named value whose name holds a "/{ushort=N}" tag is converted into an
 * item for that section. Strip offset and byte count tags are dropped by the include filter. Items
 * from metadata come first in the result and color context items follow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal class ExifMetadataReader
        : MetadataReader
    {
        public ExifMetadataReader(IBitmapDecoder decoder)
            : base(decoder)
        {
        }

        /// <summary>
        /// Returns an empty sequence when there is no frame or the first frame has no metadata, so
        /// color contexts are not read in that case either. The metadata items are materialised
        /// with ToArrayEx before they go into the list.
        /// </summary>
        protected override IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems()
        {
            if (Decoder.Frames.Count < 1 ||
                Decoder.Frames[0].Metadata is null)
            {
                return Array.Empty<ExifPropertyItem>();
            }

            var pis = new List<ExifPropertyItem>();
            var frame0 = Decoder.Frames[0];

            if (!(frame0.Metadata is null))
            {
                var metadataPropertyItems = EnumerateExifPropertyItems(frame0.Metadata).ToArrayEx();
                pis.AddRange(metadataPropertyItems);
            }

            IReadOnlyList<IColorContext>? colorContexts;

            // Reading ColorContexts can throw, and any exception is treated as the frame having no
            // color contexts, so the EXIF tags already collected are still returned.
            try
            {
                colorContexts = frame0.ColorContexts;
            }
            catch (Exception)
            {
                colorContexts = null;
            }
            
            if (colorContexts is not null &&
                colorContexts.Any())
            {
                var colorContextPropertyItems = ColorContextUtil.ConvertToExifPropertyItems(colorContexts).ToArrayEx();
                pis.AddRange(colorContextPropertyItems);
            }

            return pis;
        }

        /// <summary>
        /// Lazily walks every ExifSection value in enum order and filters each converted item
        /// through ShouldIncludeExifPropertyItem.
        /// </summary>
        private IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems(IMetadataQueryReader metadata)
        {
            foreach (var section in EnumUtil.GetValues<ExifSection>())
            {
                foreach (var propertyItem in EnumerateExifPropertyItems(metadata, section))
                {
                    if (ShouldIncludeExifPropertyItem(propertyItem))
                    {
                        yield return propertyItem;
                    }
                }
            }
        }

        private static bool ShouldIncludeExifPropertyItem(ExifPropertyItem propertyItem)
        {
            // Strip offsets won't work unless we preserve EXIF data when re-compressing, which we don't do.
            // Also, we decompress the data and take the raw pixel data from Paint.NET.
            if (propertyItem.Path == ExifPropertyKeys.Image.StripOffsets.Path ||
                propertyItem.Path == ExifPropertyKeys.Image.StripByteCounts.Path)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Null values are skipped before conversion. Names that carry no ushort tag ID, and values
        /// ExifConverter can't encode, yield nothing.
        /// </summary>
        private IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems(IMetadataQueryReader metadata, ExifSection section)
        {
            foreach (var exifMetadataReader in TryGetMetadataReadersForExifSection(metadata, section))
            {
                foreach (var kvp in exifMetadataReader.GetValues())
                {
                    if (kvp.Value is not null)
                    {
                        var propertyItem = TryConvertToExifPropertyItem(section, kvp.Key, kvp.Value);

                        if (propertyItem is not null)
                        {
                            yield return propertyItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns every child reader whose metadata format matches the one ExifHelpers maps to
        /// this section, so a section can produce zero, one or several readers.
        /// </summary>
        protected virtual IEnumerable<IMetadataQueryReader> TryGetMetadataReadersForExifSection(IMetadataQueryReader metadata, ExifSection section)
        {
            var metadataFormat = ExifHelpers.GetMetadataFormatForExifSection(section);

            return metadata.FindReaders(r => r.MetadataFormat == metadataFormat);
        }

        private static readonly Regex relativeUshortTagRegex = new(@"\/\{ushort=([0-9]*)\}", RegexOptions.IgnoreCase);

        /// <summary>
        /// On a failed match group 1 is empty, so int.TryParse rejects it, and the range check then
        /// limits the ID to what fits in a ushort. For example, "/{ushort=271}" gives 271, while
        /// "/{ushort=70000}" parses but is rejected as above 65535.
        /// </summary>
        private static int? TryGetExifTagID(Regex regex, string name)
        {
            var match = regex.Match(name);

            if (match.Groups.Count < 2)
            {
                return null;
            }

            if (!int.TryParse(match.Groups[1].Value, out int tagId))
            {
                return null;
            }

            if (tagId < 0 || tagId > ushort.MaxValue)
            {
                return null;
            }

            return tagId;
        }

        private static ExifPropertyItem? TryConvertToExifPropertyItem(ExifSection section, string name, object value)
        {
            Validate.Begin().IsNotNullOrWhiteSpace(name, nameof(name)).IsNotNull(value, nameof(value)).Check();

            if (value is null)
            {
                return null;
            }

            // Is this a reference to a relative EXIF property?
            var tagIDRelativeMatch = TryGetExifTagID(relativeUshortTagRegex, name);

            if (tagIDRelativeMatch.HasValue)
            {
                // The cast is lossless because TryGetExifTagID already capped the ID at
                // ushort.MaxValue.
                var tagId = (ushort)tagIDRelativeMatch.Value;

                if (ExifConverter.TryEncodeVariant(value, out var exifValue))
                {
                    return new ExifPropertyItem(section, tagId, exifValue);
                }
            }

            return null;
        }
    }
}
