/*
 * Reads a single dropped image file as an ICC bitmap. GetData turns the decoded source into a
 * bitmap and disposes the source. GetIndirectData returns the source itself, which the base class
 * disposes after its callback.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard
{
    internal sealed class FileDropIccBitmapReader
        : FileDropIccBitmapReaderBase<IIccBitmapSource>
    {
        public FileDropIccBitmapReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override IIccBitmap GetData(IBitmapDecoder decoder)
        {
            using IIccBitmapSource source = decoder.GetIccBitmapSource();
            return source.ToBitmap();
        }

        protected override IIccBitmapSource GetIndirectData(IBitmapDecoder decoder)
        {
            return decoder.GetIccBitmapSource();
        }
    }
}
