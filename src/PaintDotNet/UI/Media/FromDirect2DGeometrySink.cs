/*
 * Receives Direct2D geometry-sink calls and rebuilds the path as a PathGeometry of PathFigures and
 * PathSegments. Calls must follow the sink order: BeginFigure, then segment additions, then
 * EndFigure, repeated per figure, and finally Close, after which the PathGeometry property can be
 * read. The last segment added is held in currentSegment and is only added to the figure when
 * another segment begins, the options change or the figure ends. With optimization enabled, this
 * lets consecutive lines, cubic Beziers or quadratic Beziers be merged into one poly segment. The
 * PathGeometry is created lazily by the first call that needs it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.UI.Media;

internal sealed class FromDirect2DGeometrySink
    : RefTrackedObject,
      IGeometrySink
{
    private bool isClosed = false;
    private PathGeometry? pathGeometry = null;
    private PathFigure? currentFigure = null;
    /// <summary>
    /// The pending segment not yet added to currentFigure; the merging methods may swap it for a
    /// larger poly segment through ReplaceCurrentSegment.
    /// </summary>
    private PathSegment? currentSegment = null;
    /// <summary>
    /// Applied by CreateSegment to every segment created after SetSegmentOptions.
    /// </summary>
    private PathSegmentOptions nextSegmentOptions = PathSegmentOptions.None;
    private bool enableOptimization;

    public FromDirect2DGeometrySink()
        : this(true)
    {
    }

    public FromDirect2DGeometrySink(bool enableOptimization)
    {
        this.enableOptimization = enableOptimization;
    }

    /// <summary>
    /// Trims the built geometry only when disposing, but drops the reference either way, so
    /// PathGeometry throws InternalErrorException after disposal even if Close was called.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            pathGeometry?.Trim();
        }

        this.pathGeometry = null;

        base.Dispose(disposing);
    }

    [MemberNotNull(nameof(currentFigure))]
    private void VerifyIsInFigure()
    {
        if (currentFigure is null)
        {
            throw new InvalidOperationException("Must call BeginFigure() first");
        }
    }

    /// <summary>
    /// The check only applies once a geometry exists; before any call, isClosed is false anyway.
    /// </summary>
    private void VerifyIsNotClosed()
    {
        if (this.pathGeometry is null)
        {
            return;
        }

        if (isClosed)
        {
            throw new InvalidOperationException("This IGeometrySink has already been closed");
        }
    }

    public PathGeometry PathGeometry
    {
        get
        {
            if (!isClosed)
            {
                throw new InvalidOperationException("Cannot retrieve the PathGeometry until Close() is called");
            }

            // Close always creates the geometry, so null here is only reached after Dispose.
            return this.pathGeometry ?? throw new InternalErrorException();
        }
    }

    /// <summary>
    /// Copies the pending segment options onto a new segment: ForceRoundLineJoin sets IsSmoothJoin
    /// and ForceUnstroked clears IsStroked. With no flags, the segment keeps its defaults.
    /// </summary>
    private TSegment CreateSegment<TSegment>()
        where TSegment : PathSegment, new()
    {
        TSegment segment = new();

        if ((nextSegmentOptions & PathSegmentOptions.ForceRoundLineJoin) == PathSegmentOptions.ForceRoundLineJoin)
        {
            segment.IsSmoothJoin = true;
        }

        if ((nextSegmentOptions & PathSegmentOptions.ForceUnstroked) == PathSegmentOptions.ForceUnstroked)
        {
            segment.IsStroked = false;
        }

        return segment;
    }

    /// <summary>
    /// Flushes any pending segment into the figure before making the new one pending, so segments
    /// keep the order in which they were added.
    /// </summary>
    [MemberNotNull(nameof(currentSegment))]
    private TSegment BeginSegment<TSegment>()
        where TSegment : PathSegment, new()
    {
        VerifyIsInFigure();

        if (this.currentSegment is not null)
        {
            FlushSegment();
        }

        TSegment newSegment = CreateSegment<TSegment>();
        currentSegment = newSegment;
        return newSegment;
    }

    /// <summary>
    /// Swaps the pending segment without flushing, so the replaced single segment is dropped and
    /// its points survive only in the replacement.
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
            VerifyIsInFigure();
            currentFigure.Segments.Add(currentSegment);
            this.currentSegment = null;
        }
    }

    /// <summary>
    /// Requires that no figure or segment is pending and that the sink is not closed. Because every
    /// Add method needs an open figure, this check is what stops segments from following Close.
    /// </summary>
    [MemberNotNull(nameof(currentFigure))]
    #region IGeometrySink
    public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
    {
        VerifyIsNotClosed();

        if (currentFigure is not null || currentSegment is not null)
        {
            throw new InvalidOperationException("Must call EndFigure() before calling BeginFigure() again");
        }

        if (this.pathGeometry is null)
        {
            this.pathGeometry = new PathGeometry();
        }

        this.currentFigure = new PathFigure();
        this.currentFigure.StartPoint = startPoint;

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

    public void AddArc(in Direct2D1.ArcSegment arc)
    {
        // Arcs are never merged: the segment is flushed right away, so the next segment can't
        // merge with it.
        ArcSegment arcSegment = BeginSegment<ArcSegment>();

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
        arcSegment.SweepDirection = arc.SweepDirection;

        FlushSegment();
    }

    public void AddBeziers(ReadOnlySpan<Direct2D1.BezierSegment> beziers)
    {
        // Each segment goes through AddBezier, so a run of them merges as described there.
        foreach (ref readonly Direct2D1.BezierSegment bezier in beziers)
        {
            AddBezier(in bezier);
        }
    }

    public void AddBezier(in Direct2D1.BezierSegment bezier)
    {
        VerifyIsInFigure();

        // Merging example: three AddBezier calls in a row give a BezierSegment, then a
        // PolyBezierSegment of 6 points, then one of 9 points, three per cubic. The poly segment
        // picks up the current options, which match those of the replaced segment because
        // SetSegmentOptions flushes first.
        if (enableOptimization && this.currentSegment is BezierSegment bezierSegment)
        {
            PolyBezierSegment newSegment = CreateSegment<PolyBezierSegment>();

            newSegment.Points.Add(bezierSegment.Point1);
            newSegment.Points.Add(bezierSegment.Point2);
            newSegment.Points.Add(bezierSegment.Point3);
            newSegment.Points.Add(bezier.Point1);
            newSegment.Points.Add(bezier.Point2);
            newSegment.Points.Add(bezier.Point3);

            ReplaceCurrentSegment(newSegment);
        }
        else if (enableOptimization && this.currentSegment is PolyBezierSegment polyBezierSegment)
        {
            polyBezierSegment.Points.Add(bezier.Point1);
            polyBezierSegment.Points.Add(bezier.Point2);
            polyBezierSegment.Points.Add(bezier.Point3);
        }
        else
        {
            var newSegment = BeginSegment<BezierSegment>();
            newSegment.Point1 = bezier.Point1;
            newSegment.Point2 = bezier.Point2;
            newSegment.Point3 = bezier.Point3;
        }
    }

    public void AddLine(Point2Float point)
    {
        VerifyIsInFigure();

        // A pending LineSegment and the new point become a two-point PolyLineSegment; later lines
        // append to it.
        if (enableOptimization && this.currentSegment is LineSegment lineSegment)
        {
            PolyLineSegment newSegment = CreateSegment<PolyLineSegment>();

            newSegment.Points.Add(lineSegment.Point);
            newSegment.Points.Add(point);

            ReplaceCurrentSegment(newSegment);
        }
        else if (enableOptimization && this.currentSegment is PolyLineSegment polyLineSegment)
        {
            polyLineSegment.Points.Add(point);
        }
        else
        {
            var lineSeg = BeginSegment<LineSegment>();
            lineSeg.Point = point;
        }
    }

    public void AddLines(ReadOnlySpan<Point2Float> points)
    {
        VerifyIsInFigure();

        if (points.Length == 0)
        {
            return;
        }

        // A single point goes through AddLine so it can stay a plain LineSegment or merge with a
        // pending one.
        if (enableOptimization && points.Length == 1)
        {
            AddLine(points[0]);
        }
        else if (enableOptimization && this.currentSegment is LineSegment lineSeg)
        {
            // The pending line's end point comes first so the poly segment keeps it; for example,
            // a pending line plus 3 points gives 4 points.
            PolyLineSegment newSeg = CreateSegment<PolyLineSegment>();
            newSeg.Points.Add(lineSeg.Point);
            newSeg.Points.AddRange(points);

            ReplaceCurrentSegment(newSeg);
        }
        else if (enableOptimization && this.currentSegment is PolyLineSegment polyLineSeg)
        {
            polyLineSeg.Points.AddRange(points);
        }
        else
        {
            // Without optimization, or after a segment of another kind, the points start a new
            // PolyLineSegment, even when only one point is given.
            var newPolyLineSeg = BeginSegment<PolyLineSegment>();
            newPolyLineSeg.Points.AddRange(points);
        }
    }

    public void AddQuadraticBezier(Direct2D1.QuadraticBezierSegment bezier)
    {
        VerifyIsInFigure();

        // Quadratics use two points each, so a pending QuadraticBezierSegment plus one more gives
        // a 4-point PolyQuadraticBezierSegment.
        if (enableOptimization && this.currentSegment is QuadraticBezierSegment quadBezier)
        {
            var newSeg = CreateSegment<PolyQuadraticBezierSegment>();
            newSeg.Points.Add(quadBezier.Point1);
            newSeg.Points.Add(quadBezier.Point2);
            newSeg.Points.Add(bezier.Point1);
            newSeg.Points.Add(bezier.Point2);
            ReplaceCurrentSegment(newSeg);
        }
        else if (enableOptimization && this.currentSegment is PolyQuadraticBezierSegment polyQuadBezier)
        {
            polyQuadBezier.Points.Add(bezier.Point1);
            polyQuadBezier.Points.Add(bezier.Point2);
        }
        else
        {
            var qBez = BeginSegment<QuadraticBezierSegment>();
            qBez.Point1 = bezier.Point1;
            qBez.Point2 = bezier.Point2;
        }
    }

    public void AddQuadraticBeziers(ReadOnlySpan<Direct2D1.QuadraticBezierSegment> beziers)
    {
        VerifyIsInFigure();

        if (beziers.Length == 0)
        {
            return;
        }

        // A single segment goes through AddQuadraticBezier so it can stay a plain
        // QuadraticBezierSegment.
        if (enableOptimization && beziers.Length == 1)
        {
            AddQuadraticBezier(beziers[0]);
        }
        else if (enableOptimization && this.currentSegment is QuadraticBezierSegment quadBezier)
        {
            // The pending quadratic's two points come first, followed by the given segments.
            var newSeg = CreateSegment<PolyQuadraticBezierSegment>();
            newSeg.Points.Add(quadBezier.Point1);
            newSeg.Points.Add(quadBezier.Point2);
            newSeg.Points.AddRange(beziers);
            ReplaceCurrentSegment(newSeg);
        }
        else if (enableOptimization && this.currentSegment is PolyQuadraticBezierSegment polyQuadBez)
        {
            polyQuadBez.Points.AddRange(beziers);
        }
        else
        {
            var polyQuadBezier = BeginSegment<PolyQuadraticBezierSegment>();
            polyQuadBezier.Points.AddRange(beziers);
        }
    }

    public void EndFigure(FigureEnd figureEnd)
    {
        VerifyIsInFigure();

        // The pending segment must be flushed before the figure is stored, or it would be lost.
        FlushSegment();

        switch (figureEnd)
        {
            case FigureEnd.Open:
                this.currentFigure.IsClosed = false;
                break;
            case FigureEnd.Closed:
                this.currentFigure.IsClosed = true;
                break;
            default:
                throw ExceptionUtil.InvalidEnumArgumentException(figureEnd, nameof(figureEnd));
        }

        if (this.pathGeometry is null)
        {
            this.pathGeometry = new PathGeometry();
        }

        // Clearing currentFigure ends the figure, so BeginFigure or Close can be called next.
        this.pathGeometry.Figures.Add(currentFigure);
        this.currentFigure = null;
    }

    public void SetFillMode(Direct2D1.FillMode fillMode)
    {
        VerifyIsNotClosed();

        if (this.pathGeometry is null)
        {
            this.pathGeometry = new PathGeometry();
        }

        // Converted by numeric cast, so each FillMode maps to the FillRule with the same
        // underlying value.
        this.pathGeometry.FillRule = (FillRule)fillMode;
    }

    public void SetSegmentOptions(PathSegmentOptions options)
    {
        VerifyIsNotClosed();

        // Flushing first keeps a pending segment on its old options and stops a merge from
        // carrying it into a segment built with the new ones.
        FlushSegment();

        if (nextSegmentOptions != options)
        {
            this.nextSegmentOptions = options;
        }
    }

    public void Close()
    {
        VerifyIsNotClosed();

        if (currentSegment is not null || currentFigure is not null)
        {
            throw new InvalidOperationException("EndFigure() must be called after BeginFigure() and before Close()");
        }

        // Ensures that a sink which received no figures still yields an empty PathGeometry instead
        // of throwing on retrieval.
        if (this.pathGeometry is null)
        {
            this.pathGeometry = new PathGeometry();
        }

        isClosed = true;
    }

    /// <summary>
    /// The explicit interface members forward to the public methods of the same name.
    /// </summary>
    void IGeometrySink.AddArc(in Direct2D1.ArcSegment arc)
    {
        AddArc(in arc);
    }

    void IGeometrySink.AddBezier(in Direct2D1.BezierSegment bezier)
    {
        AddBezier(in bezier);
    }
    #endregion
}
