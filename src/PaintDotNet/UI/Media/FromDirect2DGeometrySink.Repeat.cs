/*
 * Builds a retained PathGeometry from a stream of sink calls: BeginFigure, then any Add* calls,
 * then EndFigure, repeated as needed, and finally Close. Each Add call creates or extends a
 * pending segment held in currentSegment. That segment reaches the current figure's Segments only
 * when flushed: by BeginSegment, AddArc, SetSegmentOptions or EndFigure. EndFigure then moves the
 * finished figure into the geometry. With optimization enabled, consecutive lines, cubic Béziers
 * or quadratic Béziers are merged into one poly segment of the matching kind. The PathGeometry
 * property throws until Close has run.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.UI.Media
{
    internal sealed class FromDirect2DGeometrySink
        : RefTrackedObject, IGeometrySink
    {
        /// <summary>
        /// Set only by Close; the PathGeometry getter and VerifyIsNotClosed both depend on it.
        /// </summary>
        private bool isClosed = false;

        /// <summary>
        /// Created lazily by whichever of BeginFigure, SetFillMode or Close runs first, so a sink
        /// that is only closed still yields an empty geometry.
        /// </summary>
        private PathGeometry? pathGeometry;
        /// <summary>
        /// Non-null exactly between BeginFigure and EndFigure; every Add* call requires it.
        /// </summary>
        private PathFigure? currentFigure;
        /// <summary>
        /// The newest segment, not yet in the figure's Segments, so a following Add* of the same
        /// kind can still extend it or swap it for a poly segment.
        /// </summary>
        private PathSegment? currentSegment;
        /// <summary>
        /// Read by CreateSegment, so it affects only segments created after SetSegmentOptions.
        /// </summary>
        private PathSegmentOptions nextSegmentOptions = PathSegmentOptions.None;
        private readonly bool enableOptimization;

        public FromDirect2DGeometrySink()
            : this(true)
        {
        }

        public FromDirect2DGeometrySink(bool enableOptimization)
        {
            this.enableOptimization = enableOptimization;
        }

        /// <summary>
        /// Trim is called on the built geometry before the sink drops its reference to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.pathGeometry is not null)
            {
                this.pathGeometry.Trim();
            }

            this.pathGeometry = null;

            base.Dispose(disposing);
        }

        private void VerifyIsInFigure()
        {
            if (this.currentFigure is null)
            {
                throw new InvalidOperationException("Must call BeginFigure() first");
            }
        }

        /// <summary>
        /// With no geometry yet, nothing has been built and the check is skipped. Close creates a
        /// geometry before setting isClosed, so a closed, undisposed sink always reaches the
        /// isClosed test.
        /// </summary>
        private void VerifyIsNotClosed()
        {
            if (this.pathGeometry is null)
            {
                return;
            }

            if (this.isClosed)
            {
                throw new InvalidOperationException("This IGeometrySink has already been closed");
            }
        }

        public PathGeometry PathGeometry
        {
            get
            {
                if (!this.isClosed)
                {
                    throw new InvalidOperationException("Cannot retrieve the PathGeometry until Close() is called");
                }

                // Close guarantees a geometry exists, which is why the null-forgiving operator is
                // used here.
                return this.pathGeometry!;
            }
        }

        /// <summary>
        /// Options only turn on smooth joins or turn off stroking; with no flags set, the segment
        /// type's own defaults are kept.
        /// </summary>
        private TSegment CreateSegment<TSegment>()
            where TSegment : PathSegment, new()
        {
            TSegment segment = new TSegment();

            if (this.nextSegmentOptions.HasFlag(PathSegmentOptions.ForceRoundLineJoin))
            {
                segment.IsSmoothJoin = true;
            }

            if (this.nextSegmentOptions.HasFlag(PathSegmentOptions.ForceUnstroked))
            {
                segment.IsStroked = false;
            }

            return segment;
        }

        private TSegment BeginSegment<TSegment>()
            where TSegment : PathSegment, new()
        {
            this.VerifyIsInFigure();

            // The pending segment is flushed first so it lands in the figure ahead of the new one,
            // keeping the call order.
            if (this.currentSegment is not null)
            {
                this.FlushSegment();
            }

            TSegment segment = this.CreateSegment<TSegment>();
            this.currentSegment = segment;
            return segment;
        }

        /// <summary>
        /// The replaced segment was never added to the figure, so dropping it loses nothing.
        /// Callers copy its points into the replacement first.
        /// </summary>
        private void ReplaceCurrentSegment(PathSegment newCurrentSegment)
        {
            if (this.currentSegment is null)
            {
                throw new InvalidOperationException("Cannot replace the current segment if it's null");
            }

            this.currentSegment = newCurrentSegment;
        }

        private void FlushSegment()
        {
            if (this.currentSegment is not null)
            {
                this.VerifyIsInFigure();
                this.currentFigure!.Segments.Add(this.currentSegment);
                this.currentSegment = null;
            }
        }

        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
        {
            VerifyIsNotClosed();

            // Figures cannot nest; a second BeginFigure before EndFigure throws, even when nothing
            // was added in between.
            if (this.currentFigure is not null || this.currentSegment is not null)
            {
                throw new InvalidOperationException("Must call EndFigure() before calling BeginFigure() again");
            }

            if (this.pathGeometry is null)
            {
                this.pathGeometry = new PathGeometry();
            }

            this.currentFigure = new PathFigure
            {
                StartPoint = startPoint
            };

            switch (figureBegin)
            {
                case FigureBegin.Filled:
                    this.currentFigure.IsFilled = true;
                    break;

                case FigureBegin.Hollow:
                    this.currentFigure.IsFilled = false;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(figureBegin, nameof(figureBegin));
            }
        }

        public void AddArc(ArcFloat arc)
        {
            // Arcs are never merged. The arc is flushed at once, so a following AddLine sees no
            // pending segment and starts a new LineSegment.
            var segment = this.BeginSegment<ArcSegment>();

            switch (arc.ArcSize)
            {
                case ArcSize.Small:
                    segment.IsLargeArc = false;
                    break;

                case ArcSize.Large:
                    segment.IsLargeArc = true;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(arc.ArcSize, "arc.ArcSize");
            }

            segment.Point = arc.Point;
            segment.RotationAngle = arc.RotationAngle;
            segment.Size = arc.Size;
            segment.SweepDirection = arc.SweepDirection;

            this.FlushSegment();
        }

        public void AddBezier(BezierFloat bezier)
        {
            this.VerifyIsInFigure();

            // Example: AddBezier(c1) leaves a BezierSegment pending. AddBezier(c2) replaces it
            // with a PolyBezierSegment holding six points, three per curve. AddBezier(c3) then
            // appends three more, giving nine. The poly uses the current options, and
            // SetSegmentOptions always flushes, so the merged curves never mix option sets.
            if (this.enableOptimization && this.currentSegment is BezierSegment bezier1)
            {
                var poly = CreateSegment<PolyBezierSegment>();

                poly.Points.Add(bezier1.Point1);
                poly.Points.Add(bezier1.Point2);
                poly.Points.Add(bezier1.Point3);

                poly.Points.Add(bezier.Point1);
                poly.Points.Add(bezier.Point2);
                poly.Points.Add(bezier.Point3);

                this.ReplaceCurrentSegment(poly);
            }
            else if (this.enableOptimization && this.currentSegment is PolyBezierSegment polyBezier)
            {
                polyBezier.Points.Add(bezier.Point1);
                polyBezier.Points.Add(bezier.Point2);
                polyBezier.Points.Add(bezier.Point3);
            }
            else
            {
                var segment = this.BeginSegment<BezierSegment>();

                segment.Point1 = bezier.Point1;
                segment.Point2 = bezier.Point2;
                segment.Point3 = bezier.Point3;
            }
        }

        public unsafe void AddBeziers(BezierFloat* pBeziers, int count)
        {
            this.VerifyIsInFigure();

            // A zero count returns without touching the pending segment, so a later single
            // AddBezier can still merge with it.
            if (count == 0)
            {
                return;
            }
            else if (this.enableOptimization && count == 1)
            {
                this.AddBezier(*pBeziers);
            }
            else if (this.enableOptimization && this.currentSegment is BezierSegment bezier)
            {
                var poly = CreateSegment<PolyBezierSegment>();

                poly.Points.Add(bezier.Point1);
                poly.Points.Add(bezier.Point2);
                poly.Points.Add(bezier.Point3);

                // The span is built from the raw pointer and count; the caller must keep count
                // curves readable at pBeziers for the length of this call.
                poly.Points.AddRange(new ReadOnlySpan<BezierFloat>(pBeziers, count));

                this.ReplaceCurrentSegment(poly);
            }
            else if (this.enableOptimization && this.currentSegment is PolyBezierSegment poly)
            {
                poly.Points.AddRange(new ReadOnlySpan<BezierFloat>(pBeziers, count));
            }
            else
            {
                this.BeginSegment<PolyBezierSegment>().Points.AddRange(new ReadOnlySpan<BezierFloat>(pBeziers, count));
            }
        }

        public void AddLine(Point2Float point)
        {
            VerifyIsInFigure();

            // Example: AddLine(A) leaves LineSegment(A) pending. AddLine(B) turns it into
            // PolyLineSegment [A, B]. AddLine(C) makes it [A, B, C].
            if (this.enableOptimization && this.currentSegment is LineSegment line)
            {
                var poly = CreateSegment<PolyLineSegment>();

                poly.Points.Add(line.Point);
                poly.Points.Add(point);

                this.ReplaceCurrentSegment(poly);
            }
            else if (this.enableOptimization && this.currentSegment is PolyLineSegment polyLine)
            {
                polyLine.Points.Add(point);
            }
            else
            {
                this.BeginSegment<LineSegment>().Point = point;
            }
        }

        public unsafe void AddLines(Point2Float* pPoints, int count)
        {
            this.VerifyIsInFigure();

            if (count == 0)
            {
                return;
            }
            else if (this.enableOptimization && count == 1)
            {
                this.AddLine(*pPoints);
            }
            else if (this.enableOptimization && this.currentSegment is LineSegment line)
            {
                var poly = CreateSegment<PolyLineSegment>();

                poly.Points.Add(line.Point);
                poly.Points.AddRange(new ReadOnlySpan<Point2Float>(pPoints, count));

                this.ReplaceCurrentSegment(poly);
            }
            else if (this.enableOptimization && this.currentSegment is PolyLineSegment polyLine)
            {
                polyLine.Points.AddRange(new ReadOnlySpan<Point2Float>(pPoints, count));
            }
            else
            {
                this.BeginSegment<PolyLineSegment>().Points.AddRange(new ReadOnlySpan<Point2Float>(pPoints, count));
            }
        }

        public void AddQuadraticBezier(QuadraticBezierFloat bezier)
        {
            this.VerifyIsInFigure();

            // This mirrors AddBezier, with two points per quadratic curve: two merged curves give
            // four points, and each later curve adds two.
            if (this.enableOptimization && this.currentSegment is QuadraticBezierSegment bezier1)
            {
                var poly = CreateSegment<PolyQuadraticBezierSegment>();

                poly.Points.Add(bezier1.Point1);
                poly.Points.Add(bezier1.Point2);

                poly.Points.Add(bezier.Point1);
                poly.Points.Add(bezier.Point2);

                this.ReplaceCurrentSegment(poly);
            }
            else if (this.enableOptimization && this.currentSegment is PolyQuadraticBezierSegment polyBezier)
            {
                polyBezier.Points.Add(bezier.Point1);
                polyBezier.Points.Add(bezier.Point2);
            }
            else
            {
                var segment = this.BeginSegment<QuadraticBezierSegment>();

                segment.Point1 = bezier.Point1;
                segment.Point2 = bezier.Point2;
            }
        }

        public unsafe void AddQuadraticBeziers(QuadraticBezierFloat* pBeziers, int count)
        {
            this.VerifyIsInFigure();

            if (count == 0)
            {
                return;
            }
            else if (this.enableOptimization && count == 1)
            {
                this.AddQuadraticBezier(*pBeziers);
            }
            else if (this.enableOptimization && this.currentSegment is QuadraticBezierSegment bezier)
            {
                var poly = CreateSegment<PolyQuadraticBezierSegment>();

                poly.Points.Add(bezier.Point1);
                poly.Points.Add(bezier.Point2);

                poly.Points.AddRange(new ReadOnlySpan<QuadraticBezierFloat>(pBeziers, count));

                this.ReplaceCurrentSegment(poly);
            }
            else if (this.enableOptimization && this.currentSegment is PolyQuadraticBezierSegment poly)
            {
                poly.Points.AddRange(new ReadOnlySpan<QuadraticBezierFloat>(pBeziers, count));
            }
            else
            {
                this.BeginSegment<PolyQuadraticBezierSegment>().Points.AddRange(new ReadOnlySpan<QuadraticBezierFloat>(pBeziers, count));
            }
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            this.VerifyIsInFigure();

            // The flush must come first so the last pending segment belongs to this figure and not
            // to the next one.
            this.FlushSegment();

            switch (figureEnd)
            {
                case FigureEnd.Open:
                    this.currentFigure!.IsClosed = false;
                    break;

                case FigureEnd.Closed:
                    this.currentFigure!.IsClosed = true;
                    break;

                default:
                    // An unknown value throws after the flush but before the figure is added, so
                    // the figure stays open and currentFigure is still set.
                    throw ExceptionUtil.InvalidEnumArgumentException(figureEnd, nameof(figureEnd));
            }

            // The geometry cannot be null here because BeginFigure created it before this figure
            // existed.
            this.pathGeometry!.Figures.Add(this.currentFigure!);
            this.currentFigure = null;
        }

        public void SetFillMode(FillMode fillMode)
        {
            this.VerifyIsNotClosed();

            if (this.pathGeometry is null)
            {
                this.pathGeometry = new PathGeometry();
            }

            // The value is converted by a direct enum cast, so FillMode values map onto FillRule
            // by their numeric value.
            this.pathGeometry.FillRule = (FillRule)fillMode;
        }

        public void SetSegmentOptions(PathSegmentOptions options)
        {
            this.VerifyIsNotClosed();
            // The pending segment is flushed, so the new options never change or extend a segment
            // created under the old ones. The flush checks for an open figure only when a segment
            // is pending, so this can also be called between figures.
            this.FlushSegment();

            if (this.nextSegmentOptions != options)
            {
                this.nextSegmentOptions = options;
            }
        }

        public void Close()
        {
            this.VerifyIsNotClosed();

            // Close is refused while a figure is open. Once Close succeeds, BeginFigure and
            // SetFillMode throw, and the Add* calls fail because no figure is open.
            if (this.currentSegment is not null || this.currentFigure is not null)
            {
                throw new InvalidOperationException("EndFigure() must be called after BeginFigure() and before Close()");
            }

            if (this.pathGeometry is null)
            {
                this.pathGeometry = new PathGeometry();
            }

            this.isClosed = true;
        }
    }
}
