/*
 * Reads an XMP packet from the first frame of a PNG decoder, holding its own reference to the
 * decoder until disposal. It asks that frame for a metadata block reader and returns the first
 * packet any enumerated reader yields, or null if none does.
 */
namespace PaintDotNet.Imaging.Png;

internal sealed partial class PngXmpMetadataDecoder
    : Disposable
    , IXmpMetadataDecoder
{
    private IBitmapDecoder source;

    public PngXmpMetadataDecoder(IBitmapDecoder source)
    {
        this.source = source.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        this.source.Free(disposing);
        base.Dispose(disposing);
    }

    public XmpPacket? TryGetXmpPacket()
    {
        using IMetadataBlockReader? readers = this.source.Frames[0].TryCreateRef<IMetadataBlockReader>();

        // A frame without a metadata block reader has no XMP, so this falls through to null.
        if (readers is not null)
        {
            foreach (IMetadataReader reader in readers.EnumerateReaders())
            {
                XmpPacket? xmpPacket = TryGetXmpPacket(reader);

                if (xmpPacket is not null)
                {
                    return xmpPacket;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Accepts text stored as either a char array or a string; any other value yields null.
    /// </summary>
    private static string? ValueAsString(object value)
    {
        return value switch
        {
            char[] charArray => new string(charArray),
            string str => str,
            _ => null,
        };
    }
}
