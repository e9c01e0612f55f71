/*
 * Converts a DXGI alpha mode to the Direct2D alpha mode by reusing its numeric value unchanged.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Dxgi
{
    internal static class DxgiAlphaModeExtensions
    {
        public static AlphaMode ToDirect2DAlphaMode(this DxgiAlphaMode alphaMode)
        {
            // DXGI_ALPHA_MODE and D2D1_ALPHA_MODE are compatible.
            return (AlphaMode)alphaMode;
        }
    }
}
