/*
 * Summary of scanned alpha: unknown, all transparent, all opaque, or mixed, with Unknown as
 * default.
 */
namespace PaintDotNet.Imaging
{
    internal enum MaskFromScansAlphaMixture
    {
        Unknown = 0,
        AllTransparent = 1,
        AllOpaque = 2,
        Mixed = 3,
    }
}
