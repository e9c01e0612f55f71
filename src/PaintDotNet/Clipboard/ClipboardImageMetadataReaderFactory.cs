/*
 * Supplies, for each clipboard source kind, a reader that yields only ClipboardImageMetadata
 * (pixel format and size) instead of decoded pixels. It implements the same factory interface as
 * the bitmap reader factory, so code that picks a source kind can ask either one. Unlike the
 * bitmap factory, the masked-bitmap path here also yields metadata, and EMF needs no wrapping
 * reader.
 */
namespace PaintDotNet.Clipboard;

internal sealed class ClipboardImageMetadataReaderFactory
    : IClipboardBitmapReaderFactory<ClipboardImageMetadata, ClipboardImageMetadata>
{
    public IClipboardReader<ClipboardImageMetadata> CreateBase64Reader(IClipboardTransaction transaction)
    {
        return new Base64BitmapMetadataClipboardReader(transaction);
    }

    public IClipboardReader<ClipboardImageMetadata> CreateDibV5Reader(IClipboardTransaction transaction)
    {
        return new DibV5BitmapMetadataClipboardReader(transaction);
    }

    public IClipboardReader<ClipboardImageMetadata> CreateEmfReader(IClipboardTransaction transaction)
    {
        return new EmfImageMetadataClipboardReader(transaction);
    }

    public IClipboardReader<ClipboardImageMetadata> CreateFileDropReader(IClipboardTransaction transaction)
    {
        return new FileDropImageMetadataReader(transaction);
    }

    public IClipboardReader<ClipboardImageMetadata> CreateMaskedBitmapReader(IClipboardTransaction transaction)
    {
        return new MaskedBitmapMetadataClipboardReader(transaction);
    }

    public IClipboardReader<ClipboardImageMetadata> CreatePngReader(
        IClipboardTransaction transaction,
        string formatName)
    {
        return new PngImageMetadataClipboardReader(transaction, formatName);
    }
}
