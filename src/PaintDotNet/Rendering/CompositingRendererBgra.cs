/*
 * Flattens a stack of layer renderers into one BGRA image, bottom entry first. The first visible
 * layer is written straight into the destination, and each later one is blended over it with that
 * entry's CompositionOp. An optional overlay map, supplied through WithOverlays, swaps in a
 * different renderer for any layer object it contains while keeping the same layer array. Later
 * layers are read in place from a surface when possible, or tile by tile from a tile cache. Any
 * other later layer is rendered into one pooled scratch region, which is rented on first need and
 * returned when rendering ends.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

internal sealed class CompositingRendererBgra
    : Renderer<ColorBgra>
{
    /// <summary>
    /// The layer stack in draw order. A null renderer in an entry ends the stack, and the layer
    /// object is the key looked up in layerOverlays.
    /// </summary>
    private readonly (object? layer, IRenderer<ColorBgra> renderer, CompositionOp compositionOp)[]? layers;
    private readonly IReadOnlyDictionary<object, IRenderer<ColorBgra>>? layerOverlays;

    /// <summary>
    /// Takes over the caller's array: after the call the caller's variable is null, so the caller
    /// no longer holds the stack through it.
    /// </summary>
    public CompositingRendererBgra(
        int width,
        int height,
        ref (object? layer, IRenderer<ColorBgra> renderer, CompositionOp compositionOp)[]? layers)
        : this(width, height, layers, layerOverlays: null)
    {
        layers = null;
    }

    private CompositingRendererBgra(
        int width,
        int height,
        (object? layer, IRenderer<ColorBgra> renderer, CompositionOp compositionOp)[]? layers,
        IReadOnlyDictionary<object, IRenderer<ColorBgra>>? layerOverlays)
        : base(width, height)
    {
        this.layers = layers;
        this.layerOverlays = layerOverlays;

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Builds a renderer of the same size over the same layer array, whose overlays replace the
    /// renderers of matching layers; this instance keeps its own overlays.
    /// </summary>
    public CompositingRendererBgra WithOverlays(IReadOnlyDictionary<object, IRenderer<ColorBgra>> layerOverlays)
    {
        return new CompositingRendererBgra(Width, Height, layers, layerOverlays);
    }

    protected override void OnRender(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
    {
        RegionPtrPoolTicket<ColorBgra> tempTicket = default;
        RegionPtr<ColorBgra> temp = default;

        // With no layer array, dst is left as it was and is not cleared.
        if (layers is null)
        {
            return;
        }

        try
        {
            // Counts the layers actually drawn. Layers with opacity 0 are skipped and not counted,
            // so the first visible layer, not entry 0, is the one written directly.
            int rendered = 0;

            foreach ((object? layer, IRenderer<ColorBgra> layerRenderer, CompositionOp compositionOp) in layers)
            {
                IRenderer<ColorBgra> renderer = layerRenderer;
                if (renderer is null)
                {
                    // A null renderer marks the end of the used entries; any entries after it are
                    // ignored.
                    break;
                }

                if (layerOverlays is not null && layer is not null && layerOverlays.TryGetValue(layer, out IRenderer<ColorBgra>? overlay))
                {
                    renderer = overlay;
                }

                if (compositionOp is { Opacity: not 0 })
                {
                    if (rendered == 0)
                    {
                        // The first visible layer overwrites dst instead of blending, so dst needs
                        // no prior clear; of its op, only the opacity is applied here.
                        renderer.Render(dst, renderOffset);
                        if (compositionOp.Opacity != 255)
                        {
                            PixelKernels.MultiplyBgra32ByConstAlpha8(dst.Cast<ColorBgra32>(), compositionOp.Opacity);
                        }
                    }
                    else
                    {
                        if (renderer is ISurface<ColorBgra> surface)
                        {
                            // A surface is read in place: the slice at renderOffset with dst's
                            // size lines up pixel for pixel with dst, so nothing has to be
                            // rendered into scratch.
                            RegionPtr<ColorBgra> surfaceSlice = surface.AsRegionPtr().Slice(renderOffset, dst.Size);
                            compositionOp.Apply(dst, surfaceSlice);
                        }
                        else if (renderer is ITileCachedRenderer<ColorBgra> tiledRenderer)
                        {
                            // Walks the tile grid that covers the requested rectangle, clipping
                            // the first and last tiles in each direction. Example with
                            // TileEdgeLog2 8 (256-pixel tiles), renderOffset.X 300 and width 400:
                            // right is 700. Tile 1 spans 256 to 512, giving width 212 at tileX 44
                            // and tx0 0. Tile 2 spans 512 to 768, giving width 188 at tileX 0 and
                            // tx0 212, and 212 + 188 = 400.
                            int rendererRight = renderOffset.X + dst.Width;
                            int rendererBottom = renderOffset.Y + dst.Height;
                            int tileEdgeLog2 = tiledRenderer.TileEdgeLog2;
                            int tileEdgeLength = 1 << tileEdgeLog2;

                            for (int ty = renderOffset.Y, ity = ty >> tileEdgeLog2; ty < rendererBottom;)
                            {
                                int tileTop = ity << tileEdgeLog2;
                                int tileBottom = tileTop + tileEdgeLength;
                                int tileHeight = Math.Min(rendererBottom, tileBottom) - ty;
                                int ty0 = ty - renderOffset.Y;
                                RegionPtr<ColorBgra> dstRow = dst.SliceRows(ty0, tileHeight);

                                for (int tx = renderOffset.X, itx = tx >> tileEdgeLog2; tx < rendererRight;)
                                {
                                    int tileLeft = itx << tileEdgeLog2;
                                    int tileRight = tileLeft + tileEdgeLength;
                                    int tileWidth = Math.Min(rendererRight, tileRight) - tx;
                                    int tx0 = tx - renderOffset.X;
                                    RegionPtr<ColorBgra> dstPoint = dstRow.SliceColumns(tx0, tileWidth);

                                    using RefHandle<ISurfaceRef<ColorBgra>> tileTicket = tiledRenderer.GetTileTicket(itx, ity);

                                    RegionPtr<ColorBgra> tileRegion = tileTicket.Ref.AsRegionPtr();
                                    int tileX = tx - tileLeft;
                                    int tileY = ty - tileTop;
                                    RegionPtr<ColorBgra> tileRow = tileRegion.Slice(tileX, tileY, tileWidth, tileHeight);

                                    compositionOp.Apply(dstPoint, tileRow);

                                    // Later columns start on a tile boundary, so only the first
                                    // column of each row of tiles has a nonzero tileX; rows
                                    // advance the same way.
                                    ++itx;
                                    tx = itx << tileEdgeLog2;
                                }

                                ++ity;
                                ty = ity << tileEdgeLog2;
                            }
                        }
                        else
                        {
                            // The scratch region is rented once and then reused by every later
                            // layer that takes this path.
                            if (!tempTicket.HasRegion)
                            {
                                tempTicket = RegionPtrPool.Shared.Use<ColorBgra>(dst.Size);
                                temp = tempTicket.Region;
                            }

                            renderer.Render(temp, renderOffset);
                            compositionOp.Apply(dst, temp);
                        }
                    }

                    ++rendered;
                }
            }

            // When no layer was drawn, dst still holds its old pixels, so it is cleared to give an
            // empty result.
            if (rendered == 0)
            {
                dst.Clear();
            }
        }
        finally
        {
            tempTicket.Dispose();
        }
    }
}
