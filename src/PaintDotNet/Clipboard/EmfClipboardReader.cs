/*
 * Clipboard reader for enhanced metafiles that reports availability from CF_ENHMETAFILE presence.
 * Fetching is left to ClipboardTransactionUtil.TryGetEmf, which returns null on failure.
 */
using System.Drawing;

namespace PaintDotNet.Clipboard
{
    internal sealed class EmfClipboardReader
        : ClipboardReaderImpl<Image>
    {
        public EmfClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return Transaction.IsNativeDataPresent(TerraFX.Interop.Windows.CF.CF_ENHMETAFILE);
        }

        protected override Image? OnMaybeGetDataT()
        {
            return ClipboardTransactionUtil.TryGetEmf(Transaction);
        }
    }
}
