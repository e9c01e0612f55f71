/*
 * Writes EXIF metadata for PNG output by splitting property items into two groups: ICC color
 * profiles are attached to the first frame as color contexts, and of the other items only the
 * Software tag is written, as a PNG text entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class PngMetadataWriter
        : MetadataWriter
    {
        public PngMetadataWriter(IBitmapEncoder encoder, IBitmapFrameEncode frame0)
            : base(encoder, frame0)
        {
        }

        protected override void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
            // If the frame has no metadata writer, nothing is written, not even color contexts.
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
                // keeps a separate reference created from it for use after the loop.
                using var asColorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

                if (asColorContext is { Type: ColorContextType.ICC })
                {
                    var colorContextRef = asColorContext.CreateRef();
                    colorContexts.Add(colorContextRef);
                }
                else
                {
                    TryCommitExifPropertyItem(propertyItem);
                }
            }

            if (colorContexts.Any())
            {
                try
                {
                    // Any failure to set the color contexts is swallowed, and the finally block
                    // frees the references either way.
                    Frame0.SetColorContexts(colorContexts);
                }
                catch (Exception)
                {
                    DebugUtil.NoOp();
                }
                finally
                {
                    DisposableUtil.FreeContents<IColorContext>(colorContexts);
                }
            }
        }

        private bool TryCommitExifPropertyItem(ExifPropertyItem propertyItem)
        {
            bool handled = false;

            // Items with any other path are not written, and the Software value is written only if
            // it decodes to a string.
            if (propertyItem.Path == ExifPropertyKeys.Image.Software.Path &&
                ExifConverter.TryDecodeToVariant(propertyItem.Value, out var untypedValue))
            {
                if (untypedValue is string stringValue)
                {
                    Frame0.Metadata!.TrySetMetadataByName(
                        "/tEXt/{str=Software}",
                        stringValue);
                }
            }

            return handled;
        }
    }
}
