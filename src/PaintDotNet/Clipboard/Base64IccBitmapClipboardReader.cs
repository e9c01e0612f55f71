using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard;

/// <summary>
/// An image given as a base64 "data:" URI in clipboard text (as web pages copy it), decoded with
/// its colour profile. The decoder lives only for the call, so the direct read copies the pixels
/// into a bitmap of their own, while the indirect read hands the decoder's source to the callback.
/// </summary>
internal sealed class Base64IccBitmapClipboardReader
    : Base64BitmapClipboardReaderBase<IIccBitmapSource>
{
    public Base64IccBitmapClipboardReader(IClipboardTransaction transaction)
        : base(transaction)
    {
    }

    protected override IIccBitmapSource GetData(IBitmapDecoder decoder)
    {
        using IIccBitmapSource source = decoder.GetIccBitmapSource();
        return source.ToBitmap();
    }

    protected override IIccBitmapSource GetIndirectData(IBitmapDecoder decoder)
    {
        return decoder.GetIccBitmapSource();
    }
}
