/*
 * Puts an ICC-tagged bitmap on the clipboard as PNG bytes under a named native format, "PNG" by
 * default. The constructor fixes the encoder settings: the row filter, a zlib level from 0 to 9
 * that defaults to 3, and the strategy. Adding data converts the source to a PNG-compatible
 * format, then gives the transaction a callback that encodes the converted image into the stream
 * it supplies.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Png;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Clipboard
{
    internal sealed partial class PngIccBitmapClipboardWriter
        : ClipboardWriterImpl<IIccBitmapSource>
    {
        private readonly string formatName;
        private readonly PngFilterOption filter;
        private readonly int compressionLevel;
        private readonly ZLibCompressionStrategy compressionStrategy;

        public PngIccBitmapClipboardWriter(
            IClipboardTransaction transaction,
            string formatName = "PNG",
            PngFilterOption filter = PngFilterOption.NoNeighborSamples,
            int compressionLevel = 3, // 0..9
            ZLibCompressionStrategy compressionStrategy = ZLibCompressionStrategy.Default)
            : base(transaction)
        {
            // The level is validated before any field is set, so a value of 10 or -1 stops
            // construction with nothing stored.
            Validate.IsClamped(compressionLevel, 0, 9, nameof(compressionLevel));
            this.formatName = Validate.IsNotNullOrWhiteSpace(formatName, nameof(formatName));
            this.filter = filter;
            this.compressionLevel = compressionLevel;
            this.compressionStrategy = compressionStrategy;
        }

        private uint GetFormatID()
        {
            return Transaction.RegisterNativeFormat(formatName);
        }

        protected override bool OnCanAddData(IIccBitmapSource data)
        {
            return true;
        }

        protected override void OnAddData(IIccBitmapSource data)
        {
            uint formatID = GetFormatID();

            using IIccBitmapSource iccBitmapPng = ConvertToPngCompatibleFormat(data);

            // The callback uses iccBitmapPng, which the using declaration disposes when OnAddData
            // returns, so the transaction has to run it before then.
            Transaction.AddNativeData(formatID, stream =>
            {
                // The converted image's own color context is passed, not the input's.
                LibPngHelpers.WritePngToStream(
                    stream,
                    iccBitmapPng,
                    iccBitmapPng.ColorContext,
                    filter,
                    compressionStrategy,
                    compressionLevel);
            });
        }
    }
}
