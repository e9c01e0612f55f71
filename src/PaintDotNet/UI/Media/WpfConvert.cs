/*
 * Converts WPF geometry, path segment and transform objects, and the WPF Point, Size, Rect and
 * Matrix values, into the matching PaintDotNet.UI.Media and Rendering types. FromGeometry,
 * FromPathSegment and FromTransform pick a converter from the runtime type. Converters for
 * composite objects call back into them for each child, so a whole tree is copied depth first. The
 * frozen flag is handed down to every nested conversion and passed to FreezeIf on each new object
 * after its children are built. A null input gives a null result at every level, as the
 * NotNullIfNotNull attributes tell callers.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ObjectModel;
using SystemWindows = System.Windows;
#pragma warning disable IDE0160 // Convert to file-scoped namespace
namespace PaintDotNet.UI.Media
{
    internal static class WpfConvert
    {
        /// <summary>
        /// Copies each arc property one to one; only the point, size and sweep direction need
        /// converting, the rest are plain bool or double values. The object initializer sets every
        /// property before FreezeIf is called, so the segment is still mutable while it is filled.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static ArcSegment? FromArcSegment(SystemWindows.Media.ArcSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new ArcSegment
            {
                IsLargeArc = wpfSegment.IsLargeArc,
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Point = WpfConvert.FromPoint(wpfSegment.Point),
                RotationAngle = wpfSegment.RotationAngle,
                Size = WpfConvert.FromSize(wpfSegment.Size),
                SweepDirection = WpfConvert.FromSweepDirection(wpfSegment.SweepDirection),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Converts the three points of a cubic segment in order, so Point1 and Point2 stay the
        /// control points and Point3 the end point.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static BezierSegment? FromBezierSegment(SystemWindows.Media.BezierSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new BezierSegment
            {
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Point1 = WpfConvert.FromPoint(wpfSegment.Point1),
                Point2 = WpfConvert.FromPoint(wpfSegment.Point2),
                Point3 = WpfConvert.FromPoint(wpfSegment.Point3),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Both operands and the transform go through the general converters with the same frozen
        /// flag, so nested combined geometries, groups or paths of any depth are copied too. A null
        /// operand stays null in the copy.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static CombinedGeometry? FromCombinedGeometry(SystemWindows.Media.CombinedGeometry? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            var newGeometry = new CombinedGeometry
            {
                Geometry1 = WpfConvert.FromGeometry(wpfGeometry.Geometry1, frozen),
                Geometry2 = WpfConvert.FromGeometry(wpfGeometry.Geometry2, frozen),
                GeometryCombineMode = WpfConvert.FromGeometryCombineMode(wpfGeometry.GeometryCombineMode),
                Transform = WpfConvert.FromTransform(wpfGeometry.Transform, frozen),
            }.FreezeIf(frozen);

            return newGeometry;
        }

        /// <summary>
        /// Center and both radii are copied directly; zero or negative radii are passed on as they
        /// are, since no checks are made here.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static EllipseGeometry? FromEllipseGeometry(SystemWindows.Media.EllipseGeometry? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            var newGeometry = new EllipseGeometry
            {
                Center = WpfConvert.FromPoint(wpfGeometry.Center),
                RadiusX = wpfGeometry.RadiusX,
                RadiusY = wpfGeometry.RadiusY,
                Transform = WpfConvert.FromTransform(wpfGeometry.Transform, frozen),
            }.FreezeIf(frozen);

            return newGeometry;
        }

        /// <summary>
        /// Maps the two WPF fill rules by name. Any other numeric value, such as one cast from an
        /// integer, reaches the discard arm and throws the exception built by ExceptionUtil rather
        /// than returning a default.
        /// </summary>
        public static FillRule FromFillRule(SystemWindows.Media.FillRule fillRule) =>
            fillRule switch
            {
                SystemWindows.Media.FillRule.EvenOdd => FillRule.EvenOdd,
                SystemWindows.Media.FillRule.Nonzero => FillRule.Nonzero,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(fillRule, nameof(fillRule)),
            };

        /// <summary>
        /// Dispatches on the runtime type to the matching converter. The six listed WPF geometry
        /// types are copied structurally; any other Geometry subclass, such as StreamGeometry,
        /// takes the default arm.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static Geometry? FromGeometry(SystemWindows.Media.Geometry? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            switch (wpfGeometry)
            {
                case SystemWindows.Media.CombinedGeometry wpfCombinedGeometry:
                    return WpfConvert.FromCombinedGeometry(wpfCombinedGeometry, frozen);

                case SystemWindows.Media.EllipseGeometry wpfEllipseGeometry:
                    return WpfConvert.FromEllipseGeometry(wpfEllipseGeometry, frozen);

                case SystemWindows.Media.GeometryGroup wpfGeometryGroup:
                    return WpfConvert.FromGeometryGroup(wpfGeometryGroup, frozen);

                case SystemWindows.Media.LineGeometry wpfLineGeometry:
                    return WpfConvert.FromLineGeometry(wpfLineGeometry, frozen);

                case SystemWindows.Media.PathGeometry wpfPathGeometry:
                    return WpfConvert.FromPathGeometry(wpfPathGeometry, frozen);

                case SystemWindows.Media.RectangleGeometry wpfRectangleGeometry:
                    return WpfConvert.FromRectangleGeometry(wpfRectangleGeometry, frozen);

                default:
                    // PathGeometry.CreateFromGeometry turns the unrecognized geometry into an
                    // equivalent PathGeometry. The recursive call then matches the PathGeometry
                    // case, so the recursion ends after one extra step.
                    var wpfPathGeometryAsAny = SystemWindows.Media.PathGeometry.CreateFromGeometry(wpfGeometry);
                    return WpfConvert.FromGeometry((SystemWindows.Media.PathGeometry?)wpfPathGeometryAsAny, frozen);
            }
        }

        /// <summary>
        /// Maps each of the four combine modes to the Rendering member of the same name; unknown
        /// values throw as in FromFillRule.
        /// </summary>
        public static Rendering.GeometryCombineMode FromGeometryCombineMode(SystemWindows.Media.GeometryCombineMode mode) =>
            mode switch
            {
                SystemWindows.Media.GeometryCombineMode.Exclude => Rendering.GeometryCombineMode.Exclude,
                SystemWindows.Media.GeometryCombineMode.Intersect => Rendering.GeometryCombineMode.Intersect,
                SystemWindows.Media.GeometryCombineMode.Union => Rendering.GeometryCombineMode.Union,
                SystemWindows.Media.GeometryCombineMode.Xor => Rendering.GeometryCombineMode.Xor,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
            };

        /// <summary>
        /// Converts every child through FromGeometry, so mixed child types are each dispatched on
        /// their own. The new collection is sized to the source count up front and filled in source
        /// order, which keeps the drawing order. An empty source gives an empty collection, not
        /// null.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfCollection))]
        public static GeometryCollection? FromGeometryCollection(SystemWindows.Media.GeometryCollection? wpfCollection, bool frozen = false)
        {
            if (wpfCollection is null)
            {
                return null;
            }

            var newCollection = new GeometryCollection(wpfCollection.Count);

            foreach (var wpfGeometry in wpfCollection)
            {
                var newGeometry = WpfConvert.FromGeometry(wpfGeometry, frozen);
                newCollection.Add(newGeometry);
            }

            // FreezeIf runs only after every Add, so the collection can still be filled before it
            // is frozen.
            return newCollection.FreezeIf(frozen);
        }

        /// <summary>
        /// Children, fill rule and transform are converted independently. The children collection
        /// is fully built, and passed to its own FreezeIf, before it is assigned to the new group.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static GeometryGroup? FromGeometryGroup(SystemWindows.Media.GeometryGroup? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            var newGeometry = new GeometryGroup
            {
                Children = WpfConvert.FromGeometryCollection(wpfGeometry.Children, frozen),
                FillRule = WpfConvert.FromFillRule(wpfGeometry.FillRule),
                Transform = WpfConvert.FromTransform(wpfGeometry.Transform, frozen),
            }.FreezeIf(frozen);

            return newGeometry;
        }

        /// <summary>
        /// Copies the start and end points, which are plain values, so the order in which the
        /// initializer sets them does not affect the result.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static LineGeometry? FromLineGeometry(SystemWindows.Media.LineGeometry? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            var newGeometry = new LineGeometry
            {
                EndPoint = WpfConvert.FromPoint(wpfGeometry.EndPoint),
                StartPoint = WpfConvert.FromPoint(wpfGeometry.StartPoint),
                Transform = WpfConvert.FromTransform(wpfGeometry.Transform, frozen),
            }.FreezeIf(frozen);

            return newGeometry;
        }

        /// <summary>
        /// The simplest segment: one end point plus the smooth-join and stroke flags, which every
        /// segment converter copies the same way.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static LineSegment? FromLineSegment(SystemWindows.Media.LineSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new LineSegment
            {
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Point = WpfConvert.FromPoint(wpfSegment.Point),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Passes the six WPF matrix values positionally in the order M11, M12, M21, M22, OffsetX,
        /// OffsetY, so the Rendering constructor must take them in that order. For example, a WPF
        /// translation by (5, 7) has M11 = 1, M12 = 0, M21 = 0, M22 = 1, OffsetX = 5, OffsetY = 7,
        /// and yields the arguments (1, 0, 0, 1, 5, 7). Matrix is a struct, so there is no null
        /// case and nothing to freeze.
        /// </summary>
        public static Rendering.Matrix3x2Double FromMatrix(SystemWindows.Media.Matrix matrix)
        {
            var retval = new Rendering.Matrix3x2Double(
                matrix.M11,
                matrix.M12,
                matrix.M21,
                matrix.M22,
                matrix.OffsetX,
                matrix.OffsetY);

            return retval;
        }

        /// <summary>
        /// Only the matrix is copied; the frozen flag matters just for the new transform itself,
        /// since the matrix is a value.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static MatrixTransform? FromMatrixTransform(SystemWindows.Media.MatrixTransform? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            var newTransform = new MatrixTransform
            {
                Matrix = WpfConvert.FromMatrix(wpfTransform.Matrix),
            }.FreezeIf(frozen);

            return newTransform;
        }

        /// <summary>
        /// Copies a figure's start point and its closed and filled flags. Its segments are
        /// converted through FromPathSegmentCollection, so each segment keeps its place in the
        /// figure.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfFigure))]
        public static PathFigure? FromPathFigure(SystemWindows.Media.PathFigure? wpfFigure, bool frozen = false)
        {
            if (wpfFigure is null)
            {
                return null;
            }

            var newFigure = new PathFigure
            {
                IsClosed = wpfFigure.IsClosed,
                IsFilled = wpfFigure.IsFilled,
                Segments = WpfConvert.FromPathSegmentCollection(wpfFigure.Segments, frozen),
                StartPoint = WpfConvert.FromPoint(wpfFigure.StartPoint),
            }.FreezeIf(frozen);

            return newFigure;
        }

        /// <summary>
        /// Same pattern as FromGeometryCollection: capacity preset to the source count, figures
        /// converted one by one in order, then FreezeIf on the filled collection.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfCollection))]
        public static PathFigureCollection? FromPathFigureCollection(SystemWindows.Media.PathFigureCollection? wpfCollection, bool frozen = false)
        {
            if (wpfCollection is null)
            {
                return null;
            }

            var newCollection = new PathFigureCollection(wpfCollection.Count);

            foreach (var wpfFigure in wpfCollection)
            {
                var newFigure = WpfConvert.FromPathFigure(wpfFigure, frozen);
                newCollection.Add(newFigure);
            }

            return newCollection.FreezeIf(frozen);
        }

        /// <summary>
        /// Figures, fill rule and transform are all converted. The FromGeometry fallback also ends
        /// here for geometry types that have no converter of their own.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static PathGeometry? FromPathGeometry(SystemWindows.Media.PathGeometry? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            var newGeometry = new PathGeometry
            {
                Figures = WpfConvert.FromPathFigureCollection(wpfGeometry.Figures, frozen),
                FillRule = WpfConvert.FromFillRule(wpfGeometry.FillRule),
                Transform = WpfConvert.FromTransform(wpfGeometry.Transform, frozen),
            }.FreezeIf(frozen);

            return newGeometry;
        }

        /// <summary>
        /// Dispatches on the segment's runtime type to one of seven converters. Unlike FromGeometry
        /// there is no fallback: any other PathSegment subclass throws InternalErrorException
        /// naming its full type name.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static PathSegment? FromPathSegment(SystemWindows.Media.PathSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            switch (wpfSegment)
            {
                case SystemWindows.Media.ArcSegment wpfArcSegment:
                    return WpfConvert.FromArcSegment(wpfArcSegment, frozen);

                case SystemWindows.Media.BezierSegment wpfBezierSegment:
                    return WpfConvert.FromBezierSegment(wpfBezierSegment, frozen);

                case SystemWindows.Media.LineSegment wfpLineSegment:
                    return WpfConvert.FromLineSegment(wfpLineSegment, frozen);

                case SystemWindows.Media.PolyBezierSegment wpfPolyBezierSegment:
                    return WpfConvert.FromPolyBezierSegment(wpfPolyBezierSegment, frozen);

                case SystemWindows.Media.PolyLineSegment wpfPolyLineSegment:
                    return WpfConvert.FromPolyLineSegment(wpfPolyLineSegment, frozen);

                case SystemWindows.Media.PolyQuadraticBezierSegment wpfOlyQuadraticBezierSegment:
                    return WpfConvert.FromPolyQuadraticBezierSegment(wpfOlyQuadraticBezierSegment, frozen);

                case SystemWindows.Media.QuadraticBezierSegment wpfQuadraticBezierSegment:
                    return WpfConvert.FromQuadraticBezierSegment(wpfQuadraticBezierSegment, frozen);

                default:
                    throw new InternalErrorException("Unrecognized PathSegment type: " + wpfSegment.GetType().FullName);
            }
        }

        /// <summary>
        /// Builds the segment list for FromPathFigure by converting each element through
        /// FromPathSegment. A single unrecognized segment type therefore aborts the whole
        /// conversion with that method's exception.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfCollection))]
        public static PathSegmentCollection? FromPathSegmentCollection(SystemWindows.Media.PathSegmentCollection? wpfCollection, bool frozen = false)
        {
            if (wpfCollection is null)
            {
                return null;
            }

            var newCollection = new PathSegmentCollection(wpfCollection.Count);

            foreach (var wpfSegment in wpfCollection)
            {
                var newSegment = WpfConvert.FromPathSegment(wpfSegment, frozen);

                newCollection.Add(newSegment);
            }

            return newCollection.FreezeIf(frozen);
        }

        /// <summary>
        /// Reinterprets the memory of the WPF point as a Point2Double instead of copying fields by
        /// name. This is correct only while both structs have the same size and hold the same two
        /// doubles in the same order, X then Y. If either layout changed, the values would be
        /// misread without any error.
        /// </summary>
        public static Rendering.Point2Double FromPoint(SystemWindows.Point point)
        {
            unsafe
            {
                return *(Rendering.Point2Double*)&point;
            }
        }

        /// <summary>
        /// Points are values, so each is converted with FromPoint and needs no frozen flag; only
        /// the finished collection is passed to FreezeIf.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfCollection))]
        public static PointCollection? FromPointCollection(SystemWindows.Media.PointCollection? wpfCollection, bool frozen = false)
        {
            if (wpfCollection is null)
            {
                return null;
            }

            var newCollection = new PointCollection(wpfCollection.Count);

            foreach (var wpfPoint in wpfCollection)
            {
                var newPoint = FromPoint(wpfPoint);
                newCollection.Add(newPoint);
            }

            return newCollection.FreezeIf(frozen);
        }

        /// <summary>
        /// The three poly segment converters work identically: they copy the two flags and convert
        /// the point collection. Count and order are kept, so the way points group into curves or
        /// lines is unchanged.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static PolyBezierSegment? FromPolyBezierSegment(SystemWindows.Media.PolyBezierSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new PolyBezierSegment
            {
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Points = WpfConvert.FromPointCollection(wpfSegment.Points, frozen),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Same shape as FromPolyBezierSegment; here every point, in order, is the end of one
        /// straight line.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static PolyLineSegment? FromPolyLineSegment(SystemWindows.Media.PolyLineSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new PolyLineSegment
            {
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Points = WpfConvert.FromPointCollection(wpfSegment.Points, frozen),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Same shape as FromPolyBezierSegment; for quadratic curves the points come in pairs of
        /// control point and end point, and the preserved order keeps those pairs intact.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static PolyQuadraticBezierSegment? FromPolyQuadraticBezierSegment(SystemWindows.Media.PolyQuadraticBezierSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new PolyQuadraticBezierSegment
            {
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Points = WpfConvert.FromPointCollection(wpfSegment.Points, frozen),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Point1 is the control point and Point2 the end point; both are copied in that order.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfSegment))]
        public static QuadraticBezierSegment? FromQuadraticBezierSegment(SystemWindows.Media.QuadraticBezierSegment? wpfSegment, bool frozen = false)
        {
            if (wpfSegment is null)
            {
                return null;
            }

            var newSegment = new QuadraticBezierSegment
            {
                IsSmoothJoin = wpfSegment.IsSmoothJoin,
                IsStroked = wpfSegment.IsStroked,
                Point1 = WpfConvert.FromPoint(wpfSegment.Point1),
                Point2 = WpfConvert.FromPoint(wpfSegment.Point2),
            }.FreezeIf(frozen);

            return newSegment;
        }

        /// <summary>
        /// Reinterprets the four doubles of the WPF Rect as a RectDouble, so both must share size
        /// and field order. Special values pass through unchanged: Rect.Empty, stored as x and y of
        /// positive infinity and width and height of negative infinity, arrives with those same
        /// four values.
        /// </summary>
        public static Rendering.RectDouble FromRect(SystemWindows.Rect rect)
        {
            unsafe
            {
                return *(Rendering.RectDouble*)&rect;
            }
        }

        /// <summary>
        /// Copies the rectangle and its corner radii. The rect goes through FromRect, so an empty
        /// WPF rect keeps its infinite values here too.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfGeometry))]
        public static RectangleGeometry? FromRectangleGeometry(SystemWindows.Media.RectangleGeometry? wpfGeometry, bool frozen = false)
        {
            if (wpfGeometry is null)
            {
                return null;
            }

            var newGeometry = new RectangleGeometry
            {
                RadiusX = wpfGeometry.RadiusX,
                RadiusY = wpfGeometry.RadiusY,
                Rect = WpfConvert.FromRect(wpfGeometry.Rect),
                Transform = WpfConvert.FromTransform(wpfGeometry.Transform, frozen),
            }.FreezeIf(frozen);

            return newGeometry;
        }

        /// <summary>
        /// The angle and center are copied without any unit conversion.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static RotateTransform? FromRotateTransform(SystemWindows.Media.RotateTransform? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            var newTransform = new RotateTransform
            {
                Angle = wpfTransform.Angle,
                CenterX = wpfTransform.CenterX,
                CenterY = wpfTransform.CenterY,
            }.FreezeIf(frozen);

            return newTransform;
        }

        /// <summary>
        /// Copies the center and both scale factors as they are; a zero or negative scale is kept,
        /// not rejected.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static ScaleTransform? FromScaleTransform(SystemWindows.Media.ScaleTransform? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            var newTransform = new ScaleTransform
            {
                CenterX = wpfTransform.CenterX,
                CenterY = wpfTransform.CenterY,
                ScaleX = wpfTransform.ScaleX,
                ScaleY = wpfTransform.ScaleY,
            }.FreezeIf(frozen);

            return newTransform;
        }

        /// <summary>
        /// Same reinterpretation as FromPoint, here for width and height. Size.Empty, whose width
        /// and height are negative infinity, is copied with those values.
        /// </summary>
        public static Rendering.SizeDouble FromSize(SystemWindows.Size size)
        {
            unsafe
            {
                return *(Rendering.SizeDouble*)&size;
            }
        }

        /// <summary>
        /// Copies both skew angles and the center without conversion.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static SkewTransform? FromSkewTransform(SystemWindows.Media.SkewTransform? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            var newTransform = new SkewTransform
            {
                AngleX = wpfTransform.AngleX,
                AngleY = wpfTransform.AngleY,
                CenterX = wpfTransform.CenterX,
                CenterY = wpfTransform.CenterY,
            }.FreezeIf(frozen);

            return newTransform;
        }

        /// <summary>
        /// Maps the two sweep directions by name; any other value throws as in FromFillRule.
        /// </summary>
        public static Rendering.SweepDirection FromSweepDirection(SystemWindows.Media.SweepDirection sweepDirection) =>
            sweepDirection switch
            {
                SystemWindows.Media.SweepDirection.Clockwise => Rendering.SweepDirection.Clockwise,
                SystemWindows.Media.SweepDirection.Counterclockwise => Rendering.SweepDirection.Counterclockwise,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(sweepDirection, nameof(sweepDirection)),
            };

        /// <summary>
        /// Dispatches on the runtime transform type to one of six converters, and TransformGroup
        /// recurses back here for each child. Any other Transform subclass throws
        /// InternalErrorException with its full type name; there is no fallback like the one in
        /// FromGeometry.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static Transform? FromTransform(SystemWindows.Media.Transform? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            switch (wpfTransform)
            {
                case SystemWindows.Media.MatrixTransform wpfMatrixTransform:
                    return WpfConvert.FromMatrixTransform(wpfMatrixTransform, frozen);

                case SystemWindows.Media.RotateTransform wpfRotateTransform:
                    return WpfConvert.FromRotateTransform(wpfRotateTransform, frozen);

                case SystemWindows.Media.ScaleTransform wpfScaleTransform:
                    return WpfConvert.FromScaleTransform(wpfScaleTransform, frozen);

                case SystemWindows.Media.SkewTransform wpfSkewTransform:
                    return WpfConvert.FromSkewTransform(wpfSkewTransform, frozen);

                case SystemWindows.Media.TransformGroup wpfTransformGroup:
                    return WpfConvert.FromTransformGroup(wpfTransformGroup, frozen);

                case SystemWindows.Media.TranslateTransform wpfTranslateTransform:
                    return WpfConvert.FromTranslateTransform(wpfTranslateTransform, frozen);

                default:
                    throw new InternalErrorException("Unrecognized Transform type: " + wpfTransform.GetType().FullName);
            }
        }

        /// <summary>
        /// Builds a group's child list in source order. That order matters because the order of
        /// transforms in a group changes the combined result.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfCollection))]
        public static TransformCollection? FromTransformCollection(SystemWindows.Media.TransformCollection? wpfCollection, bool frozen = false)
        {
            if (wpfCollection is null)
            {
                return null;
            }

            var newCollection = new TransformCollection(wpfCollection.Count);

            foreach (var wpfTransform in wpfCollection)
            {
                var newTransform = WpfConvert.FromTransform(wpfTransform, frozen);

                newCollection.Add(newTransform);
            }

            return newCollection.FreezeIf(frozen);
        }

        /// <summary>
        /// Only the children are copied. Each nested transform, including nested groups, is
        /// converted through FromTransform with the same frozen flag.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static TransformGroup? FromTransformGroup(SystemWindows.Media.TransformGroup? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            var newTransform = new TransformGroup
            {
                Children = WpfConvert.FromTransformCollection(wpfTransform.Children, frozen),
            }.FreezeIf(frozen);

            return newTransform;
        }

        /// <summary>
        /// Copies the two offsets; the simplest of the transform converters.
        /// </summary>
        [return: NotNullIfNotNull(nameof(wpfTransform))]
        public static TranslateTransform? FromTranslateTransform(SystemWindows.Media.TranslateTransform? wpfTransform, bool frozen = false)
        {
            if (wpfTransform is null)
            {
                return null;
            }

            var newTransform = new TranslateTransform
            {
                X = wpfTransform.X,
                Y = wpfTransform.Y,
            }.FreezeIf(frozen);

            return newTransform;
        }
    }
}
