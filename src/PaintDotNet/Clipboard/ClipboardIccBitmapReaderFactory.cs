/*
 * Maps each clipboard source kind to a reader that turns it into an ICC-tagged bitmap source, or
 * into a masked bitmap for the masked-bitmap path. Each method passes the transaction straight
 * into a new reader. EMF is the only composite path: it wraps an EMF image reader in
 * GdipImageToIccBitmapClipboardReader with a true flag.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard;

internal sealed class ClipboardIccBitmapReaderFactory : IClipboardBitmapReaderFactory<IIccBitmapSource, IMaskedBitmap>
{
    public IClipboardReader<IIccBitmapSource> CreateBase64Reader(IClipboardTransaction transaction)
    {
        return new Base64IccBitmapClipboardReader(transaction);
    }

    public IClipboardReader<IIccBitmapSource> CreateDibV5Reader(IClipboardTransaction transaction)
    {
        return new DibV5IccBitmapClipboardReader(transaction);
    }

    public IClipboardReader<IIccBitmapSource> CreateEmfReader(IClipboardTransaction transaction)
    {
        return new GdipImageToIccBitmapClipboardReader(new EmfImageClipboardReader(transaction), true);
    }

    public IClipboardReader<IIccBitmapSource> CreateFileDropReader(IClipboardTransaction transaction)
    {
        return new FileDropIccBitmapReader(transaction);
    }

    public IClipboardReader<IMaskedBitmap> CreateMaskedBitmapReader(IClipboardTransaction transaction)
    {
        return new MaskedBitmapClipboardReader(transaction);
    }

    /// <summary>
    /// formatName is handed to the PNG reader unchanged.
    /// </summary>
    public IClipboardReader<IIccBitmapSource> CreatePngReader(IClipboardTransaction transaction, string formatName)
    {
        return new PngIccBitmapClipboardReader(transaction, formatName);
    }
}
