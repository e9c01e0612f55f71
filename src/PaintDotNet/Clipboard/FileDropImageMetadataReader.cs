/*
 * Reports the pixel format and size of a single dropped image file without keeping its pixels.
 * Both reads open an ICC source from the decoder, copy the two values and dispose the source
 * before returning.
 */
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard
{
    internal sealed class FileDropImageMetadataReader
        : FileDropIccBitmapReaderBase<ClipboardImageMetadata>
    {
        public FileDropImageMetadataReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override ClipboardImageMetadata GetData(IBitmapDecoder decoder) => GetIndirectData(decoder);

        protected override ClipboardImageMetadata GetIndirectData(IBitmapDecoder decoder)
        {
            using IIccBitmapSource source = decoder.GetIccBitmapSource();
            return new()
            {
                PixelFormat = source.PixelFormat,
                Size = source.Size
            };
        }
    }
}
