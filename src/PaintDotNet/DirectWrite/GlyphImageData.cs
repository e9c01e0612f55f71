using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The image of one glyph in a given format and size (an embedded PNG, JPEG, TIFF or SVG, or
/// premultiplied BGRA pixels), as the native DWRITE_GLYPH_IMAGE_DATA gives it, together with the
/// context that DirectWrite returned with it. The data stays valid until the struct is passed to
/// ReleaseGlyphImageData, which hands the context back.
/// </summary>
internal readonly struct GlyphImageData
{
    /// <summary>The address of the image's bytes, owned by the font face.</summary>
    public nint ImageData { get; }

    public int ImageDataSize { get; }

    /// <summary>Equal for glyphs that share the same image bytes.</summary>
    public int UniqueDataId { get; }

    /// <summary>The size of the em square the image was designed for, which may differ from the one asked for.</summary>
    public int PixelsPerEm { get; }

    public SizeInt32 PixelSize { get; }

    /// <summary>The offsets from the image's top-left corner to the glyph's origins, in pixels.</summary>
    public Point2Int32 HorizontalLeftOrigin { get; }

    public Point2Int32 HorizontalRightOrigin { get; }

    public Point2Int32 VerticalTopOrigin { get; }

    public Point2Int32 VerticalBottomOrigin { get; }

    /// <summary>The context that ReleaseGlyphImageData gives back to the font face.</summary>
    internal nint Context { get; }

    internal GlyphImageData(
        nint imageData,
        int imageDataSize,
        int uniqueDataId,
        int pixelsPerEm,
        SizeInt32 pixelSize,
        Point2Int32 horizontalLeftOrigin,
        Point2Int32 horizontalRightOrigin,
        Point2Int32 verticalTopOrigin,
        Point2Int32 verticalBottomOrigin,
        nint context)
    {
        ImageData = imageData;
        ImageDataSize = imageDataSize;
        UniqueDataId = uniqueDataId;
        PixelsPerEm = pixelsPerEm;
        PixelSize = pixelSize;
        HorizontalLeftOrigin = horizontalLeftOrigin;
        HorizontalRightOrigin = horizontalRightOrigin;
        VerticalTopOrigin = verticalTopOrigin;
        VerticalBottomOrigin = verticalBottomOrigin;
        Context = context;
    }
}
