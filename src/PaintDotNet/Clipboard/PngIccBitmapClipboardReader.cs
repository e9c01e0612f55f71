/*
 * Reads PNG-encoded clipboard data as an ICC-tagged bitmap source, under the format name "PNG"
 * unless another name is given. Each request registers that name through the transaction to get
 * the format ID. It then either checks that the format is present, or has WIC decode the bytes
 * using the PNG container and the Microsoft vendor ID. The decoded source is either turned into a
 * bitmap or handed to a caller's callback.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Clipboard
{
    internal sealed class PngIccBitmapClipboardReader
        : ClipboardReaderImpl<IIccBitmapSource>
    {
        /// <summary>
        /// Gets the format name for this format.
        /// </summary>
        public string FormatName { get; }

        public PngIccBitmapClipboardReader(IClipboardTransaction transaction)
            : this(transaction, "PNG")
        {
        }

        public PngIccBitmapClipboardReader(IClipboardTransaction transaction, string formatName)
            : base(transaction)
        {
            this.FormatName = Validate.IsNotNullOrWhiteSpace(formatName, nameof(formatName));
        }

        private uint GetFormatID()
        {
            return Transaction.RegisterNativeFormat(FormatName);
        }

        /// <summary>
        /// A true result only means data of this format exists; decoding in OnMaybeGetDataT can
        /// still give null.
        /// </summary>
        protected override bool OnIsDataMaybeAvailable()
        {
            uint formatID = GetFormatID();
            return Transaction.IsNativeDataPresent(formatID);
        }

        protected override IIccBitmapSource? OnMaybeGetDataT()
        {
            uint formatID = GetFormatID();

            IIccBitmapSource? iccBitmapSource =
                Transaction.MaybeGetWicData(
                    formatID,
                    ContainerFormats.Png, VendorIDs.Microsoft,
                    iccSource => iccSource.ToBitmap());

            return iccBitmapSource;
        }

        /// <summary>
        /// Skips ToBitmap and lets the callback read the decoded source directly; result is valid
        /// only when true is returned.
        /// </summary>
        protected override bool OnTryGetDataIndirect<TResult>(Func<IIccBitmapSource, TResult> callback, [MaybeNullWhen(false)] out TResult result)
        {
            uint formatID = GetFormatID();
            bool gotData = Transaction.MaybeGetWicData(
                formatID,
                ContainerFormats.Png, VendorIDs.Microsoft,
                iccSource => callback(iccSource),
                out result);

            return gotData;
        }
    }
}
