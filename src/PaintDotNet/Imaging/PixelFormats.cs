/*
 * Lists each pixel format as a static getter-only property whose value is a Guid, converted to
 * PixelFormat once when the class is initialized, so every read returns the same value. The first
 * group carries the imaging component's GUIDs, each tied to its constant in the summary. The
 * fixed-point and RGBE entries are internal, so only this assembly can name them. The last group
 * uses GUIDs the component does not know. In every name the number is the total bits per pixel, as
 * the constants show, e.g. Bgra32 is 32bppBGRA and Rgba64 is 64bppRGBA.
 */
using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The pixel formats, each named by the GUID of the imaging component (WIC) for the same layout,
/// so a <see cref="PixelFormat"/> passes straight to and from it. The names give the channels in
/// memory order and their size; "P" marks premultiplied alpha. The formats whose names start with
/// an underscore are the fixed-point ones, which are read and converted but never worked in.
/// </summary>
public static partial class PixelFormats
{
    /// <summary>GUID_WICPixelFormat8bppAlpha.</summary>
    public static PixelFormat Alpha8 { get; } = new Guid("e6cd0116-eeba-4161-aa85-27dd9fb3a895");

    /// <summary>GUID_WICPixelFormatBlackWhite.</summary>
    public static PixelFormat BlackWhite { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc905");

    /// <summary>GUID_WICPixelFormat16bppBGR555.</summary>
    public static PixelFormat Bgr16_555 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc909");

    /// <summary>GUID_WICPixelFormat16bppBGR565.</summary>
    public static PixelFormat Bgr16_565 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90a");

    /// <summary>GUID_WICPixelFormat16bppBGRA5551.</summary>
    public static PixelFormat Bgra16_5551 { get; } = new Guid("05ec7c2b-f1e6-4961-ad46-e1cc810a87d2");

    /// <summary>GUID_WICPixelFormat24bppBGR.</summary>
    public static PixelFormat Bgr24 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90c");

    /// <summary>GUID_WICPixelFormat32bppBGR.</summary>
    public static PixelFormat Bgr32 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90e");

    /// <summary>GUID_WICPixelFormat32bppBGR101010.</summary>
    public static PixelFormat Bgr32_101010 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc914");

    /// <summary>GUID_WICPixelFormat48bppBGR.</summary>
    public static PixelFormat Bgr48 { get; } = new Guid("e605a384-b468-46ce-bb2e-36f180e64313");

    /// <summary>GUID_WICPixelFormat48bppBGRFixedPoint.</summary>
    internal static PixelFormat _Bgr48Fixed { get; } = new Guid("49ca140e-cab6-493b-9ddf-60187c37532a");

    /// <summary>GUID_WICPixelFormat32bppBGRA.</summary>
    public static PixelFormat Bgra32 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90f");

    /// <summary>GUID_WICPixelFormat64bppBGRA.</summary>
    public static PixelFormat Bgra64 { get; } = new Guid("1562ff7c-d352-46f9-979e-42976b792246");

    /// <summary>GUID_WICPixelFormat64bppBGRAFixedPoint.</summary>
    internal static PixelFormat _Bgra64Fixed { get; } = new Guid("356de33c-54d2-4a23-bb04-9b7bf9b1d42d");

    /// <summary>GUID_WICPixelFormat32bppCMYK.</summary>
    public static PixelFormat Cmyk32 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc91c");

    /// <summary>GUID_WICPixelFormat64bppCMYK.</summary>
    public static PixelFormat Cmyk64 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc91f");

    /// <summary>GUID_WICPixelFormat40bppCMYKAlpha.</summary>
    public static PixelFormat Cmyka40 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc92c");

    /// <summary>GUID_WICPixelFormat80bppCMYKAlpha.</summary>
    public static PixelFormat Cmyka80 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc92d");

    /// <summary>GUID_WICPixelFormat2bppGray.</summary>
    public static PixelFormat Gray2 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc906");

    /// <summary>GUID_WICPixelFormat4bppGray.</summary>
    public static PixelFormat Gray4 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc907");

    /// <summary>GUID_WICPixelFormat8bppGray.</summary>
    public static PixelFormat Gray8 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc908");

    /// <summary>GUID_WICPixelFormat16bppGray.</summary>
    public static PixelFormat Gray16 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90b");

    /// <summary>GUID_WICPixelFormat16bppGrayFixedPoint.</summary>
    internal static PixelFormat _Gray16Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc913");

    /// <summary>GUID_WICPixelFormat16bppGrayHalf.</summary>
    public static PixelFormat Gray16Half { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc93e");

    /// <summary>GUID_WICPixelFormat32bppGrayFixedPoint.</summary>
    internal static PixelFormat _Gray32Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc93f");

    /// <summary>GUID_WICPixelFormat32bppGrayFloat.</summary>
    public static PixelFormat Gray32Float { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc911");

    /// <summary>GUID_WICPixelFormat1bppIndexed.</summary>
    public static PixelFormat Indexed1 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc901");

    /// <summary>GUID_WICPixelFormat2bppIndexed.</summary>
    public static PixelFormat Indexed2 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc902");

    /// <summary>GUID_WICPixelFormat4bppIndexed.</summary>
    public static PixelFormat Indexed4 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc903");

    /// <summary>GUID_WICPixelFormat8bppIndexed.</summary>
    public static PixelFormat Indexed8 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc904");

    /// <summary>GUID_WICPixelFormat32bppPBGRA.</summary>
    public static PixelFormat Pbgra32 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc910");

    /// <summary>GUID_WICPixelFormat64bppPBGRA.</summary>
    public static PixelFormat Pbgra64 { get; } = new Guid("8c518e8e-a4ec-468b-ae70-c9a35a9c5530");

    /// <summary>GUID_WICPixelFormat32bppPRGBA.</summary>
    public static PixelFormat Prgba32 { get; } = new Guid("3cc4a650-a527-4d37-a916-3142c7ebedba");

    /// <summary>GUID_WICPixelFormat64bppPRGBA.</summary>
    public static PixelFormat Prgba64 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc917");

    /// <summary>GUID_WICPixelFormat64bppPRGBAHalf.</summary>
    public static PixelFormat Prgba64Half { get; } = new Guid("58ad26c2-c623-4d9d-b320-387e49f8c442");

    /// <summary>GUID_WICPixelFormat128bppPRGBAFloat.</summary>
    public static PixelFormat Prgba128Float { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc91a");

    /// <summary>GUID_WICPixelFormat24bppRGB.</summary>
    public static PixelFormat Rgb24 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90d");

    /// <summary>GUID_WICPixelFormat32bppRGB.</summary>
    public static PixelFormat Rgb32 { get; } = new Guid("d98c6b95-3efe-47d6-bb25-eb1748ab0cf1");

    /// <summary>GUID_WICPixelFormat48bppRGB.</summary>
    public static PixelFormat Rgb48 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc915");

    /// <summary>GUID_WICPixelFormat48bppRGBFixedPoint.</summary>
    internal static PixelFormat _Rgb48Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc912");

    /// <summary>GUID_WICPixelFormat48bppRGBHalf.</summary>
    public static PixelFormat Rgb48Half { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc93b");

    /// <summary>GUID_WICPixelFormat64bppRGB.</summary>
    public static PixelFormat Rgb64 { get; } = new Guid("a1182111-186d-4d42-bc6a-9c8303a8dff9");

    /// <summary>GUID_WICPixelFormat64bppRGBFixedPoint.</summary>
    internal static PixelFormat _Rgb64Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc940");

    /// <summary>GUID_WICPixelFormat64bppRGBHalf.</summary>
    public static PixelFormat Rgb64Half { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc942");

    /// <summary>GUID_WICPixelFormat96bppRGBFixedPoint.</summary>
    internal static PixelFormat _Rgb96Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc918");

    /// <summary>GUID_WICPixelFormat96bppRGBFloat.</summary>
    public static PixelFormat Rgb96Float { get; } = new Guid("e3fed78f-e8db-4acf-84c1-e97f6136b327");

    /// <summary>GUID_WICPixelFormat128bppRGBFixedPoint.</summary>
    internal static PixelFormat _Rgb128Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc941");

    /// <summary>GUID_WICPixelFormat128bppRGBFloat.</summary>
    public static PixelFormat Rgb128Float { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc91b");

    /// <summary>GUID_WICPixelFormat32bppRGBE: shared-exponent RGB (Radiance HDR), read and converted only.</summary>
    internal static PixelFormat _Rgbe32 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc93d");

    /// <summary>GUID_WICPixelFormat32bppRGBA.</summary>
    public static PixelFormat Rgba32 { get; } = new Guid("f5c7ad2d-6a8d-43dd-a7a8-a29935261ae9");

    /// <summary>GUID_WICPixelFormat32bppRGBA1010102.</summary>
    public static PixelFormat Rgba32_1010102 { get; } = new Guid("25238d72-fcf9-4522-b514-5578e5ad55e0");

    /// <summary>GUID_WICPixelFormat32bppRGBA1010102XR.</summary>
    public static PixelFormat Rgba32_1010102_XR { get; } = new Guid("00de6b9a-c101-434b-b502-d0165ee1122c");

    /// <summary>GUID_WICPixelFormat32bppR10G10B10A2HDR10.</summary>
    public static PixelFormat Rgba32_1010102_Hdr10 { get; } = new Guid("9c215c5d-1acc-4f0e-a4bc-70fb3ae8fd28");

    /// <summary>GUID_WICPixelFormat64bppRGBA.</summary>
    public static PixelFormat Rgba64 { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc916");

    /// <summary>GUID_WICPixelFormat64bppRGBAFixedPoint.</summary>
    internal static PixelFormat _Rgba64Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc91d");

    /// <summary>GUID_WICPixelFormat64bppRGBAHalf.</summary>
    public static PixelFormat Rgba64Half { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc93a");

    /// <summary>GUID_WICPixelFormat128bppRGBAFixedPoint.</summary>
    internal static PixelFormat _Rgba128Fixed { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc91e");

    /// <summary>GUID_WICPixelFormat128bppRGBAFloat.</summary>
    public static PixelFormat Rgba128Float { get; } = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc919");

    // The formats below have no GUID in the imaging component: they are this program's own,
    // and the GUIDs are its own too (fixed, so that they compare equal from run to run).

    public static PixelFormat Alpha16 { get; } = new Guid("38b201d3-366c-5d5c-8512-1a5e4866c9f4");

    /// <summary>
    /// One alpha channel stored as a 16-bit half-precision float, named the way Gray16Half is
    /// above, beside the plain Alpha16. A format is named by its GUID alone, so this value must
    /// differ from every other GUID in the class, or two properties would name the same format.
    /// </summary>
    public static PixelFormat Alpha16Half { get; } = new Guid("e1f4fadf-7a14-5fc1-9fa0-3adaaece0bcb");

    /// <summary>
    /// One alpha channel as a 32-bit float, the widest of the three alpha-only formats here, named
    /// like Gray32Float. None of the three has a color channel, so a pixel in any of them holds
    /// only alpha.
    /// </summary>
    public static PixelFormat Alpha32Float { get; } = new Guid("5e4d4a80-5174-5a95-9124-fb1322676747");

    /// <summary>
    /// Two channels, X first in memory and then Y, in 16 bits per pixel in all. With no Half or
    /// Float suffix the channels are integers, as with Gray16 beside Gray16Half.
    /// </summary>
    public static PixelFormat GenericXY16 { get; } = new Guid("97e81572-0fcf-590f-8c8c-c8e07177671a");

    /// <summary>
    /// The same X-then-Y integer layout at 32 bits per pixel. It has the same pixel size as
    /// GenericXY32Half below and differs only in how the bits are read, so code must tell them
    /// apart by format, not by size.
    /// </summary>
    public static PixelFormat GenericXY32 { get; } = new Guid("d30dc9fd-2480-5661-921b-acb59f102e8c");

    /// <summary>
    /// X and Y as half-precision floats, 32 bits per pixel, named in the same way as Rgb64Half and
    /// Rgba64Half.
    /// </summary>
    public static PixelFormat GenericXY32Half { get; } = new Guid("2b606e65-0887-5ec8-919a-16203ea26096");

    /// <summary>
    /// X and Y as 32-bit floats, 64 bits per pixel, the float form of the pair layout.
    /// </summary>
    public static PixelFormat GenericXY64Float { get; } = new Guid("11da79d2-7839-5006-8455-66fef68f71d0");
}
