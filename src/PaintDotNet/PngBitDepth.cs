namespace PaintDotNet;

/// <summary>
/// The bit depths a PNG is saved at; AutoDetect takes the smallest that keeps the image as it is.
/// The names are those of the bit depth choices of the built-in savers (BppN).
/// </summary>
internal enum PngBitDepth
{
    AutoDetect,
    Bpp32,
    Bpp24,
    Bpp8,
    Bpp4,
    Bpp2,
    Bpp1
}
