/*
 * Typed factory for the clipboard readers for each source: masked bitmap, file drop, PNG under a
 * given format name, DIBv5, EMF and Base64. Implementers write only the typed methods. The
 * explicit members of the non-generic interface forward to them, so code holding only
 * IClipboardBitmapReaderFactory gets the same readers, upcast to IClipboardReader.
 */
namespace PaintDotNet.Clipboard
{
    internal interface IClipboardBitmapReaderFactory<TBitmap, TMaskedBitmap>
        : IClipboardBitmapReaderFactory
        where TBitmap : class
        where TMaskedBitmap : class
    {
        IClipboardReader<TMaskedBitmap> CreateMaskedBitmapReader(IClipboardTransaction transaction);

        IClipboardReader<TBitmap> CreateFileDropReader(IClipboardTransaction transaction);

        IClipboardReader<TBitmap> CreatePngReader(IClipboardTransaction transaction, string formatName);

        IClipboardReader<TBitmap> CreateDibV5Reader(IClipboardTransaction transaction);

        IClipboardReader<TBitmap> CreateEmfReader(IClipboardTransaction transaction);

        IClipboardReader<TBitmap> CreateBase64Reader(IClipboardTransaction transaction);

        #region IClipboardBitmapReaderFactory
        /// <summary>
        /// These default members are reachable only through a reference typed as the non-generic
        /// interface. Each one passes its arguments through unchanged, so both views always return
        /// the same reader.
        /// </summary>
        IClipboardReader IClipboardBitmapReaderFactory.CreateMaskedBitmapReader(IClipboardTransaction transaction)
        {
            return CreateMaskedBitmapReader(transaction);
        }

        IClipboardReader IClipboardBitmapReaderFactory.CreateFileDropReader(IClipboardTransaction transaction)
        {
            return CreateFileDropReader(transaction);
        }

        IClipboardReader IClipboardBitmapReaderFactory.CreatePngReader(IClipboardTransaction transaction, string formatName)
        {
            return CreatePngReader(transaction, formatName);
        }

        IClipboardReader IClipboardBitmapReaderFactory.CreateDibV5Reader(IClipboardTransaction transaction)
        {
            return CreateDibV5Reader(transaction);
        }

        IClipboardReader IClipboardBitmapReaderFactory.CreateEmfReader(IClipboardTransaction transaction)
        {
            return CreateEmfReader(transaction);
        }

        IClipboardReader IClipboardBitmapReaderFactory.CreateBase64Reader(IClipboardTransaction transaction)
        {
            return CreateBase64Reader(transaction);
        }
        #endregion
    }
}
