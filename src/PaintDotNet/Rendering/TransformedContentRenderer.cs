/*
 * Renders tiles of transformed content together with a coverage mask, as a cancellable masked BGRA
 * renderer. The constructor stores the coverage rectangle, the matrix and the rendering options,
 * and it rejects a matrix that has no inverse. For each tile, OnRender borrows a per-thread
 * context from the shared TransformedContentContext and renders the mask first. It renders the
 * content only if the mask may have coverage, and otherwise clears the content region. The
 * per-thread context is returned both after a normal finish and after cancellation.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D1.Shaders;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.Renderers;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;

namespace PaintDotNet.Rendering;

internal sealed class TransformedContentRenderer
    : CancellableMaskedRendererBgraBase
{
    private readonly TransformedContentContext context;

    private readonly RectInt32 srcCoverageBounds;
    private readonly Matrix3x2DoubleHelper matrixHelper;
    private readonly AffineTransform2DInterpolationMode2 interpolationMode;
    private readonly bool enableCoverageMaskAntialiasing;
    private readonly GammaMode gammaMode;

    private readonly ICancellationToken cancelToken;

    /// <summary>
    /// Forwards to TransformedContentContext, whose recommendation depends on whether hardware
    /// acceleration is enabled.
    /// </summary>
    public static int GetRecommendedTileEdgeLog2(bool enableHardwareAcceleration)
    {
        return TransformedContentContext.GetRecommendedTileEdgeLog2(enableHardwareAcceleration);
    }

    public TransformedContentRenderer(
        SizeInt32 size,
        TransformedContentContext context,
        RectInt32 srcCoverageBounds,
        Matrix3x2Double matrix,
        AffineTransform2DInterpolationMode2 interpolationMode,
        bool enableCoverageMaskAntialiasing,
        GammaMode gammaMode)
        : base(size.Width, size.Height, maskPermitted: true)
    {
        // Only invertible matrices are accepted, so a singular matrix is rejected at construction
        // rather than at render time.
        Validate.Begin()
            .IsTrue(matrix.HasInverse, nameof(matrix.HasInverse))
            .Check();

        this.context = context;
        this.srcCoverageBounds = srcCoverageBounds;
        this.matrixHelper = new(matrix);
        this.interpolationMode = interpolationMode;
        this.enableCoverageMaskAntialiasing = enableCoverageMaskAntialiasing;
        this.gammaMode = gammaMode;

        // Exposes this renderer's cancellation state as an ICancellationToken that reads
        // IsCancellationRequested.
        this.cancelToken = CancellationTokenUtil.Create(() => this.IsCancellationRequested);
    }

    protected override void OnRender(RegionPtr<ColorBgra> dstContent, RegionPtr<ColorAlpha8>? dstMask, Point2Int32 renderOffset)
    {
        using var scope2 = Systrace.BeginEvent("TransformedContentRenderer::Render");

        this.ThrowIfCancellationRequested();

        var cancelToken = CancellationTokenUtil.Create(() => this.IsCancellationRequested);
        // The borrowed per-thread context is handed back by Return once rendering ends, whether it
        // ends normally or by cancellation.
        TransformedContentContext.PerThread perThreadContext = this.context.AcquirePerThreadContext();

        try
        {
            bool hasCoverage = true;

            if (hasCoverage)
            {
                this.ThrowIfCancellationRequested();

                using (var scope = Systrace.BeginEvent("RenderMask"))
                {
                    // The mask is rendered first because its result decides whether content is
                    // rendered at all. dstMask must be present, since .Value throws on a null
                    // nullable.
                    hasCoverage = this.RenderMask(perThreadContext, dstMask!.Value, renderOffset, cancelToken);
                }
            }

            if (hasCoverage)
            {
                this.ThrowIfCancellationRequested();

                using (var scope = Systrace.BeginEvent("RenderContent"))
                {
                    // Content is rendered only when the mask reported possible coverage.
                    this.RenderContent(perThreadContext, dstContent, renderOffset, cancelToken);
                }
            }

            if (!hasCoverage)
            {
                this.ThrowIfCancellationRequested();

                // We rendered nothing, so no region of dstContent has been written to
                dstContent.Clear();
            }
        }
        catch (Exception ex)
            when (ex.IsOrIsOnly<OperationCanceledException>())
        {
            // On cancellation the context is returned before the exception is rethrown, so a
            // canceled tile does not keep it.
            perThreadContext.Return();
            throw;
        }

        // Normal completion returns the context after both the mask and the content have been
        // written.
        perThreadContext.Return();
    }

    private void RenderContent(
        TransformedContentContext.PerThread perThreadContext,
        RegionPtr<ColorBgra> dstContent,
        Point2Int32 renderOffset,
        ICancellationToken cancelToken)
    {
        perThreadContext.RenderContent(
            dstContent,
            renderOffset,
            this.srcCoverageBounds,
            this.matrixHelper,
            this.interpolationMode,
            this.gammaMode,
            cancelToken);
    }

    private bool RenderMask(
        TransformedContentContext.PerThread perThreadContext,
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset,
        ICancellationToken cancelToken)
    {
        // The antialiasing flag selects the mode: PerPrimitive when it is enabled, and Aliased
        // otherwise.
        return perThreadContext.RenderMask(
            dstMask,
            renderOffset,
            this.srcCoverageBounds,
            this.enableCoverageMaskAntialiasing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased,
            this.matrixHelper,
            cancelToken);
    }
}
