/*
 * Base class for a pixel source that produces 128-bit float RGBA overlay pixels for one layer
 * within a fixed affected rectangle, and that can be cancelled. Cancel signals the shared token
 * and then calls the subclass's OnCancelled hook. OnCopyPixels refuses to render once cancellation
 * is requested; otherwise it hands the work to OnCopyPixelsImpl. The color context is derived from
 * the color profile the first time it is read.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Threading;

namespace PaintDotNet.Canvas;

internal abstract partial class DocumentLayerOverlay
    : BitmapSourceBase<ColorRgba128Float>, IDocumentLayerOverlay<ColorRgba128Float>
{
    private readonly CancellationTokenSource cancellationTokenSource = new();
    private readonly Layer layer;
    private readonly RectInt32 affectedBounds;
    private readonly IColorProfile colorProfile;
    private IColorContext? colorContext;

    public Layer Layer => this.layer;
    public RectInt32 AffectedBounds => this.affectedBounds;
    public virtual bool IsCancellationRequested => this.cancellationTokenSource.IsCancellationRequested;
    public IColorProfile ColorProfile => this.colorProfile;
    /// <summary>
    /// Computed on the first read and cached in colorContext; later reads return the same instance.
    /// </summary>
    public IColorContext ColorContext => this.colorContext ??= this.colorProfile.GetColorContext();

    protected CancellationToken CancellationToken => this.cancellationTokenSource.Token;

    public void Cancel()
    {
        // The token is signaled before OnCancelled runs, so the hook already sees
        // IsCancellationRequested as true.
        this.cancellationTokenSource.Cancel();
        this.OnCancelled();
    }

    protected void ThrowIfCancellationRequested()
    {
        if (this.IsCancellationRequested)
        {
            ExceptionUtil.ThrowOperationCanceledException();
        }
    }

    protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 renderOffset)
    {
        // Once cancelled, every pixel copy throws here before OnCopyPixelsImpl can run. Because
        // IsCancellationRequested is virtual, a subclass can widen what counts as cancelled.
        if (this.IsCancellationRequested)
        {
            throw new OperationCanceledException();
        }

        this.OnCopyPixelsImpl(dst, renderOffset);
    }

    protected abstract void OnCancelled();
    protected abstract void OnCopyPixelsImpl(RegionPtr<ColorRgba128Float> dst, Point2Int32 renderOffset);
}
