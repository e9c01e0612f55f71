/*
 * Renders into an 8-bit alpha region. Render takes an alpha mixture and a start index, the same
 * pair of types that PreRender returns for a bounds rectangle.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface IMaskFromScansRenderer
    {
        (MaskFromScansAlphaMixture, int) PreRender(RectInt32 bounds);

        MaskFromScansAlphaMixture Render(
            MaskFromScansAlphaMixture alphaMixture,
            int startIndex,
            RegionPtr<ColorAlpha8> dst,
            Point2Int32 renderOffset);
    }
}
