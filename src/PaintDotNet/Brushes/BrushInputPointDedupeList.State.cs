using PaintDotNet.Collections;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The state of the dedupe list: its input, the input's snapshot it last read, the indices (in
    /// that snapshot) of the points it keeps, its own version, and its snapshot (the kept points).
    /// </summary>
    internal sealed partial class BrushInputPointDedupeList
    {
        private readonly IReadOnlyWetList<BrushInputPoint> input;
        private IWetListSnapshot<BrushInputPoint>? inputSnapshot;
        private readonly WetList<int> indices;
        private long version;
        private IWetListSnapshot<BrushInputPoint> outputSnapshot = null!;
    }
}
