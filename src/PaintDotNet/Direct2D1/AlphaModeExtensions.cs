/*
 * Converts an alpha mode to its DXGI counterpart by a cast that keeps the numeric value.
 */
using PaintDotNet.Direct2D;
namespace PaintDotNet.Direct2D1
{
    internal static class AlphaModeExtensions
    {
        public static Dxgi.DxgiAlphaMode ToDxgiAlphaMode(this AlphaMode alphaMode)
        {
            return (Dxgi.DxgiAlphaMode)alphaMode;
        }
    }
}
