/*
 * Reads just the pixel format and size of PNG data on the clipboard. It uses the same name-based
 * format lookup as the bitmap reader ("PNG" by default), the same presence check and the same WIC
 * PNG decode. The decode callback copies two properties into a ClipboardImageMetadata, so no
 * bitmap is converted or returned.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Png;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Clipboard
{
    internal sealed class PngImageMetadataClipboardReader
        : ClipboardReaderImpl<ClipboardImageMetadata>
    {
        /// <summary>
        /// Gets the format name for this format.
        /// </summary>
        public string FormatName { get; }

        public PngImageMetadataClipboardReader(IClipboardTransaction transaction)
            : this(transaction, "PNG")
        {
        }

        public PngImageMetadataClipboardReader(IClipboardTransaction transaction, string formatName)
            : base(transaction)
        {
            this.FormatName = Validate.IsNotNullOrWhiteSpace(formatName, nameof(formatName));
        }

        private uint GetFormatID()
        {
            return Transaction.RegisterNativeFormat(FormatName);
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            uint formatID = GetFormatID();
            return Transaction.IsNativeDataPresent(formatID);
        }

        protected override ClipboardImageMetadata? OnMaybeGetDataT()
        {
            uint formatID = GetFormatID();

            // Static, so it captures nothing; it only reads PixelFormat and Size from the decoded
            // source.
            static ClipboardImageMetadata GetMetadata(IIccBitmapSource iccSource)
            {
                return new()
                {
                    PixelFormat = iccSource.PixelFormat,
                    Size = iccSource.Size,
                };
            }

            // When MaybeGetWicData reports false the out value is ignored and null is returned, so
            // null covers both a missing format and data that could not be obtained.
            if (Transaction.MaybeGetWicData(
                formatID,
                ContainerFormats.Png,
                VendorIDs.Microsoft,
                GetMetadata,
                out ClipboardImageMetadata? metadata))
            {
                return metadata;
            }

            return null;
        }
    }
}
