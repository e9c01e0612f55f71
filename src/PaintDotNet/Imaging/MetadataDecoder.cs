/*
 * Base for reading metadata from a bitmap decoder, split into HDR CICP, EXIF, IPTC, XMP and custom
 * parts. Each part's decoder is made by an abstract factory the first time it is asked for and
 * kept until Dispose, which also releases the reference held on the source decoder. The public
 * getters fall back to false, an empty sequence or null when no decoder exists for that part.
 */
using PaintDotNet.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;
internal abstract class MetadataDecoder
    : Disposable,
    IMetadataDecoder
{
    protected abstract IHdrCicpMetadataDecoder? TryCreateHdrCicpMetadataDecoder();
    protected abstract IExifMetadataDecoder? TryCreateExifMetadataDecoder();
    protected abstract IIptcMetadataDecoder? TryCreateIptcMetadataDecoder();
    protected abstract IXmpMetadataDecoder? TryCreateXmpMetadataDecoder();
    protected abstract ICustomMetadataDecoder? TryCreateCustomMetadataDecoder();

    private IBitmapDecoder source;
    protected IBitmapDecoder Source => this.source;

    private IHdrCicpMetadataDecoder? hdrCicpDecoder;
    private IExifMetadataDecoder? exifDecoder;
    private IIptcMetadataDecoder? iptcDecoder;
    private IXmpMetadataDecoder? xmpDecoder;
    private ICustomMetadataDecoder? customDecoder;

    protected MetadataDecoder(IBitmapDecoder source)
    {
        // Throws if source is null, and keeps its own reference, which Dispose releases.
        this.source = Validate.IsNotNull(source, nameof(source)).CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        DisposableUtil.Free(ref this.hdrCicpDecoder, disposing);
        DisposableUtil.Free(ref this.exifDecoder, disposing);
        DisposableUtil.Free(ref this.iptcDecoder, disposing);
        DisposableUtil.Free(ref this.xmpDecoder, disposing);
        DisposableUtil.Free(ref this.customDecoder, disposing);

        base.Dispose(disposing);
    }

    public bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata)
    {
        var decoder = TryGetHdrCicpMetadataDecoder();
        if (decoder is null)
        {
            metadata = default;
            return false;
        }

        return decoder.TryGetHdrCicpMetadata(out metadata);
    }

    /// <summary>
    /// A null from the factory isn't stored, so the factory is asked again on the next call.
    /// </summary>
    protected IHdrCicpMetadataDecoder? TryGetHdrCicpMetadataDecoder() => this.hdrCicpDecoder ??= TryCreateHdrCicpMetadataDecoder();

    /// <summary>
    /// With no EXIF decoder the result is an empty collection rather than null.
    /// </summary>
    public IEnumerable<ExifPropertyItem> GetExifPropertyItems() => this.TryGetExifMetadataDecoder()?.GetExifPropertyItems() ?? [];

    protected IExifMetadataDecoder? TryGetExifMetadataDecoder() => this.exifDecoder ??= TryCreateExifMetadataDecoder();

    public IEnumerable<IptcPropertyItem> GetIptcPropertyItems() => this.TryGetIptcMetadataDecoder()?.GetIptcPropertyItems() ?? [];

    protected IIptcMetadataDecoder? TryGetIptcMetadataDecoder() => this.iptcDecoder ??= TryCreateIptcMetadataDecoder();

    public XmpPacket? TryGetXmpPacket() => this.TryGetXmpMetadataDecoder()?.TryGetXmpPacket();

    protected IXmpMetadataDecoder? TryGetXmpMetadataDecoder() => this.xmpDecoder ??= TryCreateXmpMetadataDecoder();

    public IEnumerable<CustomPropertyItem> GetCustomPropertyItems() => this.TryGetCustomMetadataDecoder()?.GetCustomPropertyItems() ?? [];

    protected ICustomMetadataDecoder? TryGetCustomMetadataDecoder() => this.customDecoder ??= TryCreateCustomMetadataDecoder();

}

internal static class MetadataDecoderExtensions
{
    /// <summary>
    /// When both are present the result is a combined decoder over the two, in that order;
    /// otherwise it is whichever one is non-null, or null when both are.
    /// </summary>
    [return: NotNullIfNotNull(nameof(decoder1))]
    [return: NotNullIfNotNull(nameof(decoder2))]
    public static IMetadataDecoder? CombineWith(this IMetadataDecoder? decoder1, IMetadataDecoder? decoder2)
    {
        if (decoder1 is not null &&
            decoder2 is not null)
        {
            return new CombinedMetadataDecoder([decoder1, decoder2]);
        }

        return decoder1 ?? decoder2;
    }
}
