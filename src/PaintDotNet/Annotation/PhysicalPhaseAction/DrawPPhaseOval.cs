/*
 * Keeps the ellipse region as a float rectangle. MoveHandleTo rewrites the edges picked by a
 * handle number and stores them through SetRectangle, and Draw outlines the normalized rectangle
 * on each paint. GetBoundingBox returns the stored rectangle unnormalized, so its width or height
 * can be negative.
 */
using PaintDotNet.Annotation.Action;
using System.Drawing;
using PaintDotNet.Annotation.Enum;
namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    /// <summary>
    /// Temporary ellipse shown while the user drags out a phase-extraction region.
    /// </summary>
    public class DrawPPhaseOval : DrawObject
    {
        /// <summary>
        /// One pen is created per oval and reused by Draw on every paint.
        /// </summary>
        private Pen pen = new Pen(Color.Blue, 2f);
        public DrawPPhaseOval(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            this.objectType = DrawClass.PhaseExtraction;
            this.drawToolType = DrawToolType.PPhaseOval;
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
        }

        public override void Draw(Graphics g)
        {
            // Normalized because MoveHandleTo can leave a negative size. Dragging handle 5 of a
            // 1x1 oval at (10,10) to (4,4) stores width -6 and height -6, which draws as a box
            // from (4,4) to (10,10).
            g.DrawEllipse(pen, GetNormalizedRectangle(this.Rectangle));
        }
        /// <summary>
        /// Same handle layout as the rectangle: 1 is top-left, continuing clockwise to 8 on the
        /// left edge. The tool always passes 5, so only the bottom-right corner follows the mouse.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float x = this.Rectangle.Left;
            float num1 = this.Rectangle.Top;
            float num2 = this.Rectangle.Right;
            float num3 = this.Rectangle.Bottom;
            // Edges the handle does not name keep their values, so a number outside 1 to 8 leaves
            // the rectangle unchanged.
            switch (handleNumber)
            {
                case 1:
                    x = point.X;
                    num1 = point.Y;
                    break;
                case 2:
                    num1 = point.Y;
                    break;
                case 3:
                    num2 = point.X;
                    num1 = point.Y;
                    break;
                case 4:
                    num2 = point.X;
                    break;
                case 5:
                    num2 = point.X;
                    num3 = point.Y;
                    break;
                case 6:
                    num3 = point.Y;
                    break;
                case 7:
                    x = point.X;
                    num3 = point.Y;
                    break;
                case 8:
                    x = point.X;
                    break;
            }
            // The size is recomputed from the opposite edges, so the corner that is not dragged
            // stays fixed.
            this.SetRectangle(x, num1, num2 - x, num3 - num1);
        }
        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        } 


        public override DrawObject Clone()
        {
            // No copy is made, so callers get null.
            return null;
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }
    }
}
