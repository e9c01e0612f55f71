/*
 * Renders an 8-bit coverage mask for a source rectangle after it is mapped through an affine
 * matrix, where mask pixel (0,0) corresponds to renderOffset in the transformed space. RenderMask
 * first asks GetMaskFill for a single uniform value for the whole region, and only when there is
 * none does it rasterize the rectangle through RenderMaskAntialiased. The boolean result tells
 * callers whether the mask may hold any nonzero coverage.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Geometry;
using PaintDotNet.Direct2D1.Shaders;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering.Renderers;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

namespace PaintDotNet.Rendering;

internal partial class TransformRendererHelper
{
    public static bool RenderMask(
        IDirect2DFactory factoryForGeometryCalculations,
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset,
        RectInt32 srcCoverageBounds,
        AntialiasMode antialiasMode,
        Matrix3x2DoubleHelper matrixHelper,
        ICancellationToken? cancelToken)
    {
        // The destination region in transformed space: its top-left is renderOffset and its size
        // is the mask's size.
        var dstRegionBounds = new RectInt32(renderOffset, dstMask.Size);
        ColorAlpha8? maskFill = GetMaskFill(factoryForGeometryCalculations, dstRegionBounds, srcCoverageBounds, matrixHelper, cancelToken);
        // No uniform value was found, so the mask is rasterized pixel by pixel.
        if (!maskFill.HasValue)
        {
            return RenderMaskAntialiased(
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        ColorAlpha8 fill = maskFill.Value;

        // A transparent fill means nothing covers this region, and returning false lets callers
        // skip rendering content for it.
        if (fill == ColorAlpha8.Transparent)
        {
            dstMask.Clear();
            return false;
        }
        else
        {
            dstMask.Fill(fill);
            return true;
        }
    }

    public static bool RenderMaskAntialiased(
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset,
        RectInt32 srcCoverageBounds,
        AntialiasMode antialiasMode,
        Matrix3x2DoubleHelper matrixHelper,
        ICancellationToken? cancelToken)
    {
        // Supersampling: the rectangle is drawn aliased into a mask four times wider and taller,
        // then each 4x4 block is averaged back down to one destination pixel, so edge pixels get
        // fractional coverage from 16 hard-edged samples.
        if (antialiasMode == AntialiasMode.PerPrimitive)
        {
            using (var largerMask = SurfaceAllocator.Alpha8.Allocate(
                dstMask.Width * 4,
                dstMask.Height * 4,
                BitmapAllocationOptions.ClearAllocatedMemory))
            {
                cancelToken?.ThrowIfCancellationRequested();

                DrawingContext.Draw(largerMask, dc =>
                {
                    cancelToken?.ThrowIfCancellationRequested();
                    using (dc.UseAntialiasMode(AntialiasMode.Aliased))
                    {
                        // The point is mapped by the matrix first, then scaled by 4, then shifted
                        // by -renderOffset*4. Example: a point the matrix maps to (10,6), with
                        // renderOffset (8,4), lands at (8,8) in the large mask and at pixel (2,2)
                        // after the box filter.
                        using (dc.UseTranslateTransform(-renderOffset.X * 4, -renderOffset.Y * 4))
                        {
                            using (dc.UseScaleTransform(4f, 4f))
                            {
                                using (dc.UseTransform((Matrix3x2Float)matrixHelper.Matrix))
                                {
                                    dc.Clear();

                                    var brush = dc.GetCachedOrCreateResource(SolidColorBrushCache.Get(SrgbColors.White));
                                    dc.FillRectangle(srcCoverageBounds, brush);
                                }
                            }
                        }
                    }
                });

                cancelToken?.ThrowIfCancellationRequested();

                // Averages each 4x4 block of the large mask into one dstMask pixel.
                new ResizeBoxFilterOneFourthAlpha8(largerMask).Render(dstMask);
                cancelToken?.ThrowIfCancellationRequested();
            }
        }
        else // AntialiasMode.Aliased
        {
            // Without antialiasing, the rectangle is drawn with hard edges directly into dstMask,
            // shifted by -renderOffset after the matrix.
            DrawingContext.Draw(dstMask, dc =>
            {
                cancelToken?.ThrowIfCancellationRequested();

                using (dc.UseAntialiasMode(AntialiasMode.Aliased))
                {
                    using (dc.UseTranslateTransform(-renderOffset.X, -renderOffset.Y))
                    {
                        using (dc.UseTransform((Matrix3x2Float)matrixHelper.Matrix))
                        {
                            dc.Clear();

                            var brush = dc.GetCachedOrCreateResource(SolidColorBrushCache.Get(SrgbColors.White));
                            dc.FillRectangle(srcCoverageBounds, brush);
                        }
                    }
                }
            });

            cancelToken?.ThrowIfCancellationRequested();
        }

        // Both rasterized paths report possible coverage without inspecting the pixels they wrote.
        return true;
    }
}
