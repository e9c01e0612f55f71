/*
 * Drops consecutive brush input points with equal positions, working incrementally over a wet-list
 * input. A WetList of kept input indices persists across Update calls. On each new input version,
 * Update clears the wet indices and appends dry indices only from the previous wet start onward.
 * It then re-adds the wet indices and gathers an output snapshot from all kept indices under its
 * own version.
 */
using System;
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
            return outputSnapshot;
        }

        IListSnapshot<BrushInputPoint> ISnapshottableList<BrushInputPoint>.GetSnapshot()
        {
            return GetSnapshot();
        }

        private void Update()
        {
            var lastInputSnapshot = this.inputSnapshot;
            var inputSnapshot = this.input.GetSnapshot();

            // When the input version is unchanged, the last output snapshot is reused as is.
            if (lastInputSnapshot is not null && lastInputSnapshot.Version == inputSnapshot.Version)
            {
                return;
            }

            using (var eventScope = Systrace.BeginEvent($"BrushInputPointDedupeList::Update"))
            {
                // Wet indices are rebuilt on every update, while dry indices accumulate across
                // calls.
                this.indices.ClearWetItems();
                // Dry points before the previous wet start were already processed, so the scan
                // resumes there.
                int startIndex = lastInputSnapshot is null ? 0 : lastInputSnapshot.WetStartIndex;

                // Comparison starts from the position just before startIndex, so a duplicate
                // spanning the resume point is still dropped. Example: dry positions A, A, B give
                // kept indices 0 and 2.
                Point2Double lastPosition = (startIndex == 0) ? Point2Double.NaN : inputSnapshot[startIndex - 1].Position;
                for (int i = startIndex, n = inputSnapshot.WetStartIndex; i < n; ++i)
                {
                    BrushInputPoint inputPoint = inputSnapshot[i];
                    if (!inputPoint.Position.Equals(lastPosition))
                    {
                        indices.AddDryItem(i);
                        lastPosition = inputPoint.Position;
                    }
                }

                // Wet points continue from the last kept position, so a wet point equal to the
                // final dry point is skipped.
                for (int i = inputSnapshot.WetStartIndex, n = inputSnapshot.Count; i < n; ++i)
                {
                    BrushInputPoint inputPoint = inputSnapshot[i];
                    if (!inputPoint.Position.Equals(lastPosition))
                    {
                        indices.AddWetItem(i);
                        lastPosition = inputPoint.Position;
                    }
                }

                ++version;
                this.inputSnapshot = inputSnapshot;

                var outputIndicesSnapshot = indices.GetSnapshot();
                // The output picks input items at the kept indices and carries this list's
                // version.
                this.outputSnapshot = inputSnapshot.Gather(version, outputIndicesSnapshot);
            }
        }
    }
}
