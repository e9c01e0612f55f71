using PaintDotNet.Brushes;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// Draws a brush stroke's coverage (the mask of its stamps) for one region. The stamps of the
/// stroke's snapshot that reach the region are drawn in stroke order, dry ones then wet ones, by
/// the brush's renderer (Direct2D, into the region's own pixels). The last region drawn is kept
/// with the snapshot it was drawn from, so that asking again for it (the handler asks once for
/// each content source of a change) copies it instead of drawing again.
/// </summary>
internal sealed class BrushStrokeRenderCache
{
    private readonly object sync = new();
    private ISampledBrushStrokePathSnapshot? cachedSnapshot;
    private RectInt32 cachedRect;
    private ColorAlpha8[]? cachedMask;

    public unsafe void RenderMask(
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset,
        ISampledBrushStrokePathSnapshot snapshot,
        ICancellable? cancellable)
    {
        RectInt32 rect = new(renderOffset, dstMask.Size);

        lock (this.sync)
        {
            if (this.cachedMask is not null && ReferenceEquals(this.cachedSnapshot, snapshot) && this.cachedRect == rect)
            {
                fixed (ColorAlpha8* pCached = this.cachedMask)
                {
                    new RegionPtr<ColorAlpha8>(pCached, rect.Width, rect.Height, rect.Width).CopyTo(dstMask);
                }

                return;
            }
        }

        dstMask.Clear();

        List<int> sampleIndices = [.. snapshot.GetStrokeSampleIndicesInRectDryReverse(rect).Reverse()];
        sampleIndices.AddRange(snapshot.GetStrokeSampleIndicesInRectWet(rect).Order());

        if (sampleIndices.Count == 0 || cancellable?.IsCancellationRequested == true)
        {
            return;
        }

        var samples = snapshot.StrokeSamples;

        using (IDrawingContext dc = DrawingContext.BeginDraw(dstMask))
        {
            dc.Transform = Matrix3x2Float.Translation(-renderOffset.X, -renderOffset.Y);
            snapshot.BrushRenderer.RenderSamples(dc, sampleIndices.Select(i => samples[i]));
        }

        ColorAlpha8[] mask = new ColorAlpha8[rect.Width * rect.Height];

        fixed (ColorAlpha8* pMask = mask)
        {
            dstMask.CopyTo(new RegionPtr<ColorAlpha8>(pMask, rect.Width, rect.Height, rect.Width));
        }

        lock (this.sync)
        {
            this.cachedSnapshot = snapshot;
            this.cachedRect = rect;
            this.cachedMask = mask;
        }
    }
}
