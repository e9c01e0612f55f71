/*
 * Wraps drawing, filling, clipping, flushing and transform calls on a System.Drawing Graphics as
 * extension methods that return a Result instead of calling the Graphics member directly. Each
 * method packs its receiver and arguments into an action object whose type matches the Graphics
 * overload being wrapped. It passes that object to TryInvoke and returns the Result unchanged, so
 * the outcome reaches the caller as a value. The TryUseClip methods build the same clip-setting
 * action as their TrySetClip partners but return an IDisposable: they hand the action, with a new
 * ClipAccessor typed over Graphics and Region, to TrySaveRestoreDisposePropertyValue. These
 * wrappers read and write no fields; ordering rules come from the Graphics object itself, such as
 * transforms and clips accumulating until they are reset.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using PaintDotNet.Functional;

namespace PaintDotNet.Drawing;

internal static partial class SafeGraphicsExtensions
{
    /// <summary>
    /// Maps srcRect, measured in srcUnit, onto the parallelogram given by destPoints. GDI+ reads
    /// the three points as upper-left, upper-right and lower-left, so (0,0), (100,0), (0,50) gives
    /// an unrotated 100-by-50 target. imageAttr is annotated nullable and travels into the action
    /// as given.
    /// </summary>
    public static Result TryDrawImage(
        this Graphics graphics,
        Image image,
        Point[] destPoints,
        Rectangle srcRect,
        GraphicsUnit srcUnit,
        ImageAttributes? imageAttr)
    {
        return TryInvoke<DrawImage18Action>(
            new DrawImage18Action(
                graphics,
                image,
                destPoints,
                srcRect,
                srcUnit,
                imageAttr));
    }

    /// <summary>
    /// Scales the float source area (srcX, srcY, srcWidth, srcHeight), read in srcUnit, to fill
    /// destRect with no image attributes. For example, a 50-by-50 source drawn into a 100-by-100
    /// destRect is doubled on both axes.
    /// </summary>
    public static Result TryDrawImage(
        this Graphics graphics,
        Image image,
        Rectangle destRect,
        float srcX,
        float srcY,
        float srcWidth,
        float srcHeight,
        GraphicsUnit srcUnit)
    {
        return TryInvoke<DrawImage19Action>(
            new DrawImage19Action(
                graphics,
                image,
                destRect,
                srcX,
                srcY,
                srcWidth,
                srcHeight,
                srcUnit));
    }

    /// <summary>
    /// Uses the same float source-to-destRect mapping as the overload above, with imageAttrs
    /// carried into the action. A null value is permitted by the annotation and is passed through
    /// untouched.
    /// </summary>
    public static Result TryDrawImage(
        this Graphics graphics,
        Image image,
        Rectangle destRect,
        float srcX,
        float srcY,
        float srcWidth,
        float srcHeight,
        GraphicsUnit srcUnit,
        ImageAttributes? imageAttrs)
    {
        return TryInvoke<DrawImage20Action>(
            new DrawImage20Action(
                graphics,
                image,
                destRect,
                srcX,
                srcY,
                srcWidth,
                srcHeight,
                srcUnit,
                imageAttrs));
    }

    /// <summary>
    /// Integer counterpart of the source-rectangle draw. The coordinates stay ints all the way into
    /// the action, so this wrapper does no float conversion or rounding.
    /// </summary>
    public static Result TryDrawImage(
        this Graphics graphics,
        Image image,
        Rectangle destRect,
        int srcX,
        int srcY,
        int srcWidth,
        int srcHeight,
        GraphicsUnit srcUnit)
    {
        return TryInvoke<DrawImage21Action>(
            new DrawImage21Action(
                graphics,
                image,
                destRect,
                srcX,
                srcY,
                srcWidth,
                srcHeight,
                srcUnit));
    }

    /// <summary>
    /// Integer source rectangle plus optional ImageAttributes. Of the destRect overloads in this
    /// file, it carries the most arguments into its action.
    /// </summary>
    public static Result TryDrawImage(
        this Graphics graphics,
        Image image,
        Rectangle destRect,
        int srcX,
        int srcY,
        int srcWidth,
        int srcHeight,
        GraphicsUnit srcUnit,
        ImageAttributes? imageAttr)
    {
        return TryInvoke<DrawImage22Action>(
            new DrawImage22Action(
                graphics,
                image,
                destRect,
                srcX,
                srcY,
                srcWidth,
                srcHeight,
                srcUnit,
                imageAttr));
    }

    /// <summary>
    /// Draws the image with its top-left corner at point and sizes it from the image itself, with
    /// no size passed in. The library uses the image's physical size, so resolution rather than
    /// pixel count decides how large it appears.
    /// </summary>
    public static Result TryDrawImageUnscaled(
        this Graphics graphics,
        Image image,
        Point point)
    {
        return TryInvoke<DrawImageUnscaled1Action>(
            new DrawImageUnscaled1Action(
                graphics,
                image,
                point));
    }

    /// <summary>
    /// Same unscaled draw as the Point overload, with the location split into x and y.
    /// </summary>
    public static Result TryDrawImageUnscaled(
        this Graphics graphics,
        Image image,
        int x,
        int y)
    {
        return TryInvoke<DrawImageUnscaled2Action>(
            new DrawImageUnscaled2Action(
                graphics,
                image,
                x,
                y));
    }

    /// <summary>
    /// For an unscaled draw, only the location of rect decides placement; the library draws at
    /// rect.X and rect.Y and keeps the image's own size.
    /// </summary>
    public static Result TryDrawImageUnscaled(
        this Graphics graphics,
        Image image,
        Rectangle rect)
    {
        return TryInvoke<DrawImageUnscaled3Action>(
            new DrawImageUnscaled3Action(
                graphics,
                image,
                rect));
    }

    /// <summary>
    /// width and height are carried into the action, but the library's unscaled draw does not size
    /// the image from them. The image is placed at (x, y) at its own size.
    /// </summary>
    public static Result TryDrawImageUnscaled(
        this Graphics graphics,
        Image image,
        int x,
        int y,
        int width,
        int height)
    {
        return TryInvoke<DrawImageUnscaled4Action>(
            new DrawImageUnscaled4Action(
                graphics,
                image,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Draws the image unscaled at rect's location and crops it to rect. For example, a 200-by-200
    /// image drawn into a 50-by-50 rect shows only its top-left 50-by-50 part instead of spilling
    /// past rect.
    /// </summary>
    public static Result TryDrawImageUnscaledAndClipped(
        this Graphics graphics,
        Image image,
        Rectangle rect)
    {
        return TryInvoke<DrawImageUnscaledAndClipped1Action>(
            new DrawImageUnscaledAndClipped1Action(
                graphics,
                image,
                rect));
    }

    /// <summary>
    /// Draws one segment from pt1 to pt2 with pen. The four line overloads differ only in float
    /// versus int coordinates and in points versus separate values.
    /// </summary>
    public static Result TryDrawLine(
        this Graphics graphics,
        Pen pen,
        PointF pt1,
        PointF pt2)
    {
        return TryInvoke<DrawLine1Action>(
            new DrawLine1Action(
                graphics,
                pen,
                pt1,
                pt2));
    }

    /// <summary>
    /// Integer-coordinate line; for example, (0,0) to (10,0) strokes a horizontal segment ten units
    /// long in world coordinates.
    /// </summary>
    public static Result TryDrawLine(
        this Graphics graphics,
        Pen pen,
        int x1,
        int y1,
        int x2,
        int y2)
    {
        return TryInvoke<DrawLine2Action>(
            new DrawLine2Action(
                graphics,
                pen,
                x1,
                y1,
                x2,
                y2));
    }

    /// <summary>
    /// Integer Point form of the single-segment line.
    /// </summary>
    public static Result TryDrawLine(
        this Graphics graphics,
        Pen pen,
        Point pt1,
        Point pt2)
    {
        return TryInvoke<DrawLine3Action>(
            new DrawLine3Action(
                graphics,
                pen,
                pt1,
                pt2));
    }

    /// <summary>
    /// Float form of the single-segment line with separate coordinates, which allows sub-pixel
    /// endpoints.
    /// </summary>
    public static Result TryDrawLine(
        this Graphics graphics,
        Pen pen,
        float x1,
        float y1,
        float x2,
        float y2)
    {
        return TryInvoke<DrawLine4Action>(
            new DrawLine4Action(
                graphics,
                pen,
                x1,
                y1,
                x2,
                y2));
    }

    /// <summary>
    /// Joins each point to the next and leaves the figure open, so four points give three segments.
    /// The array reference is handed to the action as is.
    /// </summary>
    public static Result TryDrawLines(
        this Graphics graphics,
        Pen pen,
        PointF[] points)
    {
        return TryInvoke<DrawLines1Action>(
            new DrawLines1Action(
                graphics,
                pen,
                points));
    }

    /// <summary>
    /// Integer-point form of the open polyline.
    /// </summary>
    public static Result TryDrawLines(
        this Graphics graphics,
        Pen pen,
        Point[] points)
    {
        return TryInvoke<DrawLines2Action>(
            new DrawLines2Action(
                graphics,
                pen,
                points));
    }

    /// <summary>
    /// Strokes every figure in path with pen and leaves the interior unpainted; TryFillPath below
    /// paints the interior.
    /// </summary>
    public static Result TryDrawPath(
        this Graphics graphics,
        Pen pen,
        GraphicsPath path)
    {
        return TryInvoke<DrawPath1Action>(
            new DrawPath1Action(
                graphics,
                pen,
                path));
    }

    /// <summary>
    /// Outlines a wedge of the ellipse bounded by rect. Angles are in degrees measured clockwise
    /// from the x-axis, so startAngle 0 with sweepAngle 90 covers the lower-right quarter on a
    /// y-down surface.
    /// </summary>
    public static Result TryDrawPie(
        this Graphics graphics,
        Pen pen,
        RectangleF rect,
        float startAngle,
        float sweepAngle)
    {
        return TryInvoke<DrawPie1Action>(
            new DrawPie1Action(
                graphics,
                pen,
                rect,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Pie outline whose bounding box arrives as separate float values instead of a RectangleF.
    /// </summary>
    public static Result TryDrawPie(
        this Graphics graphics,
        Pen pen,
        float x,
        float y,
        float width,
        float height,
        float startAngle,
        float sweepAngle)
    {
        return TryInvoke<DrawPie2Action>(
            new DrawPie2Action(
                graphics,
                pen,
                x,
                y,
                width,
                height,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Pie outline with an integer bounding rectangle but float angles, so fractional degrees are
    /// still possible here.
    /// </summary>
    public static Result TryDrawPie(
        this Graphics graphics,
        Pen pen,
        Rectangle rect,
        float startAngle,
        float sweepAngle)
    {
        return TryInvoke<DrawPie3Action>(
            new DrawPie3Action(
                graphics,
                pen,
                rect,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Every argument here is an int, including both angles, so callers cannot express fractional
    /// degrees through this overload.
    /// </summary>
    public static Result TryDrawPie(
        this Graphics graphics,
        Pen pen,
        int x,
        int y,
        int width,
        int height,
        int startAngle,
        int sweepAngle)
    {
        return TryInvoke<DrawPie4Action>(
            new DrawPie4Action(
                graphics,
                pen,
                x,
                y,
                width,
                height,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Unlike TryDrawLines, this closes the figure. Four points give four edges, including the one
    /// from the last point back to the first.
    /// </summary>
    public static Result TryDrawPolygon(
        this Graphics graphics,
        Pen pen,
        PointF[] points)
    {
        return TryInvoke<DrawPolygon1Action>(
            new DrawPolygon1Action(
                graphics,
                pen,
                points));
    }

    /// <summary>
    /// Integer-point form of the closed polygon outline.
    /// </summary>
    public static Result TryDrawPolygon(
        this Graphics graphics,
        Pen pen,
        Point[] points)
    {
        return TryInvoke<DrawPolygon2Action>(
            new DrawPolygon2Action(
                graphics,
                pen,
                points));
    }

    /// <summary>
    /// Outlines rect with pen; the float and int rectangle overloads differ only in coordinate type
    /// and in how the rectangle is packaged.
    /// </summary>
    public static Result TryDrawRectangle(
        this Graphics graphics,
        Pen pen,
        RectangleF rect)
    {
        return TryInvoke<DrawRectangle1Action>(
            new DrawRectangle1Action(
                graphics,
                pen,
                rect));
    }

    /// <summary>
    /// Integer Rectangle form of the single outline.
    /// </summary>
    public static Result TryDrawRectangle(
        this Graphics graphics,
        Pen pen,
        Rectangle rect)
    {
        return TryInvoke<DrawRectangle2Action>(
            new DrawRectangle2Action(
                graphics,
                pen,
                rect));
    }

    /// <summary>
    /// Float outline with position and size passed as separate values.
    /// </summary>
    public static Result TryDrawRectangle(
        this Graphics graphics,
        Pen pen,
        float x,
        float y,
        float width,
        float height)
    {
        return TryInvoke<DrawRectangle3Action>(
            new DrawRectangle3Action(
                graphics,
                pen,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Integer outline with position and size passed as separate values.
    /// </summary>
    public static Result TryDrawRectangle(
        this Graphics graphics,
        Pen pen,
        int x,
        int y,
        int width,
        int height)
    {
        return TryInvoke<DrawRectangle4Action>(
            new DrawRectangle4Action(
                graphics,
                pen,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Outlines every rectangle in rects through one wrapped call, so one Result covers the whole
    /// array rather than one per rectangle.
    /// </summary>
    public static Result TryDrawRectangles(
        this Graphics graphics,
        Pen pen,
        RectangleF[] rects)
    {
        return TryInvoke<DrawRectangles1Action>(
            new DrawRectangles1Action(
                graphics,
                pen,
                rects));
    }

    /// <summary>
    /// Integer form of the batched rectangle outline.
    /// </summary>
    public static Result TryDrawRectangles(
        this Graphics graphics,
        Pen pen,
        Rectangle[] rects)
    {
        return TryInvoke<DrawRectangles2Action>(
            new DrawRectangles2Action(
                graphics,
                pen,
                rects));
    }

    /// <summary>
    /// Draws s with font and brush starting at (x, y). No StringFormat is passed, so default
    /// alignment and wrapping apply.
    /// </summary>
    public static Result TryDrawString(
        this Graphics graphics,
        string s,
        Font font,
        Brush brush,
        float x,
        float y)
    {
        return TryInvoke<DrawString1Action>(
            new DrawString1Action(
                graphics,
                s,
                font,
                brush,
                x,
                y));
    }

    /// <summary>
    /// Same origin-based text draw, with the origin given as a PointF.
    /// </summary>
    public static Result TryDrawString(
        this Graphics graphics,
        string s,
        Font font,
        Brush brush,
        PointF point)
    {
        return TryInvoke<DrawString3Action>(
            new DrawString3Action(
                graphics,
                s,
                font,
                brush,
                point));
    }

    /// <summary>
    /// Origin-based text draw with an optional StringFormat; null is allowed by the annotation and
    /// reaches the action unchanged.
    /// </summary>
    public static Result TryDrawString(
        this Graphics graphics,
        string s,
        Font font,
        Brush brush,
        float x,
        float y,
        StringFormat? format)
    {
        return TryInvoke<DrawString5Action>(
            new DrawString5Action(
                graphics,
                s,
                font,
                brush,
                x,
                y,
                format));
    }

    /// <summary>
    /// PointF origin plus optional StringFormat.
    /// </summary>
    public static Result TryDrawString(
        this Graphics graphics,
        string s,
        Font font,
        Brush brush,
        PointF point,
        StringFormat? format)
    {
        return TryInvoke<DrawString7Action>(
            new DrawString7Action(
                graphics,
                s,
                font,
                brush,
                point,
                format));
    }

    /// <summary>
    /// Lays the text out inside layoutRectangle rather than from a single origin, so the library
    /// can wrap lines within the rectangle's width.
    /// </summary>
    public static Result TryDrawString(
        this Graphics graphics,
        string s,
        Font? font,
        Brush brush,
        RectangleF layoutRectangle)
    {
        return TryInvoke<DrawString9Action>(
            new DrawString9Action(
                graphics,
                s,
                font,
                brush,
                layoutRectangle));
    }

    /// <summary>
    /// Rectangle layout plus an optional StringFormat, which governs alignment and trimming inside
    /// layoutRectangle.
    /// </summary>
    public static Result TryDrawString(
        this Graphics graphics,
        string? s,
        Font font,
        Brush brush,
        RectangleF layoutRectangle,
        StringFormat? format)
    {
        return TryInvoke<DrawString11Action>(
            new DrawString11Action(
                graphics,
                s,
                font,
                brush,
                layoutRectangle,
                format));
    }

    /// <summary>
    /// Subtracts rect from the current clip, so later drawing inside rect is suppressed until the
    /// clip is reset or replaced.
    /// </summary>
    public static Result TryExcludeClip(
        this Graphics graphics,
        Rectangle rect)
    {
        return TryInvoke<ExcludeClip1Action>(
            new ExcludeClip1Action(
                graphics,
                rect));
    }

    /// <summary>
    /// Subtracts region from the current clip; same effect as the rectangle form, for shapes that
    /// are not rectangular.
    /// </summary>
    public static Result TryExcludeClip(
        this Graphics graphics,
        Region region)
    {
        return TryInvoke<ExcludeClip2Action>(
            new ExcludeClip2Action(
                graphics,
                region));
    }

    /// <summary>
    /// Fills a closed cardinal spline through points, using the library's default fill mode and
    /// tension.
    /// </summary>
    public static Result TryFillClosedCurve(
        this Graphics graphics,
        Brush brush,
        PointF[] points)
    {
        return TryInvoke<FillClosedCurve1Action>(
            new FillClosedCurve1Action(
                graphics,
                brush,
                points));
    }

    /// <summary>
    /// fillmode decides which overlapping parts count as inside: Alternate leaves regions crossed
    /// an even number of times empty, while Winding also uses the direction of the outline.
    /// </summary>
    public static Result TryFillClosedCurve(
        this Graphics graphics,
        Brush brush,
        PointF[] points,
        FillMode fillmode)
    {
        return TryInvoke<FillClosedCurve2Action>(
            new FillClosedCurve2Action(
                graphics,
                brush,
                points,
                fillmode));
    }

    /// <summary>
    /// tension sets how far the curve bows between points: 0 gives straight segments, and larger
    /// values give rounder curves.
    /// </summary>
    public static Result TryFillClosedCurve(
        this Graphics graphics,
        Brush brush,
        PointF[] points,
        FillMode fillmode,
        float tension)
    {
        return TryInvoke<FillClosedCurve3Action>(
            new FillClosedCurve3Action(
                graphics,
                brush,
                points,
                fillmode,
                tension));
    }

    /// <summary>
    /// Integer-point form of the default closed-curve fill.
    /// </summary>
    public static Result TryFillClosedCurve(
        this Graphics graphics,
        Brush brush,
        Point[] points)
    {
        return TryInvoke<FillClosedCurve4Action>(
            new FillClosedCurve4Action(
                graphics,
                brush,
                points));
    }

    /// <summary>
    /// Integer points with an explicit fill mode and default tension.
    /// </summary>
    public static Result TryFillClosedCurve(
        this Graphics graphics,
        Brush brush,
        Point[] points,
        FillMode fillmode)
    {
        return TryInvoke<FillClosedCurve5Action>(
            new FillClosedCurve5Action(
                graphics,
                brush,
                points,
                fillmode));

    }

    /// <summary>
    /// Integer points with both fill mode and tension given explicitly.
    /// </summary>
    public static Result TryFillClosedCurve(
        this Graphics graphics,
        Brush brush,
        Point[] points,
        FillMode fillmode,
        float tension)
    {
        return TryInvoke<FillClosedCurve6Action>(
            new FillClosedCurve6Action(
                graphics,
                brush,
                points,
                fillmode,
                tension));
    }

    /// <summary>
    /// Fills the ellipse inscribed in rect. The four ellipse overloads differ only in float versus
    /// int and in rectangle versus separate values.
    /// </summary>
    public static Result TryFillEllipse(
        this Graphics graphics,
        Brush brush,
        RectangleF rect)
    {
        return TryInvoke<FillEllipse1Action>(
            new FillEllipse1Action(
                graphics,
                brush,
                rect));
    }

    /// <summary>
    /// Float ellipse fill with bounds passed as separate values.
    /// </summary>
    public static Result TryFillEllipse(
        this Graphics graphics,
        Brush brush,
        float x,
        float y,
        float width,
        float height)
    {
        return TryInvoke<FillEllipse2Action>(
            new FillEllipse2Action(
                graphics,
                brush,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Integer Rectangle form of the ellipse fill.
    /// </summary>
    public static Result TryFillEllipse(
        this Graphics graphics,
        Brush brush,
        Rectangle rect)
    {
        return TryInvoke<FillEllipse3Action>(
            new FillEllipse3Action(
                graphics,
                brush,
                rect));
    }

    /// <summary>
    /// Integer ellipse fill with bounds passed as separate values.
    /// </summary>
    public static Result TryFillEllipse(
        this Graphics graphics,
        Brush brush,
        int x,
        int y,
        int width,
        int height)
    {
        return TryInvoke<FillEllipse4Action>(
            new FillEllipse4Action(
                graphics,
                brush,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Paints the interior of path with brush and draws no outline; pair it with TryDrawPath to get
    /// both.
    /// </summary>
    public static Result TryFillPath(
        this Graphics graphics,
        Brush brush,
        GraphicsPath path)
    {
        return TryInvoke<FillPath1Action>(
            new FillPath1Action(
                graphics,
                brush,
                path));
    }

    /// <summary>
    /// Fills a wedge of the ellipse bounded by an integer rect, with float angles in degrees
    /// measured clockwise from the x-axis.
    /// </summary>
    public static Result TryFillPie(
        this Graphics graphics,
        Brush brush,
        Rectangle rect,
        float startAngle,
        float sweepAngle)
    {
        return TryInvoke<FillPie1Action>(
            new FillPie1Action(
                graphics,
                brush,
                rect,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Float-rectangle form of the filled wedge.
    /// </summary>
    public static Result TryFillPie(
        this Graphics graphics,
        Brush brush,
        RectangleF rect,
        float startAngle,
        float sweepAngle)
    {
        return TryInvoke<FillPie2Action>(
            new FillPie2Action(
                graphics,
                brush,
                rect,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Filled wedge with the float bounding box passed as separate values.
    /// </summary>
    public static Result TryFillPie(
        this Graphics graphics,
        Brush brush,
        float x,
        float y,
        float width,
        float height,
        float startAngle,
        float sweepAngle)
    {
        return TryInvoke<FillPie3Action>(
            new FillPie3Action(
                graphics,
                brush,
                x,
                y,
                width,
                height,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// All-integer filled wedge; the angles are ints, so fractional degrees cannot be expressed
    /// here.
    /// </summary>
    public static Result TryFillPie(
        this Graphics graphics,
        Brush brush,
        int x,
        int y,
        int width,
        int height,
        int startAngle,
        int sweepAngle)
    {
        return TryInvoke<FillPie4Action>(
            new FillPie4Action(
                graphics,
                brush,
                x,
                y,
                width,
                height,
                startAngle,
                sweepAngle));
    }

    /// <summary>
    /// Fills the polygon using the library default fill mode, Alternate, which matters only when
    /// edges cross each other.
    /// </summary>
    public static Result TryFillPolygon(
        this Graphics graphics,
        Brush brush,
        PointF[] points)
    {
        return TryInvoke<FillPolygon1Action>(
            new FillPolygon1Action(
                graphics,
                brush,
                points));
    }

    /// <summary>
    /// Float polygon fill with an explicit fillMode; for a self-crossing star, Winding fills the
    /// centre while Alternate leaves it empty.
    /// </summary>
    public static Result TryFillPolygon(
        this Graphics graphics,
        Brush brush,
        PointF[] points,
        FillMode fillMode)
    {
        return TryInvoke<FillPolygon2Action>(
            new FillPolygon2Action(
                graphics,
                brush,
                points,
                fillMode));
    }

    /// <summary>
    /// Integer-point polygon fill with the default fill mode.
    /// </summary>
    public static Result TryFillPolygon(
        this Graphics graphics,
        Brush brush,
        Point[] points)
    {
        return TryInvoke<FillPolygon3Action>(
            new FillPolygon3Action(
                graphics,
                brush,
                points));
    }

    /// <summary>
    /// Integer-point polygon fill with an explicit fill mode.
    /// </summary>
    public static Result TryFillPolygon(
        this Graphics graphics,
        Brush brush,
        Point[] points,
        FillMode fillMode)
    {
        return TryInvoke<FillPolygon4Action>(
            new FillPolygon4Action(
                graphics,
                brush,
                points,
                fillMode));
    }

    /// <summary>
    /// Fills rect with brush; the four rectangle-fill overloads differ only in coordinate type and
    /// packaging.
    /// </summary>
    public static Result TryFillRectangle(
        this Graphics graphics,
        Brush brush,
        RectangleF rect)
    {
        return TryInvoke<FillRectangle1Action>(
            new FillRectangle1Action(
                graphics,
                brush,
                rect));
    }

    /// <summary>
    /// Float rectangle fill with position and size passed as separate values.
    /// </summary>
    public static Result TryFillRectangle(
        this Graphics graphics,
        Brush brush,
        float x,
        float y,
        float width,
        float height)
    {
        return TryInvoke<FillRectangle2Action>(
            new FillRectangle2Action(
                graphics,
                brush,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Integer Rectangle form of the fill.
    /// </summary>
    public static Result TryFillRectangle(
        this Graphics graphics,
        Brush brush,
        Rectangle rect)
    {
        return TryInvoke<FillRectangle3Action>(
            new FillRectangle3Action(
                graphics,
                brush,
                rect));
    }

    /// <summary>
    /// Integer fill with position and size passed as separate values.
    /// </summary>
    public static Result TryFillRectangle(
        this Graphics graphics,
        Brush brush,
        int x,
        int y,
        int width,
        int height)
    {
        return TryInvoke<FillRectangle4Action>(
            new FillRectangle4Action(
                graphics,
                brush,
                x,
                y,
                width,
                height));
    }

    /// <summary>
    /// Fills all of rects through one wrapped call, so the single Result covers the whole batch.
    /// </summary>
    public static Result TryFillRectangles(
        this Graphics graphics,
        Brush brush,
        RectangleF[] rects)
    {
        return TryInvoke<FillRectangles1Action>(
            new FillRectangles1Action(
                graphics,
                brush,
                rects));
    }

    /// <summary>
    /// Integer form of the batched rectangle fill.
    /// </summary>
    public static Result TryFillRectangles(
        this Graphics graphics,
        Brush brush,
        Rectangle[] rects)
    {
        return TryInvoke<FillRectangles2Action>(
            new FillRectangles2Action(
                graphics,
                brush,
                rects));
    }

    /// <summary>
    /// Fills region, which lets shapes combined by region operations be painted in one step.
    /// </summary>
    public static Result TryFillRegion(
        this Graphics graphics,
        Brush brush,
        Region region)
    {
        return TryInvoke<FillRegion1Action>(
            new FillRegion1Action(
                graphics,
                brush,
                region));
    }

    /// <summary>
    /// Asks the library to flush pending graphics operations and returns without waiting for them
    /// to finish.
    /// </summary>
    public static Result TryFlush(
        this Graphics graphics)
    {
        return TryInvoke<Flush1Action>(
            new Flush1Action(
                graphics));
    }

    /// <summary>
    /// intention chooses the behaviour: Flush returns at once, while Sync waits until pending
    /// operations have finished.
    /// </summary>
    public static Result TryFlush(
        this Graphics graphics,
        FlushIntention intention)
    {
        return TryInvoke<Flush2Action>(
            new Flush2Action(
                graphics,
                intention));
    }

    /// <summary>
    /// Intersects the current clip with rect, so the clip can only shrink. For example, a clip of
    /// (0,0,100,100) intersected with (50,50,100,100) leaves (50,50,50,50).
    /// </summary>
    public static Result TryIntersectClip(
        this Graphics graphics,
        Rectangle rect)
    {
        return TryInvoke<IntersectClip1Action>(
            new IntersectClip1Action(
                graphics,
                rect));
    }

    /// <summary>
    /// Float-rectangle form of the clip intersection.
    /// </summary>
    public static Result TryIntersectClip(
        this Graphics graphics,
        RectangleF rect)
    {
        return TryInvoke<IntersectClip2Action>(
            new IntersectClip2Action(
                graphics,
                rect));
    }

    /// <summary>
    /// Intersects the current clip with region, for shapes that are not rectangular.
    /// </summary>
    public static Result TryIntersectClip(
        this Graphics graphics,
        Region region)
    {
        return TryInvoke<IntersectClip3Action>(
            new IntersectClip3Action(
                graphics,
                region));
    }

    /// <summary>
    /// Multiplies the world transform by matrix using the library's default order, Prepend, so
    /// matrix acts on coordinates before the existing transform does.
    /// </summary>
    public static Result TryMultiplyTransform(
        this Graphics graphics,
        Matrix matrix)
    {
        return TryInvoke<MultiplyTransform1Action>(
            new MultiplyTransform1Action(
                graphics,
                matrix));
    }

    /// <summary>
    /// order picks Prepend or Append. With an existing scale of 2, prepending a translation of 10
    /// maps x to (x+10)*2, while appending maps it to 2x+10.
    /// </summary>
    public static Result TryMultiplyTransform(
        this Graphics graphics,
        Matrix matrix,
        MatrixOrder order)
    {
        return TryInvoke<MultiplyTransform2Action>(
            new MultiplyTransform2Action(
                graphics,
                matrix,
                order));
    }

    /// <summary>
    /// Makes the clip unbounded again, undoing earlier set, intersect and exclude clip calls in one
    /// step.
    /// </summary>
    public static Result TryResetClip(
        this Graphics graphics)
    {
        return TryInvoke<ResetClip1Action>(
            new ResetClip1Action(
                graphics));
    }

    /// <summary>
    /// Restores the identity world transform, clearing any rotation, scaling or multiplication that
    /// has built up.
    /// </summary>
    public static Result TryResetTransform(
        this Graphics graphics)
    {
        return TryInvoke<ResetTransform1Action>(
            new ResetTransform1Action(
                graphics));
    }

    /// <summary>
    /// angle is in degrees and is combined with the current transform using the default order, so
    /// repeated calls add up: two 45-degree calls rotate by 90.
    /// </summary>
    public static Result TryRotateTransform(
        this Graphics graphics,
        float angle)
    {
        return TryInvoke<RotateTransform1Action>(
            new RotateTransform1Action(
                graphics,
                angle));
    }

    /// <summary>
    /// Rotation with an explicit MatrixOrder, which decides whether it acts before or after the
    /// existing transform.
    /// </summary>
    public static Result TryRotateTransform(
        this Graphics graphics,
        float angle,
        MatrixOrder order)
    {
        return TryInvoke<RotateTransform2Action>(
            new RotateTransform2Action(
                graphics,
                angle,
                order));
    }

    /// <summary>
    /// Scales world coordinates: starting from an identity transform, sx 2 and sy 3 map the point
    /// (1,1) to (2,3).
    /// </summary>
    public static Result TryScaleTransform(
        this Graphics graphics,
        float sx,
        float sy)
    {
        return TryInvoke<ScaleTransform1Action>(
            new ScaleTransform1Action(
                graphics,
                sx,
                sy));
    }

    /// <summary>
    /// Scaling with an explicit MatrixOrder; see the multiply-transform overload above for how the
    /// order changes the result.
    /// </summary>
    public static Result TryScaleTransform(
        this Graphics graphics,
        float sx,
        float sy,
        MatrixOrder order)
    {
        return TryInvoke<ScaleTransform2Action>(
            new ScaleTransform2Action(
                graphics,
                sx,
                sy,
                order));
    }

    /// <summary>
    /// Replaces this graphics object's clip with the clip of g.
    /// </summary>
    public static Result TrySetClip(
        this Graphics graphics,
        Graphics g)
    {
        return TryInvoke<SetClip1Action>(
            new SetClip1Action(
                graphics,
                g));
    }

    /// <summary>
    /// Returns an IDisposable instead of a Result, so a failure is not handed back as a Result
    /// value. The caller owns the returned object and is expected to dispose it, for example with a
    /// using block.
    /// </summary>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        Graphics g)
    {
        // The SetClip1Action here is the one TrySetClip builds, but it is handed over rather than
        // passed to TryInvoke. When it runs is decided by TrySaveRestoreDisposePropertyValue, and
        // the type arguments tie the ClipAccessor to a Graphics owner and a Region value.
        var result = TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip1Action>(
            new ClipAccessor(),
            graphics,
            new SetClip1Action(
                graphics,
                g));
        return result;
    }

    /// <summary>
    /// combineMode merges g's clip into the current clip instead of replacing it outright, for
    /// example by Intersect or Union.
    /// </summary>
    public static Result TrySetClip(
        this Graphics graphics,
        Graphics g,
        CombineMode combineMode)
    {
        return TryInvoke<SetClip2Action>(
            new SetClip2Action(
                graphics,
                g,
                combineMode));
    }

    /// <summary>
    /// Disposable counterpart of the combine-mode TrySetClip, built on the same SetClip2Action.
    /// </summary>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        Graphics g,
        CombineMode combineMode)
    {
        var result = TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip2Action>(
            new ClipAccessor(),
            graphics,
            new SetClip2Action(
                graphics,
                g,
                combineMode));
        return result;
    }

    /// <summary>
    /// Replaces the clip with rect.
    /// </summary>
    public static Result TrySetClip(
        this Graphics graphics,
        Rectangle rect)
    {
        return TryInvoke<SetClip3Action>(
            new SetClip3Action(
                graphics,
                rect));
    }

    /// <summary>
    /// Disposable counterpart of the Rectangle TrySetClip; the returned object should be disposed
    /// by the caller.
    /// </summary>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        Rectangle rect)
    {
        var result = TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip3Action>(
            new ClipAccessor(),
            graphics,
            new SetClip3Action(
                graphics,
                rect));
        return result;
    }

    /// <summary>
    /// Combines rect with the current clip using combineMode; with Replace it behaves like the
    /// single-argument overload.
    /// </summary>
    public static Result TrySetClip(
        this Graphics graphics,
        Rectangle rect,
        CombineMode combineMode)
    {
        return TryInvoke<SetClip4Action>(
            new SetClip4Action(
                graphics,
                rect,
                combineMode));
    }

    /// <summary>
    /// Disposable counterpart of the Rectangle and combine-mode TrySetClip, built on
    /// SetClip4Action.
    /// </summary>
    public static IDisposable TryUseClip(
        this Graphics graphics,
        Rectangle rect,
        CombineMode combineMode)
    {
        var result = TrySaveRestoreDisposePropertyValue<ClipAccessor, Graphics, Region, SetClip4Action>(
            new ClipAccessor(),
            graphics,
            new SetClip4Action(
                graphics,
                rect,
                combineMode));
        return result;
    }

    /// <summary>
    /// Float-rectangle clip replacement.
    /// </summary>
    public static Result TrySetClip(
        this Graphics graphics,
        RectangleF rect)
    {
        return TryInvoke<SetClip5Action>(
            new SetClip5Action(
                graphics,
                rect));
    }
}
