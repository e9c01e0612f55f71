using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The input path smoothed: each point between the first and the last is the mean of itself and
    /// its two neighbours (position and pressure); the ends stay where they are. A point is dry once
    /// the neighbour after it is dry, so the last point is always wet (a later point moves it).
    /// </summary>
    internal sealed class SmoothedBrushInputPointList
        : IReadOnlyWetList<BrushInputPoint>
    {
        private readonly IReadOnlyWetList<BrushInputPoint> input;
        private readonly WetList<BrushInputPoint> output;
        private IWetListSnapshot<BrushInputPoint>? inputSnapshot;

        public SmoothedBrushInputPointList(IReadOnlyWetList<BrushInputPoint> input)
        {
            this.input = input;
            this.output = new WetList<BrushInputPoint>();
        }

        public IWetListSnapshot<BrushInputPoint> GetSnapshot()
        {
            Update();
            return this.output.GetSnapshot();
        }

        IListSnapshot<BrushInputPoint> ISnapshottableList<BrushInputPoint>.GetSnapshot()
        {
            return GetSnapshot();
        }

        private void Update()
        {
            var newSnapshot = this.input.GetSnapshot();

            if (this.inputSnapshot is not null && this.inputSnapshot.Version == newSnapshot.Version)
            {
                return;
            }

            this.inputSnapshot = newSnapshot;
            this.output.ClearWetItems();

            int count = newSnapshot.Count;
            // Point i reads point i + 1, so it is dry only while that one is.
            int dryCount = Math.Max(0, Math.Min(newSnapshot.WetStartIndex - 1, count - 1));

            for (int i = this.output.WetStartIndex; i < dryCount; ++i)
            {
                this.output.AddDryItem(GetSmoothedPoint(newSnapshot, i));
            }

            for (int i = this.output.WetStartIndex; i < count; ++i)
            {
                this.output.AddWetItem(GetSmoothedPoint(newSnapshot, i));
            }
        }

        private static BrushInputPoint GetSmoothedPoint(IWetListSnapshot<BrushInputPoint> points, int index)
        {
            if (index == 0 || index == points.Count - 1)
            {
                return points[index];
            }

            BrushInputPoint previous = points[index - 1];
            BrushInputPoint current = points[index];
            BrushInputPoint next = points[index + 1];

            Point2Double position = new(
                (previous.Position.X + current.Position.X + next.Position.X) / 3.0,
                (previous.Position.Y + current.Position.Y + next.Position.Y) / 3.0);

            return new BrushInputPoint(position, (previous.Pressure + current.Pressure + next.Pressure) / 3.0);
        }
    }
}
