/*
 * Props holds the kernel, its size, the edge mode and the tile size, and SetKernelMatrixAndSize
 * flattens a two-dimensional array into the row-major list. Impl rebuilds the transform graph from
 * scratch on every prepare-for-render. In that graph, an optional border node feeds every tile,
 * each kernel tile gets its own convolve matrix node, and the output is either the single tile or
 * a Plus composite of all tiles. The border and sum transforms are made once in OnInitialize from
 * EffectContext. Tile transforms live in a pooled list and are reused from one render to the next,
 * shrinking or growing with the tile count.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Convolves its input with a kernel of any size. The kernel is cut into tiles of at most
/// KernelTileSize by KernelTileSize values; each tile is convolved by Direct2D's convolve matrix
/// effect (ConvolveMatrixEffect), shifted by its KernelOffset to where the tile lies in the whole
/// kernel, and the tiles' results are added (CompositeEffect, Plus). Outside the input, pixels read
/// per EdgeMode: transparent, or through BorderEffect2 (clamped or mirrored).
/// </summary>
internal sealed class ConvolveMatrixEffect2
    : CustomEffect<ConvolveMatrixEffect2.Props>
{
    public ConvolveMatrixEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec kernelSizeSpec = new(1, 1, int.MaxValue);

        private static readonly EffectPropertyValueSpec edgeModeSpec = new(ConvolveMatrixEdgeMode2.Transparent);

        private static readonly EffectPropertyValueSpec kernelTileSizeSpec = new(2048, 1, int.MaxValue);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The kernel's values row by row (KernelSizeX per row).
        /// </summary>
        public EffectPropertyAccessor<IReadOnlyList<float>> KernelMatrix => CreateReadOnlyListAsBlobPropertyAccessor<float>(0);

        public EffectPropertyAccessor<int> KernelSizeX => CreateInt32PropertyAccessor(1, kernelSizeSpec);

        public EffectPropertyAccessor<int> KernelSizeY => CreateInt32PropertyAccessor(2, kernelSizeSpec);

        public EffectPropertyAccessor<ConvolveMatrixEdgeMode2> EdgeMode => CreateEnumPropertyAccessor<ConvolveMatrixEdgeMode2>(3, edgeModeSpec);

        /// <summary>
        /// The largest width and height of the kernel that one convolve matrix pass takes.
        /// </summary>
        public EffectPropertyAccessor<int> KernelTileSize => CreateInt32PropertyAccessor(4, kernelTileSizeSpec);

        /// <summary>
        /// Sets the kernel and its size together from a [row, column] array: the first dimension
        /// is the height (KernelSizeY), the second the width (KernelSizeX).
        /// </summary>
        public void SetKernelMatrixAndSize(float[,] kernel)
        {
            int rows = kernel.GetLength(0);
            int columns = kernel.GetLength(1);
            float[] kernelArray = new float[rows * columns];
            for (int y = 0; y < rows; ++y)
            {
                for (int x = 0; x < columns; ++x)
                {
                    // Row-major order, for example: in a 2 by 3 array, kernel[1, 2] lands at 1 * 3
                    // + 2 = 5.
                    kernelArray[(y * columns) + x] = kernel[y, x];
                }
            }

            KernelMatrix.SetValue(kernelArray);
            KernelSizeY.SetValue(rows);
            KernelSizeX.SetValue(columns);
        }
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private EffectTransform<BorderEffect2>? border;
        /// <summary>
        /// Slot i holds the tile at (ty * tilesX) + tx, which is also the sum's input i. Slots
        /// added by raising Count start null and are filled when first used.
        /// </summary>
        private PooledArrayList<EffectTransform<ConvolveMatrixEffect>> tiles;
        private EffectTransform<CompositeEffect>? sum;

        public Impl()
        {
            this.tiles = PooledArrayList<EffectTransform<ConvolveMatrixEffect>>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tiles are disposed one by one before the list itself is freed, because
                // freeing the list does not dispose its entries.
                DisposableUtil.FreeContents<EffectTransform<ConvolveMatrixEffect>>(this.tiles);
            }

            DisposableUtil.Free(ref this.tiles, disposing);
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.sum, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.border = new EffectTransform<BorderEffect2>(new BorderEffect2(EffectContext), true);
            this.sum = new EffectTransform<CompositeEffect>(new CompositeEffect(EffectContext), true);
            this.sum.Effect.Properties.Mode.SetValue(CompositeMode.Plus);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // A missing kernel becomes empty; entries past its end read as zero when the tiles are
            // cut. Sizes and tile size are forced to at least 1, so the divisions below never
            // divide by zero.
            IReadOnlyList<float> kernel = Properties.KernelMatrix.GetValue() ?? Array.Empty<float>();
            int sizeX = Math.Max(1, Properties.KernelSizeX.GetValue());
            int sizeY = Math.Max(1, Properties.KernelSizeY.GetValue());
            int tileSize = Math.Max(1, Properties.KernelTileSize.GetValue());
            ConvolveMatrixEdgeMode2 edgeMode = Properties.EdgeMode.GetValue();

            // Clearing drops the previous render's nodes, such as a border node left over after
            // the edge mode is set back to Transparent.
            TransformGraph.Clear();

            ITransformNode? source = null;
            // In Transparent mode the tiles read the effect's input directly; in any other mode
            // the border node sits between the input and every tile.
            if (edgeMode != ConvolveMatrixEdgeMode2.Transparent)
            {
                this.border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);
                TransformGraph.AddNode(this.border.Transform);
                TransformGraph.ConnectToEffectInput(0, this.border.Transform, 0);
                source = this.border.Transform;
            }

            // Ceiling division: a width of 5000 with a tile size of 2048 gives (5000 + 2047) /
            // 2048 = 3 tiles across.
            int tilesX = (sizeX + tileSize - 1) / tileSize;
            int tilesY = (sizeY + tileSize - 1) / tileSize;
            int tileCount = tilesX * tilesY;

            // Surplus tiles are disposed before Count drops, since shrinking the list would
            // otherwise lose them undisposed.
            for (int i = tileCount; i < this.tiles.Count; ++i)
            {
                this.tiles[i]?.Dispose();
            }

            this.tiles.Count = tileCount;

            for (int ty = 0; ty < tilesY; ++ty)
            {
                for (int tx = 0; tx < tilesX; ++tx)
                {
                    int x0 = tx * tileSize;
                    int y0 = ty * tileSize;
                    // The last tile in a row or column is narrower. In the 5000-wide example, the
                    // third tile starts at x0 = 4096 and has width min(2048, 904) = 904.
                    int width = Math.Min(tileSize, sizeX - x0);
                    int height = Math.Min(tileSize, sizeY - y0);

                    float[] tileKernel = new float[width * height];
                    for (int y = 0; y < height; ++y)
                    {
                        for (int x = 0; x < width; ++x)
                        {
                            int index = ((y0 + y) * sizeX) + x0 + x;
                            // A kernel shorter than sizeX * sizeY is padded with zeros.
                            tileKernel[(y * width) + x] = index < kernel.Count ? kernel[index] : 0.0f;
                        }
                    }

                    int tileIndex = (ty * tilesX) + tx;
                    EffectTransform<ConvolveMatrixEffect> tile = this.tiles[tileIndex] ??= new(new ConvolveMatrixEffect(EffectContext), true);
                    ConvolveMatrixEffect.Props tileProps = tile.Effect.Properties;
                    tileProps.KernelMatrix.SetValue(tileKernel);
                    tileProps.KernelSizeX.SetValue(width);
                    tileProps.KernelSizeY.SetValue(height);
                    // Divisor 1 and bias 0 make each tile output its raw weighted sum, so the Plus
                    // composite adds up to the whole kernel's sum.
                    tileProps.Divisor.SetValue(1.0f);
                    tileProps.Bias.SetValue(0.0f);

                    // The tile's centre from the whole kernel's centre, so each of its values
                    // samples the same pixel as it would in one pass over the whole kernel.
                    tileProps.KernelOffset.SetValue(new Vector2Float(
                        x0 + ((width - sizeX) / 2.0f),
                        y0 + ((height - sizeY) / 2.0f)));

                    // Soft pads with transparent pixels. Hard is used with the border node, which
                    // already supplies the pixels outside, and keeps the output to the input's
                    // bounds.
                    tileProps.BorderMode.SetValue(edgeMode == ConvolveMatrixEdgeMode2.Transparent ? BorderMode.Soft : BorderMode.Hard);

                    TransformGraph.AddNode(tile.Transform);
                    if (source is null)
                    {
                        TransformGraph.ConnectToEffectInput(0, tile.Transform, 0);
                    }
                    else
                    {
                        TransformGraph.ConnectNode(source, tile.Transform, 0);
                    }
                }
            }

            // A single tile needs no summing, so it becomes the output and the composite is left
            // out of the graph.
            if (tileCount == 1)
            {
                TransformGraph.SetOutputNode(this.tiles[0].Transform);
            }
            else
            {
                // The input count is set first, so the sum has an input i for each tile before the
                // tiles are connected.
                this.sum!.Effect.InputCount = tileCount;
                TransformGraph.AddNode(this.sum.Transform);
                for (int i = 0; i < tileCount; ++i)
                {
                    TransformGraph.ConnectNode(this.tiles[i].Transform, this.sum.Transform, i);
                }

                TransformGraph.SetOutputNode(this.sum.Transform);
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
