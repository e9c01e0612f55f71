/*
 * A temporary interaction shape: a red dotted rectangle outline three units wide. The constructor
 * records the bounds and tool type. Draw strokes the bounds after
 * DrawObject.GetNormalizedRectangle, and MoveHandleTo rebuilds the bounds as one of eight handles
 * is dragged and stores them through SetRectangle. GetBoundingBox returns the stored rectangle
 * without changes.
 */
namespace PaintDotNet.Annotation.Other 
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using PaintDotNet.Annotation.Enum;

    public class DrawBinaryChoiseRectangle : DrawObject
    {
        public DrawBinaryChoiseRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            // Classifies the object as an interaction shape with this tool type before Initialize.
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryChoiseRectangle;
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;

            this.Initialize();
        }

        /// <summary>
        /// Make a copy of this DrawBinaryChoiseRectangle object.
        /// </summary>
        public override DrawObject Clone()
        {
            return null;
        }

        /// <summary>
        /// Draw this DrawBinaryChoiseRectangle object in the given graphics context.
        /// </summary>
        public override void Draw(Graphics g)
        {
            Pen p;
            p = new Pen(Color.Red, 3);
            // Fixed red dotted stroke, width 3.
            p.DashStyle = DashStyle.Dot;

            // Transparent
            SolidBrush b = new SolidBrush(Color.Transparent);

            // Draw Transparent Rectangle
            g.FillRectangle(b, DrawObject.GetNormalizedRectangle(this.Rectangle));

            // The outline is drawn on the same normalized rectangle as the fill.
            g.DrawRectangle(
            p,
            DrawObject.GetNormalizedRectangle(this.Rectangle));

            // Dispose
            b.Dispose();
            p.Dispose();
        }

        public override RectangleF GetBoundingBox()
        {
            // Not normalized, so a dragged-through edge leaves a negative width or height here.
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // The current edges are taken first, and the switch replaces only the ones the handle
            // moves, numbered clockwise from 1 at the top-left. Corners move two edges and sides
            // move one, and other values change nothing.
            float left = this.Rectangle.Left;
            float top = this.Rectangle.Top;
            float right = this.Rectangle.Right;
            float bottom = this.Rectangle.Bottom;

            switch (handleNumber)
            {
                case 1:
                    left = point.X;
                    top = point.Y;
                    break;
                case 2:
                    top = point.Y;
                    break;
                case 3:
                    right = point.X;
                    top = point.Y;
                    break;
                case 4:
                    right = point.X;
                    break;
                case 5:
                    right = point.X;
                    bottom = point.Y;
                    break;
                case 6:
                    bottom = point.Y;
                    break;
                case 7:
                    left = point.X;
                    bottom = point.Y;
                    break;
                case 8:
                    left = point.X;
                    break;
            }

            // Example: (10,10,50,30) with handle 4 dragged to x 80 gives right 80, so the result
            // is (10,10,70,30).
            this.SetRectangle(
                left,
                top,
                right - left,
                bottom - top);
        }

        /// <summary>
        /// Assigns the values directly, with no normalization.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height)
        {
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
        }
    } //DrawBinaryChoiseRectangle
} //PaintDotNet.Annotation.Other
