/*
 * Turns a sequence of geometry sink calls into a WPF PathGeometry. The calls are BeginFigure, then
 * the Add* calls, then EndFigure, repeated per figure and finished by one Close; PathGeometry can
 * only be read after Close. The geometry is created lazily and the open figure lives in
 * currentFigure. The latest segment waits in currentSegment and is added to the figure only when
 * it is flushed. While a segment waits, later lines or beziers of the same kind can be merged into
 * one Poly* segment when optimization is enabled. SetSegmentOptions flushes the waiting segment,
 * so options apply only to segments created after the call.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class Direct2DToWpfGeometrySink
        : RefTrackedObject,
        IGeometrySink,
        ISimplifiedGeometrySink
    {
        /// <summary>
        /// Set only by Close; afterwards BeginFigure, SetFillMode, SetSegmentOptions and Close
        /// throw.
        /// </summary>
        private bool isClosed;
        /// <summary>
        /// Created lazily by BeginFigure, SetFillMode or Close, and dropped on Dispose.
        /// </summary>
        private PathGeometry? pathGeometry;
        /// <summary>
        /// Non-null only between BeginFigure and EndFigure.
        /// </summary>
        private PathFigure? currentFigure;
        /// <summary>
        /// The segment not yet added to currentFigure.Segments; it stays open so the next call of
        /// the same kind can extend or replace it.
        /// </summary>
        private PathSegment? currentSegment;
        /// <summary>
        /// Read by CreateSegment for each segment made after SetSegmentOptions stores it.
        /// </summary>
        private PathSegmentOptions nextSegmentOptions;
        /// <summary>
        /// When true, consecutive lines, cubic beziers or quadratic beziers are merged into
        /// PolyLine, PolyBezier or PolyQuadraticBezier segments.
        /// </summary>
        private readonly bool enableOptimization;

        /// <summary>
        /// Merging is enabled by default.
        /// </summary>
        public Direct2DToWpfGeometrySink()
            : this(true)
        {
        }

        public Direct2DToWpfGeometrySink(bool enableOptimization)
        {
            this.enableOptimization = enableOptimization;
        }

        protected override void Dispose(bool disposing)
        {
            pathGeometry = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Checks only currentFigure; the pathGeometry annotation holds because BeginFigure creates
        /// the geometry before it sets currentFigure.
        /// </summary>
        [MemberNotNull(nameof(pathGeometry))]
        [MemberNotNull(nameof(currentFigure))]
        private void VerifyIsInFigure()
        {
            if (currentFigure is null)
            {
                throw new InvalidOperationException("Must call BeginFigure() first");
            }
        }

        /// <summary>
        /// With no geometry yet there is nothing to check, and Close always creates the geometry
        /// before it sets isClosed.
        /// </summary>
        private void VerifyIsNotClosed()
        {
            if (pathGeometry is null)
            {
                return;
            }

            if (isClosed)
            {
                throw new InvalidOperationException("This IGeometrySink has already been closed");
            }
        }

        /// <summary>
        /// The annotation is valid because Close creates pathGeometry before setting the flag,
        /// which lets the PathGeometry getter return it without a null check.
        /// </summary>
        [MemberNotNullWhen(true, nameof(pathGeometry))]
        private bool IsClosed => isClosed;

        public PathGeometry PathGeometry
        {
            get
            {
                if (!IsClosed)
                {
                    throw new InvalidOperationException("Cannot retrieve the PathGeometry until Close() is called");
                }

                return pathGeometry;
            }
        }

        /// <summary>
        /// Builds a segment with WPF defaults and applies the current options: ForceRoundLineJoin
        /// sets IsSmoothJoin, and ForceUnstroked clears IsStroked. The segment is neither attached
        /// to the figure nor stored as currentSegment.
        /// </summary>
        private TSegment CreateSegment<TSegment>()
            where TSegment : PathSegment, new()
        {
            TSegment newSegment = new TSegment();

            if ((nextSegmentOptions & PathSegmentOptions.ForceRoundLineJoin) == PathSegmentOptions.ForceRoundLineJoin)
            {
                newSegment.IsSmoothJoin = true;
            }

            if ((nextSegmentOptions & PathSegmentOptions.ForceUnstroked) == PathSegmentOptions.ForceUnstroked)
            {
                newSegment.IsStroked = false;
            }

            return newSegment;
        }

        /// <summary>
        /// Flushes any waiting segment first, so segments reach the figure in call order, then
        /// makes the new one the waiting segment.
        /// </summary>
        private TSegment BeginSegment<TSegment>()
            where TSegment : PathSegment, new()
        {
            VerifyIsInFigure();

            if (currentSegment is not null)
            {
                FlushSegment();
            }

            var newSegment = CreateSegment<TSegment>();
            currentSegment = newSegment;

            return newSegment;
        }

        /// <summary>
        /// Swaps the waiting segment without flushing it, so the old single segment is dropped; its
        /// points were copied into the replacement by the caller.
        /// </summary>
        private void ReplaceCurrentSegment(PathSegment newCurrentSegment)
        {
            if (currentSegment is null)
            {
                throw new InvalidOperationException("Cannot replace the current segment if it's null");
            }

            currentSegment = newCurrentSegment;
        }

        /// <summary>
        /// Does nothing when no segment is waiting; a waiting segment implies an open figure, so
        /// the check inside only guards that rule.
        /// </summary>
        private void FlushSegment()
        {
            if (currentSegment is not null)
            {
                VerifyIsInFigure();

                currentFigure.Segments.Add(currentSegment);
                currentSegment = null;
            }
        }

        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
        {
            VerifyIsNotClosed();

            // A waiting segment can only exist inside a figure, so this rejects a second
            // BeginFigure before EndFigure.
            if (currentFigure is not null || currentSegment is not null)
            {
                throw new InvalidOperationException("Must call EndFigure() before calling BeginFigure() again");
            }

            if (pathGeometry is null)
            {
                pathGeometry = new PathGeometry();
            }

            currentFigure = new PathFigure();
            currentFigure.StartPoint = startPoint;

            // FigureBegin maps onto IsFilled; an undefined value throws.
            switch (figureBegin)
            {
                case FigureBegin.Filled:
                    currentFigure.IsFilled = true;
                    break;
                case FigureBegin.Hollow:
                    currentFigure.IsFilled = false;
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(figureBegin, nameof(figureBegin));
            }
        }

        /// <summary>
        /// Arcs are never merged. The arc is flushed at once, so currentSegment is null afterwards
        /// and a following line or bezier starts a new segment.
        /// </summary>
        public void AddArc(in ArcSegment arc)
        {
            var arcSegment = BeginSegment<System.Windows.Media.ArcSegment>();

            switch (arc.ArcSize)
            {
                case ArcSize.Small:
                    arcSegment.IsLargeArc = false;
                    break;

                case ArcSize.Large:
                    arcSegment.IsLargeArc = true;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(arc.ArcSize, "arc.ArcSize");
            }

            arcSegment.Point = arc.Point;
            arcSegment.RotationAngle = arc.RotationAngle;
            arcSegment.Size = arc.Size;
            // The cast maps by numeric value onto the WPF SweepDirection members.
            arcSegment.SweepDirection = (System.Windows.Media.SweepDirection)arc.SweepDirection;

            FlushSegment();
        }

        /// <summary>
        /// Each cubic bezier adds three points: two control points and an end point. For example,
        /// two beziers in a row become one PolyBezierSegment with 6 points, and a third call
        /// appends 3 more for 9.
        /// </summary>
        public void AddBezier(in BezierSegment bezier)
        {
            VerifyIsInFigure();

            if (enableOptimization && currentSegment is System.Windows.Media.BezierSegment oldLineSegment)
            {
                var newLinesSegment = CreateSegment<PolyBezierSegment>();
                newLinesSegment.Points.Add(oldLineSegment.Point1);
                newLinesSegment.Points.Add(oldLineSegment.Point2);
                newLinesSegment.Points.Add(oldLineSegment.Point3);
                newLinesSegment.Points.Add(bezier.Point1);
                newLinesSegment.Points.Add(bezier.Point2);
                newLinesSegment.Points.Add(bezier.Point3);

                ReplaceCurrentSegment(newLinesSegment);
            }
            else if (enableOptimization && currentSegment is PolyBezierSegment oldPolyLineSegment)
            {
                oldPolyLineSegment.Points.Add(bezier.Point1);
                oldPolyLineSegment.Points.Add(bezier.Point2);
                oldPolyLineSegment.Points.Add(bezier.Point3);
            }
            else
            {
                var newBezierSegment = BeginSegment<System.Windows.Media.BezierSegment>();
                newBezierSegment.Point1 = bezier.Point1;
                newBezierSegment.Point2 = bezier.Point2;
                newBezierSegment.Point3 = bezier.Point3;
            }
        }

        /// <summary>
        /// For lines to A, B and C, the first call leaves LineSegment(A). The second replaces it
        /// with PolyLineSegment [A, B], and the third appends to give [A, B, C].
        /// </summary>
        public void AddLine(Point2Float point)
        {
            VerifyIsInFigure();

            if (enableOptimization && currentSegment is LineSegment oldLineSegment)
            {
                var newLinesSegment = CreateSegment<PolyLineSegment>();
                newLinesSegment.Points.Add(oldLineSegment.Point);
                newLinesSegment.Points.Add(point);

                ReplaceCurrentSegment(newLinesSegment);
            }
            else if (enableOptimization && currentSegment is PolyLineSegment oldPolyLineSegment)
            {
                oldPolyLineSegment.Points.Add(point);
            }
            else
            {
                LineSegment newLineSegment = BeginSegment<LineSegment>();
                newLineSegment.Point = point;
            }
        }

        /// <summary>
        /// An empty span returns only after the figure check, so it still throws outside a figure.
        /// </summary>
        public void AddLines(ReadOnlySpan<Point2Float> points)
        {
            VerifyIsInFigure();

            if (points.Length == 0)
            {
                return;
            }

            // A single point goes through AddLine so it can stay a LineSegment or merge with the
            // waiting segment; without optimization every call starts a new PolyLineSegment, even
            // for one point.
            if (enableOptimization && points.Length == 1)
            {
                AddLine(points[0]);
                return;
            }

            if (enableOptimization && currentSegment is LineSegment oldLineSegment)
            {
                var newLinesSegment = CreateSegment<PolyLineSegment>();

                newLinesSegment.Points.Add(oldLineSegment.Point);
                newLinesSegment.Points.AddRange(points);

                ReplaceCurrentSegment(newLinesSegment);
            }
            else if (enableOptimization && currentSegment is PolyLineSegment oldLinesSegment)
            {
                oldLinesSegment.Points.AddRange(points);
            }
            else
            {
                PolyLineSegment polyLineSegment = BeginSegment<PolyLineSegment>();
                polyLineSegment.Points.AddRange(points);
            }
        }

        /// <summary>
        /// Each quadratic bezier adds two points, a control point and an end point. For example,
        /// two calls in a row become one PolyQuadraticBezierSegment with 4 points.
        /// </summary>
        public void AddQuadraticBezier(QuadraticBezierSegment bezier)
        {
            VerifyIsInFigure();

            if (enableOptimization && currentSegment is System.Windows.Media.QuadraticBezierSegment oldLineSegment)
            {
                var newLinesSegment = CreateSegment<PolyQuadraticBezierSegment>();
                newLinesSegment.Points.Add(oldLineSegment.Point1);
                newLinesSegment.Points.Add(oldLineSegment.Point2);
                newLinesSegment.Points.Add(bezier.Point1);
                newLinesSegment.Points.Add(bezier.Point2);

                ReplaceCurrentSegment(newLinesSegment);
            }
            else if (enableOptimization && currentSegment is PolyQuadraticBezierSegment oldPolyLineSegment)
            {
                oldPolyLineSegment.Points.Add(bezier.Point1);
                oldPolyLineSegment.Points.Add(bezier.Point2);
            }
            else
            {
                var newQuadraticBezierSegment = BeginSegment<System.Windows.Media.QuadraticBezierSegment>();
                newQuadraticBezierSegment.Point1 = bezier.Point1;
                newQuadraticBezierSegment.Point2 = bezier.Point2;
            }
        }

        public void AddQuadraticBeziers(ReadOnlySpan<QuadraticBezierSegment> beziers)
        {
            VerifyIsInFigure();

            if (beziers.Length == 0)
            {
                return;
            }

            // Mirrors AddLines: a single bezier is routed through AddQuadraticBezier so it can
            // stay a plain QuadraticBezierSegment.
            if (enableOptimization && beziers.Length == 1)
            {
                AddQuadraticBezier(beziers[0]);
                return;
            }

            if (enableOptimization && currentSegment is System.Windows.Media.QuadraticBezierSegment oldLineSegment)
            {
                var newLinesSegment = CreateSegment<PolyQuadraticBezierSegment>();

                newLinesSegment.Points.Add(oldLineSegment.Point1);
                newLinesSegment.Points.Add(oldLineSegment.Point2);
                // Cast reinterprets the span's memory as Point2Float values, so the points are
                // appended in memory order without a copy loop.
                newLinesSegment.Points.AddRange(beziers.Cast<QuadraticBezierSegment, Point2Float>());

                ReplaceCurrentSegment(newLinesSegment);
            }
            else if (enableOptimization && currentSegment is PolyQuadraticBezierSegment oldLinesSegment)
            {
                oldLinesSegment.Points.AddRange(beziers.Cast<QuadraticBezierSegment, Point2Float>());
            }
            else
            {
                var polyLineSegment = BeginSegment<PolyQuadraticBezierSegment>();
                polyLineSegment.Points.AddRange(beziers.Cast<QuadraticBezierSegment, Point2Float>());
            }
        }

        /// <summary>
        /// The waiting segment is flushed first so that it belongs to this figure before the figure
        /// is added to the geometry. Clearing currentFigure afterwards allows the next BeginFigure.
        /// </summary>
        public void EndFigure(FigureEnd figureEnd)
        {
            VerifyIsInFigure();
            FlushSegment();

            // FigureEnd maps onto IsClosed; an undefined value throws before the figure is added.
            switch (figureEnd)
            {
                case FigureEnd.Open:
                    currentFigure.IsClosed = false;
                    break;
                case FigureEnd.Closed:
                    currentFigure.IsClosed = true;
                    break;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(figureEnd, nameof(figureEnd));
            }

            pathGeometry.Figures.Add(currentFigure);
            currentFigure = null;
        }

        /// <summary>
        /// Can be called before any figure, so it creates the geometry itself; the cast maps the
        /// value by number onto FillRule.
        /// </summary>
        public void SetFillMode(FillMode fillMode)
        {
            VerifyIsNotClosed();

            if (pathGeometry is null)
            {
                pathGeometry = new PathGeometry();
            }

            pathGeometry.FillRule = (FillRule)fillMode;
        }

        /// <summary>
        /// Flushing first keeps the waiting segment's options and leaves currentSegment null. As a
        /// result, a later segment with different options is never merged into a segment created
        /// under the old ones.
        /// </summary>
        public void SetSegmentOptions(PathSegmentOptions options)
        {
            VerifyIsNotClosed();
            FlushSegment();

            if (nextSegmentOptions != options)
            {
                nextSegmentOptions = options;
            }
        }

        public void Close()
        {
            VerifyIsNotClosed();

            // An open figure or waiting segment means EndFigure was not called.
            if (currentSegment is not null || currentFigure is not null)
            {
                throw new InvalidOperationException("EndFigure() must be called after BeginFigure() and before Close()");
            }

            // With no figures, Close still creates an empty geometry, so the PathGeometry getter
            // never returns null after Close.
            if (pathGeometry is null)
            {
                this.pathGeometry = new PathGeometry();
            }

            isClosed = true;
        }

        /// <summary>
        /// The explicit interface members forward to the public methods.
        /// </summary>
        void IGeometrySink.AddArc(in ArcSegment arc)
        {
            AddArc(in arc);
        }

        void IGeometrySink.AddBezier(in BezierSegment bezier)
        {
            AddBezier(in bezier);
        }
    }
}
