/*
 * Creates documents, metadata objects and property bags, and reports which pixel formats documents
 * can use. The shared Instance is wrapped in a proxy that assumes ownership of it, and the private
 * constructor keeps other code from creating more. Document creation is passed to
 * FileTypeDocument.Create with the requested size and pixel format.
 */
using System.Collections.Immutable;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Linq;
using PaintDotNet.FileTypes.Proxies;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeDocumentFactory : RefTrackedObject, IFileTypeDocumentFactory1
{
    private static IReadOnlyList<PixelFormat> CreateSupportedPixelFormats()
    {
        IReadOnlyList<PixelFormat> pixelFormats =
        [
            PixelFormats.Bgr24,
            PixelFormats.Bgr32,
            PixelFormats.Bgr48,
            PixelFormats.Bgra32,
            PixelFormats.Bgra64,
            PixelFormats.Pbgra32,
            PixelFormats.Pbgra64,
            PixelFormats.Prgba32,
            PixelFormats.Prgba64,
            PixelFormats.Prgba64Half,
            PixelFormats.Prgba128Float,
            PixelFormats.Rgb24,
            PixelFormats.Rgb32,
            PixelFormats.Rgb48,
            PixelFormats.Rgb48Half,
            PixelFormats.Rgb64,
            PixelFormats.Rgb64Half,
            PixelFormats.Rgb96Float,
            PixelFormats.Rgb128Float,
            PixelFormats.Rgba32,
            PixelFormats.Rgba64,
            PixelFormats.Rgba64Half,
            PixelFormats.Rgba128Float,
            PixelFormats.Cmyk32,
            PixelFormats.Cmyka40,
            PixelFormats.Cmyk64,
            PixelFormats.Cmyka80,
        ];

        // Keeps only formats that appear in both the platform's supported list and the list above.
        // Intersect keeps the order of the platform list and drops duplicates.
        return PixelFormats.GetSupportedFormatsList().Intersect(pixelFormats).ToImmutableArray();
    }

    public IReadOnlyList<PixelFormat> SupportedPixelFormats => supportedPixelFormats;

    public IReadOnlyList<PixelFormat> NativePixelFormats => nativePixelFormats;

    /// <summary>
    /// Declared before the two lists it exposes, which works because the properties read those
    /// fields only when called and the constructor touches neither.
    /// </summary>
    public static readonly IFileTypeDocumentFactory Instance = new IFileTypeDocumentFactoryProxy(new FileTypeDocumentFactory(), ObjectRefProxyOptions.AssumeOwnership);

    /// <summary>
    /// Only Bgra32 is listed as native, while the supported list covers the wider set built above.
    /// </summary>
    private static readonly IReadOnlyList<PixelFormat> nativePixelFormats = [PixelFormats.Bgra32];
    private static readonly IReadOnlyList<PixelFormat> supportedPixelFormats = CreateSupportedPixelFormats();

    private FileTypeDocumentFactory()
    {
    }

    IFileTypeDocument IFileTypeDocumentFactory1.CreateDocument(SizeInt32 size, in PixelFormat pixelFormat) => CreateDocument(size, in pixelFormat);

    public IFileTypeDocument CreateDocument(SizeInt32 size, in PixelFormat pixelFormat) => FileTypeDocument.Create(size, in pixelFormat);

    public IFileTypeDocumentMetadata CreateDocumentMetadata() => new FileTypeDocumentMetadata();

    public IFileTypeLayerMetadata CreateLayerMetadata() => new FileTypeLayerMetadata();

    public IFileTypeMetadataSection CreateMetadataSection(FileTypeMetadataSectionKind sectionKind)
    {
        // Each call returns a new, empty section of the requested kind, and any other enum value
        // throws.
        IFileTypeMetadataSection section = sectionKind switch
        {
            FileTypeMetadataSectionKind.Custom => new FileTypeCustomMetadata(),
            FileTypeMetadataSectionKind.Exif => new FileTypeExifMetadata(),
            FileTypeMetadataSectionKind.Hdr => new FileTypeHdrMetadata(),
            FileTypeMetadataSectionKind.Iptc => new FileTypeIptcMetadata(),
            FileTypeMetadataSectionKind.Xmp => new FileTypeXmpMetadata(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(sectionKind, nameof(sectionKind)),
        };

        return section;
    }

    public IFileTypePropertyBag CreatePropertyBag() => new FileTypePropertyBag();
}
