using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines static instances of well-known <see cref="ContainerFormat"/> values.
/// </summary>
/// <remarks>
/// New image components inventors may require new container formats.
/// Understand that you can create new container formats by simply declaring
/// a GUID for a new container format. Container format GUIDs are only
/// identifiers.
/// Private formats should declare new container GUIDs as wide strings,
/// because the ANSI version of GUIDs are reserved for well-known GUIDs.
/// </remarks>
public static class ContainerFormats
{
    /// <summary>
    /// The Windows Bitmap (BMP) image file format.
    /// </summary>
    public static ContainerFormat Bmp => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatBmp);

    /// <summary>
    /// The Portable Network Graphics (PNG) bitmap image file format.
    /// </summary>
    public static ContainerFormat Png => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatPng);

    /// <summary>
    /// The Windows icon (ICO) image file format.
    /// </summary>
    public static ContainerFormat Ico => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatIco);

    /// <summary>
    /// The Joint Photographic Experts Groups (JPEG) image file format.
    /// </summary>
    public static ContainerFormat Jpeg => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatJpeg);

    /// <summary>
    /// A file that supports the Tagged Image File Format (TIFF) specification.
    /// </summary>
    public static ContainerFormat Tiff => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatTiff);

    /// <summary>
    /// The Graphics Interchange Format (GIF) bitmap image file format.
    /// </summary>
    public static ContainerFormat Gif => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatGif);

    /// <summary>
    /// The Windows Media Photo (WMPhoto) image file format. This is also known as HD Photo primary file format, and the primary file extension is .wdp.
    /// </summary>
    public static ContainerFormat JpegXR => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatWmp);

    /// <summary>
    /// The DirectDraw Surface (DDS) file format.
    /// </summary>
    public static ContainerFormat Dds => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatDds);

    /// <summary>
    /// The Adobe digital negative (ADNG) file format.
    /// </summary>
    public static ContainerFormat Adng => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatAdng);

    /// <summary>
    /// The High Efficiency Image Format (HEIF) file format. High Efficiency Video Coding (HEIC) is a subtype of HEIF that may be used in the container.
    /// </summary>
    public static ContainerFormat Heif => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatHeif);

    /// <summary>
    /// The WebP image file format.
    /// </summary>
    public static ContainerFormat WebP => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatWebp);

    /// <summary>
    /// Unknown camera RAW file format.
    /// </summary>
    internal static ContainerFormat Raw => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatRaw);

    /// <summary>
    /// The JPEG XL file format.
    /// </summary>
    internal static ContainerFormat JpegXL => Unsafe.BitCast<Guid, ContainerFormat>(GUID.GUID_ContainerFormatJpegXL);
}
