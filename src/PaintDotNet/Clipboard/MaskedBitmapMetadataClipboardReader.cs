/*
 * Reads MaskedBitmapMetadata stored on the clipboard as a managed object and converts it to
 * ClipboardImageMetadata. Missing metadata yields null.
 */
namespace PaintDotNet.Clipboard
{
    internal sealed class MaskedBitmapMetadataClipboardReader
        : ClipboardReaderImpl<ClipboardImageMetadata>
    {
        private IClipboardReader<MaskedBitmapMetadata> reader;

        public MaskedBitmapMetadataClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
            this.reader = Transaction.CreateManagedObjectReaderInternal<MaskedBitmapMetadata>();
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return this.reader.IsDataMaybeAvailable();
        }

        protected override ClipboardImageMetadata? OnMaybeGetDataT() => this.reader.MaybeGetData()?.GetClipboardBitmapMetadata();
    }
}
