/*
 * A rectangle view kept as four corner points: Points[0] to Points[3] are top-left, top-right,
 * bottom-right and bottom-left when it is built from a position and size. It has eight handles,
 * odd ones on the corners and even ones on the edge midpoints. Each drag rebuilds the neighbouring
 * points so that the opposite corner or edge stays put.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using System.Windows.Forms;
    using PaintDotNet.Base.CommTool;

    public class ViewRectangle : ViewBase
    {
        public override double Width
        {
            get => this.Rectangle.Width;
            set
            {
                // Drags handle 4, the midpoint of the right edge, to X = Points[0].X + value.
                this.MoveHandleTo(new Point((int)(value + this.Points[0].X), 0), 4);
            }
        }
        public override double Height
        {
            get => this.Rectangle.Height;
            set
            {
                // Drags handle 6, the midpoint of the bottom edge, to Y = Points[0].Y + value.
                this.MoveHandleTo(new Point(0, (int)(value + this.Points[0].Y)), 6);
            }
        }
        public ViewRectangle()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewRectangle;
            this.Initialize();
        }
        public ViewRectangle(int x, int y) : this()
        {
            for (int i = 0; i < 4; i++)
                this.AddPoint(x, y);
        }
        public ViewRectangle(int x, int y, int width, int height) : this()
        {
            this.AddPoint(new PointF(x, y));
            this.AddPoint(new PointF(x + width, y));
            this.AddPoint(new PointF(x + width, y + height));
            this.AddPoint(new PointF(x, y + height));
        }
        public ViewRectangle(List<PointF> points) : this()
        {
            this.Points = points;
        }

        /// <summary>
        /// 控制点数量 
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return 8;
            }
        }
        public override PointF GetHandle(int handleIndex)
        {


            #region 获取中点的坐标位置
            int n = this.Points.Count;
            // Handle h is the average of Points[h / 2 % n] and Points[(h - 1) / 2]. For odd h both
            // indices match, which gives a corner; for even h they are neighbours, which gives an
            // edge midpoint. Example with four points: 1 gives Points[0], 2 the middle of 0 and 1,
            // 3 gives Points[1], and 8 the middle of 3 and 0, where % n wraps the last edge.
            float x = this.Points[handleIndex / 2 % n].X + this.Points[(handleIndex - 1) / 2].X;
            float y = this.Points[handleIndex / 2 % n].Y + this.Points[(handleIndex - 1) / 2].Y;
            //handle方法是通过绘制数字的中间点来实现矩形坐标的返回 
            return new PointF(x / 2, y / 2);
            #endregion
        }
        public override Cursor GetHandleCursor(int handleNumber)
        {
            switch (handleNumber)
            {
                case 1:
                    return Cursors.SizeNWSE;
                case 2:
                    return Cursors.SizeNS;
                case 3:
                    return Cursors.SizeNESW;
                case 4:
                    return Cursors.SizeWE;
                case 5:
                    return Cursors.SizeNWSE;
                case 6:
                    return Cursors.SizeNS;
                case 7:
                    return Cursors.SizeNESW;
                case 8:
                    return Cursors.SizeWE;
                default:
                    return Cursors.Default;
            }
        }
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Even handles 2, 4, 6 and 8 move edges 0 to 3, where edge i runs from Points[i] to
            // Points[i + 1]. Odd handles 1, 3, 5 and 7 move corners 0 to 3.
            if (handleNumber % 2 == 0)
                MoveEdge(point, handleNumber / 2 - 1);
            else
                MoveCorner(point, handleNumber / 2);
            OnPropertyChanged();
        }

        /// <summary>
        /// 移动角点 
        /// </summary>
        private void MoveCorner(Point point, int i)
        {
            Points[i] = point;
            // The opposite corner (i + 2) % 4 is left alone, and each neighbour takes one
            // coordinate from the pointer. Corners 0 and 2 share Y with the next corner and X with
            // the previous one; corners 1 and 3 do the reverse. Example:
            // (0,0),(10,0),(10,10),(0,10) with corner 0 dragged to (-5,-5) gives
            // (-5,-5),(10,-5),(10,10),(-5,10).
            if (i % 2 == 0)
            {
                Points[(i + 1) % 4] = new PointF(Points[(i + 1) % 4].X, point.Y);
                Points[(i + 3) % 4] = new PointF(point.X, Points[(i + 3) % 4].Y);
            }
            else
            {
                Points[(i + 1) % 4] = new PointF(point.X, Points[(i + 1) % 4].Y);
                Points[(i + 3) % 4] = new PointF(Points[(i + 3) % 4].X, point.Y);
            }
        }
        private void MoveEdge(Point point, int i)
        {
            // Edges 1 and 3 use slope K, and edges 0 and 2 use -1 / K. Both ends of the dragged
            // edge are recomputed with GetDropFeet from the corners of the opposite edge,
            // Points[(i + 3) % 4] and Points[(i + 2) % 4].
            double k = i % 2 != 0 ? K : -1 / K;
            Points[i] = BasicCalculationHelper.GetDropFeet(Points[(i + 3) % 4], k, point);
            Points[(i + 1) % 4] = BasicCalculationHelper.GetDropFeet(Points[(i + 2) % 4], k, point);
        }
        public override DrawObject Clone()
        {
            return this.Clone(this.ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            ViewRectangle v = new ViewRectangle(this.Points);
            v.ISurfaceBox = surfaceBox;
            v.combineMode = this.combineMode;
            v.Color = this.Color;
            v.ID = this.ID;
            this.FillDrawObjectFields(v);
            return v;
        }
    }
}
