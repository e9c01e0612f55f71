/*
 * Holds a blue, two-pixel rectangle outline for phase extraction that the rectangle tool resizes
 * while dragging. MoveHandleTo changes the stored rectangle edge by edge, and Draw and
 * GetBoundingBox both work from that one rectangle field.
 */
using PaintDotNet.Annotation.Action;
using System.Drawing;
using PaintDotNet.Annotation.Enum;
namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class DrawPPhaseRectangle : DrawObject
    {
        private Pen pen = new Pen(Color.Blue, 2f);
        public DrawPPhaseRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            this.objectType = DrawClass.PhaseExtraction;
            this.drawToolType = DrawToolType.PPhaseRectangle;
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
        }
        public override void Draw(Graphics g)
        {
            g.DrawRectangle(pen, GetNormalizedRectangle(Rectangle));
        }

        /// <summary>
        /// Handle 5 moves the right and bottom edges, the handle the tool drags: from (10,10,1,1),
        /// moving it to (40,30) gives right 40 and bottom 30, so width 30 and height 20. Dragging
        /// past the opposite edge leaves a negative width or height in the field, and Draw passes
        /// the rectangle through GetNormalizedRectangle before drawing.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float x = this.Rectangle.Left;
            float num1 = this.Rectangle.Top;
            float num2 = this.Rectangle.Right;
            float num3 = this.Rectangle.Bottom;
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
            return null;
        }

        public override RectangleF GetBoundingBox()
        {
            return this.rectangle;
        }
    }
}
