/*
 * Converts a WPF Geometry into a Direct2D IGeometry built with the given factory. Convert
 * dispatches on the runtime type. Ellipses and rectangles map to the factory's shape geometries,
 * and path geometries are replayed figure by figure and segment by segment into a path geometry
 * sink. Line and stream geometries are first copied into a new WPF PathGeometry and sent back
 * through Convert. Each result then gets the source's WPF transform through EnsureTransformed,
 * which swaps in a transformed geometry when that transform is neither null nor identity.
 * Coordinates narrow from double to float on the way.
 */
using System;
using System.Windows.Media;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal static partial class WpfToDirect2DGeometryConverter
    {
        public static IGeometry Convert(
            IDirect2DFactory d2dFactory,
            Geometry wpfGeometry,
            float? flatteningTolerance = null)
        {
            if (wpfGeometry is CombinedGeometry cg)
            {
                return ConvertImpl(d2dFactory, cg, flatteningTolerance);
            }
            else if (wpfGeometry is EllipseGeometry eg)
            {
                return ConvertImpl(d2dFactory, eg, flatteningTolerance);
            }
            else if (wpfGeometry is GeometryGroup gg)
            {
                return ConvertImpl(d2dFactory, gg, flatteningTolerance);
            }
            else if (wpfGeometry is LineGeometry lg)
            {
                return ConvertImpl(d2dFactory, lg, flatteningTolerance);
            }
            else if (wpfGeometry is PathGeometry pg)
            {
                return ConvertImpl(d2dFactory, pg, flatteningTolerance);
            }
            else if (wpfGeometry is RectangleGeometry rg)
            {
                return ConvertImpl(d2dFactory, rg, flatteningTolerance);
            }
            else if (wpfGeometry is StreamGeometry sg)
            {
                return ConvertImpl(d2dFactory, sg, flatteningTolerance);
            }
            else
            {
                // Any unlisted Geometry subclass ends here with an ArgumentException naming its
                // full type; a null wpfGeometry also reaches here, where GetType throws
                // NullReferenceException.
                throw new ArgumentException("Did not recognize Geometry type: " + wpfGeometry.GetType().FullName);
            }
        }

        private static IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            EllipseGeometry ellipseGeometry,
            float? flatteningTolerance)
        {
            // Center and radii are doubles in WPF and are cast to float, so precision beyond float
            // is rounded away.
            IGeometry geometry = d2dFactory.CreateEllipseGeometry(
                new Ellipse((Point2Float)ellipseGeometry.Center, (float)ellipseGeometry.RadiusX, (float)ellipseGeometry.RadiusY));
            EnsureTransformed(d2dFactory, ref geometry, ellipseGeometry.Transform);
            return geometry;
        }

        private static IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            LineGeometry lineGeometry,
            float? flatteningTolerance)
        {
            // The line is added to an empty PathGeometry, and the result is routed back through
            // Convert, so the PathGeometry overload does the actual conversion.
            var pg = new PathGeometry();
            pg.AddGeometry(lineGeometry);
            return Convert(d2dFactory, pg, flatteningTolerance);
        }

        private static unsafe IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            PathGeometry pathGeometry,
            float? flatteningTolerance)
        {
            var geometry = d2dFactory.CreatePathGeometry();
            IGeometry result;

            // Close is called inside the using block, so the sink is closed before it is disposed
            // and before the geometry is used or transformed.
            using (var geometrySink = geometry.Open())
            {
                // The cast keeps the numeric value, so WPF's EvenOdd (0) and Nonzero (1) map to
                // the FillMode members with those values.
                geometrySink.SetFillMode((FillMode)pathGeometry.FillRule);

                foreach (var pathFigure in pathGeometry.Figures)
                {
                    AddPathFigure(geometrySink, pathFigure);
                }

                geometrySink.Close();
            }

            result = geometry;
            // The transform is applied only after the sink is closed, to the finished path.
            EnsureTransformed(d2dFactory, ref result, pathGeometry.Transform);

            return result;
        }

        private static unsafe void AddPathFigure(IGeometrySink sink, PathFigure pathFigure)
        {
            // IsFilled chooses a filled or hollow figure; the figure starts at StartPoint narrowed
            // to float.
            FigureBegin begin = pathFigure.IsFilled ? FigureBegin.FigureBeginFilled : FigureBegin.FigureBeginHollow;

            sink.BeginFigure((Point2Float)pathFigure.StartPoint, begin);

            foreach (PathSegment pathSegment in pathFigure.Segments)
            {
                AddPathSegment(sink, pathSegment);
            }

            // IsClosed decides whether the figure ends closed, joining the last point back to the
            // start, or is left open.
            FigureEnd end = pathFigure.IsClosed ? FigureEnd.FigureEndClosed : FigureEnd.FigureEndOpen;

            sink.EndFigure(end);
        }

        private static unsafe void AddPathSegment(IGeometrySink sink, PathSegment pathSegment)
        {
            // Options are set before each segment, so flags never carry over; a stroked segment
            // without a smooth join resets them to None.
            PathSegmentOptions options = PathSegmentOptions.None;

            if (!pathSegment.IsStroked)
            {
                options |= PathSegmentOptions.ForceUnstroked;
            }

            if (pathSegment.IsSmoothJoin)
            {
                options |= PathSegmentOptions.ForceRoundLineJoin;
            }

            sink.SetSegmentOptions(options);

            // Fully qualified names separate WPF's ArcSegment, BezierSegment and
            // QuadraticBezierSegment from the Direct2D structs of the same names built below.
            if (pathSegment is System.Windows.Media.ArcSegment arcSegment)
            {
                AddPathSegmentImpl(sink, arcSegment);
            }
            else if (pathSegment is System.Windows.Media.BezierSegment bezierSegment)
            {
                AddPathSegmentImpl(sink, bezierSegment);
            }
            else if (pathSegment is LineSegment lineSegment)
            {
                AddPathSegmentImpl(sink, lineSegment);
            }
            else if (pathSegment is PolyBezierSegment polyBezierSegment)
            {
                AddPathSegmentImpl(sink, polyBezierSegment);
            }
            else if (pathSegment is PolyLineSegment polyLineSegment)
            {
                AddPathSegmentImpl(sink, polyLineSegment);
            }
            else if (pathSegment is PolyQuadraticBezierSegment polyQuadraticBezierSegment)
            {
                AddPathSegmentImpl(sink, polyQuadraticBezierSegment);
            }
            else if (pathSegment is System.Windows.Media.QuadraticBezierSegment quadraticBezierSegment)
            {
                AddPathSegmentImpl(sink, quadraticBezierSegment);
            }
            else
            {
                // Any other PathSegment subclass stops the whole conversion with an
                // ArgumentException.
                throw new ArgumentException("Did not recognize PathSegment type: " + pathSegment.GetType().FullName);
            }
        }

        private static void AddPathSegmentImpl(IGeometrySink sink, System.Windows.Media.ArcSegment arcSegment)
        {
            // Size supplies both radii, RotationAngle is passed without unit conversion,
            // SweepDirection is cast by numeric value, and IsLargeArc picks LargeArc or SmallArc.
            var arc = new ArcSegment(
                (Point2Float)arcSegment.Point,
                (SizeFloat)arcSegment.Size,
                (float)arcSegment.RotationAngle,
                (Rendering.SweepDirection)arcSegment.SweepDirection,
                arcSegment.IsLargeArc ? ArcSize.LargeArc : ArcSize.SmallArc);

            sink.AddArc(in arc);
        }

        private static void AddPathSegmentImpl(IGeometrySink sink, System.Windows.Media.BezierSegment bezierSegment)
        {
            var bezier = new BezierSegment(
                (Point2Float)bezierSegment.Point1,
                (Point2Float)bezierSegment.Point2,
                (Point2Float)bezierSegment.Point3);

            sink.AddBezier(in bezier);
        }

        private static void AddPathSegmentImpl(IGeometrySink sink, LineSegment lineSegment)
        {
            sink.AddLine((Point2Float)lineSegment.Point);
        }

        private static unsafe void AddPathSegmentImpl(IGeometrySink sink, PolyBezierSegment polyBezierSegment)
        {
            var points = polyBezierSegment.Points;

            int n = points.Count;
            // The pool may return an array longer than n, so only its first n entries are read
            // below through AsSpan(0, n).
            var pointArray = System.Buffers.ArrayPool<System.Windows.Point>.Shared.Rent(n);
            points.CopyTo(pointArray, 0);

            // The pooled native list is sized to n points so its span can receive the converted
            // coordinates.
            using var d2dPoints = PooledNativeList<Point2Float>.Get();
            d2dPoints.Count = n;
            using var pointsSpan = d2dPoints.AcquireSpan();

            // Both spans are read as flat scalars, two doubles in and two floats out per point.
            // Example: points (1.5, 2) and (3, 4) become the floats 1.5, 2, 3, 4.
            Operators.DoubleToFloat.Invoke(
                pointsSpan.Span.Cast<Point2Float, float>(),
                pointArray.AsSpan(0, n).Cast<System.Windows.Point, double>());

            // The point list is reinterpreted as BezierSegment structs of three points each, so n
            // = 6 gives two curves; any points beyond a multiple of three fall outside the cast.
            sink.AddBeziers(pointsSpan.Span.Cast<Point2Float, BezierSegment>());
        }

        private static unsafe void AddPathSegmentImpl(IGeometrySink sink, PolyLineSegment polyLineSegment)
        {
            var points = polyLineSegment.Points;

            int n = points.Count;
            var pointArray = System.Buffers.ArrayPool<System.Windows.Point>.Shared.Rent(n);
            points.CopyTo(pointArray, 0);

            using var d2dPoints = PooledNativeList<Point2Float>.Get();
            d2dPoints.Count = n;
            using var pointsSpan = d2dPoints.AcquireSpan();

            Operators.DoubleToFloat.Invoke(
                pointsSpan.Span.Cast<Point2Float, float>(),
                pointArray.AsSpan(0, n).Cast<System.Windows.Point, double>());

            // Polyline points go to AddLines as they are, one line to each point.
            sink.AddLines(pointsSpan.Span);
        }

        private static unsafe void AddPathSegmentImpl(
            IGeometrySink sink,
            PolyQuadraticBezierSegment polyQuadraticBezierSegment)
        {
            var points = polyQuadraticBezierSegment.Points;

            int n = points.Count;
            var pointArray = System.Buffers.ArrayPool<System.Windows.Point>.Shared.Rent(n);
            points.CopyTo(pointArray, 0);

            using var d2dPoints = PooledNativeList<Point2Float>.Get();
            d2dPoints.Count = n;
            using var pointsSpan = d2dPoints.AcquireSpan();

            Operators.DoubleToFloat.Invoke(
                pointsSpan.Span.Cast<Point2Float, float>(),
                pointArray.AsSpan(0, n).Cast<System.Windows.Point, double>());

            // Quadratic segments take two points each, so n = 4 gives two curves; an odd trailing
            // point falls outside the cast.
            sink.AddQuadraticBeziers(pointsSpan.Span.Cast<Point2Float, QuadraticBezierSegment>());
        }

        private static unsafe void AddPathSegmentImpl(IGeometrySink sink, System.Windows.Media.QuadraticBezierSegment quadraticBezierSegment)
        {
            sink.AddQuadraticBezier(
                new QuadraticBezierSegment((Point2Float)quadraticBezierSegment.Point1, (Point2Float)quadraticBezierSegment.Point2));
        }

        private static IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            RectangleGeometry rectangleGeometry,
            float? flatteningTolerance)
        {
            // The WPF Rect passes through RectDouble before narrowing to RectFloat.
            RectFloat rect = (RectFloat)(RectDouble)rectangleGeometry.Rect;
            float xRadius = (float)rectangleGeometry.RadiusX;
            float yRadius = (float)rectangleGeometry.RadiusY;
            // A rounded rectangle is used if either radius is non-zero. Example: RadiusX 4 with
            // RadiusY 0 still creates a RoundedRect with radii 4 and 0, while 0 and 0 give a plain
            // rectangle.
            IGeometry geometry = xRadius != 0 || yRadius != 0
                ? d2dFactory.CreateRoundedRectangleGeometry(new RoundedRect(rect, xRadius, yRadius))
                : d2dFactory.CreateRectangleGeometry(rect);
            EnsureTransformed(d2dFactory, ref geometry, rectangleGeometry.Transform);
            return geometry;
        }

        private static unsafe IGeometry ConvertImpl(
            IDirect2DFactory d2dFactory,
            StreamGeometry streamGeometry,
            float? flatteningTolerance)
        {
            var pg = new PathGeometry();
            // FillRule is copied first so that the PathGeometry overload sets the sink's fill mode
            // from the stream's rule.
            pg.FillRule = streamGeometry.FillRule;
            pg.AddGeometry(streamGeometry);
            return Convert(d2dFactory, pg, flatteningTolerance);
        }

        private static void EnsureTransformed(IDirect2DFactory d2dFactory, ref IGeometry geometry, System.Windows.Media.Transform? transform)
        {
            // A null or identity transform leaves the geometry untouched, with no wrapper created.
            if (transform is null)
            {
                return;
            }

            // transform preparation
            var wpfMatrix = transform.Value;
            if (wpfMatrix.IsIdentity)
            {
                return;
            }

            // The WPF matrix becomes a double 3x2 matrix and is then narrowed to float for the
            // factory call.
            Matrix3x2Double d2dMatrix = (Matrix3x2Double)wpfMatrix;
            var d2dTransform = (Matrix3x2Float)d2dMatrix;

            var transformedGeometry = d2dFactory.CreateTransformedGeometry(geometry, d2dTransform);
            // Once the transformed geometry exists, the source geometry is disposed and the ref is
            // replaced, so the caller holds only the transformed one.
            geometry.Dispose();
            geometry = transformedGeometry;
        }
    }
}
