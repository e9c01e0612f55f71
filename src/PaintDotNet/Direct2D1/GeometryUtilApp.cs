/*
 * Flattens a geometry into lists of points, one list per figure. GetFlattenedPolygons asks the
 * geometry to simplify itself into line segments and feeds the output to a private sink.
 * BeginFigure starts a new list with the start point, AddLines appends to it, and EndFigure moves
 * it to the finished figures. The sink must be closed before GetFigures returns them, and fill
 * mode and segment options are ignored.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1;

internal static class GeometryUtilApp
{
    public static IReadOnlyList<TList> GetFlattenedPolygons<TList>(
        IGeometry geometry,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null)
        where TList : class, IList<Point2Float>, new()
    {
        using PathToPolygonListGeometrySink<TList> sink = new PathToPolygonListGeometrySink<TList>();
        geometry.Simplify(sink, GeometrySimplificationOption.Lines, in worldTransform, flatteningTolerance);
        // GetFigures throws until Close has run.
        sink.Close();
        return sink.GetFigures();
    }

    private sealed class PathToPolygonListGeometrySink<TList>
        : RefTrackedObject,
          ISimplifiedGeometrySink
        where TList : class, IList<Point2Float>, new()
    {
        private bool isClosed;
        private TList? figurePoints;
        /// <summary>
        /// Completed figures in the order they ended; GetFigures returns this same list.
        /// </summary>
        private List<TList> figures = [];

        public PathToPolygonListGeometrySink() : base()
        {
        }

        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(figurePoints))]
        private bool IsInFigure => this.figurePoints is not null;

        public IReadOnlyList<TList> GetFigures()
        {
            if (!this.isClosed)
            {
                throw new InvalidOperationException();
            }

            return this.figures;
        }

        public void SetFillMode(FillMode fillMode)
        {
        }

        public void BeginFigure(Point2Float startPoint, FigureBegin figureBegin)
        {
            // A figure cannot begin inside another figure or after Close.
            if (this.isClosed || this.IsInFigure)
            {
                throw new InvalidOperationException();
            }

            this.figurePoints = ListUtil.NewHelperUnmanaged<Point2Float, TList>();
            this.figurePoints.Add(startPoint);
        }

        public void SetSegmentOptions(PathSegmentOptions options)
        {
        }

        public void AddBeziers(ReadOnlySpan<BezierSegment> beziers)
        {
            // Simplifying to lines yields only line segments, so curves are rejected here rather
            // than flattened.
            throw new NotSupportedException();
        }

        public void AddLines(ReadOnlySpan<Point2Float> points)
        {
            if (this.isClosed || !this.IsInFigure)
            {
                throw new InvalidOperationException();
            }

            this.figurePoints.AddRange(points);
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            if (this.isClosed || !this.IsInFigure)
            {
                throw new InvalidOperationException();
            }

            this.figures.Add(this.figurePoints);
            // Clearing the current list lets the next BeginFigure proceed and makes further
            // AddLines calls throw.
            this.figurePoints = null!;
        }

        public void Close()
        {
            if (this.isClosed)
            {
                throw new InvalidOperationException();
            }

            // A figure that is still open at Close is dropped and not added to the results.
            this.figurePoints = null!;
            this.isClosed = true;
        }
    }
}
