/*
 * Wraps single System.Drawing Graphics draw calls as small immutable structs that implement
 * IAction, so a draw can be captured now and run later by calling Invoke. Each constructor copies
 * the target Graphics and every argument of one Graphics overload into readonly fields. Each
 * Invoke passes those fields, in the same order, to that overload and returns nothing. The structs
 * hold references to the Graphics, Image, Pen, Brush, Font, path, format and array objects rather
 * than copies, and never dispose them, so those objects must still be alive when Invoke runs.
 * Invoke has no guard of its own, so any exception thrown by the drawing call reaches whoever
 * invokes it.
 */
using PaintDotNet.Functional;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Drawing
{
    internal static partial class SafeGraphicsExtensions
    {
        private readonly partial struct DrawImage19Action
            : IAction
        {
            /// <summary>
            /// Every constructor and Invoke here carries this aggressive-inlining hint; it only
            /// asks the JIT to inline the call and does not change what the call does.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImage19Action(
                Graphics graphics,
                Image image,
                Rectangle destRect,
                float srcX,
                float srcY,
                float srcWidth,
                float srcHeight,
                GraphicsUnit srcUnit)
            {
                // Stores the target Graphics by reference, so the draw uses whatever transform,
                // clip and quality settings the Graphics has when Invoke runs, not when this
                // constructor runs.
                this.graphics = graphics;
                this.image = image;
                this.destRect = destRect;
                this.srcX = srcX;
                this.srcY = srcY;
                this.srcWidth = srcWidth;
                this.srcHeight = srcHeight;
                this.srcUnit = srcUnit;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Draws the source rectangle (srcX, srcY, srcWidth, srcHeight), measured in
                // srcUnit, scaled to fill destRect. For example, a 50 by 50 pixel source drawn
                // into a 100 by 100 destRect is stretched to twice its size in each direction.
                this.graphics.DrawImage(
                    this.image,
                    this.destRect,
                    this.srcX,
                    this.srcY,
                    this.srcWidth,
                    this.srcHeight,
                    this.srcUnit);
            }
        }

        /// <summary>
        /// Same float source-rectangle draw as DrawImage19Action, plus an ImageAttributes that
        /// adjusts colors and wrapping as the pixels are drawn.
        /// </summary>
        private readonly struct DrawImage20Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly Rectangle destRect;
            private readonly float srcX;
            private readonly float srcY;
            private readonly float srcWidth;
            private readonly float srcHeight;
            private readonly GraphicsUnit srcUnit;
            /// <summary>
            /// Held by reference, so changes made to the attributes object after construction but
            /// before Invoke take effect in the draw.
            /// </summary>
            private readonly ImageAttributes imageAttrs;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImage20Action(
                Graphics graphics,
                Image image,
                Rectangle destRect,
                float srcX,
                float srcY,
                float srcWidth,
                float srcHeight,
                GraphicsUnit srcUnit,
                ImageAttributes imageAttrs)
            {
                // Copies each argument into its matching field. Value types such as Rectangle and
                // the floats are copied, so later changes to the caller's variables do not reach
                // the draw.
                this.graphics = graphics;
                this.image = image;
                this.destRect = destRect;
                this.srcX = srcX;
                this.srcY = srcY;
                this.srcWidth = srcWidth;
                this.srcHeight = srcHeight;
                this.srcUnit = srcUnit;
                this.imageAttrs = imageAttrs;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Maps the source rectangle onto destRect as DrawImage19Action does, then applies
                // imageAttrs to the pixels as they are written.
                this.graphics.DrawImage(
                    this.image,
                    this.destRect,
                    this.srcX,
                    this.srcY,
                    this.srcWidth,
                    this.srcHeight,
                    this.srcUnit,
                    this.imageAttrs);
            }
        }

        /// <summary>
        /// Integer form of the source-rectangle draw. srcX, srcY, srcWidth and srcHeight are whole
        /// numbers in srcUnit, so the source area cannot start or end between units.
        /// </summary>
        private readonly struct DrawImage21Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly Rectangle destRect;
            /// <summary>
            /// Integer source coordinates, in srcUnit, that select the part of the image to draw.
            /// </summary>
            private readonly int srcX;
            private readonly int srcY;
            private readonly int srcWidth;
            private readonly int srcHeight;
            private readonly GraphicsUnit srcUnit;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImage21Action(
                Graphics graphics,
                Image image,
                Rectangle destRect,
                int srcX,
                int srcY,
                int srcWidth,
                int srcHeight,
                GraphicsUnit srcUnit)
            {
                this.graphics = graphics;
                this.image = image;
                this.destRect = destRect;
                this.srcX = srcX;
                this.srcY = srcY;
                this.srcWidth = srcWidth;
                this.srcHeight = srcHeight;
                this.srcUnit = srcUnit;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Binds to the Graphics overload taking int source values because the fields are
                // int. Changing their type to float would route the call to the float overload
                // instead.
                this.graphics.DrawImage(
                    this.image,
                    this.destRect,
                    this.srcX,
                    this.srcY,
                    this.srcWidth,
                    this.srcHeight,
                    this.srcUnit);
            }
        }

        /// <summary>
        /// Combines the integer source rectangle of DrawImage21Action with the color adjustment of
        /// DrawImage20Action.
        /// </summary>
        private readonly struct DrawImage22Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly Rectangle destRect;
            private readonly int srcX;
            private readonly int srcY;
            private readonly int srcWidth;
            private readonly int srcHeight;
            private readonly GraphicsUnit srcUnit;
            private readonly ImageAttributes imageAttr;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImage22Action(
                Graphics graphics,
                Image image,
                Rectangle destRect,
                int srcX,
                int srcY,
                int srcWidth,
                int srcHeight,
                GraphicsUnit srcUnit,
                ImageAttributes imageAttr)
            {
                // Stores every argument unchanged; the imageAttr reference is kept, not cloned.
                this.graphics = graphics;
                this.image = image;
                this.destRect = destRect;
                this.srcX = srcX;
                this.srcY = srcY;
                this.srcWidth = srcWidth;
                this.srcHeight = srcHeight;
                this.srcUnit = srcUnit;
                this.imageAttr = imageAttr;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Example: srcX 10, srcY 10, srcWidth 20 and srcHeight 20 in pixels take the 20 by
                // 20 block starting at (10,10), scale it to destRect's size and apply imageAttr.
                this.graphics.DrawImage(
                    this.image,
                    this.destRect,
                    this.srcX,
                    this.srcY,
                    this.srcWidth,
                    this.srcHeight,
                    this.srcUnit,
                    this.imageAttr);
            }
        }

        /// <summary>
        /// Draws an image with its top-left corner at a point, without fitting it to any
        /// destination size.
        /// </summary>
        private readonly struct DrawImageUnscaled1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly Point point;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImageUnscaled1Action(
                Graphics graphics,
                Image image,
                Point point)
            {
                // Point is a value type, so this captures the location as it is now; the image
                // itself is shared by reference.
                this.graphics = graphics;
                this.image = image;
                this.point = point;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Only a location is given, so the drawn size comes from the image itself.
                this.graphics.DrawImageUnscaled(this.image, this.point);
            }
        }

        /// <summary>
        /// Same as DrawImageUnscaled1Action, with the location split into separate x and y values.
        /// </summary>
        private readonly struct DrawImageUnscaled2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly int x;
            private readonly int y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImageUnscaled2Action(
                Graphics graphics,
                Image image,
                int x,
                int y)
            {
                this.graphics = graphics;
                this.image = image;
                this.x = x;
                this.y = y;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Equivalent to the Point form with new Point(x, y). For example, x 5 and y 7
                // place the image's top-left corner at (5,7).
                this.graphics.DrawImageUnscaled(this.image, this.x, y);
            }
        }

        /// <summary>
        /// Unscaled draw that takes a whole rectangle instead of a point.
        /// </summary>
        private readonly struct DrawImageUnscaled3Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly Rectangle rect;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImageUnscaled3Action(
                Graphics graphics,
                Image image,
                Rectangle rect)
            {
                this.graphics = graphics;
                this.image = image;
                this.rect = rect;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // The image keeps its own size; only the rectangle's location positions it.
                this.graphics.DrawImageUnscaled(this.image, this.rect);
            }
        }

        /// <summary>
        /// Unscaled draw with the position and size given as four separate integers.
        /// </summary>
        private readonly struct DrawImageUnscaled4Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly int x;
            private readonly int y;
            private readonly int width;
            private readonly int height;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImageUnscaled4Action(
                Graphics graphics,
                Image image,
                int x,
                int y,
                int width,
                int height)
            {
                this.graphics = graphics;
                this.image = image;
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // width and height are passed along, but this is an unscaled draw, so the image is
                // not stretched to them; x and y set where it starts.
                this.graphics.DrawImageUnscaled(
                    this.image,
                    this.x,
                    this.y,
                    this.width,
                    this.height);
            }
        }

        /// <summary>
        /// Draws an image at its own size inside rect and cuts off whatever extends past rect.
        /// </summary>
        private readonly struct DrawImageUnscaledAndClipped1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Image image;
            private readonly Rectangle rect;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawImageUnscaledAndClipped1Action(
                Graphics graphics,
                Image image,
                Rectangle rect)
            {
                this.graphics = graphics;
                this.image = image;
                this.rect = rect;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // For example, a 200 by 200 image with a 100 by 100 rect shows only its top-left
                // 100 by 100 part. An image smaller than rect is drawn whole at rect's location.
                this.graphics.DrawImageUnscaledAndClipped(this.image, this.rect);
            }
        }

        /// <summary>
        /// Draws one straight segment between two float points with the given pen.
        /// </summary>
        private readonly struct DrawLine1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly PointF pt1;
            private readonly PointF pt2;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawLine1Action(
                Graphics graphics,
                Pen pen,
                PointF pt1,
                PointF pt2)
            {
                // The pen is kept by reference, so its color or width at Invoke time is what gets
                // used.
                this.graphics = graphics;
                this.pen = pen;
                this.pt1 = pt1;
                this.pt2 = pt2;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // The pen's width, color, dash style and caps decide how the segment looks; the
                // points only fix its ends.
                this.graphics.DrawLine(this.pen, this.pt1, this.pt2);
            }
        }

        /// <summary>
        /// Single integer line given as the four values x1, y1, x2 and y2.
        /// </summary>
        private readonly struct DrawLine2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly int x1;
            private readonly int y1;
            private readonly int x2;
            private readonly int y2;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawLine2Action(
                Graphics graphics,
                Pen pen,
                int x1,
                int y1,
                int x2,
                int y2)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.x1 = x1;
                this.y1 = y1;
                this.x2 = x2;
                this.y2 = y2;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Example: (0,0) to (10,0) draws a horizontal segment ten units long.
                this.graphics.DrawLine(this.pen, this.x1, this.y1, this.x2, this.y2);
            }
        }

        /// <summary>
        /// Single integer line given as two Point values.
        /// </summary>
        private readonly struct DrawLine3Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly Point pt1;
            private readonly Point pt2;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawLine3Action(
                Graphics graphics,
                Pen pen,
                Point pt1,
                Point pt2)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.pt1 = pt1;
                this.pt2 = pt2;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Because pt1 and pt2 are Point, this binds to the int overload; the PointF form
                // is in DrawLine1Action.
                this.graphics.DrawLine(this.pen, this.pt1, this.pt2);
            }
        }

        /// <summary>
        /// Single float line given as four separate coordinates.
        /// </summary>
        private readonly struct DrawLine4Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly float x1;
            private readonly float y1;
            private readonly float x2;
            private readonly float y2;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawLine4Action(
                Graphics graphics,
                Pen pen,
                float x1,
                float y1,
                float x2,
                float y2)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.x1 = x1;
                this.y1 = y1;
                this.x2 = x2;
                this.y2 = y2;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Fractional coordinates such as (0.5, 0.5) to (9.5, 0.5) are passed through
                // unrounded, so the Graphics smoothing settings decide how they land on pixels.
                this.graphics.DrawLine(this.pen, this.x1, this.y1, this.x2, y2);
            }
        }

        /// <summary>
        /// Draws a connected, open polyline through an array of float points.
        /// </summary>
        private readonly struct DrawLines1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            /// <summary>
            /// The array is held by reference, so any element changed after construction is drawn
            /// with its new value.
            /// </summary>
            private readonly PointF[] points;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawLines1Action(
                Graphics graphics,
                Pen pen,
                PointF[] points)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.points = points;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Joins each point to the next, so n points give n - 1 segments. The last point is
                // not joined back to the first.
                this.graphics.DrawLines(this.pen, this.points);
            }
        }

        /// <summary>
        /// Open polyline through integer points.
        /// </summary>
        private readonly struct DrawLines2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly Point[] points;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawLines2Action(
                Graphics graphics,
                Pen pen,
                Point[] points)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.points = points;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // For example, points (0,0), (10,0) and (10,10) draw two segments forming an L; no
                // closing segment is added.
                this.graphics.DrawLines(this.pen, this.points);
            }
        }

        /// <summary>
        /// Outlines a GraphicsPath with a pen.
        /// </summary>
        private readonly struct DrawPath1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            /// <summary>
            /// The path is held by reference, so figures added to it before Invoke are drawn as
            /// well.
            /// </summary>
            private readonly GraphicsPath path;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPath1Action(
                Graphics graphics,
                Pen pen,
                GraphicsPath path)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.path = path;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Strokes every figure in the path. Closed figures get their closing segment, and
                // open figures stay open.
                this.graphics.DrawPath(this.pen, this.path);
            }
        }

        /// <summary>
        /// Outlines a pie wedge cut from the ellipse inscribed in a float rectangle.
        /// </summary>
        private readonly struct DrawPie1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly RectangleF rect;
            /// <summary>
            /// Angles are in degrees.
            /// </summary>
            private readonly float startAngle;
            private readonly float sweepAngle;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPie1Action(
                Graphics graphics,
                Pen pen,
                RectangleF rect,
                float startAngle,
                float sweepAngle)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.rect = rect;
                this.startAngle = startAngle;
                this.sweepAngle = sweepAngle;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // The start angle is measured clockwise from the positive x axis, and a positive
                // sweepAngle turns clockwise. For example, startAngle 0 with sweepAngle 90 draws
                // the arc from the ellipse's rightmost point down to its bottom point, plus the
                // two radii to the center.
                this.graphics.DrawPie(
                    this.pen,
                    this.rect,
                    this.startAngle,
                    this.sweepAngle);
            }
        }

        /// <summary>
        /// Pie wedge whose bounding rectangle is given as four float values.
        /// </summary>
        private readonly struct DrawPie2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly float x;
            private readonly float y;
            private readonly float width;
            private readonly float height;
            private readonly float startAngle;
            private readonly float sweepAngle;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPie2Action(
                Graphics graphics,
                Pen pen,
                float x,
                float y,
                float width,
                float height,
                float startAngle,
                float sweepAngle)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
                this.startAngle = startAngle;
                this.sweepAngle = sweepAngle;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Example: x 0, y 0, width 100 and height 50 with startAngle 180 and sweepAngle
                // 180 outline the top half of a 100 by 50 ellipse, closed along its horizontal
                // diameter.
                this.graphics.DrawPie(
                    this.pen,
                    this.x,
                    this.y,
                    this.width,
                    this.height,
                    this.startAngle,
                    this.sweepAngle);
            }
        }

        /// <summary>
        /// Pie wedge with an integer Rectangle and float angles.
        /// </summary>
        private readonly struct DrawPie3Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly Rectangle rect;
            private readonly float startAngle;
            private readonly float sweepAngle;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPie3Action(
                Graphics graphics,
                Pen pen,
                Rectangle rect,
                float startAngle,
                float sweepAngle)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.rect = rect;
                this.startAngle = startAngle;
                this.sweepAngle = sweepAngle;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // The angles stay float even though the rectangle is integer, so fractional angles
                // such as 22.5 are kept.
                this.graphics.DrawPie(
                    this.pen,
                    this.rect,
                    this.startAngle,
                    this.sweepAngle);
            }
        }
    
        /// <summary>
        /// Pie wedge with integer bounds and integer angles.
        /// </summary>
        private readonly struct DrawPie4Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly int x;
            private readonly int y;
            private readonly int width;
            private readonly int height;
            /// <summary>
            /// Integer angles in degrees, so only whole-degree wedges can be described.
            /// </summary>
            private readonly int startAngle;
            private readonly int sweepAngle;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPie4Action(
                Graphics graphics,
                Pen pen,
                int x,
                int y,
                int width,
                int height,
                int startAngle,
                int sweepAngle)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
                this.startAngle = startAngle;
                this.sweepAngle = sweepAngle;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Binds to the all-int overload because every numeric field is int. A negative
                // sweepAngle, such as -90, turns counterclockwise from startAngle.
                this.graphics.DrawPie(
                    this.pen,
                    this.x,
                    this.y,
                    this.width,
                    this.height,
                    this.startAngle,
                    this.sweepAngle);
            }
        }
    
        /// <summary>
        /// Outlines a closed polygon through float points.
        /// </summary>
        private readonly struct DrawPolygon1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly PointF[] points;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPolygon1Action(
                Graphics graphics,
                Pen pen,
                PointF[] points)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.points = points;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Unlike DrawLines, the last point is joined back to the first, so n points give n
                // segments; three points draw a triangle.
                this.graphics.DrawPolygon(this.pen, this.points);
            }
        }

        /// <summary>
        /// Closed polygon through integer points.
        /// </summary>
        private readonly struct DrawPolygon2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly Point[] points;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawPolygon2Action(
                Graphics graphics,
                Pen pen,
                Point[] points)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.points = points;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Same closing rule as DrawPolygon1Action: the outline always returns to
                // points[0].
                this.graphics.DrawPolygon(this.pen, this.points);
            }
        }
    
        /// <summary>
        /// Outlines a float rectangle with a pen.
        /// </summary>
        private readonly struct DrawRectangle1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly RectangleF rect;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawRectangle1Action(
                Graphics graphics,
                Pen pen,
                RectangleF rect)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.rect = rect;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // By default the pen is centered on the rectangle's edges, so half its width falls
                // outside the rectangle.
                this.graphics.DrawRectangle(this.pen, this.rect);
            }
        }

        /// <summary>
        /// Outline of an integer Rectangle.
        /// </summary>
        private readonly struct DrawRectangle2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly Rectangle rect;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawRectangle2Action(
                Graphics graphics,
                Pen pen,
                Rectangle rect)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.rect = rect;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // With a one-pixel pen, a rectangle of width 10 at x 0 covers pixel columns 0
                // through 10, so the outline spans 11 pixels.
                this.graphics.DrawRectangle(this.pen, this.rect);
            }
        }

        /// <summary>
        /// Rectangle outline from four float values.
        /// </summary>
        private readonly struct DrawRectangle3Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly float x;
            private readonly float y;
            private readonly float width;
            private readonly float height;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawRectangle3Action(
                Graphics graphics,
                Pen pen,
                float x,
                float y,
                float width,
                float height)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Same result as passing new RectangleF(x, y, width, height) to
                // DrawRectangle1Action.
                this.graphics.DrawRectangle(
                    this.pen,
                    this.x,
                    this.y,
                    this.width,
                    this.height);
            }
        }

        /// <summary>
        /// Rectangle outline from four integer values.
        /// </summary>
        private readonly struct DrawRectangle4Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly int x;
            private readonly int y;
            private readonly int width;
            private readonly int height;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawRectangle4Action(
                Graphics graphics,
                Pen pen,
                int x,
                int y,
                int width,
                int height)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Binds to the int overload, with the same result as DrawRectangle2Action given
                // new Rectangle(x, y, width, height).
                this.graphics.DrawRectangle(
                    this.pen,
                    this.x,
                    this.y,
                    this.width,
                    this.height);
            }
        }

        /// <summary>
        /// Outlines several float rectangles with one pen in a single call.
        /// </summary>
        private readonly struct DrawRectangles1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            /// <summary>
            /// The array is held by reference, so its contents at Invoke time are what gets drawn.
            /// </summary>
            private readonly RectangleF[] rects;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawRectangles1Action(
                Graphics graphics,
                Pen pen,
                RectangleF[] rects)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.rects = rects;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Every rectangle uses the same pen, so an array of three gives three separate
                // outlines.
                this.graphics.DrawRectangles(this.pen, this.rects);
            }
        }

        /// <summary>
        /// Batch outline of integer rectangles.
        /// </summary>
        private readonly struct DrawRectangles2Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly Pen pen;
            private readonly Rectangle[] rects;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawRectangles2Action(
                Graphics graphics,
                Pen pen,
                Rectangle[] rects)
            {
                this.graphics = graphics;
                this.pen = pen;
                this.rects = rects;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Each element is outlined just as DrawRectangle2Action would outline it alone.
                this.graphics.DrawRectangles(this.pen, this.rects);
            }
        }

        /// <summary>
        /// Draws text with a brush, starting at a float origin given as separate x and y values.
        /// </summary>
        private readonly struct DrawString1Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly string s;
            private readonly Font font;
            private readonly Brush brush;
            private readonly float x;
            private readonly float y;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawString1Action(
                Graphics graphics,
                string s,
                Font font,
                Brush brush,
                float x,
                float y)
            {
                // The string, font and brush are stored as references; the font and brush must not
                // be disposed before Invoke.
                this.graphics = graphics;
                this.s = s;
                this.font = font;
                this.brush = brush;
                this.x = x;
                this.y = y;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // With no StringFormat, (x, y) is the top-left corner of the text, and the text is
                // not wrapped.
                this.graphics.DrawString(
                    this.s,
                    this.font,
                    this.brush,
                    this.x,
                    this.y);
            }
        }

        /// <summary>
        /// Text drawn from a PointF origin without a StringFormat.
        /// </summary>
        private readonly struct DrawString3Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly string s;
            private readonly Font font;
            private readonly Brush brush;
            private readonly PointF point;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawString3Action(
                Graphics graphics,
                string s,
                Font font,
                Brush brush,
                PointF point)
            {
                this.graphics = graphics;
                this.s = s;
                this.font = font;
                this.brush = brush;
                this.point = point;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Same result as DrawString1Action with x and y taken from point.
                this.graphics.DrawString(
                    this.s,
                    this.font,
                    this.brush,
                    this.point);
            }
        }

        /// <summary>
        /// Text drawn from separate x and y coordinates with a StringFormat.
        /// </summary>
        private readonly struct DrawString5Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly string s;
            private readonly Font font;
            private readonly Brush brush;
            private readonly float x;
            private readonly float y;
            /// <summary>
            /// The format is held by reference, so its alignment and flags at Invoke time are what
            /// apply.
            /// </summary>
            private readonly StringFormat format;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawString5Action(
                Graphics graphics,
                string s,
                Font font,
                Brush brush,
                float x,
                float y,
                StringFormat format)
            {
                this.graphics = graphics;
                this.s = s;
                this.font = font;
                this.brush = brush;
                this.x = x;
                this.y = y;
                this.format = format;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // The format's alignment decides how (x, y) anchors the text. For example, center
                // alignment centers each line horizontally on x instead of starting it there.
                this.graphics.DrawString(
                    this.s,
                    this.font,
                    this.brush,
                    this.x,
                    this.y,
                    this.format);
            }
        }

        /// <summary>
        /// Text drawn from a PointF origin with a StringFormat.
        /// </summary>
        private readonly struct DrawString7Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly string s;
            private readonly Font font;
            private readonly Brush brush;
            private readonly PointF point;
            private readonly StringFormat format;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawString7Action(
                Graphics graphics,
                string s,
                Font font,
                Brush brush,
                PointF point,
                StringFormat format)
            {
                this.graphics = graphics;
                this.s = s;
                this.font = font;
                this.brush = brush;
                this.point = point;
                this.format = format;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // Same as DrawString5Action with x and y packed into point.
                this.graphics.DrawString(
                    this.s,
                    this.font,
                    this.brush,
                    this.point,
                    this.format);
            }
        }

        /// <summary>
        /// Text laid out inside a rectangle without a StringFormat.
        /// </summary>
        private readonly struct DrawString9Action
            : IAction
        {
            private readonly Graphics graphics;
            private readonly string s;
            private readonly Font font;
            private readonly Brush brush;
            private readonly RectangleF layoutRectangle;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public DrawString9Action(
                Graphics graphics,
                string s,
                Font font,
                Brush brush,
                RectangleF layoutRectangle)
            {
                // layoutRectangle is a value type, so the box is fixed now; the text and drawing
                // objects are shared by reference.
                this.graphics = graphics;
                this.s = s;
                this.font = font;
                this.brush = brush;
                this.layoutRectangle = layoutRectangle;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke()
            {
                // The text wraps at the rectangle's width, and anything outside the rectangle is
                // clipped.
                this.graphics.DrawString(
                    this.s,
                    this.font,
                    this.brush,
                    this.layoutRectangle);
            }
        }

        private readonly partial struct DrawString11Action
            : IAction
        {
            /// <summary>
            /// Holds the same kinds of references as the other text actions; none of them is copied
            /// or disposed by this struct.
            /// </summary>
            private readonly Graphics graphics;
            private readonly string s;
            private readonly Font font;
            private readonly Brush brush;
            /// <summary>
            /// Unlike the point forms, this rectangle bounds the text, so the format's alignment
            /// positions the text within the box; centered alignment puts a short line in the
            /// middle of its width.
            /// </summary>
            private readonly RectangleF layoutRectangle;
            /// <summary>
            /// Held by reference like the other format fields, so its settings when the draw runs
            /// are what count.
            /// </summary>
            private readonly StringFormat format;
        }
    }
}
