/*
 * A square view stored as four corners. Dragging any corner keeps the diagonally opposite one
 * fixed and forces equal sides. Each of the four handles is one corner point, and the Width setter
 * works by dragging handle 3.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using System.Windows.Forms;

    public class ViewSquare : ViewBase
    {
        public override double Width
        {
            get
            {
                return this.Rectangle.Width;
            }
            set
            {
                // Drags Points[2] to value past Points[0] on both axes, so the side becomes value
                // while Points[0] stays fixed.
                this.MoveHandleTo(new Point((int)(this.Points[0].X + value), (int)(this.Points[0].Y + value)), 3);
            }
        }
        public ViewSquare()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewSquare;
            this.Initialize();
        }

        public ViewSquare(int x, int y) : this()
        {
            for (int i = 0; i < 4; i++)
                this.AddPoint(x, y);
        }
        public ViewSquare(List<PointF> points) : this()
        {
            this.Points = points;

        }
        public override int HandleCount => this.Points.Count;

        public override PointF GetHandle(int handleIndex)
        {
            // Handle n is Points[n - 1].
            return Points[handleIndex - 1];
        }
        public override Cursor GetHandleCursor(int handleNumber)
        {
            switch (handleNumber)
            {
                case 1:
                    return Cursors.SizeNWSE;
                case 2:
                    return Cursors.SizeNESW;
                case 3:
                    return Cursors.SizeNWSE;
                case 4:
                    return Cursors.SizeNESW;
                default:
                    return Cursors.Default;
            }
        }
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            MoveCorner(point, handleNumber - 1);
            OnPropertyChanged();
        }
        private void MoveCorner(Point point, int i)
        {
            // The side is the larger of the pointer's X and Y distance from the opposite corner,
            // and the sign of each delta is kept; a zero delta counts as negative. Example:
            // opposite corner (10,10) and pointer (0,3) give deltas -10 and -7, so the side is 10
            // and the dragged corner lands at (0,0).
            PointF p = Points[(i + 2) % 4];
            float deltaX = point.X - p.X;
            float deltaY = point.Y - p.Y;
            float side = Math.Max(Math.Abs(deltaX), Math.Abs(deltaY));
            deltaX = deltaX > 0 ? side : -side;
            deltaY = deltaY > 0 ? side : -side;
            Points[i] = new PointF(p.X + deltaX, p.Y + deltaY);
            // Each neighbour takes one offset from the opposite corner, and even and odd indices
            // swap which neighbour gets the X offset. In the example with i = 0, Points[1] becomes
            // (0,10) and Points[3] becomes (10,0).
            if (i % 2 == 0)
            {
                Points[(i + 1) % 4] = new PointF(p.X + deltaX, p.Y);
                Points[(i + 3) % 4] = new PointF(p.X, p.Y + deltaY);
            }
            else
            {
                Points[(i + 3) % 4] = new PointF(p.X + deltaX, p.Y);
                Points[(i + 1) % 4] = new PointF(p.X, p.Y + deltaY);
            }
        }
        public override DrawObject Clone()
        {
            return this.Clone(this.ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            ViewSquare v = new ViewSquare(this.Points);
            v.ISurfaceBox = surfaceBox;
            v.combineMode = this.combineMode;
            v.Color = this.Color;
            v.ID = this.ID;
            this.FillDrawObjectFields(v);
            return v;
        }
    }
}
