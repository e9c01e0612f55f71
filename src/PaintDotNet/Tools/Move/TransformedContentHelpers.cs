/*
 * Fills a destination mask for transformed content. When GetMaskFill reports a single value for
 * the whole render area, the mask is cleared or filled directly; otherwise the work goes to
 * per-pixel antialiased copying.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

namespace PaintDotNet.Tools.Move
{
    internal static partial class TransformedContentHelpers
    {
        public static bool CopyMaskPixels(
            IDirect2DFactory factoryForGeometryCalculations,
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken cancelToken)
        {
            RectInt32 renderBounds = new RectInt32(renderOffset, dstMask.Size);

            ColorAlpha8? fill = GetMaskFill(factoryForGeometryCalculations, renderBounds, srcCoverageBounds, matrixHelper, cancelToken);

            // No uniform value was found, so the antialiased path computes each pixel and supplies
            // the return value.
            if (!fill.HasValue)
            {
                return CopyMaskPixelsAntialiased(dstMask, renderOffset, srcCoverageBounds, antialiasMode, matrixHelper, cancelToken);
            }

            ColorAlpha8 solidColor = fill.Value;

            // A transparent fill clears the mask and returns false. Any other uniform value fills
            // it and returns true.
            if (solidColor == ColorAlpha8.Transparent)
            {
                dstMask.Clear();
                return false;
            }
            else
            {
                dstMask.Fill(solidColor);
                return true;
            }
        }
    }
}
