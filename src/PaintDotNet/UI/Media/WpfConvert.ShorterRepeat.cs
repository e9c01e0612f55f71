/*
 * Converts WPF System.Windows.Media geometries, path figures, segments and transforms into this
 * namespace's equivalents by creating a new object for each source object and copying its
 * properties across. The converters call one another recursively. FromGeometry and FromTransform
 * dispatch on the runtime type, path geometries descend through figure and segment collections
 * down to points, and transform groups descend through their children. Each converter for a
 * reference type returns null for null input. Its frozen flag is passed on to nested conversions
 * and applied through FreezeIf after the children are built, so a whole tree comes out uniformly
 * frozen or unfrozen. Points, rects and sizes are reinterpreted in place, and enum converters map
 * values one to one and throw on anything unrecognised.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using WpfMedia = System.Windows.Media;
using WpfPoint = System.Windows.Point;
using WpfRect = System.Windows.Rect;
using WpfSize = System.Windows.Size;

namespace PaintDotNet.UI.Media;

internal static class WpfConvert
{
    /// <summary>
    /// Copies the arc's flags, end point, radii, rotation and sweep. The sweep mapping is the only
    /// step here that can throw.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static ArcSegment? FromArcSegment(WpfMedia.ArcSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        var segment = new ArcSegment
        {
            IsLargeArc = wpfSegment.IsLargeArc,
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Point = FromPoint(wpfSegment.Point),
            RotationAngle = wpfSegment.RotationAngle,
            Size = FromSize(wpfSegment.Size),
            SweepDirection = FromSweepDirection(wpfSegment.SweepDirection)
        };

        // FreezeIf runs after all parts are set, because a frozen object can no longer be assigned
        // to.
        return segment.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static BezierSegment? FromBezierSegment(WpfMedia.BezierSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        var segment = new BezierSegment
        {
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Point1 = FromPoint(wpfSegment.Point1),
            Point2 = FromPoint(wpfSegment.Point2),
            Point3 = FromPoint(wpfSegment.Point3)
        };

        return segment.FreezeIf(frozen);
    }

    /// <summary>
    /// Both operands go back through FromGeometry, so each can be any supported geometry type,
    /// including another CombinedGeometry nested to any depth.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static CombinedGeometry? FromCombinedGeometry(WpfMedia.CombinedGeometry? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        var geometry = new CombinedGeometry
        {
            Geometry1 = FromGeometry(wpfGeometry.Geometry1, frozen),
            Geometry2 = FromGeometry(wpfGeometry.Geometry2, frozen),
            GeometryCombineMode = FromGeometryCombineMode(wpfGeometry.GeometryCombineMode),
            Transform = FromTransform(wpfGeometry.Transform, frozen)
        };

        return geometry.FreezeIf(frozen);
    }

    /// <summary>
    /// Center and radii are copied unchanged; only the transform needs a recursive conversion.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static EllipseGeometry? FromEllipseGeometry(WpfMedia.EllipseGeometry? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        var geometry = new EllipseGeometry
        {
            Center = FromPoint(wpfGeometry.Center),
            RadiusX = wpfGeometry.RadiusX,
            RadiusY = wpfGeometry.RadiusY,
            Transform = FromTransform(wpfGeometry.Transform, frozen)
        };

        return geometry.FreezeIf(frozen);
    }

    /// <summary>
    /// Maps each WPF fill rule to the same-named value here. An out-of-range value, such as an
    /// integer cast to FillRule, throws rather than falling back to a default.
    /// </summary>
    public static FillRule FromFillRule(WpfMedia.FillRule fillRule)
    {
        return fillRule switch
        {
            WpfMedia.FillRule.EvenOdd => FillRule.EvenOdd,
            WpfMedia.FillRule.Nonzero => FillRule.Nonzero,
            _ => throw fillRule.InvalidEnumArgumentException(nameof(fillRule)),
        };
    }

    /// <summary>
    /// Each type test matches one concrete WPF geometry class and calls its dedicated converter
    /// with the same frozen flag.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static Geometry? FromGeometry(WpfMedia.Geometry? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        if (wpfGeometry is WpfMedia.CombinedGeometry combinedGeometry)
        {
            return FromCombinedGeometry(combinedGeometry, frozen);
        }
        else if (wpfGeometry is WpfMedia.EllipseGeometry ellipseGeometry)
        {
            return FromEllipseGeometry(ellipseGeometry, frozen);
        }
        else if (wpfGeometry is WpfMedia.GeometryGroup geometryGroup)
        {
            return FromGeometryGroup(geometryGroup, frozen);
        }
        else if (wpfGeometry is WpfMedia.LineGeometry lineGeometry)
        {
            return FromLineGeometry(lineGeometry, frozen);
        }
        else if (wpfGeometry is WpfMedia.PathGeometry pathGeometry)
        {
            return FromPathGeometry(pathGeometry, frozen);
        }
        else if (wpfGeometry is WpfMedia.RectangleGeometry rectangleGeometry)
        {
            return FromRectangleGeometry(rectangleGeometry, frozen);
        }
        else
        {
            // Any other Geometry subclass, StreamGeometry for example, is first rebuilt as a WPF
            // PathGeometry. The recursive call then lands in the PathGeometry branch, which ends
            // the recursion after one extra step.
            var converted = WpfMedia.PathGeometry.CreateFromGeometry(wpfGeometry);
            return FromGeometry(converted, frozen);
        }
    }

    /// <summary>
    /// One-to-one mapping of the four combine modes; any other value throws.
    /// </summary>
    public static GeometryCombineMode FromGeometryCombineMode(WpfMedia.GeometryCombineMode mode)
    {
        return mode switch
        {
            WpfMedia.GeometryCombineMode.Exclude => GeometryCombineMode.Exclude,
            WpfMedia.GeometryCombineMode.Intersect => GeometryCombineMode.Intersect,
            WpfMedia.GeometryCombineMode.Union => GeometryCombineMode.Union,
            WpfMedia.GeometryCombineMode.Xor => GeometryCombineMode.Xor,
            _ => throw mode.InvalidEnumArgumentException(nameof(mode)),
        };
    }

    /// <summary>
    /// The source count is used as the initial capacity, and elements are added in source order.
    /// Each element goes through FromGeometry, so mixed geometry types in one collection are
    /// allowed.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfCollection))]
    public static GeometryCollection? FromGeometryCollection(WpfMedia.GeometryCollection? wpfCollection, bool frozen = false)
    {
        if (wpfCollection is null)
        {
            return null;
        }

        var collection = new GeometryCollection(wpfCollection.Count);

        foreach (WpfMedia.Geometry wpfGeometry in wpfCollection)
        {
            var geometry = FromGeometry(wpfGeometry, frozen);
            collection.Add(geometry);
        }

        return collection.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static GeometryGroup? FromGeometryGroup(WpfMedia.GeometryGroup? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        // Children, fill rule and transform are converted independently. An empty WPF child
        // collection yields an empty collection here, and a null one yields null.
        var geometry = new GeometryGroup
        {
            Children = FromGeometryCollection(wpfGeometry.Children, frozen),
            FillRule = FromFillRule(wpfGeometry.FillRule),
            Transform = FromTransform(wpfGeometry.Transform, frozen)
        };

        return geometry.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static LineGeometry? FromLineGeometry(WpfMedia.LineGeometry? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        var geometry = new LineGeometry
        {
            EndPoint = FromPoint(wpfGeometry.EndPoint),
            StartPoint = FromPoint(wpfGeometry.StartPoint),
            Transform = FromTransform(wpfGeometry.Transform, frozen)
        };

        return geometry.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static LineSegment? FromLineSegment(WpfMedia.LineSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        var segment = new LineSegment
        {
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Point = FromPoint(wpfSegment.Point)
        };

        return segment.FreezeIf(frozen);
    }

    /// <summary>
    /// Copies the six affine components field for field, with OffsetX and OffsetY becoming dx and
    /// dy. Example: a WPF translation by (5, 7) has M11 = M22 = 1, M12 = M21 = 0, OffsetX = 5 and
    /// OffsetY = 7, giving m11 = m22 = 1, dx = 5 and dy = 7.
    /// </summary>
    public static Matrix3x2Double FromMatrix(in WpfMedia.Matrix matrix)
    {
        return new Matrix3x2Double(
            m11: matrix.M11,
            m12: matrix.M12,

            m21: matrix.M21,
            m22: matrix.M22,

            dx: matrix.OffsetX,
            dy: matrix.OffsetY
            );
    }

    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static MatrixTransform? FromMatrixTransform(WpfMedia.MatrixTransform? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        // The matrix is a value type, so the transform has no nested object to freeze and only the
        // transform itself honours the frozen flag.
        var transform = new MatrixTransform();
        transform.Matrix = FromMatrix(wpfTransform.Matrix);

        return transform.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfFigure))]
    public static PathFigure? FromPathFigure(WpfMedia.PathFigure? wpfFigure, bool frozen = false)
    {
        if (wpfFigure is null)
        {
            return null;
        }

        // Start point, closed and filled flags and the segment list are all carried over, so the
        // figure's outline and whether it contributes to fills match the source.
        var figure = new PathFigure
        {
            IsClosed = wpfFigure.IsClosed,
            IsFilled = wpfFigure.IsFilled,
            Segments = FromPathSegmentCollection(wpfFigure.Segments, frozen),
            StartPoint = FromPoint(wpfFigure.StartPoint)
        };

        return figure.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfCollection))]
    public static PathFigureCollection? FromPathFigureCollection(WpfMedia.PathFigureCollection? wpfCollection, bool frozen = false)
    {
        if (wpfCollection is null)
        {
            return null;
        }

        var collection = new PathFigureCollection(wpfCollection.Count);

        foreach (WpfMedia.PathFigure wpfFigure in wpfCollection)
        {
            var figure = FromPathFigure(wpfFigure, frozen);
            collection.Add(figure);
        }

        return collection.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static PathGeometry? FromPathGeometry(WpfMedia.PathGeometry? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        var geometry = new PathGeometry
        {
            Figures = FromPathFigureCollection(wpfGeometry.Figures, frozen),
            FillRule = FromFillRule(wpfGeometry.FillRule),
            Transform = FromTransform(wpfGeometry.Transform, frozen)
        };

        return geometry.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static PathSegment? FromPathSegment(WpfMedia.PathSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        // Each case matches one of the seven concrete WPF segment classes. A segment of any other
        // type stops conversion with an InternalErrorException naming that type.
        switch (wpfSegment)
        {
            case WpfMedia.ArcSegment arcSegment:
                return FromArcSegment(arcSegment, frozen);

            case WpfMedia.BezierSegment bezierSegment:
                return FromBezierSegment(bezierSegment, frozen);

            case WpfMedia.LineSegment lineSegment:
                return FromLineSegment(lineSegment, frozen);

            case WpfMedia.PolyBezierSegment polyBezierSegment:
                return FromPolyBezierSegment(polyBezierSegment, frozen);

            case WpfMedia.PolyLineSegment polyLineSegment:
                return FromPolyLineSegment(polyLineSegment, frozen);

            case WpfMedia.PolyQuadraticBezierSegment polyQuadraticBezierSegment:
                return FromPolyQuadraticBezierSegment(polyQuadraticBezierSegment, frozen);

            case WpfMedia.QuadraticBezierSegment quadraticBezierSegment:
                return FromQuadraticBezierSegment(quadraticBezierSegment, frozen);

            default:
                throw new InternalErrorException("Unrecognized PathSegment type: " + wpfSegment.GetType().FullName);
        }
    }

    /// <summary>
    /// Segment order is preserved, which matters because each segment continues from the end point
    /// of the one before it.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfCollection))]
    public static PathSegmentCollection? FromPathSegmentCollection(WpfMedia.PathSegmentCollection? wpfCollection, bool frozen = false)
    {
        if (wpfCollection is null)
        {
            return null;
        }

        var collection = new PathSegmentCollection(wpfCollection.Count);

        foreach (WpfMedia.PathSegment wpfSegment in wpfCollection)
        {
            var segment = FromPathSegment(wpfSegment, frozen);
            collection.Add(segment);
        }

        return collection.FreezeIf(frozen);
    }

    /// <summary>
    /// Reinterprets the point's bytes instead of copying fields one by one. This depends on both
    /// types holding the same two doubles in the same order.
    /// </summary>
    public static Point2Double FromPoint(WpfPoint point)
    {
        return Unsafe.As<WpfPoint, Point2Double>(ref point);
    }

    /// <summary>
    /// Points are values, so only the collection itself is frozen; a null source gives null, and an
    /// empty one gives an empty collection.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfCollection))]
    public static PointCollection? FromPointCollection(WpfMedia.PointCollection? wpfCollection, bool frozen = false)
    {
        if (wpfCollection is null)
        {
            return null;
        }

        var collection = new PointCollection(wpfCollection.Count);

        foreach (WpfPoint wpfPoint in wpfCollection)
        {
            var point = FromPoint(wpfPoint);
            collection.Add(point);
        }

        return collection.FreezeIf(frozen);
    }

    /// <summary>
    /// The flat point list is copied unchanged, so a six-point source yields six points grouped the
    /// same way, and no check is made on the count.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static PolyBezierSegment? FromPolyBezierSegment(WpfMedia.PolyBezierSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        var segment = new PolyBezierSegment
        {
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Points = FromPointCollection(wpfSegment.Points, frozen)
        };

        return segment.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static PolyLineSegment? FromPolyLineSegment(WpfMedia.PolyLineSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        var segment = new PolyLineSegment
        {
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Points = FromPointCollection(wpfSegment.Points, frozen)
        };

        return segment.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static PolyQuadraticBezierSegment? FromPolyQuadraticBezierSegment(WpfMedia.PolyQuadraticBezierSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        // Like the other poly segments, the point list is converted with the same frozen flag so
        // it matches the segment's frozen state.
        var segment = new PolyQuadraticBezierSegment
        {
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Points = FromPointCollection(wpfSegment.Points, frozen)
        };

        return segment.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfSegment))]
    public static QuadraticBezierSegment? FromQuadraticBezierSegment(WpfMedia.QuadraticBezierSegment? wpfSegment, bool frozen = false)
    {
        if (wpfSegment is null)
        {
            return null;
        }

        var segment = new QuadraticBezierSegment
        {
            IsSmoothJoin = wpfSegment.IsSmoothJoin,
            IsStroked = wpfSegment.IsStroked,
            Point1 = FromPoint(wpfSegment.Point1),
            Point2 = FromPoint(wpfSegment.Point2)
        };

        return segment.FreezeIf(frozen);
    }

    /// <summary>
    /// Bit-for-bit reinterpretation with the same layout requirement as FromPoint. A WPF
    /// Rect.Empty, whose fields hold infinities, carries those infinities over unchanged.
    /// </summary>
    public static RectDouble FromRect(WpfRect rect)
    {
        return Unsafe.As<WpfRect, RectDouble>(ref rect);
    }

    [return: NotNullIfNotNull(nameof(wpfGeometry))]
    public static RectangleGeometry? FromRectangleGeometry(WpfMedia.RectangleGeometry? wpfGeometry, bool frozen = false)
    {
        if (wpfGeometry is null)
        {
            return null;
        }

        // Corner radii are copied as they are, so zero radii still mean square corners.
        var geometry = new RectangleGeometry
        {
            RadiusX = wpfGeometry.RadiusX,
            RadiusY = wpfGeometry.RadiusY,
            Rect = FromRect(wpfGeometry.Rect),
            Transform = FromTransform(wpfGeometry.Transform, frozen)
        };

        return geometry.FreezeIf(frozen);
    }

    /// <summary>
    /// Angle and centre are copied without unit conversion, so both sides must share WPF's
    /// convention of angles in degrees about the given centre.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static RotateTransform? FromRotateTransform(WpfMedia.RotateTransform? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        var transform = new RotateTransform
        {
            Angle = wpfTransform.Angle,
            CenterX = wpfTransform.CenterX,
            CenterY = wpfTransform.CenterY
        };

        return transform.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static ScaleTransform? FromScaleTransform(WpfMedia.ScaleTransform? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        // The centre and both scale factors are copied directly. A negative factor, such as ScaleX
        // = -1 for a horizontal mirror, passes through unchanged.
        var transform = new ScaleTransform
        {
            CenterX = wpfTransform.CenterX,
            CenterY = wpfTransform.CenterY,
            ScaleX = wpfTransform.ScaleX, 
            ScaleY = wpfTransform.ScaleY
        };

        return transform.FreezeIf(frozen);
    }

    /// <summary>
    /// Same reinterpretation approach as FromPoint, relying on matching width and height fields of
    /// type double.
    /// </summary>
    public static SizeDouble FromSize(WpfSize size)
    {
        return Unsafe.As<WpfSize, SizeDouble>(ref size);
    }

    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static SkewTransform? FromSkewTransform(WpfMedia.SkewTransform? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        // Both skew angles and the centre are copied directly and follow the same degree
        // convention as rotation.
        var transform = new SkewTransform
        {
            AngleX = wpfTransform.AngleX,
            AngleY = wpfTransform.AngleY,
            CenterX = wpfTransform.CenterX,
            CenterY = wpfTransform.CenterY
        };

        return transform.FreezeIf(frozen);
    }

    /// <summary>
    /// WPF's Counterclockwise maps to CounterClockwise here; any other value throws.
    /// </summary>
    public static SweepDirection FromSweepDirection(WpfMedia.SweepDirection sweepDirection)
    {
        return sweepDirection switch
        {
            WpfMedia.SweepDirection.Clockwise => SweepDirection.Clockwise,
            WpfMedia.SweepDirection.Counterclockwise => SweepDirection.CounterClockwise,
            _ => throw sweepDirection.InvalidEnumArgumentException(nameof(sweepDirection)),
        };
    }

    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static Transform? FromTransform(WpfMedia.Transform? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        // Each case matches one of the six concrete WPF transform classes. A TransformGroup
        // recurses back into this method for each child, and any other transform type throws
        // InternalErrorException.
        switch (wpfTransform)
        {
            case WpfMedia.MatrixTransform matrixTransform:
                return FromMatrixTransform(matrixTransform, frozen);

            case WpfMedia.RotateTransform rotateTransform:
                return FromRotateTransform(rotateTransform, frozen);

            case WpfMedia.ScaleTransform scaleTransform:
                return FromScaleTransform(scaleTransform, frozen);

            case WpfMedia.SkewTransform skewTransform:
                return FromSkewTransform(skewTransform, frozen);

            case WpfMedia.TransformGroup transformGroup:
                return FromTransformGroup(transformGroup, frozen);

            case WpfMedia.TranslateTransform translateTransform:
                return FromTranslateTransform(translateTransform, frozen);

            default:
                throw new InternalErrorException("Unrecognized Transform type: " + wpfTransform.GetType().FullName);
        }
    }

    /// <summary>
    /// Children are added in source order. That order has to be kept, because the transforms in a
    /// group are composed in sequence and reordering them changes the result.
    /// </summary>
    [return: NotNullIfNotNull(nameof(wpfCollection))]
    public static TransformCollection? FromTransformCollection(WpfMedia.TransformCollection? wpfCollection, bool frozen = false)
    {
        if (wpfCollection is null)
        {
            return null;
        }

        var collection = new TransformCollection(wpfCollection.Count);

        foreach (WpfMedia.Transform wpfTransform in wpfCollection)
        {
            var transform = FromTransform(wpfTransform, frozen);
            collection.Add(transform);
        }

        return collection.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static TransformGroup? FromTransformGroup(WpfMedia.TransformGroup? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        // Only the children collection is copied; the group has no other state to convert here.
        var transform = new TransformGroup
        {
            Children = FromTransformCollection(wpfTransform.Children, frozen)
        };

        return transform.FreezeIf(frozen);
    }

    [return: NotNullIfNotNull(nameof(wpfTransform))]
    public static TranslateTransform? FromTranslateTransform(WpfMedia.TranslateTransform? wpfTransform, bool frozen = false)
    {
        if (wpfTransform is null)
        {
            return null;
        }

        // Plain offset copy; X and Y become this transform's X and Y.
        var transform = new TranslateTransform
        {
            X = wpfTransform.X, 
            Y = wpfTransform.Y
        };

        return transform.FreezeIf(frozen);
    }
}
