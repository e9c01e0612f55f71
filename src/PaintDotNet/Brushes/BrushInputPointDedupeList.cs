/*
 * Produces a view of a wet input list in which consecutive points at equal positions collapse to
 * one. Update keeps a WetList of input indices: dry indices build up across calls, and wet ones
 * are rebuilt on each call. Gather then turns the indices into the output snapshot under this
 * list's own version.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes
{
    internal sealed partial class BrushInputPointDedupeList
        : IReadOnlyWetList<BrushInputPoint>
    {
        public BrushInputPointDedupeList(IReadOnlyWetList<BrushInputPoint> input)
        {
            this.input = input;
            this.indices = new WetList<int>();
        }

        public IWetListSnapshot<BrushInputPoint> GetSnapshot()
        {
            Update();

            return this.outputSnapshot;
        }

        IListSnapshot<BrushInputPoint> ISnapshottableList<BrushInputPoint>.GetSnapshot()
        {
            return GetSnapshot();
        }

        private void Update()
        {
            var oldSnapshot = this.inputSnapshot;
            var newSnapshot = this.input.GetSnapshot();

            if (oldSnapshot is not null && oldSnapshot.Version == newSnapshot.Version)
            {
                return;
            }

            using var e = Systrace.BeginEvent($"{nameof(BrushInputPointDedupeList)}::Update");

            // Dry indices from earlier updates stay; only the wet ones are recomputed, since wet
            // input items may have changed.
            this.indices.ClearWetItems();

            // Scanning resumes at the old wet start, which relies on the items before it being
            // unchanged in the new snapshot; with no earlier item, NaN gives the first point
            // nothing to match.
            int wetStartIndex = (oldSnapshot is null) ? 0 : oldSnapshot.WetStartIndex;
            var lastDryPosition = (wetStartIndex == 0)
                ? Point2Double.NaN
                : newSnapshot[wetStartIndex - 1].Position;

            // Handles items that became dry since the last update. Example: dry positions A, A, B,
            // B, C keep indices 0, 2 and 4.
            for (int i = wetStartIndex, dryCount = newSnapshot.WetStartIndex; i < dryCount; ++i)
            {
                var inputPoint = newSnapshot[i];

                if (!inputPoint.Position.Equals(lastDryPosition))
                {
                    this.indices.AddDryItem(i);
                    lastDryPosition = inputPoint.Position;
                }
            }

            for (int i = newSnapshot.WetStartIndex, wetCount = newSnapshot.Count; i < wetCount; ++i)
            {
                var inputPoint = newSnapshot[i];

                if (!inputPoint.Position.Equals(lastDryPosition))
                {
                    this.indices.AddWetItem(i);
                    lastDryPosition = inputPoint.Position;
                }
            }

            ++this.version;
            this.inputSnapshot = newSnapshot;
            var indicesSnapshot = this.indices.GetSnapshot();

            this.outputSnapshot = newSnapshot.Gather(this.version, indicesSnapshot);
        }
    }
}
