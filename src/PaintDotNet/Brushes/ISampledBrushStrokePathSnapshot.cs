/*
 * Read-only view of a sampled brush stroke at one version. It exposes the input points, the input
 * path and the stroke samples, each split into a dry part and a wet part, along with the render
 * bounds for each part. Callers query sample indices by rectangle and can check whether the view
 * is still current.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    internal interface ISampledBrushStrokePathSnapshot
    {
        long Version { get; }

        SampledBrushRenderer BrushRenderer { get; }

        IListSnapshot<UIBrushInputPoint> InputPoints { get; }

        IWetListSnapshot<BrushInputPoint> InputPath { get; }

        IWetListSnapshot<BrushStrokeSample> StrokeSamples { get; }

        RectDouble DryRenderBounds { get; }

        RectDouble WetRenderBounds { get; }

        /// <summary>
        /// Combined bounds of the dry and wet samples; an empty part adds nothing to the union.
        /// </summary>
        RectDouble RenderBounds => RectDouble.Union(DryRenderBounds, WetRenderBounds);

        int SortingTileEdgeLog2 { get; }

        bool IsLatestSnapshot();

        bool IsFromSameSource(ISampledBrushStrokePathSnapshot otherSnapshot);

        IEnumerable<int> GetStrokeSampleIndicesInRectWet(RectInt32 rect);

        /// <summary>
        /// Dry indices come in descending order, so the newest dry sample is returned first.
        /// </summary>
        IEnumerable<int> GetStrokeSampleIndicesInRectDryReverse(RectInt32 rect);
    }
}
