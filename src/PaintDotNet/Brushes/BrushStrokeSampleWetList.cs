using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The stamps of a brush along an input path: the first at the path's first point, then one
    /// each time the walk along the path has covered the brush's spacing (which the renderer gives
    /// for the pressure there; the length as the metric measures it). Position and pressure are
    /// interpolated along each segment. Stamps made while walking dry segments are dry and kept;
    /// the walk over the wet tail is redone from the last dry point on every change.
    /// </summary>
    internal sealed class BrushStrokeSampleWetList
        : IReadOnlyWetList<BrushStrokeSample>
    {
        /// <summary>
        /// The least distance between two stamps, in pixels, so that a pressure of zero (a spacing
        /// of zero) still moves the walk on.
        /// </summary>
        private const double minSpacing = 1.0 / 16.0;

        private readonly SampledBrushRenderer renderer;
        private readonly IReadOnlyWetList<BrushInputPoint> inputPath;
        private readonly BrushStrokeLengthMetric lengthMetric;
        private readonly WetList<BrushStrokeSample> samples;
        private IWetListSnapshot<BrushInputPoint>? inputSnapshot;

        // Where the walk stands after the dry points: how many input points it has passed, the
        // last of them, and the distance left to the next stamp.
        private int dryInputCount;
        private BrushInputPoint lastDryPoint;
        private double dryDistanceToNext;

        public BrushStrokeSampleWetList(SampledBrushRenderer renderer, IReadOnlyWetList<BrushInputPoint> inputPath, BrushStrokeLengthMetric lengthMetric)
        {
            this.renderer = renderer;
            this.inputPath = inputPath;
            this.lengthMetric = lengthMetric;
            this.samples = new WetList<BrushStrokeSample>();
        }

        public IWetListSnapshot<BrushStrokeSample> GetSnapshot()
        {
            Update();
            return this.samples.GetSnapshot();
        }

        IListSnapshot<BrushStrokeSample> ISnapshottableList<BrushStrokeSample>.GetSnapshot()
        {
            return GetSnapshot();
        }

        private void Update()
        {
            var newSnapshot = this.inputPath.GetSnapshot();

            if (this.inputSnapshot is not null && this.inputSnapshot.Version == newSnapshot.Version)
            {
                return;
            }

            this.inputSnapshot = newSnapshot;
            this.samples.ClearWetItems();

            int wetStartIndex = Math.Min(newSnapshot.WetStartIndex, newSnapshot.Count);

            for (int i = this.dryInputCount; i < wetStartIndex; ++i)
            {
                Walk(newSnapshot[i], i == 0, ref this.lastDryPoint, ref this.dryDistanceToNext, this.samples.AddDryItem);
            }

            this.dryInputCount = Math.Max(this.dryInputCount, wetStartIndex);

            BrushInputPoint lastPoint = this.lastDryPoint;
            double distanceToNext = this.dryDistanceToNext;

            for (int i = this.dryInputCount, count = newSnapshot.Count; i < count; ++i)
            {
                Walk(newSnapshot[i], i == 0, ref lastPoint, ref distanceToNext, this.samples.AddWetItem);
            }
        }

        private void Walk(BrushInputPoint point, bool isFirst, ref BrushInputPoint lastPoint, ref double distanceToNext, Action<BrushStrokeSample> add)
        {
            if (isFirst)
            {
                add(new BrushStrokeSample(point.Position, point.Pressure));
                distanceToNext = GetSpacing(point.Pressure);
                lastPoint = point;
                return;
            }

            Vector2Double delta = point.Position - lastPoint.Position;
            double length = this.lengthMetric switch
            {
                BrushStrokeLengthMetric.Euclidean => delta.Length,
                BrushStrokeLengthMetric.MaxWidthOrHeight => Math.Max(Math.Abs(delta.X), Math.Abs(delta.Y)),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(this.lengthMetric, nameof(this.lengthMetric))
            };

            double position = 0;

            while (position + distanceToNext <= length)
            {
                position += distanceToNext;
                double t = position / length;
                double pressure = lastPoint.Pressure + ((point.Pressure - lastPoint.Pressure) * t);
                Point2Double center = new(
                    lastPoint.Position.X + (delta.X * t),
                    lastPoint.Position.Y + (delta.Y * t));

                add(new BrushStrokeSample(center, pressure));
                distanceToNext = GetSpacing(pressure);
            }

            distanceToNext -= length - position;
            lastPoint = point;
        }

        private double GetSpacing(double scale)
        {
            return Math.Max(this.renderer.GetSpriteSpacingPixels(scale), minSpacing);
        }
    }
}
