/*
 * TIFF compression choices, with DontCare leaving it unspecified.
 */
namespace PaintDotNet.Imaging;

public enum TiffCompressionOption : byte
{
    DontCare,
    None,
    Ccitt3,
    Ccitt4,
    Lzw,
    Rle,
    Zip,
    LzwhDifferencing
}
