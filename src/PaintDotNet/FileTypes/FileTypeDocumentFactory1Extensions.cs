/*
 * Adds convenience overloads to IFileTypeDocumentFactory1. The width and height forms build a
 * SizeInt32 and call the size-based methods. The Bgra32 forms fix the pixel type, and a typed
 * creator is provided for each metadata section kind.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

public static partial class FileTypeDocumentFactory1Extensions
{
    public static IFileTypeDocument CreateDocument(this IFileTypeDocumentFactory1 factory, int width, int height, in PixelFormat pixelFormat)
        => factory.CreateDocument(new SizeInt32(width, height), in pixelFormat);
    
    /// <summary>
    /// TPixel decides the pixel format, so no PixelFormat argument is needed here.
    /// </summary>
    public static IFileTypeDocument<TPixel> CreateDocument<TPixel>(this IFileTypeDocumentFactory1 factory, int width, int height)
        where TPixel : unmanaged, INaturalPixelInfo
        => factory.CreateDocument<TPixel>(new SizeInt32(width, height));

    public static IFileTypeDocument<ColorBgra32> CreateDocumentBgra32(this IFileTypeDocumentFactory1 factory, SizeInt32 size)
        => factory.CreateDocument<ColorBgra32>(size);

    public static IFileTypeDocument<ColorBgra32> CreateDocumentBgra32(this IFileTypeDocumentFactory1 factory, int width, int height)
        => factory.CreateDocumentBgra32(new SizeInt32(width, height));

    /// <summary>
    /// CreateMetadataSection returns the general section interface, and CastOrTransferRef turns it
    /// into the specific Exif interface so the caller gets it typed. The four methods below follow
    /// the same pattern for their own kinds.
    /// </summary>
    public static IFileTypeExifMetadata CreateExifMetadata(this IFileTypeDocumentFactory1 factory)
        => factory.CreateMetadataSection(FileTypeMetadataSectionKind.Exif).CastOrTransferRef<IFileTypeExifMetadata>();

    public static IFileTypeIptcMetadata CreateIptcMetadata(this IFileTypeDocumentFactory1 factory)
        => factory.CreateMetadataSection(FileTypeMetadataSectionKind.Iptc).CastOrTransferRef<IFileTypeIptcMetadata>();

    public static IFileTypeXmpMetadata CreateXmpMetadata(this IFileTypeDocumentFactory1 factory)
        => factory.CreateMetadataSection(FileTypeMetadataSectionKind.Xmp).CastOrTransferRef<IFileTypeXmpMetadata>();

    public static IFileTypeHdrMetadata CreateHdrMetadata(this IFileTypeDocumentFactory1 factory)
        => factory.CreateMetadataSection(FileTypeMetadataSectionKind.Hdr).CastOrTransferRef<IFileTypeHdrMetadata>();

    public static IFileTypeCustomMetadata CreateCustomMetadata(this IFileTypeDocumentFactory1 factory)
        => factory.CreateMetadataSection(FileTypeMetadataSectionKind.Custom).CastOrTransferRef<IFileTypeCustomMetadata>();
}
