/*
 * Writes EXIF items into a PNG's first frame. Items that convert to ICC-profile color contexts are
 * gathered and set on the frame in one call. Every other item goes to TryCommitExifPropertyItem,
 * which writes only the Software tag, as a tEXt Software entry.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class PngExifEncoder
        : Disposable, IExifEncoder
    {
        private IBitmapEncoder target;
        private IBitmapFrameEncode frame0;

        public PngExifEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            this.target = target.CreateRef();
            this.frame0 = frame0.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.target, disposing);
            DisposableUtil.Free(ref this.frame0, disposing);

            base.Dispose(disposing);
        }

        public void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems)
        {
            // Without a frame metadata writer, nothing is written at all, not even the color
            // contexts.
            if (this.frame0.Metadata is null)
            {
                return;
            }

            var colorContexts = new List<IColorContext>();

            foreach (ExifPropertyItem propertyItem in propertyItems)
            {
                // Default-valued items are skipped rather than converted.
                if (propertyItem == default(ExifPropertyItem))
                {
                    continue;
                }

                // The using releases this ref at the end of each iteration, so the list keeps a
                // separate ref from CreateRef, which FreeContents releases in the finally block.
                using var colorContext = ColorContextUtil.TryConvertFromExifPropertyItem(propertyItem);

                // Only Profile-type contexts are gathered. Items that are not color contexts, or
                // are other context types, take the text path.
                if (colorContext is not null &&
                    colorContext.Type == ColorContextType.Profile)
                {
                    // Handled below
                    colorContexts.Add(colorContext.CreateRef());
                }
                else
                {
                    this.TryCommitExifPropertyItem(propertyItem);
                }
            }

            // Add these all at once, so any existing IColorContexts are cleared/overwritten
            if (colorContexts.Any())
            {
                // A failure while setting the contexts is swallowed, so the Software text written
                // earlier is kept either way.
                try
                {
                    this.frame0.SetColorContexts(colorContexts);
                }
                catch (Exception)
                {
                    DebugUtil.NoOp();
                }
                finally
                {
                    colorContexts.FreeContents();
                }
            }
        }

        /// <summary>
        /// Writes the Software tag when its value decodes to a string. Other paths and non-string
        /// values are left unwritten, and every path returns false.
        /// </summary>
        private bool TryCommitExifPropertyItem(ExifPropertyItem propertyItem)
        {
            if (propertyItem.Path == ExifPropertyKeys.Image.Software.Path &&
                ExifConverter.TryDecodeToVariant(propertyItem.Value, out var valueVar) &&
                valueVar is string sourceString &&
                this.frame0.Metadata is not null)
            {
                this.frame0.Metadata.TrySetMetadataByName("/tEXt/{str=Software}", sourceString);
            }

            return false;
        }
    }
}
