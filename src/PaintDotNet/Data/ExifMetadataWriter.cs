/*
 * Writes ExifPropertyItem values into the first encoded frame's metadata under a root IFD query
 * path given by the caller. Commit hands each item to ColorContextUtil first. Items that become a
 * color context, and whose EXIF color space the subclass accepts, are gathered and set on the
 * frame in one SetColorContexts call; all other items are written as tags. Tags go into one query
 * writer per section, which is found by path or created and attached on demand, with the interop
 * IFD nested under the EXIF IFD. A failure to attach a writer, decode a value or set a tag drops
 * only that item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal class ExifMetadataWriter
        : MetadataWriter
    {
        public ExifMetadataWriter(IBitmapEncoder encoder, IBitmapFrameEncode frame0, string ifdQueryPath)
            : base(encoder, frame0)
        {
            this.ifdQueryPath = Validate.IsNotNullOrWhiteSpace(ifdQueryPath, nameof(ifdQueryPath));
        }

        /// <summary>
        /// Does nothing when the frame exposes no metadata; CommitExifPropertyItem relies on this
        /// check when it uses Metadata as non-null.
        /// </summary>
        protected sealed override void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
            if (Frame0.Metadata is null)
            {
                return;
            }

            var colorContexts = new List<IColorContext>();

            foreach (var propertyItem in propertyItems)
            {
                if (propertyItem is null)
                {
                    continue;
                }

                // The converted context is disposed at the end of each iteration, so the list
                // stores its own reference from CreateRef. Those references are released in the
                // finally block whether or not setting them throws.
                using var colorContext = TryConvertPropertyItemToColorContext(propertyItem);

                if (colorContext is null)
                {
                    CommitExifPropertyItem(propertyItem);
                }
                else
                {
                    colorContexts.Add(colorContext.CreateRef());
                }
            }

            // Runs even when no item converted, in which case the frame's color contexts are set
            // to an empty list. Exceptions from the encoder are swallowed.
            try
            {
                Frame0.SetColorContexts(colorContexts);
            }
            catch (Exception)
            {
                DebugUtil.NoOp();
            }
            finally
            {
                DisposableUtil.FreeContents(colorContexts);
            }
        }

        /// <summary>
        /// Returns null for items that are not color contexts and for EXIF color space contexts the
        /// subclass refuses. Such items then fall through and are written as ordinary EXIF tags.
        /// </summary>
        private IColorContext? TryConvertPropertyItemToColorContext(ExifPropertyItem propertyItem)
        {
            var colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

            if (colorContext is null)
            {
                return null;
            }

            using (var exifColorSpaceColorContext = colorContext.TryCastOrCreateRef<IExifColorSpaceColorContext>())
            {
                if (exifColorSpaceColorContext.HasRef &&
                    !CanSaveExifColorSpaceAsColorContext(exifColorSpaceColorContext.Ref.ExifColorSpace))
                {
                    return null;
                }
            }

            return colorContext;
        }

        /// <summary>
        /// Accepts every EXIF color space; subclasses narrow this.
        /// </summary>
        protected virtual bool CanSaveExifColorSpaceAsColorContext(ExifColorSpace colorSpace)
        {
            return true;
        }

        /// <summary>
        /// Writes the tag by the name "/{ushort=N}" inside the section's writer, the same form
        /// ExifMetadataReader parses. Items whose value can't be decoded, or decodes to null, are
        /// skipped.
        /// </summary>
        private void CommitExifPropertyItem(ExifPropertyItem propertyItem)
        {
            using var exifMetadataWriter = TryGetExifSectionWriter(Frame0.Metadata!, propertyItem.Path.Section);

            if (exifMetadataWriter is null)
            {
                return;
            }

            if (ExifConverter.TryDecodeToVariant(propertyItem.Value, out var propertyValue))
            {
                if (propertyValue is null)
                {
                    return;
                }

                // Invariant culture gives plain digits, so for example tag 271 becomes
                // "/{ushort=271}".
                string metadataName = $"/{{ushort={propertyItem.Path.TagID.ToString(CultureInfo.InvariantCulture)}}}";
                var error = exifMetadataWriter.TrySetMetadataByName(metadataName, propertyValue);

                if (error.IsError)
                {
                    DebugUtil.NoOp();
                }
            }
        }

        /// <summary>
        /// Unknown maps to the root IFD itself. The interop IFD lives below the EXIF IFD, so that
        /// writer is fetched first, creating it if absent, and then released, leaving only the
        /// nested path to resolve. Any other section first makes sure the root IFD exists, then
        /// uses the section's numeric enum value as the tag under the root; for example, a section
        /// value N with root "/ifd" gives "/ifd/{ushort=N}".
        /// </summary>
        private IMetadataQueryWriter? TryGetExifSectionWriter(IMetadataQueryWriter rootMetadata, ExifSection section)
        {
            if (section == ExifSection.Unknown)
            {
                return TryGetIfdWriter(rootMetadata);
            }
            else if (section == ExifSection.InteropIfd)
            {
                using (var exifIfdWriter = TryGetExifSectionWriter(rootMetadata, ExifSection.ExifIfd))
                {
                    if (exifIfdWriter is null)
                    {
                        return null;
                    }

                    var interopQueryPath = ifdQueryPath + "/{ushort=34665}/{ushort=40965}";

                    return TryGetQueryWriter(rootMetadata, interopQueryPath, MetadataFormats.Interop, Vendors.MicrosoftBuiltIn);
                }
            }
            else
            {
                using (var ifdWriter = TryGetIfdWriter(rootMetadata))
                {
                    if (ifdWriter is null)
                    {
                        return null;
                    }
                }

                var metadataFormat = ExifHelpers.GetMetadataFormatForExifSection(section);
                var nameFormat = "/{{ushort={0}}}";
                var sectionName = string.Format(nameFormat, ((ushort)section).ToString(CultureInfo.InvariantCulture));
                var queryPath = ifdQueryPath + sectionName;

                return TryGetQueryWriter(rootMetadata, queryPath, metadataFormat, Vendors.MicrosoftBuiltIn);
            }
        }

        private IMetadataQueryWriter? TryGetIfdWriter(IMetadataQueryWriter rootMetadata)
        {
            return TryGetQueryWriter(rootMetadata, ifdQueryPath, MetadataFormats.Ifd, Vendors.MicrosoftBuiltIn);
        }

        /// <summary>
        /// When nothing exists at the path, a new query writer of the given format is created and
        /// attached. A PropertyNotFoundException while attaching yields null. An existing object is
        /// turned into a writer reference and its original reference released. Anything that isn't
        /// an IObjectRef, or can't become a writer, yields null.
        /// </summary>
        private IMetadataQueryWriter? TryGetQueryWriter(IMetadataQueryWriter rootMetadata, string path, MetadataFormat metadataFormat, Vendor? preferredVendor)
        {
            var existing = rootMetadata.TryGetMetadataByName(path);

            if (existing is null)
            {
                var result = ImagingFactory.Instance.CreateQueryWriter(metadataFormat, preferredVendor);

                try
                {
                    rootMetadata.SetMetadataByName(path, result);
                }
                catch (PropertyNotFoundException)
                {
                    return null;
                }

                return result;
            }
            else if (existing is IObjectRef existingRef)
            {
                var result = existingRef.TryCreateRef<IMetadataQueryWriter>();

                existingRef.Dispose();

                if (result is not null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Root IFD query path, checked as non-blank in the constructor and used as the prefix of
        /// every section path.
        /// </summary>
        private readonly string ifdQueryPath;
    }
}
