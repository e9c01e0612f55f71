/*
 * Builds a brush stroke from raw UI input points through a chain of list stages: pressure
 * override, debounce, dedupe, optional smoothing, stroke samples, and finally sprites indexed by
 * sample. A sprite tile sorter then buckets those sprites. GetSnapshot captures every stage at
 * once into an immutable Snapshot, along with the dry and wet render bounds. It reuses the cached
 * snapshot until one of the underlying list versions changes.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Brushes
{
    internal sealed partial class SampledBrushStrokePath
    {
        /// <summary>
        /// Stores the list snapshots and bounds captured by GetSnapshot. The brush renderer and
        /// tile edge setting are read live from the source path.
        /// </summary>
        private sealed class Snapshot
            : ISampledBrushStrokePathSnapshot
        {
            private readonly SampledBrushStrokePath source;
            private readonly long version;

            private readonly IListSnapshot<UIBrushInputPoint> inputPoints;
            private readonly IWetListSnapshot<BrushInputPoint> inputPath;
            private readonly IWetListSnapshot<BrushStrokeSample> strokeSamples;
            private readonly ISpriteTileSorterSnapshot<int> spriteTileSorterSnapshot;
            private readonly RectDouble dryRenderBounds;
            private readonly RectDouble wetRenderBounds;

            public Snapshot(
                SampledBrushStrokePath source,
                long version,
                IListSnapshot<UIBrushInputPoint> inputPoints,
                IWetListSnapshot<BrushInputPoint> inputPath,
                IWetListSnapshot<BrushStrokeSample> strokeSamples,
                ISpriteTileSorterSnapshot<int> spriteTileSorterSnapshot,
                RectDouble dryRenderBounds,
                RectDouble wetRenderBounds)
            {
                this.source = source;
                this.version = version;
                this.inputPoints = inputPoints;
                this.inputPath = inputPath;
                this.strokeSamples = strokeSamples;
                this.spriteTileSorterSnapshot = spriteTileSorterSnapshot;
                this.dryRenderBounds = dryRenderBounds;
                this.wetRenderBounds = wetRenderBounds;
            }

            public long Version => version;

            public SampledBrushRenderer BrushRenderer => source.brushRenderer;
            public IListSnapshot<UIBrushInputPoint> InputPoints => inputPoints;
            public IWetListSnapshot<BrushInputPoint> InputPath => inputPath;
            public IWetListSnapshot<BrushStrokeSample> StrokeSamples => strokeSamples;

            public RectDouble DryRenderBounds => dryRenderBounds;
            public RectDouble WetRenderBounds => wetRenderBounds;

            public int SortingTileEdgeLog2 => source.sortingTileEdgeLog2;

            /// <summary>
            /// A snapshot is current only while its version equals the version of the snapshot the
            /// source has cached most recently. The method throws if the source has no cached
            /// snapshot at all.
            /// </summary>
            public bool IsLatestSnapshot()
            {
                if (source.snapshot is null)
                {
                    throw new InternalErrorException();
                }

                return version == source.snapshot.Version;
            }

            /// <summary>
            /// Compares source paths by reference, so snapshots from two different paths never
            /// match. Any implementation other than Snapshot also returns false.
            /// </summary>
            public bool IsFromSameSource(ISampledBrushStrokePathSnapshot otherSnapshot)
            {
                if (otherSnapshot is not Snapshot otherTypedSnapshot)
                {
                    return false;
                }

                return source == otherTypedSnapshot.source;
            }

            /// <summary>
            /// Returns sample indices that (potentially) intersect the given rectangle, but with the caveat that all of these
            /// samples are within 'wet'.
            /// </summary>
            public IEnumerable<int> GetStrokeSampleIndicesInRectWet(RectInt32 rect)
            {
                return spriteTileSorterSnapshot.GetSpriteIndicesInRectWet(rect);
            }

            /// <summary>
            /// Returns sample indices that (potentially) intersect the given rectangle, but with the caveat that all of these
            /// samples are within 'dry'. The samples are sorted by index, in descending order.
            /// </summary>
            public IEnumerable<int> GetStrokeSampleIndicesInRectDryReverse(RectInt32 rect)
            {
                return spriteTileSorterSnapshot.GetSpriteIndicesInRectDryReverse(rect);
            }
        }

        private readonly SampledBrushRenderer brushRenderer;
        private readonly BrushStrokeLengthMetric lengthMetric;
        private readonly InputPathSmoothing smoothing;
        private readonly bool enablePressure;

        /// <summary>
        /// Holds the list as passed in; uiInputPoints below is either this same list or a
        /// pressure-overridden projection of it.
        /// </summary>
        private readonly ISnapshottableList<UIBrushInputPoint> uiInputPointsOriginal;
        private readonly ISnapshottableList<UIBrushInputPoint> uiInputPoints;
        private readonly IReadOnlyWetList<BrushInputPoint> inputPoints;
        private readonly IReadOnlyWetList<BrushInputPoint> inputPath;
        private readonly IReadOnlyWetList<Sprite<int>> sprites;
        private readonly SpriteTileSorter<int> spriteTileSorter;
        private readonly int sortingTileEdgeLog2;

        private long version;
        private ISampledBrushStrokePathSnapshot? snapshot;

        public SampledBrushStrokePath(
            SampledBrushRenderer brush,
            ISnapshottableList<UIBrushInputPoint> uiInputPoints,
            bool enablePressure,
            InputPathSmoothing smoothing,
            BrushStrokeLengthMetric lengthMetric,
            int sortingTileEdgeLog2)
        {
            brushRenderer = brush;
            uiInputPointsOriginal = uiInputPoints;
            this.enablePressure = enablePressure;
            this.smoothing = smoothing;
            this.lengthMetric = lengthMetric;
            this.sortingTileEdgeLog2 = sortingTileEdgeLog2;

            // When pressure is disabled, each point is copied with its pressure forced to 1.0. The
            // later stages then see uniform pressure while the original list is left as it was.
            this.uiInputPoints = this.enablePressure
                ? uiInputPointsOriginal
                : uiInputPointsOriginal.Select(
                    (UIBrushInputPoint p) =>
                    {
                        var copy = p;
                        var copyPoint = p.Point with { Pressure = 1.0 };
                        copy.Point = copyPoint;
                        return copy;
                    });

            // Debouncing runs before deduping, and both run before smoothing, so smoothing only
            // sees the points that remain.
            debouncedInputPoints = new BrushInputPointDebounceList(this.uiInputPoints);
            dedupedInputPoints = new BrushInputPointDedupeList(debouncedInputPoints);
            inputPoints = dedupedInputPoints;

            // Any enum value other than Disabled or Enabled throws here, before the sample and
            // sprite stages are built.
            switch (smoothing)
            {
                case InputPathSmoothing.Disabled:
                    smoothedInputPath = null;
                    inputPath = inputPoints;
                    break;

                case InputPathSmoothing.Enabled:
                    smoothedInputPath = new SmoothedBrushInputPointList(inputPoints);
                    inputPath = smoothedInputPath;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(smoothing, nameof(smoothing));
            }

            strokeSamples = new BrushStrokeSampleWetList(brush, inputPath, lengthMetric);
            // Each sprite carries its sample's index, so the tile sorter's queries return stroke
            // sample indices.
            sprites = strokeSamples.Select((s, i) => new Sprite<int>(brushRenderer.GetSpriteBounds(s), i));
            spriteTileSorter = new SpriteTileSorter<int>(sprites, TransactedToolChanges.MaxMaxRenderBounds.Size, sortingTileEdgeLog2);
        }

        public SampledBrushRenderer BrushRenderer => brushRenderer;
        public BrushStrokeLengthMetric LengthMetric => lengthMetric;

        /// <summary>
        /// Returns the cached snapshot unless the version of the UI points, input path or stroke
        /// samples has moved since it was built. The systrace event wraps the whole call.
        /// </summary>
        public ISampledBrushStrokePathSnapshot GetSnapshot()
        {
            using var _ = Systrace.BeginEvent("SampledBrushStrokePath::GetSnapshot");

            var uiInputPointsSnap = uiInputPoints.GetSnapshot();
            var inputPathSnap = inputPath.GetSnapshot();
            var strokeSamplesSnap = strokeSamples.GetSnapshot();

            // All three versions must match to reuse the snapshot; a change in any one of them
            // causes a rebuild.
            if (snapshot is null ||
                !(snapshot.InputPoints.Version == uiInputPointsSnap.Version &&
                  snapshot.InputPath.Version == inputPathSnap.Version &&
                  snapshot.StrokeSamples.Version == strokeSamplesSnap.Version))
            {
                // Dry bounds grow incrementally. The loop starts from the previous dry bounds and
                // adds only the samples that became dry since the last snapshot. For example, an
                // old WetStartIndex of 10 and a new one of 14 add samples 10 to 13. On the first
                // call there is no earlier snapshot, so every dry sample from 0 is measured.
                var dryRenderBounds = snapshot?.DryRenderBounds ?? RectDouble.Empty;

                for (int i = snapshot?.StrokeSamples.WetStartIndex ?? 0, n = strokeSamplesSnap.WetStartIndex; i < n; ++i)
                {
                    var sample = strokeSamplesSnap[i];
                    var spriteBounds = brushRenderer.GetSpriteBounds(sample);
                    dryRenderBounds = RectDouble.Union(dryRenderBounds, spriteBounds);
                }

                // Wet bounds are recomputed from scratch over the range from WetStartIndex to
                // Count. For example, with 20 samples and a WetStartIndex of 14, six sprites are
                // measured.
                var wetRenderBounds = RectDouble.Empty;

                for (int i = strokeSamplesSnap.WetStartIndex, n = strokeSamplesSnap.Count; i < n; ++i)
                {
                    var sample = strokeSamplesSnap[i];
                    var spriteBounds = brushRenderer.GetSpriteBounds(sample);
                    wetRenderBounds = RectDouble.Union(wetRenderBounds, spriteBounds);
                }

                var spriteTileSorterSnapshot = spriteTileSorter.GetSnapshot();

                // The version goes up only when a new snapshot is built. After that,
                // IsLatestSnapshot on any older snapshot returns false.
                ++version;
                snapshot = new Snapshot(
                    this,
                    version,
                    uiInputPointsSnap,
                    inputPathSnap,
                    strokeSamplesSnap,
                    spriteTileSorterSnapshot,
                    dryRenderBounds,
                    wetRenderBounds);
            }

            // When nothing has changed, the same instance is returned again, along with its
            // earlier version.
            return snapshot;
        }
    }
}
