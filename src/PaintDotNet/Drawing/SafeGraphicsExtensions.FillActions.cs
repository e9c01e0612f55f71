/*
 * Wraps calls on a System.Drawing Graphics as small readonly structs, each implementing IAction,
 * so that a fill, text, clip, flush or transform call can be captured with its arguments and run
 * later through Invoke. Most structs take their arguments through a primary constructor;
 * DrawString11Action uses an explicit constructor instead. Invoke passes the stored arguments
 * unchanged to the matching Graphics overload. Building a struct draws nothing: the Graphics call,
 * and any exception it throws, happens only when Invoke runs.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using PaintDotNet.Functional;

namespace PaintDotNet.Drawing
{
    internal static partial class SafeGraphicsExtensions
    {
        private readonly partial struct DrawString11Action : IAction
        {
            /// <summary>
            /// Copies each argument into the struct's member of the same name. Invoke reads those
            /// members back in the order that Graphics.DrawString expects.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawString11Action(
                Graphics graphics,
                string? s,
                Font? font,
                Brush brush,
                RectangleF layoutRectangle,
                StringFormat? format)
            {
                // The Graphics, font, brush and format are stored as references, not copies, so
                // Invoke uses whatever state those objects have when it runs. The layout rectangle
                // is a struct, so its value is copied here and stays fixed.
                this.graphics = graphics;
                this.s = s;
                this.font = font;
                this.brush = brush;
                this.layoutRectangle = layoutRectangle;
                this.format = format;
            }

            /// <summary>
            /// The nullable text, font and format are passed on without any check, so null handling
            /// is left to Graphics.DrawString. The text is laid out inside layoutRectangle.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.DrawString(s, font, brush, layoutRectangle, format);
        }

        /// <summary>
        /// When invoked, removes the rectangle from the current clip, so later drawing on the same
        /// Graphics skips that area. The change lasts until the clip is replaced or reset, for
        /// example by ResetClip1Action.
        /// </summary>
        private readonly struct ExcludeClip1Action(
            Graphics graphics,
            Rectangle rect) : IAction
        {
            /// <summary>
            /// Asks the JIT to inline this one-line forwarding body into whatever calls Invoke.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.ExcludeClip(rect);
        }

        /// <summary>
        /// The region is held by reference, so any changes made to it before Invoke decide what
        /// gets removed from the clip.
        /// </summary>
        private readonly struct ExcludeClip2Action(
            Graphics graphics,
            Region region) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.ExcludeClip(region);
        }

        /// <summary>
        /// The points array is kept by reference, so edits to its elements after construction
        /// change the curve that Invoke fills. Without an explicit tension, GDI+ uses 0.5, and the
        /// curve runs through every point and closes back to the first.
        /// </summary>
        private readonly struct FillClosedCurve1Action(
            Graphics graphics,
            Brush brush,
            PointF[] points) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillClosedCurve(brush, points);
        }

        private readonly struct FillClosedCurve2Action(
            Graphics graphics,
            Brush brush,
            PointF[] points,
            FillMode fillmode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillClosedCurve(brush, points, fillmode);
        }

        /// <summary>
        /// A tension of 0 gives straight segments, which fills the same shape as a polygon through
        /// the points. Larger values bend the curve more between points.
        /// </summary>
        private readonly struct FillClosedCurve3Action(
            Graphics graphics,
            Brush brush,
            PointF[] points,
            FillMode fillmode,
            float tension) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillClosedCurve(brush, points, fillmode, tension);
        }

        /// <summary>
        /// These integer-point variants mirror the PointF ones above, with the same defaults for
        /// fill mode and tension.
        /// </summary>
        private readonly struct FillClosedCurve4Action(
            Graphics graphics,
            Brush brush,
            Point[] points) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillClosedCurve(brush, points);
        }

        private readonly struct FillClosedCurve5Action(
            Graphics graphics,
            Brush brush,
            Point[] points,
            FillMode fillmode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillClosedCurve(brush, points, fillmode);
        }

        private readonly struct FillClosedCurve6Action(
            Graphics graphics,
            Brush brush,
            Point[] points,
            FillMode fillmode,
            float tension) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillClosedCurve(brush, points, fillmode, tension);
        }

        /// <summary>
        /// Fills the ellipse that fits inside rect. A 40 by 20 rectangle at (0, 0) gives an ellipse
        /// centred at (20, 10) with radii of 20 and 10.
        /// </summary>
        private readonly struct FillEllipse1Action(
            Graphics graphics,
            Brush brush,
            RectangleF rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillEllipse(brush, rect);
        }

        /// <summary>
        /// Same fill, given as four floats. With x 10, y 20, width 30 and height 30, it fills a
        /// circle of radius 15 centred at (25, 35).
        /// </summary>
        private readonly struct FillEllipse2Action(
            Graphics graphics,
            Brush brush,
            float x,
            float y,
            float width,
            float height) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillEllipse(brush, x, y, width, height);
        }

        private readonly struct FillEllipse3Action(
            Graphics graphics,
            Brush brush,
            Rectangle rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillEllipse(brush, rect);
        }

        private readonly struct FillEllipse4Action(
            Graphics graphics,
            Brush brush,
            int x,
            int y,
            int width,
            int height) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillEllipse(brush, x, y, width, height);
        }

        /// <summary>
        /// The path is held by reference and filled as it stands when Invoke runs, including any
        /// figures added after construction. Open figures are filled as if they were closed.
        /// </summary>
        private readonly struct FillPath1Action(
            Graphics graphics,
            Brush brush,
            GraphicsPath path) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPath(brush, path);
        }

        /// <summary>
        /// Angles are in degrees, measured clockwise from the positive x axis because y grows
        /// downward. With start 0 and sweep 90, it fills the quarter from the right edge of the
        /// ellipse to its bottom. A negative sweep runs the other way.
        /// </summary>
        private readonly struct FillPie1Action(
            Graphics graphics,
            Brush brush,
            Rectangle rect,
            float startAngle,
            float sweepAngle) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPie(brush, rect, startAngle, sweepAngle);
        }

        private readonly struct FillPie2Action(
            Graphics graphics,
            Brush brush,
            RectangleF rect,
            float startAngle,
            float sweepAngle) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPie(brush, rect, startAngle, sweepAngle);
        }

        private readonly struct FillPie3Action(
            Graphics graphics,
            Brush brush,
            float x,
            float y,
            float width,
            float height,
            float startAngle,
            float sweepAngle) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
        }

        /// <summary>
        /// Every argument here is an integer, angles included, so fractional degrees cannot be
        /// given. FillPie3Action takes float angles.
        /// </summary>
        private readonly struct FillPie4Action(
            Graphics graphics,
            Brush brush,
            int x,
            int y,
            int width,
            int height,
            int startAngle,
            int sweepAngle) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
        }

        /// <summary>
        /// Without a fill mode, GDI+ uses FillMode.Alternate, so a five-pointed star drawn as one
        /// crossing outline leaves its inner pentagon empty. FillPolygon2Action with
        /// FillMode.Winding fills that centre.
        /// </summary>
        private readonly struct FillPolygon1Action(
            Graphics graphics,
            Brush brush,
            PointF[] points) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPolygon(brush, points);
        }

        private readonly struct FillPolygon2Action(
            Graphics graphics,
            Brush brush,
            PointF[] points,
            FillMode fillMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPolygon(brush, points, fillMode);
        }

        private readonly struct FillPolygon3Action(
            Graphics graphics,
            Brush brush,
            Point[] points) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPolygon(brush, points);
        }

        private readonly struct FillPolygon4Action(
            Graphics graphics,
            Brush brush,
            Point[] points,
            FillMode fillMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillPolygon(brush, points, fillMode);
        }

        private readonly struct FillRectangle1Action(
            Graphics graphics,
            Brush brush, 
            RectangleF rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRectangle(brush, rect);
        }

        private readonly struct FillRectangle2Action(
            Graphics graphics,
            Brush brush,
            float x,
            float y,
            float width,
            float height) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRectangle(brush, x, y, width, height);
        }

        private readonly struct FillRectangle3Action(
            Graphics graphics,
            Brush brush,
            Rectangle rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRectangle(brush, rect);
        }

        private readonly struct FillRectangle4Action(
            Graphics graphics,
            Brush brush,
            int x,
            int y,
            int width,
            int height) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRectangle(brush, x, y, width, height);
        }

        /// <summary>
        /// The rectangles array is read when Invoke runs, not at construction, so any edits made in
        /// between are drawn.
        /// </summary>
        private readonly struct FillRectangles1Action(
            Graphics graphics,
            Brush brush,
            RectangleF[] rects) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRectangles(brush, rects);
        }

        private readonly struct FillRectangles2Action(
            Graphics graphics,
            Brush brush,
            Rectangle[] rects) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRectangles(brush, rects);
        }

        private readonly struct FillRegion1Action(
            Graphics graphics,
            Brush brush,
            Region region) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.FillRegion(brush, region);
        }

        /// <summary>
        /// This overload asks GDI+ to send pending operations without waiting for them to finish.
        /// Passing FlushIntention.Sync to Flush2Action waits for them instead.
        /// </summary>
        private readonly struct Flush1Action(
            Graphics graphics) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.Flush();
        }

        private readonly struct Flush2Action(
            Graphics graphics,
            FlushIntention intention) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.Flush(intention);
        }

        /// <summary>
        /// Narrows the clip to its overlap with rect. Two such calls with rectangles that do not
        /// overlap leave an empty clip, and fills then draw nothing until ResetClip1Action runs.
        /// </summary>
        private readonly struct IntersectClip1Action(
            Graphics graphics,
            Rectangle rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.IntersectClip(rect);
        }

        private readonly struct IntersectClip2Action(
            Graphics graphics,
            RectangleF rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.IntersectClip(rect);
        }

        private readonly struct IntersectClip3Action(
            Graphics graphics,
            Region region) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.IntersectClip(region);
        }

        /// <summary>
        /// Without an order, the matrix is prepended to the current world transform, so it acts on
        /// coordinates before the existing transform does. MultiplyTransform2Action lets the caller
        /// choose MatrixOrder.Append instead.
        /// </summary>
        private readonly struct MultiplyTransform1Action(
            Graphics graphics,
            Matrix matrix) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.MultiplyTransform(matrix);
        }

        private readonly struct MultiplyTransform2Action(
            Graphics graphics,
            Matrix matrix,
            MatrixOrder order) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.MultiplyTransform(matrix, order);
        }

        /// <summary>
        /// Restores an infinite clip region, undoing every exclude and intersect applied before it.
        /// </summary>
        private readonly struct ResetClip1Action(
            Graphics graphics) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.ResetClip();
        }

        /// <summary>
        /// Sets the world transform back to the identity matrix, discarding every multiply applied
        /// before it.
        /// </summary>
        private readonly struct ResetTransform1Action(
            Graphics graphics) :IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.ResetTransform();
        }
    }
}
