namespace PaintDotNet.Clipboard
{
    /// <summary>
    /// The untyped view of <see cref="IClipboardBitmapReaderFactory{TBitmap, TMaskedBitmap}"/>: one
    /// reader per clipboard image format, each of which may be null.
    /// </summary>
    internal interface IClipboardBitmapReaderFactory
    {
        IClipboardReader CreateMaskedBitmapReader(IClipboardTransaction transaction);

        IClipboardReader CreateFileDropReader(IClipboardTransaction transaction);

        IClipboardReader CreatePngReader(IClipboardTransaction transaction, string formatName);

        IClipboardReader CreateDibV5Reader(IClipboardTransaction transaction);

        IClipboardReader CreateEmfReader(IClipboardTransaction transaction);

        IClipboardReader CreateBase64Reader(IClipboardTransaction transaction);
    }
}
