/*
 * A rectangle view that can be turned to any angle. The slope K of the first edge (Points[0] to
 * Points[1]) sets the direction of one pair of sides, and -1 / K sets the other. It is drawn in
 * two steps through CreatStep and has the eight handles of ViewRectangle plus a ninth for
 * rotation. After each rotation, SetK refreshes K so that later corner and edge drags follow the
 * turned axes.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using System.Windows.Forms;
    using PaintDotNet.Base.CommTool;

    public class ViewRectangleEx : ViewBase
    {
        /// <summary>
        /// The set of K
        /// </summary>
        public override void SetK()
        {
            // Rise over run of the first edge; for example, (0,0) to (40,30) gives K = 0.75.
            K = (double)(this.Points[1].Y - this.Points[0].Y) / (double)(this.Points[1].X - this.Points[0].X);
        }

        public ViewRectangleEx()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewRectangleEx;
            this.Rotatable = true;
            this.Initialize();
        }
        public ViewRectangleEx(Point p) : this()
        {
            // Four copies of the press point, spread out later by CreatStep.
            for (int i = 0; i < 4; i++)
                this.AddPoint(p);
        }
        public ViewRectangleEx(List<PointF> points) : this()
        {
            this.Points = points;
            SetK();
        }
        public void CreatStep(Point point, int step)
        {
            // In step 1, Points[1] and Points[2] follow the pointer and K is taken from the first
            // side. Step 2 places the far corner Points[2] and rebuilds Points[1] and Points[3]
            // from K, so step 1 must come first.
            switch (step)
            {
                case 1:
                    Points[1] = point;
                    Points[2] = point;
                    SetK();
                    break;
                case 2:
                    MoveCorner(point, 2);
                    break;
                default:
                    break;
            }
            OnPropertyChanged();
        }

        /// <summary>
        /// 控制点数量 
        /// </summary>
        public override int HandleCount => 9;

        public override PointF GetHandle(int i)
        {
            // Handle 9 is halfway between handle 2 (the middle of the first edge) and handle 3
            // (Points[1]), which is three quarters along the first edge. Example: Points[0] (0,0)
            // and Points[1] (40,0) give (20,0) and (40,0), so handle 9 is at (30,0).
            if (i == 9)
            {
                float x = this.GetHandle(2).X + this.GetHandle(3).X;
                float y = this.GetHandle(2).Y + this.GetHandle(3).Y;
                x = (float)(x / 2);
                y = (float)(y / 2);

                return new PointF(x, y);
            }
            else
            {
                // Handles 1 to 8 use the same corner and edge-midpoint indexing as ViewRectangle.
                int n = this.Points.Count;
                float x = this.Points[i / 2 % n].X + this.Points[(i - 1) / 2].X;
                float y = this.Points[i / 2 % n].Y + this.Points[(i - 1) / 2].Y;
                return new PointF(x / 2, y / 2);
            }
        }

        /// <summary>
        /// 判断 
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            //判断是否是旋转或者是直接是移动指针
            if (handleNumber == 9)
                return m_rotateCursor;
            else
                return m_resizeCursor;
        }
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber == 9)
            {
                // Rotation turns all four points; K is brought up to date only when Normalize ends
                // the rotation.
                MoveRotate(point);
            }
            else
            {
                if (handleNumber % 2 == 0)
                    MoveEdge(point, handleNumber / 2 - 1);
                else
                    MoveCorner(point, handleNumber / 2);
            }
            OnPropertyChanged();
        }
        private void MoveCorner(Point point, int i)
        {
            // The opposite corner (i + 2) % 4 stays fixed. GetDropFeet rebuilds the two neighbours
            // from that corner and the pointer, one along K and one along -1 / K, and odd corners
            // swap which neighbour gets which slope.
            Points[i] = point;
            if (i % 2 == 0)
            {
                Points[(i + 3) % 4] = BasicCalculationHelper.GetDropFeet(Points[(i + 2) % 4], K, point);
                Points[(i + 1) % 4] = BasicCalculationHelper.GetDropFeet(Points[(i + 2) % 4], -1 / K, point);
            }
            else
            {
                Points[(i + 1) % 4] = BasicCalculationHelper.GetDropFeet(Points[(i + 2) % 4], K, point);
                Points[(i + 3) % 4] = BasicCalculationHelper.GetDropFeet(Points[(i + 2) % 4], -1 / K, point);
            }
        }

        private void MoveEdge(Point point, int i)
        {
            // Edges 1 and 3 use K, and edges 0 and 2 use -1 / K. The ends of the dragged edge are
            // rebuilt from the corners of the opposite edge.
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
            // The list constructor recomputes K from the copied points, so the clone starts with
            // the source's slope.
            ViewRectangleEx v = new ViewRectangleEx(this.Points);
            v.ISurfaceBox = surfaceBox;
            v.combineMode = this.combineMode;
            v.Color = this.Color;
            v.ID = this.ID;
            this.FillDrawObjectFields(v);
            return v;
        }
    }
}
