/*
 * Sums up mask alpha: Unknown by default, AllTransparent, AllOpaque or Mixed.
 */
namespace PaintDotNet.Rendering
{
    internal enum MaskFromScansAlphaMixture
    {
        Unknown = 0,
        AllTransparent,
        AllOpaque,
        Mixed,
    }
}
