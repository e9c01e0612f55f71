/*
 * Builds the effect graph that renders input 0 through one or more sample maps. The main input is
 * padded by a border effect and cropped into one or more tiles. Each tile feeds a multisample
 * effect that also reads every sample map through its own border effect. When the padded input is
 * larger than 4096 pixels on a side, it is split into tiles if wrapping or a large sample offset
 * would make each output depend on too much input; the tiles are then drawn additively into a
 * command list. Cached effects are resized to the current input and tile counts on each rebuild,
 * and the result is scaled by one over the sample map count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

public sealed partial class SampleMapRenderer
{
    /// <summary>
    /// Implementation behind SampleMapRenderer; the change callbacks registered in Props reach it
    /// through OnEdgeModeChanged and OnSamplingModeChanged.
    /// </summary>
    internal sealed class Impl
        : DynamicEffect.Impl<Props>
    {
        /// <summary>
        /// Tiles are 1 &lt;&lt; 12 = 4096 pixels on a side; the log2 form is what
        /// Tiling.EnumerateTiles is given.
        /// </summary>
        private const int tileEdgeLog2 = 12;
        private const int tileEdge = 1 << tileEdgeLog2;

        /// <summary>
        /// Border-extended copy of input 0, recreated on every OnCreateOutput and used as the
        /// source of every crop tile.
        /// </summary>
        private BorderEffect2? inputPadded;

        /// <summary>
        /// Largest per-axis distance a sample may be read from its own pixel. int.MaxValue on both
        /// axes means unbounded, so MapRect spreads any dirty region over the whole input.
        /// </summary>
        private Vector2Int32 maxSampleOffset = new Vector2Int32(int.MaxValue, int.MaxValue);

        /// <summary>
        /// inputTiles and multisampleInputEffects are indexed by tile and always resized together.
        /// borderedSampleMaps holds one entry per sample map, so entry i wraps input i + 1.
        /// </summary>
        private PooledArrayList<CropEffect> inputTiles = PooledArrayList<CropEffect>.Get();
        private PooledArrayList<SampleMapBorderEffect> borderedSampleMaps = PooledArrayList<SampleMapBorderEffect>.Get();
        private PooledArrayList<MultisampleInputEffect> multisampleInputEffects = PooledArrayList<MultisampleInputEffect>.Get();

        public Impl(
            Type ownerType,
            IDeviceContext deviceContext)
            : base(
                ownerType,
                deviceContext,
                2,
                2,
                int.MaxValue)
        {
        }

        /// <summary>
        /// Cached effects inside the lists are released only on an explicit dispose. The lists
        /// themselves and inputPadded go through DisposableUtil.Free in both cases, with the
        /// disposing flag passed on.
        /// </summary>
        protected override void DisposeImpl(bool disposing)
        {
            if (disposing)
            {
                inputTiles.FreeItems();
                borderedSampleMaps.FreeItems();
                multisampleInputEffects.FreeItems();
            }

            DisposableUtil.Free(ref inputPadded, disposing);

            DisposableUtil.Free(ref inputTiles, disposing);
            DisposableUtil.Free(ref borderedSampleMaps, disposing);
            DisposableUtil.Free(ref multisampleInputEffects, disposing);

            base.DisposeImpl(disposing);
        }

        protected override DynamicImage.Props CreateProperties()
        {
            return new Props(this);
        }

        /// <summary>
        /// With exactly one sample map it is named "SampleMap". Otherwise the names are numbered by
        /// input index: with inputCount 3, indices 1 and 2 give "SampleMap1" and "SampleMap2".
        /// </summary>
        protected override string OnGetInputName(int inputCount, int index)
        {
            if (index == 0)
            {
                return "Input";
            }

            if (inputCount == 2 && index == 1)
            {
                return "SampleMap";
            }
            else
            {
                return "SampleMap" + index.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Read and written under the implementation lock. Both the tiling choice and
        /// TransformImpl's rect mapping depend on this value, so a real change invalidates the
        /// output.
        /// </summary>
        internal Vector2Int32 MaxSampleOffset
        {
            get
            {
                using (EnterLock())
                {
                    return this.maxSampleOffset;
                }
            }

            set
            {
                // Negative components are rejected before the lock is taken.
                Validate.Begin()
                    .IsNotNegative(value.X)
                    .IsNotNegative(value.Y)
                    .Check();

                using (EnterLock())
                {
                    if (value != this.maxSampleOffset)
                    {
                        this.maxSampleOffset = value;
                        InvalidateOutput();
                    }
                }
            }
        }

        /// <summary>
        /// The edge-mode property is registered not to invalidate the output, so this decides when
        /// a rebuild is needed and otherwise pushes the new mode into the existing effects in
        /// place.
        /// </summary>
        internal void OnEdgeModeChanged(SampleMapEdgeMode oldValue, SampleMapEdgeMode newValue)
        {
            bool invalidateOutput = false;

            // Entering Wrap with a finite offset, or leaving Wrap, changes the tiling choice and
            // the mapped rects. With an unbounded offset, the inflated rect already covers the
            // whole input and such a graph is already tiled, so entering Wrap needs no rebuild.
            if ((maxSampleOffset.X < int.MaxValue && maxSampleOffset.Y < int.MaxValue && newValue == SampleMapEdgeMode.Wrap)
                || oldValue == SampleMapEdgeMode.Wrap)
            {
                invalidateOutput = true;
            }

            foreach (var borderedSampleMap in borderedSampleMaps)
            {
                borderedSampleMap.Properties.EdgeMode.SetValue(newValue);
            }

            // The value is cast by number to the border effect's own enum.
            inputPadded?.Properties.EdgeMode.SetValue((BorderEdgeMode2)newValue);

            if (invalidateOutput)
            {
                InvalidateOutput();
            }
        }

        /// <summary>
        /// The sampling mode only reaches the existing multisample effects; no rebuild is
        /// requested.
        /// </summary>
        internal void OnSamplingModeChanged(SampleMapSamplingMode oldValue, SampleMapSamplingMode newValue)
        {
            foreach (var multisampleInput in multisampleInputEffects)
            {
                multisampleInput.Properties.SamplingMode.SetValue((MultisampleInputSamplingMode)newValue);
            }
        }

        protected override IDeviceImage? OnCreateOutput()
        {
            int inputCount = this.InputCount;

            // missed an input?
            for (int i = 0; i < inputCount; ++i)
            {
                if (GetInputNoAddRef(i) == null)
                {
                    // Any unset input yields an empty image instead of a partial graph.
                    return new EmptyEffect(DeviceContext);
                }
            }

            var edgeMode = this.Properties.EdgeMode.GetValue();
            var samplingMode = this.Properties.SamplingMode.GetValue();
            var inputRectFloat = GetCachedInputLocalBounds(0);
            var inputRectInt32 = this.GetInputRectInt32(inputRectFloat);

            int sampleMapCount = inputCount - 1;
            // Border effects for sample maps that no longer exist are disposed before the list is
            // shrunk.
            for (int i = sampleMapCount; i < this.borderedSampleMaps.Count; ++i)
            {
                this.borderedSampleMaps[i]?.Dispose();
                this.borderedSampleMaps[i] = null;
            }

            this.borderedSampleMaps.Count = sampleMapCount;

            for (int i = 0; i < this.borderedSampleMaps.Count; ++i)
            {
                if (this.borderedSampleMaps[i] is null)
                {
                    this.borderedSampleMaps[i] = new SampleMapBorderEffect(this.DeviceContext);
                }

                int sampleMapInputIndex = 1 + i;

                this.borderedSampleMaps[i].Properties.Input.Set(this.GetInputNoAddRef(sampleMapInputIndex), true);
                this.borderedSampleMaps[i].Properties.EdgeMode.SetValue(edgeMode);
                // Every sample map is edge-extended over the main input's bounds, not its own.
                this.borderedSampleMaps[i].Properties.BorderBounds.SetValue(inputRectFloat);
            }

            // Adds a one-pixel margin on each side: an input at (0,0) sized 100x100 becomes
            // (-1,-1) sized 102x102, clamped to the logically infinite rect.
            var inputRectPadded = this.GetInputRectPadded(inputRectFloat);
            bool tiled;

            // Worked cases: a padded 5002x3002 rect with Transparent edges and offset (100,100)
            // stays untiled. The same rect with Wrap, or with the default unbounded offset, is
            // tiled. Anything within 4096x4096 is never tiled.
            if (inputRectPadded.Width <= tileEdge && inputRectPadded.Height <= tileEdge)
            {
                tiled = false;
            }
            else if (edgeMode == SampleMapEdgeMode.Wrap)
            {
                tiled = true;
            }
            else if (Math.Max(Math.Abs(maxSampleOffset.X), Math.Abs(maxSampleOffset.Y)) > 1920)
            {
                tiled = true;
            }
            else
            {
                tiled = false;
            }

            // Either the 4096-pixel tiles covering the padded rect, or that rect as a single
            // entry.
            using var inputRects = tiled
                ? PooledNativeList<RectInt32>.Get(
                    Tiling.EnumerateTiles(inputRectPadded, tileEdgeLog2).GetEnumerator())
                : PooledNativeList<RectInt32>.Get(
                    inputRectPadded.One());

            using var transformImpl = new TransformImpl(edgeMode, maxSampleOffset);

            RectInt32 zeroOpaqueRect = RectInt32.Zero;
            // This records the whole input rect inside the transform. MapInvalidRect reads that
            // rect in the tiled loop below, so this call has to come first.
            transformImpl.MapInputRectsToOutputRect(
                new ReadOnlySpan<RectInt32>(in inputRectInt32),
                new ReadOnlySpan<RectInt32>(in zeroOpaqueRect),
                out _,
                out _);

            this.inputPadded?.Dispose();
            // A fresh border effect per rebuild, so its input and edge mode always match the
            // current state.
            this.inputPadded = new BorderEffect2(DeviceContext);
            this.inputPadded.Properties.Input.Set(this.GetInputNoAddRef(0), true);
            this.inputPadded.Properties.EdgeMode.SetValue((BorderEdgeMode2)edgeMode);

            // Grow/shrink the cached tile list to match required
            for (int i = inputRects.Count; i < this.inputTiles.Count; ++i)
            {
                this.inputTiles[i]?.Dispose();
                this.inputTiles[i] = null;

                this.multisampleInputEffects[i]?.Dispose();
                this.multisampleInputEffects[i] = null;
            }

            // Both lists get the same count, so index i pairs a crop with its multisample effect.
            this.inputTiles.Count = inputRects.Count;
            this.multisampleInputEffects.Count = inputRects.Count;

            for (int i = 0; i < this.inputTiles.Count; ++i)
            {
                // The link from a multisample effect to its crop is made only when the pair is
                // created; reused pairs keep it.
                if (this.inputTiles[i] is null)
                {
                    this.inputTiles[i] = new CropEffect(this.DeviceContext);
                    this.multisampleInputEffects[i] = new MultisampleInputEffect(this.DeviceContext);
                    this.multisampleInputEffects[i].Properties.Input.Set(this.inputTiles[i], true);
                }

                this.inputTiles[i].Properties.Input.Set(this.inputPadded, true);
                // Hard border mode keeps the crop's edge sharp at the tile rect.
                this.inputTiles[i].Properties.BorderMode.SetValue(BorderMode.Hard);
                this.inputTiles[i].Properties.Rect.SetValue((RectFloat)inputRects[i]);

                this.multisampleInputEffects[i].InputCount = 1 + sampleMapCount;
                this.multisampleInputEffects[i].Properties.SamplingMode.SetValue((MultisampleInputSamplingMode)samplingMode);
                // Only the untiled graph uses the custom transform. Tiled effects keep their
                // standard mapping, and the loop below positions their output instead.
                this.multisampleInputEffects[i].Properties.TransformImpl.SetValue(tiled ? null : transformImpl);
            }

            // Sample map i goes to input i + 1 of every multisample effect, so all tiles share the
            // same bordered sample maps.
            for (int i = 0; i < sampleMapCount; ++i)
            {
                var borderedSampleMap = borderedSampleMaps[i];

                for (int j = 0; j < multisampleInputEffects.Count; ++j)
                {
                    multisampleInputEffects[j].SetInput(i + 1, borderedSampleMap, true);
                }
            }

            IDeviceImage result;

            if (tiled)
            {
                // Drawing happens between UseBeginDraw and its disposal at the end of this block;
                // the command list itself is returned.
                var commandList = this.DeviceContext.CreateCommandList();
                using var cd = commandList.UseBeginDraw(this.DeviceContext);

                for (int i = 0; i < inputRects.Count; ++i)
                {
                    // Mapping a tile through input 0 gives the output pixels that may sample from
                    // it. Tiles with an empty result are skipped.
                    transformImpl.MapInvalidRect(0, inputRects[i], out RectInt32 invalidInputSiteRect);

                    if (invalidInputSiteRect.HasArea)
                    {
                        // Plus composition adds each tile's output over its region, so where
                        // regions overlap the tiles' results are summed.
                        this.DeviceContext.DrawImage(
                            multisampleInputEffects[i],
                            (Point2Float)invalidInputSiteRect.Location,
                            (RectFloat)invalidInputSiteRect,
                            InterpolationMode.NearestNeighbor,
                            CompositeMode.Plus);
                    }
                }

                result = commandList;
            }
            else
            {
                result = multisampleInputEffects[0].CreateRef();
            }

            // The same factor goes to all four channels; with 3 sample maps each channel is
            // multiplied by about 0.333.
            return new HlslBinaryOperatorEffect(DeviceContext, result, HlslBinaryOperator.Multiply, new Vector4Float((float)(1 / (double)sampleMapCount)));
        }

        /// <summary>
        /// Clamps the float bounds to the logically infinite rect in double, then again in Int64,
        /// so infinite or huge bounds still convert to a valid RectInt32.
        /// </summary>
        private RectInt32 GetInputRectInt32(RectFloat inputRect)
        {
            return
                (RectInt32)RectInt64.Intersect(
                    (RectInt64)RectDouble.Intersect(
                        (RectDouble)inputRect,
                        (RectDouble)RectInt32.LogicallyInfinite),
                    (RectInt64)RectInt32.LogicallyInfinite);
        }

        /// <summary>
        /// Inflates by one pixel per side in Int64, so the grown rect cannot overflow before it is
        /// clamped back into range.
        /// </summary>
        private RectInt32 GetInputRectPadded(RectFloat inputRect)
        {
            return 
                (RectInt32)RectInt64.Intersect(
                    RectInt64.Inflate((RectInt64)GetInputRectInt32(inputRect), 1, 1),
                    (RectInt64)RectInt32.LogicallyInfinite);
        }

        /* So, here's the thing.......
         * 
         *  In the non-tiled case it will make graph like this:
         *     input=>BorderEffect2=>CropEffect=>MultisampleEffect
         *       |-=>BorderEffect=>| 
         *       |-=>BorderEffect=>| etc for other sample maps
         *       
         *  But, in the tiled case what we'd LIKE for the dependency graph to look like is:
         *     input=>BorderEffect2=>CropEffect=>MultisampleEffect=>Output
         *       |-=>BorderEffect=>|
         *       |-=>BorderEffect=>| etc for other sample maps
         *       
         *   but this inverts the dependency graph as the MultisampleEffect/crop dependency on the outside can't be
         *   determined because it's inside.
         *   
         *   H E N C E: we have two execution modes where in the tiled case we let input/sample map process independently
         *   using their standard transformations & then branch into tile multisample composition.
         */
        private sealed class TransformImpl
            : RefTrackedObject,
            IPixelShaderTransformImpl
        {
            /// <summary>
            /// Fixed at construction; OnCreateOutput builds a new TransformImpl each time, so
            /// changes show up only after a rebuild.
            /// </summary>
            private readonly SampleMapEdgeMode edgeMode;
            private readonly Vector2Int32 maxSampleOffset;

            /// <summary>
            /// Whole input rect, set by MapInputRectsToOutputRect and used by MapRect as the clamp
            /// and as the wrap and mirror reference.
            /// </summary>
            private RectInt32 inputRect;

            public TransformImpl(
                SampleMapEdgeMode edgeMode,
                Vector2Int32 maxSampleOffset)
            {
                this.edgeMode = edgeMode;
                this.maxSampleOffset = maxSampleOffset;
            }

            /// <summary>
            /// The output covers exactly the input's area; only input 0's rect is read.
            /// </summary>
            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                this.inputRect = inputRects[0];

                outputRect = inputRect;

                // not opaque: don't know what the SampleMaps are gonna do
                outputOpaqueSubRect = default;
            }

            /// <summary>
            /// Only the main input is spread by the sample offset; sample map rects pass through
            /// unchanged.
            /// </summary>
            public void MapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                if (inputIndex == 0)
                {
                    invalidOutputRect = MapRect(inputRect, invalidInputRect, edgeMode, maxSampleOffset);
                }
                else
                {
                    invalidOutputRect = invalidInputRect;
                }
            }

            /// <summary>
            /// MapRect inflates equally on all sides, so the invalid-rect mapping also gives the
            /// input area that a requested output rect needs.
            /// </summary>
            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                for (int i = 0; i < inputRects.Length; ++i)
                {
                    MapInvalidRect(i, outputRect, out inputRects[i]);
                }
            }

            private static RectInt32 MapRect(
                RectInt32 totalInputRect,
                RectInt32 inputRect,
                SampleMapEdgeMode edgeMode,
                Vector2Int32 maxSampleOffset)
            {
                // Inflating in double keeps an int.MaxValue offset from overflowing.
                var rect = RectDouble.Inflate((RectDouble)inputRect, maxSampleOffset.X, maxSampleOffset.Y);

                double left = rect.Left;
                double top = rect.Top;
                double right = rect.Right;
                double bottom = rect.Bottom;

                // Any overhang past an edge wraps to the far side, so the rect grows to that far
                // edge. Example: total 0..100 and inflated 90..120 gives right >= 100, so left
                // becomes 0 and the whole width is needed.
                if (edgeMode == SampleMapEdgeMode.Wrap)
                {
                    if (left < totalInputRect.Left)
                    {
                        right = Math.Max(right, totalInputRect.Right);
                    }

                    if (right >= totalInputRect.Right)
                    {
                        left = Math.Min(left, totalInputRect.Left);
                    }

                    if (top < totalInputRect.Top)
                    {
                        bottom = Math.Max(bottom, totalInputRect.Bottom);
                    }

                    if (bottom >= totalInputRect.Bottom)
                    {
                        top = Math.Min(top, totalInputRect.Top);
                    }
                }
                else if (edgeMode == SampleMapEdgeMode.Mirror)
                {
                    // Each overhang past an edge is reflected back into the input from that same
                    // edge, so its width is kept for the next step.
                    double neededLeftEdge = 0;
                    double neededTopEdge = 0;
                    double neededRightEdge = 0;
                    double neededBottomEdge = 0;

                    if (left < totalInputRect.Left)
                    {
                        neededLeftEdge = totalInputRect.Left - left;
                        left = totalInputRect.Left;
                    }

                    if (top < totalInputRect.Top)
                    {
                        neededTopEdge = totalInputRect.Top - top;
                        top = totalInputRect.Top;
                    }

                    if (right >= totalInputRect.Right)
                    {
                        neededRightEdge = right - totalInputRect.Right;
                        right = totalInputRect.Right;
                    }

                    if (bottom >= totalInputRect.Bottom)
                    {
                        neededBottomEdge = bottom - totalInputRect.Bottom;
                        bottom = totalInputRect.Bottom;
                    }

                    // Example: total 0..100, input 0..10 with offset 20 gives -20..30. The left
                    // overhang is 20, so left becomes 0 and right is max(30, 0 + 20) = 30. A right
                    // overhang of 20 likewise pulls left down to at most 80.
                    left = Math.Clamp(Math.Min(left, totalInputRect.Right - neededRightEdge), totalInputRect.Left, totalInputRect.Right);
                    top = Math.Clamp(Math.Min(top, totalInputRect.Bottom - neededBottomEdge), totalInputRect.Top, totalInputRect.Bottom);
                    right = Math.Clamp(Math.Max(right, totalInputRect.Left + neededLeftEdge), totalInputRect.Left, totalInputRect.Right);
                    bottom = Math.Clamp(Math.Max(bottom, totalInputRect.Top + neededTopEdge), totalInputRect.Top, totalInputRect.Bottom);
                }

                // Clamps to the whole input rect. Modes other than Wrap and Mirror reach here with
                // only the inflated rect.
                return (RectInt32)RectInt64.Intersect(
                    (RectInt64)RectDouble.Intersect(
                        RectDouble.FromEdges(left, top, right, bottom),
                        (RectDouble)RectInt32.LogicallyInfinite),
                    (RectInt64)totalInputRect);
            }
        }
    }
}
