using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PaintDotNet.Tools;

/// <summary>
/// Draws the changes of a tool that paints on the active bitmap layer, and commits them. When the
/// first changes come, the layer's pixels are kept aside; each change puts them back over the
/// bounds the host says may differ and blends the host's content sources (content and mask, in
/// the host's blend mode) over them there, clipped to the selection, so the layer shows the changes
/// while they are made. Committing makes the history step that restores the kept pixels; a cancel
/// (the changes going to none) puts them back at once. A host with a custom layer overlay (the move
/// tool) leaves the layer alone while it draws: the overlay of the latest changes is shown in its
/// place, and committing lays the overlay's pixels onto the layer. The tools relay their own
/// members to it.
/// </summary>
internal sealed class BitmapLayerTransactionHandler<TTool, TChanges>
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    private readonly IBitmapLayerTransactionHandlerHost<TTool, TChanges> host;
    private BitmapLayer? layer;
    private int layerIndex;
    private Surface? beforeSurface;
    private readonly bool useHostContentClip;
    private IBitmapLayerToolLayerOverlay<TTool, TChanges>? overlay;

    public BitmapLayerTransactionHandler(IBitmapLayerTransactionHandlerHost<TTool, TChanges> host)
        : this(host, false)
    {
    }

    /// <summary>
    /// With <paramref name="useHostContentClip"/>, the content is clipped to what the host's
    /// GetContentClip gives for the changes (a mask the changes keep, say) instead of the selection
    /// as it is when drawing.
    /// </summary>
    public BitmapLayerTransactionHandler(IBitmapLayerTransactionHandlerHost<TTool, TChanges> host, bool useHostContentClip)
    {
        ArgumentNullException.ThrowIfNull(host);
        this.host = host;
        this.useHostContentClip = useHostContentClip;
    }

    /// <summary>
    /// The clip of the selection: its bounds (the layer's without a selection) and, when there is
    /// a selection, a mask of the pixels inside it, made when first read.
    /// </summary>
    public void GetDefaultContentClip(TChanges changes, out RectInt32 clipRect, out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
    {
        Selection selection = this.host.Selection;
        RectInt32 layerBounds = this.host.ActiveLayer.Bounds;

        if (selection.IsEmpty)
        {
            clipRect = layerBounds;
            lazyClipMaskSource = Result.New<IBitmapSource<ColorAlpha8>>(null!);
            return;
        }

        RectInt32 bounds = RectInt32.Intersect(selection.GetBounds(), layerBounds);
        clipRect = bounds;
        lazyClipMaskSource = LazyResult.New<IBitmapSource<ColorAlpha8>>(() => new ScansMaskSource(layerBounds.Size, selection.GetPixelScans(bounds)));
    }

    /// <summary>
    /// The handler's own drawing settings: the quality the selection that clips the content is
    /// rendered with (antialiased or aliased edges), which the tools' changes read.
    /// </summary>
    public IEnumerable<Setting> RelayGetDrawingSettings()
    {
        return [this.host.ToolSettings.SelectionRenderingQuality];
    }

    public void RelayActivated()
    {
    }

    public void RelayDeactivating()
    {
    }

    /// <summary>
    /// The tool commits what it has before it is deactivated; kept pixels that are left (none
    /// normally) go back onto the layer.
    /// </summary>
    public void RelayDeactivated()
    {
        RestoreAndRelease();
    }

    /// <summary>
    /// Everything the layer holds may differ.
    /// </summary>
    public RectInt32 GetDefaultDifferentialMaxBounds(TChanges? oldChanges, TChanges newChanges)
    {
        return this.host.ActiveLayer.Bounds;
    }

    public void RelayChangesChanged(TChanges? oldChanges, TChanges? newChanges)
    {
        if (this.host.HasCustomLayerOverlay)
        {
            SetOverlay(newChanges);
            return;
        }

        if (newChanges is null)
        {
            // Cancelled (a commit has released the kept pixels already).
            RestoreAndRelease();
            return;
        }

        RectInt32 bounds;

        if (this.beforeSurface is null)
        {
            this.layer = this.host.ActiveLayer;
            this.layerIndex = this.host.ActiveLayerIndex;
            this.beforeSurface = this.layer.Surface.Clone();

            // Nothing of the old changes is on the layer: all of the new ones' reach is drawn.
            bounds = GetDefaultDifferentialMaxBounds(null, newChanges);
        }
        else
        {
            bounds = oldChanges is null
                ? GetDefaultDifferentialMaxBounds(null, newChanges)
                : this.host.GetDifferentialMaxBounds(oldChanges, newChanges);
        }

        Render(bounds, newChanges);
    }

    /// <summary>
    /// The history step of the changes drawn on the layer: it puts back the pixels they replaced.
    /// Null when nothing was drawn.
    /// </summary>
    public HistoryMemento? RelayCommitChanges(TChanges changes, string historyMementoName, ImageResource historyMementoImage)
    {
        ArgumentNullException.ThrowIfNull(changes);

        if (this.overlay is not null)
        {
            return CommitOverlay(historyMementoName, historyMementoImage);
        }

        if (this.beforeSurface is null || this.layer is null)
        {
            return null;
        }

        Surface layerSurface = this.layer.Surface;
        HistoryMemento memento;

        // The step keeps the layer's pixels as they are when it is made, so it is made over the
        // kept pixels, and the drawn ones are put back after.
        using (Surface afterSurface = layerSurface.Clone())
        {
            layerSurface.CopySurface(this.beforeSurface);
            memento = new BitmapHistoryMemento(historyMementoName, historyMementoImage, this.host.HistoryWorkspace, this.layerIndex);
            layerSurface.CopySurface(afterSurface);
        }

        this.beforeSurface.Dispose();
        this.beforeSurface = null;
        this.layer = null;
        return memento;
    }

    /// <summary>
    /// Shows the overlay of the changes in place of the layer (the layer again for none); the
    /// previous overlay is cancelled and let go.
    /// </summary>
    private void SetOverlay(TChanges? changes)
    {
        IBitmapLayerToolLayerOverlay<TTool, TChanges>? oldOverlay = this.overlay;

        if (changes is null)
        {
            if (this.layer is not null)
            {
                this.host.SetLayerOverlay(this.layer, null);
            }

            this.overlay = null;
            this.layer = null;
        }
        else
        {
            if (this.layer is null)
            {
                this.layer = this.host.ActiveLayer;
                this.layerIndex = this.host.ActiveLayerIndex;
            }

            this.overlay = this.host.CreateCustomLayerOverlay(this.layer, changes);
            this.host.SetLayerOverlay(this.layer, this.overlay);
        }

        if (oldOverlay is not null)
        {
            oldOverlay.Cancel();
            oldOverlay.Dispose();
        }
    }

    /// <summary>
    /// The history step of the layer as it is (the overlay left it alone), then the overlay's
    /// pixels over its affected bounds laid onto the layer, which is shown again.
    /// </summary>
    private unsafe HistoryMemento CommitOverlay(string historyMementoName, ImageResource historyMementoImage)
    {
        IBitmapLayerToolLayerOverlay<TTool, TChanges> overlay = this.overlay!;
        BitmapLayer layer = this.layer!;
        HistoryMemento memento = new BitmapHistoryMemento(historyMementoName, historyMementoImage, this.host.HistoryWorkspace, this.layerIndex);

        RectInt32 bounds = RectInt32.Intersect(overlay.AffectedBounds, layer.Bounds);

        if (bounds.Width > 0 && bounds.Height > 0)
        {
            ColorRgba128Float[] pixels = new ColorRgba128Float[bounds.Width * bounds.Height];

            fixed (ColorRgba128Float* pPixels = pixels)
            {
                var region = new RegionPtr<ColorRgba128Float>(pPixels, bounds.Width, bounds.Height, bounds.Width * sizeof(ColorRgba128Float));
                ((IBitmapSource<ColorRgba128Float>)overlay).CopyPixels(region, bounds.Location);
            }

            Surface layerSurface = layer.Surface;

            for (int y = 0; y < bounds.Height; ++y)
            {
                for (int x = 0; x < bounds.Width; ++x)
                {
                    layerSurface[bounds.X + x, bounds.Y + y] = ColorBgra32.Round(pixels[(y * bounds.Width) + x]);
                }
            }
        }

        layer.Invalidate();
        this.host.SetLayerOverlay(layer, null);
        overlay.Dispose();
        this.overlay = null;
        this.layer = null;
        return memento;
    }

    private void RestoreAndRelease()
    {
        if (this.overlay is not null)
        {
            SetOverlay(null);
            return;
        }

        if (this.beforeSurface is null || this.layer is null)
        {
            return;
        }

        this.layer.Surface.CopySurface(this.beforeSurface);
        this.layer.Invalidate();
        this.beforeSurface.Dispose();
        this.beforeSurface = null;
        this.layer = null;
    }

    private void Render(RectInt32 bounds, TChanges changes)
    {
        BitmapLayer layer = this.layer!;
        Surface layerSurface = layer.Surface;
        RectInt32 renderBounds = RectInt32.Intersect(bounds, layer.Bounds);

        if (renderBounds.Width <= 0 || renderBounds.Height <= 0)
        {
            return;
        }

        // Back to the layer as it was before the changes, over the bounds that may differ.
        layerSurface.CopySurface(
            this.beforeSurface!,
            new Point(renderBounds.X, renderBounds.Y),
            (Rectangle)renderBounds);

        IReadOnlyList<RectInt32> clipRects;

        if (this.useHostContentClip)
        {
            this.host.GetContentClip(changes, out RectInt32 contentClipRect, out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource);
            RectInt32 clippedBounds = RectInt32.Intersect(contentClipRect, renderBounds);
            clipRects = lazyClipMaskSource.Value is ScansMaskSource scansMask
                ? scansMask.GetScans(clippedBounds)
                : [clippedBounds];
        }
        else
        {
            Selection selection = this.host.Selection;
            clipRects = selection.IsEmpty
                ? [renderBounds]
                : selection.GetPixelScans(renderBounds);
        }

        ContentBlendMode blendMode = this.host.GetContentBlendMode(changes);
        CompositionOp? op = PaintDotNet.Imaging.ContentBlendModeExtensions.IsCompositionOp(blendMode)
            ? PaintDotNet.Imaging.ContentBlendModeExtensions.CreateCompositionOp(blendMode)
            : null;

        int width = renderBounds.Width;
        int height = renderBounds.Height;
        ColorBgra32[] content = new ColorBgra32[width * height];
        ColorAlpha8[] mask = new ColorAlpha8[width * height];

        foreach (IMaskedBitmapSource source in this.host.CreateContentSources(layer, changes))
        {
            using (source)
            {
                var typedSource = (IMaskedBitmapSource<ColorBgra32, ColorAlpha8>)source;
                bool hasMask = typedSource.HasContentMask;
                CopySourcePixels(typedSource, hasMask, renderBounds, content, mask);

                foreach (RectInt32 clipRect in clipRects)
                {
                    RectInt32 rect = RectInt32.Intersect(clipRect, renderBounds);

                    for (int y = rect.Y; y < rect.Y + rect.Height; ++y)
                    {
                        int row = (y - renderBounds.Y) * width;

                        for (int x = rect.X; x < rect.X + rect.Width; ++x)
                        {
                            int index = row + (x - renderBounds.X);
                            byte coverage = hasMask ? mask[index].A : (byte)255;

                            if (coverage == 0)
                            {
                                continue;
                            }

                            ref ColorBgra dst = ref layerSurface.GetPointReference(x, y);
                            dst = BlendPixel(dst, content[index], coverage, op);
                        }
                    }
                }
            }
        }

        layer.Invalidate();
    }

    private static unsafe void CopySourcePixels(
        IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source,
        bool hasMask,
        RectInt32 renderBounds,
        ColorBgra32[] content,
        ColorAlpha8[] mask)
    {
        int width = renderBounds.Width;
        int height = renderBounds.Height;

        fixed (ColorBgra32* pContent = content)
        fixed (ColorAlpha8* pMask = mask)
        {
            RegionPtr<ColorBgra32> contentRegion = new RegionPtr<ColorBgra32>(pContent, width, height, width * sizeof(ColorBgra32));
            RegionPtr<ColorAlpha8>? maskRegion = hasMask
                ? new RegionPtr<ColorAlpha8>(pMask, width, height, width * sizeof(ColorAlpha8))
                : null;
            source.CopyPixels(contentRegion, maskRegion, new Point2Int32(renderBounds.X, renderBounds.Y));
        }
    }

    /// <summary>
    /// The content pixel over the layer pixel: its alpha scaled by the coverage (mask), then
    /// composited by the blend mode's op; with no op (Overwrite) the content replaces the layer
    /// pixel in proportion to the coverage.
    /// </summary>
    private static ColorBgra BlendPixel(ColorBgra dst, ColorBgra32 src, byte coverage, CompositionOp? op)
    {
        if (op is not null)
        {
            ColorBgra scaled = ColorBgra.FromBgra(src.B, src.G, src.R, (byte)((src.A * coverage + 127) / 255));
            return op.Apply(dst, scaled);
        }

        if (coverage == 255)
        {
            return src;
        }

        return ColorBgra.FromBgra(
            Lerp(dst.B, src.B, coverage),
            Lerp(dst.G, src.G, coverage),
            Lerp(dst.R, src.R, coverage),
            Lerp(dst.A, src.A, coverage));
    }

    private static byte Lerp(byte from, byte to, byte amount)
    {
        return (byte)((from * (255 - amount) + to * amount + 127) / 255);
    }

    /// <summary>
    /// A clip mask made of pixel scans: 255 inside them, 0 elsewhere.
    /// </summary>
    private sealed class ScansMaskSource(SizeInt32 size, IReadOnlyList<RectInt32> scans)
        : BitmapSourceBase<ColorAlpha8>(size)
    {
        public IReadOnlyList<RectInt32> GetScans(RectInt32 clip)
        {
            List<RectInt32> result = [];

            foreach (RectInt32 scan in scans)
            {
                RectInt32 clipped = RectInt32.Intersect(scan, clip);

                if (clipped.Width > 0 && clipped.Height > 0)
                {
                    result.Add(clipped);
                }
            }

            return result;
        }

        protected override void OnCopyPixels(RegionPtr<ColorAlpha8> dst, Point2Int32 srcOffset)
        {
            dst.Clear();

            foreach (RectInt32 scan in GetScans(new RectInt32(srcOffset, new SizeInt32(dst.Width, dst.Height))))
            {
                dst.Slice(new RectInt32(scan.X - srcOffset.X, scan.Y - srcOffset.Y, scan.Width, scan.Height)).Fill(ColorAlpha8.Opaque);
            }
        }
    }
}
