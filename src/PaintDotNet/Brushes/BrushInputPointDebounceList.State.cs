using PaintDotNet.Collections;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The state of the debounce list (its input, the input's snapshot it last read, its own
    /// version and snapshot), and the points of a snapshot: the kept window of the input's points.
    /// </summary>
    internal sealed partial class BrushInputPointDebounceList
    {
        private readonly ISnapshottableList<UIBrushInputPoint> input;
        private IListSnapshot<UIBrushInputPoint>? inputSnapshot;
        private long version;
        private Snapshot? snapshot;

        private sealed partial class Snapshot
        {
            private readonly BrushInputPointDebounceList source;
            private readonly long version;
            private readonly ReadOnlyListSegmentStruct<UIBrushInputPoint> list;
            private readonly int wetStartIndex;

            public int Count => this.list.Count;

            public BrushInputPoint this[int index] => this.list[index].Point;
        }
    }
}
