/*
 * Links a composition target to a host that supplies the device matrices and receives dirty
 * regions. It turns visual invalidations and root changes into host invalidation rectangles.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Windows;

namespace PaintDotNet.UI;

internal sealed class Direct2DCompositionTarget
    : CompositionTarget
{
    private IDirect2DCompositionTargetHost host;

    public Direct2DCompositionTarget(IDirect2DCompositionTargetHost host)
    {
        Validate.IsNotNull(host);
        this.host = host;
    }

    public override Matrix3x2Double MatrixFromDevice => this.host.MatrixFromDevice;
    public override Matrix3x2Double MatrixToDevice => this.host.MatrixToDevice;

    public void Render(IDrawingContext dc, RectFloat clipRect)
    {
        this.RenderVisualTree(dc, clipRect);
    }

    protected override void OnVisualInvalidated(Visual visual, VisualInvalidationFlags flags)
    {
        this.HostNotifyInvalidated(visual, flags);
        base.OnVisualInvalidated(visual, flags);
    }

    /// <summary>
    /// For a placement change, the area last rendered is invalidated as well, since the visual may
    /// have moved off it. The freshly computed bounds are always invalidated, so a visual moved
    /// from one spot to another repaints both rectangles.
    /// </summary>
    private void HostNotifyInvalidated(Visual visual, VisualInvalidationFlags flags)
    {
        if ((flags & VisualInvalidationFlags.Placement) == VisualInvalidationFlags.Placement)
        {
            // A placement invalidation may have caused our visual to disappear.
            // In that case we need to notify our host that part of the visual needs to be
            // rendered once more
            RectDouble? oldRenderBoundsNullable = TryGetLastTargetRenderBounds(visual);
            InvalidateTargetBoundsInHost(oldRenderBoundsNullable);
        }

        // Figure out what the bounds are, after things may have changed
        RectDouble newRenderBounds = GetTargetRenderBounds(visual);
        InvalidateTargetBoundsInHost(newRenderBounds);
    }

    /// <summary>
    /// Null means there is no recorded render, so the whole host is invalidated. Empty bounds send
    /// nothing, infinite bounds send the infinite rectangle, and finite bounds are sent only when
    /// they have area.
    /// </summary>
    private void InvalidateTargetBoundsInHost(RectDouble? targetBounds)
    {
        if (targetBounds.HasValue)
        {
            if (!targetBounds.Value.IsEmpty)
            {
                if (targetBounds.Value.IsInfinite)
                {
                    this.host.NotifyInvalidated(RectDouble.Infinite);
                }
                else if (targetBounds.Value.HasArea)
                {
                    this.host.NotifyInvalidated(targetBounds.Value);
                }
            }
        }
        else
        {
            this.host.NotifyInvalidated(RectDouble.Infinite);
        }
    }

    /// <summary>
    /// Any change of root invalidates the whole host.
    /// </summary>
    protected override void OnRootVisualChanged(Visual? oldValue, Visual? newValue)
    {
    this.host.NotifyInvalidated(RectDouble.Infinite);
        base.OnRootVisualChanged(oldValue, newValue);
    }
}
