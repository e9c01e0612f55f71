/*
 * Wraps individual System.Drawing Graphics draw calls as small readonly structs that implement
 * IAction, so a drawing call can be built as a value and run later through Invoke. Each struct
 * captures one Graphics together with the exact arguments of one overload, and its Invoke forwards
 * them unchanged to the matching Graphics method. Nothing runs when a struct is constructed;
 * drawing happens only when Invoke is called, and then once per call. Arrays, pens, icons, images
 * and ImageAttributes are held by reference rather than copied, so they must stay alive and
 * unchanged until Invoke runs.
 */
using PaintDotNet.Functional;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Drawing;

internal static partial class SafeGraphicsExtensions
{
    private readonly partial struct DrawClosedCurve3Action : IAction
    {
        /// <summary>
        /// Stores only references; the points array is not copied, so editing its elements after
        /// construction but before Invoke changes the closed curve that is drawn.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawClosedCurve3Action(Graphics graphics, Pen pen, Point[] points)
        {
            // All three assignments must happen here because a readonly struct's fields can be set
            // only in a constructor.
            this.graphics = graphics;
            this.pen = pen;
            this.points = points;
        }

        /// <summary>
        /// Draws a closed cardinal spline through every point, joining the last point back to the
        /// first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawClosedCurve(pen, points);
    }

    /// <summary>
    /// Primary-constructor parameters used in Invoke are captured as the struct's state, so these
    /// values are fixed at construction just like explicit readonly fields.
    /// </summary>
    private readonly struct DrawClosedCurve4Action(
        Graphics graphics,
        Pen pen,
        Point[] points,
        float tension,
        FillMode fillmode) : IAction
    {
        /// <summary>
        /// Tension sets how tightly the curve bends; 0 draws straight segments between the points,
        /// and larger values give rounder curves.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawClosedCurve(pen, points, tension, fillmode);
    }

    private readonly struct DrawCurve1Action(
        Graphics graphics,
        Pen pen,
        PointF[] points) : IAction
    {
        /// <summary>
        /// Float-precision counterpart of the Point[] curve action below; the curve passes through
        /// each point in order and is left open.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points);
    }

    private readonly struct DrawCurve2Action(
        Graphics graphics,
        Pen pen,
        PointF[] points,
        float tension) : IAction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points, tension);
    }

    /// <summary>
    /// Offset and numberOfSegments select a slice of the points to draw.
    /// </summary>
    private readonly struct DrawCurve3Action(
        Graphics graphics,
        Pen pen,
        PointF[] points,
        int offset,
        int numberOfSegments) : IAction
    {
        /// <summary>
        /// Drawing starts at points[offset] and covers numberOfSegments spans; for example, five
        /// points with offset 1 and 2 segments draw from points[1] through points[3], while
        /// neighbouring points can still shape the tangents.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points, offset, numberOfSegments);
    }

    private readonly struct DrawCurve4Action(
        Graphics graphics,
        Pen pen,
        PointF[] points,
        int offset,
        int numberOfSegments,
        float tension) : IAction
    {
        /// <summary>
        /// Same slice rule as the offset overload, with the tension applied as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points, offset, numberOfSegments, tension);
    }

    private readonly struct DrawCurve5Action(
        Graphics graphics,
        Pen pen,
        Point[] points) : IAction
    {
        /// <summary>
        /// Integer-point form with no tension argument, so the Graphics default tension is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points);
    }

    private readonly struct DrawCurve6Action(
        Graphics graphics,
        Pen pen,
        Point[] points,
        float tension) : IAction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points, tension);
    }

    private readonly struct DrawCurve7Action(
        Graphics graphics,
        Pen pen,
        Point[] points,
        int offset,
        int numberOfSegments,
        float tension) : IAction
    {
        /// <summary>
        /// Integer-point slice with explicit tension; offset plus numberOfSegments must stay inside
        /// the array or the Graphics call rejects it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawCurve(pen, points, offset, numberOfSegments, tension);
    }

    private readonly struct DrawEllipse1Action(
        Graphics graphics,
        Pen pen,
        RectangleF rect) : IAction
    {
        /// <summary>
        /// The ellipse is inscribed in rect; a square rect such as 10,10,40,40 gives a circle of
        /// diameter 40.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawEllipse(pen, rect);
    }

    private readonly struct DrawEllipse2Action(
        Graphics graphics,
        Pen pen,
        float x,
        float y,
        float width,
        float height) : IAction
    {
        /// <summary>
        /// x and y are the top-left corner of the bounding box, not the centre.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawEllipse(pen, x, y, width, height);
    }

    private readonly struct DrawEllipse3Action(
        Graphics graphics,
        Pen pen,
        Rectangle rect) : IAction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawEllipse(pen, rect);
    }

    private readonly struct DrawEllipse4Action(
        Graphics graphics,
        Pen pen,
        int x,
        int y,
        int width,
        int height) : IAction
    {
        /// <summary>
        /// Integer form of the bounding-box ellipse; a zero width or height gives a degenerate
        /// ellipse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawEllipse(pen, x, y, width, height);
    }

    private readonly struct DrawIcon1Action(
        Graphics graphics,
        Icon icon,
        int x,
        int y) : IAction
    {
        /// <summary>
        /// Draws the icon at its own size with its top-left corner at x,y.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawIcon(icon, x, y);
    }

    private readonly struct DrawIcon2Action(
        Graphics graphics,
        Icon icon,
        Rectangle targetRect) : IAction
    {
        /// <summary>
        /// Scales the icon to fill targetRect.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawIcon(icon, targetRect);
    }

    private readonly struct DrawIconUnstretched1Action(
        Graphics graphics,
        Icon icon,
        Rectangle targetRect) : IAction
    {
        /// <summary>
        /// Unlike the stretched form, the icon keeps its own size and is clipped to targetRect if
        /// larger.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawIconUnstretched(icon, targetRect);
    }

    private readonly struct DrawImage1Action(
        Graphics graphics,
        Image image,
        PointF point) : IAction
    {
        /// <summary>
        /// With no size given, the drawn size comes from the image's physical size, which depends
        /// on its resolution, so it can differ from its pixel size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, point);
    }

    private readonly struct DrawImage2Action(
        Graphics graphics,
        Image image,
        float x,
        float y) : IAction
    {
        /// <summary>
        /// Same sizing rule as the PointF form, with the corner passed as separate floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, x, y);
    }

    private readonly struct DrawImage3Action(
        Graphics graphics,
        Image image,
        RectangleF rect) : IAction
    {
        /// <summary>
        /// Scales the whole image to fit rect, changing its aspect ratio if rect's differs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, rect);
    }

    private readonly struct DrawImage4Action(
        Graphics graphics,
        Image image,
        float x,
        float y,
        float width,
        float height) : IAction
    {
        /// <summary>
        /// Scales the whole image into the box at x,y with the given width and height.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, x, y, width, height);
    }

    private readonly struct DrawImage5Action(
        Graphics graphics,
        Image image,
        Point point) : IAction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, point);
    }

    private readonly struct DrawImage6Action(
        Graphics graphics,
        Image image,
        int x,
        int y) : IAction
    {
        /// <summary>
        /// Integer-coordinate corner; sizing again comes from the image's resolution.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, x, y);
    }

    private readonly struct DrawImage7Action(
        Graphics graphics,
        Image image,
        Rectangle rect) : IAction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, rect);
    }

    private readonly struct DrawImage8Action(
        Graphics graphics,
        Image image,
        int x,
        int y,
        int width,
        int height) : IAction
    {
        /// <summary>
        /// Integer box form; for example 0,0,100,50 squeezes any image into a 100 by 50 area.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, x, y, width, height);
    }

    private readonly struct DrawImage9Action(
        Graphics graphics,
        Image image,
        PointF[] destPoints) : IAction
    {
        /// <summary>
        /// destPoints gives the upper-left, upper-right and lower-left corners of a parallelogram;
        /// {(0,0),(100,0),(0,50)} maps the image onto a 100 by 50 rectangle, while other points
        /// shear or rotate it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destPoints);
    }

    private readonly struct DrawImage10Action(
        Graphics graphics,
        Image image,
        Point[] destPoints) : IAction
    {
        /// <summary>
        /// Integer form of the three-corner mapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destPoints);
    }

    private readonly struct DrawImage11Action(
        Graphics graphics,
        Image image,
        float x,
        float y,
        RectangleF srcRect,
        GraphicsUnit srcUnit) : IAction
    {
        /// <summary>
        /// Only the srcRect part of the image is drawn, placed at x,y; srcUnit states the units
        /// srcRect is measured in.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, x, y, srcRect, srcUnit);
    }

    private readonly struct DrawImage12Action(
        Graphics graphics,
        Image image,
        int x,
        int y,
        Rectangle srcRect,
        GraphicsUnit srcUnit) : IAction
    {
        /// <summary>
        /// Integer form of drawing a sub-rectangle at a point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, x, y, srcRect, srcUnit);
    }

    private readonly struct DrawImage13Action(
        Graphics graphics,
        Image image,
        RectangleF destRect,
        RectangleF srcRect,
        GraphicsUnit srcUnit) : IAction
    {
        /// <summary>
        /// Maps the srcRect part of the image onto destRect, scaling it to fit.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destRect, srcRect, srcUnit);
    }

    private readonly struct DrawImage14Action(
        Graphics graphics,
        Image image,
        Rectangle destRect,
        Rectangle srcRect,
        GraphicsUnit srcUnit) : IAction
    {
        /// <summary>
        /// Integer form of mapping a source rectangle onto a destination rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destRect, srcRect, srcUnit);
    }

    private readonly struct DrawImage15Action(
        Graphics graphics,
        Image image,
        PointF[] destPoints,
        RectangleF srcRect,
        GraphicsUnit srcUnit) : IAction
    {
        /// <summary>
        /// Maps the srcRect part onto the parallelogram given by the three destPoints.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destPoints, srcRect, srcUnit);
    }

    private readonly struct DrawImage16Action(
        Graphics graphics,
        Image image,
        PointF[] destPoints,
        RectangleF srcRect,
        GraphicsUnit srcUnit,
        ImageAttributes imageAttr) : IAction
    {
        /// <summary>
        /// Adds imageAttr, whose colour and wrap settings are applied while drawing; the attributes
        /// object is read at Invoke time, not at construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);
    }

    private readonly struct DrawImage17Action(
        Graphics graphics,
        Image image,
        Point[] destPoints,
        Rectangle srcRect,
        GraphicsUnit srcUnit) : IAction
    {
        /// <summary>
        /// Integer-point form of the three-corner mapping of a source region.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destPoints, srcRect, srcUnit);
    }

    private readonly struct DrawImage18Action(
        Graphics graphics,
        Image image,
        Point[] destPoints,
        Rectangle srcRect,
        GraphicsUnit srcUnit,
        ImageAttributes imageAttr) : IAction
    {
        /// <summary>
        /// Integer-point form with ImageAttributes applied during drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invoke() => graphics.DrawImage(image, destPoints, srcRect, srcUnit, imageAttr);
    }

    private readonly partial struct DrawImage19Action : IAction
    {
        /// <summary>
        /// Target surface that the stored draw call renders onto.
        /// </summary>
        private readonly Graphics graphics;
        private readonly Image image;
        /// <summary>
        /// Destination area in integer coordinates that the source region is mapped onto.
        /// </summary>
        private readonly Rectangle destRect;
        /// <summary>
        /// The source region is held as four separate floats rather than a RectangleF; together
        /// with srcUnit they describe one rectangle of the image.
        /// </summary>
        private readonly float srcX;
        private readonly float srcY;
        private readonly float srcWidth;
        private readonly float srcHeight;
        /// <summary>
        /// Units in which srcX, srcY, srcWidth and srcHeight are measured.
        /// </summary>
        private readonly GraphicsUnit srcUnit;
    }
}
