/*
 * Exposes the clipboard's native file-drop list as an array of paths. Availability only checks
 * that the FileDrop format is present, and a read may return null.
 */
namespace PaintDotNet.Clipboard
{
    internal sealed class FileDropListClipboardReader
        : ClipboardReaderImpl<string[]>
    {
        public FileDropListClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return Transaction.IsNativeDataPresent(NativeMethods.ClipboardFormatCode.FileDrop);
        }

        protected override string[]? OnMaybeGetDataT() => Transaction.TryGetFileDropData();
    }
}
