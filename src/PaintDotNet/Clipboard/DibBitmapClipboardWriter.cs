/*
 * Clipboard writer that puts an IBitmapSource on a transaction as a DIB. Both overrides pass the
 * work to ClipboardTransactionUtil, first the bitmap's pixel format and size for the check, then
 * the bitmap itself.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard
{
    internal sealed class DibBitmapClipboardWriter
        : ClipboardWriterImpl<IBitmapSource>
    {
        public DibBitmapClipboardWriter(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        /// <summary>
        /// Lets callers test a format and size without a bitmap in hand.
        /// </summary>
        public bool CanAddData(PixelFormat pixelFormat, int width, int height)
        {
            var result = ClipboardTransactionUtil.CanAddDib(
                Transaction,
                pixelFormat,
                width,
                height);

            return result;
        }

        protected override bool OnCanAddData(IBitmapSource data)
        {
            return CanAddData(data.PixelFormat, data.Size.Width, data.Size.Height);
        }

        protected override void OnAddData(IBitmapSource data)
        {
            ClipboardTransactionUtil.AddDib(Transaction, data);
        }
    }
}
