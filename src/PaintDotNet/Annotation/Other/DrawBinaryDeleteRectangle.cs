/*
 * Delete interaction shape drawn as a red dotted rectangle. The constructor stores the box it is
 * given, and Draw paints from the Rectangle property. MoveHandleTo recomputes the edges for one of
 * eight handles and stores them through SetRectangle in the rectangle field, which GetBoundingBox
 * returns.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation;

namespace PaintDotNet.Annotation.Other
{
    public class DrawBinaryDeleteRectangle : DrawObject
    {
        /// <summary>
        /// The box is taken as given, with no check on the sign of width or height.
        /// </summary>
        public DrawBinaryDeleteRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryDeleteRectangle;
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
            Initialize();
        }

        public override DrawObject Clone()
        {
            return null;
        }

        public override void Draw(Graphics g)
        {
            #region 删除指向的gui

            // Dotted red outline, 3 wide. The brush and pen are disposed right after drawing
            // because both hold GDI+ handles.
            Pen p = new Pen(Color.Red, 3);
            p.DashStyle = DashStyle.Dot;
            Brush b = new SolidBrush(Color.Transparent);
            // Fill and outline both take their box from DrawObject.GetNormalizedRectangle, so both
            // use the same area.
            g.FillRectangle(b, DrawObject.GetNormalizedRectangle(Rectangle));
            g.DrawRectangle(p, DrawObject.GetNormalizedRectangle(Rectangle));
            b.Dispose();
            p.Dispose();

            #endregion
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        /// <summary>
        /// Handles 1, 3, 5 and 7 move the top-left, top-right, bottom-right and bottom-left
        /// corners; 2, 4, 6 and 8 move one side each. Example: with Rectangle (0,0,100,50), handle
        /// 1 dragged to (20,10) gives left 20, top 10, right 100, bottom 50, so
        /// SetRectangle(20,10,80,40). A handle number outside 1 to 8 leaves all four edges as read.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float left = Rectangle.Left;
            float top = Rectangle.Top;
            float right = Rectangle.Right;
            float bottom = Rectangle.Bottom;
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

            SetRectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Callers pass width and height, not right and bottom.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }
    }
}
