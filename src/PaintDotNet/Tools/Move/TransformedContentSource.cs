/*
 * Renders transformed layer content. Each tile request borrows a per-thread context from the
 * shared TransformedContentContext and asks it to draw the coverage mask first, then the
 * transformed pixels, using the matrix, interpolation, gamma and antialias settings fixed at
 * construction. If the mask step reports failure, content rendering is skipped and the tile is
 * cleared. A cancellation token wraps this source's own cancellation flag, so work inside the
 * context can stop early.
 */
namespace PaintDotNet.Tools.Move;

using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Effects;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

internal sealed partial class TransformedContentSource
    : CancellableMaskedBitmapSourceBgra32Base
{
    /// <summary>
    /// Tile edges are powers of two: the context picks the exponent depending on hardware
    /// acceleration, so a result of 8 would mean 256-pixel tiles.
    /// </summary>
    public static int GetRecommendedTileEdgeLog2(bool enableHardwareAcceleration) =>
        TransformedContentContext.GetRecommendedTileEdgeLog2(enableHardwareAcceleration);

    public TransformedContentSource(
        SizeInt32 size,
        TransformedContentContext context,
        RectInt32 srcCoverageBounds,
        Matrix3x2Double matrix,
        AffineTransform2DInterpolationMode2 interpolationMode,
        bool enableCoverageMaskAntialiasing,
        GammaMode gammaMode)
        : base(size, enableRealizations: true)
    {
        // Construction throws unless the matrix is invertible.
        Validate.Begin().IsTrue(matrix.HasInverse, "matrix.HasInverse").Check();

        this.context = context;
        this.srcCoverageBounds = srcCoverageBounds;
        this.matrixHelper = new(matrix);
        this.interpolationMode = interpolationMode;
        this.enableCoverageMaskAntialiasing = enableCoverageMaskAntialiasing;
        this.gammaMode = gammaMode;
        // The token polls IsCancellationRequested each time it is checked, so it follows this
        // source's cancellation state rather than a snapshot.
        this.cancelToken = CancellationTokenUtil.Create(() => IsCancellationRequested);
    }

    protected override void OnCopyPixels(
        RegionPtr<ColorBgra32> dstContent, 
        RegionPtr<ColorAlpha8>? dstMask, 
        Point2Int32 renderOffset)
    {
        using var traceScope = Systrace.BeginEvent("TransformedContentSource::OnCopyPixels");

        ThrowIfCancellationRequested();

        // The borrowed context must go back through Return once the tile is finished.
        var perThreadContext = this.context.AcquirePerThreadContext();

        try
        {
            // Starts true so that, when no mask is requested, content is still rendered.
            bool success = true;
            if (dstMask.HasValue)
            {
                ThrowIfCancellationRequested();
                using (Systrace.BeginEvent("CopyMaskPixels"))
                {
                    // Only reached when a mask is passed, so .Value is safe here.
                    success = CopyMaskPixels(perThreadContext, dstMask.Value, renderOffset, this.cancelToken);
                }
            }

            if (success)
            {
                ThrowIfCancellationRequested();
                using (Systrace.BeginEvent("CopyContentPixels"))
                {
                    CopyContentPixels(perThreadContext, dstContent, renderOffset, this.cancelToken);
                }
            }

            // A failed mask step leaves the tile with cleared content instead of transformed
            // pixels.
            if (!success)
            {
                ThrowIfCancellationRequested();
                dstContent.Clear();
            }
        }
        catch (Exception ex)
        {
            // Only cancellation returns the context before the exception is rethrown; other
            // exceptions propagate without returning it here.
            if (ex.IsOrIsOnly<OperationCanceledException>())
            {
                perThreadContext.Return();
            }

            throw;
        }

        // Normal completion returns the context after both steps.
        perThreadContext.Return();
    }

    private void CopyContentPixels(
        TransformedContentContext.PerThread perThreadContext, 
        RegionPtr<ColorBgra32> dstContent,
        Point2Int32 renderOffset, 
        ICancellationToken cancelToken)
    {
        perThreadContext.CopyContentPixels(
            dstContent,
            renderOffset,
            this.srcCoverageBounds,
            matrixHelper,
            interpolationMode,
            gammaMode,
            cancelToken);
    }

    private bool CopyMaskPixels(
        TransformedContentContext.PerThread perThreadContext, 
        RegionPtr<ColorAlpha8> dstMask, 
        Point2Int32 renderOffset, 
        ICancellationToken cancelToken)
    {
        // Returns the context's success flag. Coverage edges get per-primitive antialiasing when
        // enabled and hard aliased edges otherwise.
        return perThreadContext.CopyMaskPixels(
            dstMask,
            renderOffset,
            this.srcCoverageBounds,
            this.enableCoverageMaskAntialiasing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased,
            matrixHelper,
            cancelToken);
    }
}
