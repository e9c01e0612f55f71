/*
 * Base of a rendering surface that owns a root visual and renders the visual tree from it. Setting
 * RootVisual detaches the old root, attaches the new one through paired hooks, and then reports
 * the change. For each visual it keeps the bounds recorded at its last render and a reusable clip
 * geometry whose bounds give the visual's current area in target space. Disconnecting a subtree
 * drops both entries for the visuals in it.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Windows;

namespace PaintDotNet.UI;

internal abstract partial class CompositionTarget
    : BasicObject,
      IDisposable
{
    private bool isDisposed;
    public bool IsDisposed => this.isDisposed;

    public abstract Matrix3x2Double MatrixToDevice { get; }

    public abstract Matrix3x2Double MatrixFromDevice { get; }

    protected CompositionTarget()
    {
    }

    ~CompositionTarget()
    {
        Dispose(false);
    }

    /// <summary>
    /// After the access check, only the first call runs Dispose(true) and suppresses the finalizer;
    /// later calls do nothing.
    /// </summary>
    public void Dispose()
    {
        VerifyAccess();
        if (!this.isDisposed)
        {
            this.isDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// Draws nothing when no root visual is set; otherwise the root renders itself and its tree
    /// against this target.
    /// </summary>
    protected void RenderVisualTree(IDrawingContext dc, RectFloat clipRect)
    {
        Visual? rootVisual = RootVisual;

        if (rootVisual is null)
        {
            return;
        }

        rootVisual.RenderVisualTree(this, dc);
    }

    // This dictionary tracks the last target render bounds of visuals.
    // A missing entry means the visual hasn't been rendered yet.
    private readonly Dictionary<Visual, RectDouble> visualToLastTargetRenderBoundsMap = [];

    // Dictionary is used specifically so that we can get a handle to our TransformedGeometry Transform, so we can update it cheaply.
    private readonly Dictionary<Visual, TransformedGeometry> visualToDynamicTargetClipMap = [];

    /// <summary>
    /// Stores the bounds as computed at render time, which TryGetLastTargetRenderBounds later
    /// reports. Computing them also creates or refreshes the visual's cached clip entry.
    /// </summary>
    internal void NotifyVisualRendered(Visual visual)
    {
        RectDouble bounds = GetTargetRenderBounds(visual);
        this.visualToLastTargetRenderBoundsMap[visual] = bounds;
    }

    /// <summary>
    /// The subclass hook runs before event subscribers are told.
    /// </summary>
    internal void NotifyVisualInvalidated(Visual sourceVisual, VisualInvalidationFlags flags)
    {
        OnVisualInvalidated(sourceVisual, flags);
        VisualInvalidated.Raise(this, sourceVisual, flags);
    }

    internal event VisualInvalidatedEventHandler? VisualInvalidated;

    protected virtual void OnVisualInvalidated(Visual visual, VisualInvalidationFlags flags)
    {
    }

    internal void NotifyVisualTreeConnected(Visual visual)
    {
        VerifyAccess();
        OnVisualTreeConnected(visual);
    }

    protected virtual void OnVisualTreeConnected(Visual visual)
    {
    }

    /// <summary>
    /// The hook runs first. Then each enumerated visual loses its recorded bounds and its cached
    /// clip, and the clip geometry is trimmed as it is dropped. A later reconnect therefore starts
    /// as if the visual had never rendered.
    /// </summary>
    internal void NotifyVisualTreeDisconnected(Visual visual)
    {
        VerifyAccess();
        OnVisualTreeDisconnected(visual);
        foreach (Visual v in visual.EnumerateVisualTree(VisualTreeEnumerationOrder.DepthFirstTopDown))
        {
            this.visualToLastTargetRenderBoundsMap.Remove(v);
            if (this.visualToDynamicTargetClipMap.Remove(v, out TransformedGeometry? tg))
            {
                tg.Trim();
            }
        }
    }

    protected virtual void OnVisualTreeDisconnected(Visual visual)
    {
    }

    /// <summary>
    /// Null means the visual has no recorded render: it was either never rendered or removed by a
    /// subtree disconnect.
    /// </summary>
    protected RectDouble? TryGetLastTargetRenderBounds(Visual visual)
    {
        if (!this.visualToLastTargetRenderBoundsMap.TryGetValue(visual, out RectDouble targetRenderBounds))
        {
            return null;
        }

        return targetRenderBounds;
    }

    /// <summary>
    /// Builds the clip in target coordinates from the current visual-to-target matrix and returns
    /// its bounds. The result reflects the present state, unlike the stored last bounds.
    /// </summary>
    protected internal RectDouble GetTargetRenderBounds(Visual visual)
    {
        Validate.IsNotNull(visual);

        Matrix3x2Double targetMatrixFromVisual = GetMatrixFromVisual(visual);
        Geometry targetClip = GetDynamicTargetClip(visual, targetMatrixFromVisual);
        return targetClip.Bounds;
    }

    /// <summary>
    /// The first request for a visual creates a TransformedGeometry holding a MatrixTransform and
    /// caches it. Every later request overwrites its geometry and matrix in place, so the cast
    /// below relies on the transform set at creation.
    /// </summary>
    private Geometry GetDynamicTargetClip(Visual visual, Matrix3x2Double visualToTargetTx)
    {
        if (!this.visualToDynamicTargetClipMap.TryGetValue(visual, out TransformedGeometry? tg))
        {
            tg = new TransformedGeometry();
            tg.Transform = new MatrixTransform();
            this.visualToDynamicTargetClipMap.Add(visual, tg);
        }

        Geometry? g = visual.GetDynamicWorldVisualClip();
        tg.Geometry = g;
        ((MatrixTransform)tg.Transform).Matrix = visualToTargetTx;

        return tg;
    }

    #region RootVisual


    /// <summary>
    /// Identifies the <see cref="RootVisual"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RootVisualProperty = BasicProperty.Register(
        nameof(RootVisual),
        typeof(Visual),
        typeof(CompositionTarget),
        new BasicPropertyMetadata(
            null,
            (s, e) => ((CompositionTarget)s).RootVisualPropertyChanged(e)));

    /// <summary>
    /// The old root is fully detached before the new root is attached, and OnRootVisualChanged runs
    /// last even when either value is null.
    /// </summary>
    private void RootVisualPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        Visual? oldRootVisual = (Visual?)e.OldValue;
        if (oldRootVisual is not null)
        {
            OnDetachingRootVisual(oldRootVisual);
            oldRootVisual.NotifyDetachedFromCompositionTarget(this);
            OnDetachedRootVisual(oldRootVisual);
        }

        Visual? newRootVisual = (Visual?)e.NewValue;
        if (newRootVisual is not null)
        {
            OnAttachingRootVisual(newRootVisual);
            newRootVisual.NotifyAttachedToCompositionTarget(this);
            OnAttachedRootVisual(newRootVisual);
        }

        OnRootVisualChanged(oldRootVisual, newRootVisual);
    }

    protected virtual void OnDetachingRootVisual(Visual oldRootVisual)
    {
    }

    protected virtual void OnDetachedRootVisual(Visual oldRootVisual)
    {
    }

    protected virtual void OnAttachingRootVisual(Visual newRootVisual)
    {
    }

    protected virtual void OnAttachedRootVisual(Visual newRootVisual)
    {
    }

    protected virtual void OnRootVisualChanged(Visual? oldValue, Visual? newValue)
    {
    }

    /// <summary>
    /// Gets or sets the root <see cref="Visual"/> that visual tree rendering will begin with.
    /// </summary>
    public Visual? RootVisual
    {
        get => (Visual?)GetValue(RootVisualProperty);
        set => SetValue(RootVisualProperty, value);
    }

    #endregion
}
