/*
 * Lays several input images out as a grid of tiles in one output image. Props exposes a column
 * count and a tile size and accepts one or more inputs, and Impl rebuilds the transform graph each
 * time rendering is prepared. Inputs that land away from the origin pass through their own offset
 * node. All tile branches feed a shared composite node, which is the graph's output. A single
 * input skips all of this and passes straight through. Offset effects and their nodes are cached
 * per input index across preparations and released when Impl is disposed.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class TiledImagesEffect
        : CustomEffect<TiledImagesEffect.Props>
    {
        public TiledImagesEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            protected override int? GetMinInputs() => 1;

            /// <summary>
            /// There is no practical upper bound on inputs; OnPrepareForRender sizes its caches to
            /// whatever count the graph reports.
            /// </summary>
            protected override int? GetMaxInputs() => int.MaxValue;

            /// <summary>
            /// Property index 0. OnPrepareForRender reads it as the number of tiles per row, and it
            /// must be positive there because the row count divides by it.
            /// </summary>
            public EffectPropertyAccessor<int> Columns => CreateInt32PropertyAccessor(0);

            /// <summary>
            /// Property index 1. It is the step in pixels between neighbouring tiles, used for both
            /// x and y, so every tile cell is square.
            /// </summary>
            public EffectPropertyAccessor<int> TileSize => CreateInt32PropertyAccessor(1);

            public Props()
            {
            }
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Parallel lists indexed by input: entry i holds the offset effect for input i and the
            /// node created from it. Either entry may be null.
            /// </summary>
            private PooledArrayList<OffsetEffect>? offsetEffects;
            private PooledArrayList<ITransformNode>? offsetTransforms;
            /// <summary>
            /// Created once in OnInitialize and reused by every graph rebuild as the node that
            /// combines all tile branches.
            /// </summary>
            private CompositeEffect? compositeEffect;
            private ITransformNode? compositeTransform;

            public Impl()
            {
                offsetEffects = PooledArrayList<OffsetEffect>.Get();
                offsetTransforms = PooledArrayList<ITransformNode>.Get();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // The cached offset effects and nodes are disposed before the lists that hold
                    // them are freed.
                    ClearOffsets();
                }

                DisposableUtil.Free(ref compositeEffect, disposing);
                DisposableUtil.Free(ref compositeTransform, disposing);
                DisposableUtil.Free(ref offsetEffects, disposing);
                DisposableUtil.Free(ref offsetTransforms, disposing);

                base.Dispose(disposing);
            }

            private void ClearOffsets()
            {
                if (offsetTransforms is not null)
                {
                    foreach (IDisposable offsetTransform in offsetTransforms)
                    {
                        offsetTransform?.Dispose();
                    }

                    offsetTransforms.Clear();
                }

                if (offsetEffects is not null)
                {
                    foreach (OffsetEffect? offsetEffect in offsetEffects)
                    {
                        offsetEffect?.Dispose();
                    }

                    offsetEffects.Clear();
                }
            }

            protected override void OnInitialize()
            {
                compositeEffect = new CompositeEffect(EffectContext);
                compositeTransform = EffectContext.CreateTransformNodeFromEffect(compositeEffect);
                compositeEffect.Properties.Mode.SetValue(CompositeMode.BoundedSourceCopy);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                int columns = Properties.Columns.GetValue();
                int tileSize = Properties.TileSize.GetValue();

                // The graph is rebuilt from scratch on every preparation, so the nodes added last
                // time are removed first.
                TransformGraph.Clear();

                int inputCount = TransformGraph.InputCount;

                if (inputCount == 1)
                {
                    // With one input nothing needs moving, so input 0 is routed directly to the
                    // output and the cached nodes stay untouched.
                    TransformGraph.SetPassthroughGraph(0);
                }
                else
                {
                    TransformGraph.AddNode(compositeTransform);
                    compositeEffect.InputCount = inputCount;

                    // Cached entries at or above the current input count are disposed before the
                    // lists shrink, so a drop from 6 inputs to 4 frees entries 4 and 5.
                    for (int inputIndex = inputCount; inputIndex < offsetEffects.Count; ++inputIndex)
                    {
                        offsetEffects[inputIndex]?.Dispose();
                        offsetTransforms[inputIndex]?.Dispose();
                    }

                    offsetEffects.Count = inputCount;
                    offsetTransforms.Count = inputCount;

                    // Ceiling division: 5 inputs in 2 columns gives (5 + 2 - 1) / 2 = 3 rows.
                    int rowCount = (inputCount + columns - 1) / columns;

                    for (int rowIndex = 0; rowIndex < rowCount; ++rowIndex)
                    {
                        for (int columnIndex = 0; columnIndex < columns; ++columnIndex)
                        {
                            int inputIndex = rowIndex * columns + columnIndex;
                            // The last row may be only partly filled; with 5 inputs and 2 columns,
                            // row 2 holds input 4 and then stops.
                            if (inputIndex >= inputCount)
                            {
                                break;
                            }

                            // Input i sits at column i % columns and row i / columns. With
                            // tileSize 100 and 2 columns, input 3 lands at (100, 100).
                            Point2Int32 offset = new Point2Int32(columnIndex * tileSize, rowIndex * tileSize);

                            // Input 0 always lands at (0, 0), and every input does when tileSize
                            // is 0. Those inputs connect straight to the composite without an
                            // offset node.
                            if (offset.IsZero)
                            {
                                TransformGraph.ConnectToEffectInput(inputIndex, compositeTransform, inputIndex);
                            }
                            else
                            {
                                // Offset effects are created lazily and kept for later
                                // preparations, so a layout change only updates their Offset
                                // value.
                                if (offsetEffects[inputIndex] is null)
                                {
                                    offsetEffects[inputIndex] = new OffsetEffect(EffectContext);
                                    offsetTransforms[inputIndex] = EffectContext.CreateTransformNodeFromEffect(offsetEffects[inputIndex]);
                                }

                                TransformGraph.AddNode(offsetTransforms[inputIndex]);
                                TransformGraph.ConnectToEffectInput(inputIndex, offsetTransforms[inputIndex], 0);

                                offsetEffects[inputIndex].Properties.Offset.SetValue(offset);
                                // Each offset branch feeds composite slot inputIndex, so the
                                // composite's inputs stay in the same order as the effect's
                                // inputs.
                                TransformGraph.ConnectNode(offsetTransforms[inputIndex], compositeTransform, inputIndex);
                            }
                        }
                    }

                    TransformGraph.SetOutputNode(compositeTransform);
                }

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
