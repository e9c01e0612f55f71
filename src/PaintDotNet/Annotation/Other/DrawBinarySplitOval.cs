/*
 * A temporary interaction ellipse whose dotted red stroke width comes from the surface box's
 * segmentation setting. The constructor keeps the surface box and the bounds. Draw fetches
 * GetSegmentationWidth on each call and paints the ellipse inside the normalized rectangle.
 * MoveHandleTo adjusts the bounds for one of eight handles and stores them through SetRectangle,
 * and GetBoundingBox hands back the stored rectangle.
 */
namespace PaintDotNet.Annotation.Other 
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    public class DrawBinarySplitOval : DrawObject
    {
        public DrawBinarySplitOval(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            // Sets the interaction class and this shape's tool type before Initialize.
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinarySplitOval;
            // Required by Draw, which reads the stroke width from it.
            this.ISurfaceBox = surfaceBox;
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;

            this.Initialize();
        }

        /// <summary>
        /// Make a copy of this DrawBinarySplitOval object.
        /// </summary>
        public override DrawObject Clone()
        {
            return null;
        }

        /// <summary>
        /// Draw this DrawBinarySplitOval object in the given graphics context.
        /// </summary>
        public override void Draw(Graphics g)
        {
            Pen p;
            // The width is read fresh on each paint, so changes to the setting take effect on the
            // next Draw.
            p = new Pen(Color.Red, this.ISurfaceBox.GetSegmentationWidth());
            p.DashStyle = DashStyle.Dot;

            // Transparent
            SolidBrush b = new SolidBrush(Color.Transparent);

            // Draw Transparent Rectangle
            g.FillRectangle(b, DrawObject.GetNormalizedRectangle(this.Rectangle));

            // The ellipse is inscribed in the same normalized rectangle as the fill.
            g.DrawEllipse(
            p,
            DrawObject.GetNormalizedRectangle(this.Rectangle));

            // Dispose
            b.Dispose();
            p.Dispose();
        }

        public override RectangleF GetBoundingBox()
        {
            // Returned as stored, which may carry a negative size after a drag.
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Eight handles clockwise from 1 at the top-left. Only the edges a handle owns are
            // replaced, and other numbers leave the bounds alone.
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

            // Example: (10,10,30,30) with handle 6 dragged to y 25 gives bottom 25, so the result
            // is (10,10,30,15).
            this.SetRectangle(
                left,
                top,
                right - left,
                bottom - top);
        }

        /// <summary>
        /// Writes the four values directly.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height)
        {
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
        }
    } //DrawBinarySplitOval
} //PaintDotNet.Annotation.Other
