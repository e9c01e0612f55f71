/*
 * A circle view stored as eight outline points at 45° steps, rebuilt from a center and radius
 * whenever it is resized. Resizing reads the center back from the points (X of the top point, Y of
 * the right point), sets a new radius or center, and regenerates all eight points from the offset
 * template, so the outline stays a circle. Odd handles are the diagonal points and scale the
 * circle about its center. Even handles are the axis points and move one side while the opposite
 * side stays put.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using System.Windows.Forms;
    using PaintDotNet.Base.CommTool;

    public class ViewCircle : ViewBase
    {
        private float _radius;

        private float _centerx;

        private float _centery;

        /// <summary>
        /// Offsets from the center, starting upper-left and going clockwise on screen: 0 upper-left
        /// diagonal, 1 top, 2 upper-right, 3 right, 4 lower-right, 5 bottom, 6 lower-left, 7 left.
        /// The lambdas read _radius when they are invoked, so one template serves every radius.
        /// </summary>
        private List<Func<PointF>> m_circleTemple;

        private void InitCircleTemplate()
        {
            m_circleTemple = new List<Func<PointF>>();
            m_circleTemple.Add(() => new PointF(-(float)(_radius / Math.Sqrt(2)), -(float)(_radius / Math.Sqrt(2))));
            m_circleTemple.Add(() => new PointF(0, -_radius));
            m_circleTemple.Add(() => new PointF((float)(_radius / Math.Sqrt(2)), -(float)(_radius / Math.Sqrt(2))));
            m_circleTemple.Add(() => new PointF(_radius, 0));
            m_circleTemple.Add(() => new PointF((float)(_radius / Math.Sqrt(2)), (float)(_radius / Math.Sqrt(2))));
            m_circleTemple.Add(() => new PointF(0, _radius));
            m_circleTemple.Add(() => new PointF(-(float)(_radius / Math.Sqrt(2)), (float)(_radius / Math.Sqrt(2))));
            m_circleTemple.Add(() => new PointF(-_radius, 0));
        }
        public override double Width
        {
            get
            {
                // Points[3] is the right point and Points[7] the left point, so their X gap is the
                // diameter.
                if (this.Points.Count < 8)
                    return _radius * 2;
                return this.Points[3].X - this.Points[7].X;
            }
            set
            {
                // Keeps the current center and regenerates the points with half the value as
                // radius. For example, width 40 around center (50,50) puts the right point at
                // (70,50).
                _centerx = this.Points[1].X;
                _centery = this.Points[3].Y;
                _radius = (float)value / 2;
                this.Points = CalculateCirclePoints();
            }
        }
        public override double Height
        {
            get => this.Width;
        }

        /// <summary>
        /// 根据指定的数据转换成为圆的数据 
        /// </summary>
        /// <returns></returns>
        private List<PointF> CalculateCirclePoints()
        {
            List<PointF> list = new List<PointF>();
            foreach (var item in m_circleTemple)
            {
                PointF p = item.Invoke();
                // Example: center (50,50) and radius 10 put Points[1] at (50,40) and Points[3] at
                // (60,50). These are the spots from which the resize code reads the center back.
                list.Add(new PointF(p.X + _centerx, p.Y + _centery));
            }
            return list;
        }

        /// <summary>
        /// 计算得到的面积
        /// </summary>
        /// <returns></returns>
        public override double Getacreage()
        {
            // Points[0] and Points[4] are opposite diagonal points, so their distance is the
            // diameter; a radius of 10 gives about 314.16.
            double dis = BasicCalculationHelper.GetDistance(this.Points[0], this.Points[4]) / 2;
            return Math.PI * dis * dis;
        }
        public ViewCircle()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewCircle;
            Initialize();
            InitCircleTemplate();
        }
        public ViewCircle(List<PointF> points) : this()
        {
            this.Points = points;
        }
        public ViewCircle(int x, int y) : this()
        {
            // Eight copies of the press point give the circle its full set of handles at radius 0.
            // The private center and radius are set only when a handle or Width is first changed.
            for (int i = 0; i < 8; i++)
                this.AddPoint(x, y);
        }
        public override DrawObject Clone()
        {
            return this.Clone(this.ISurfaceBox);
        }
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The private center and radius aren't copied. Every operation that regenerates the
            // points first sets both again, from the points or from the pointer.
            ViewCircle v = new ViewCircle(this.Points);
            v.ISurfaceBox = surfaceBox;
            v.ID = this.ID;
            v.combineMode = this.combineMode;
            v.Color = this.Color;
            this.FillDrawObjectFields(v);
            return v;
        }
        public override int HandleCount
        {
            get
            {
                return 8;
            }
        }
        public override PointF GetHandle(int handleNumber)
        {
            // Handle n is Points[n - 1].
            return this.Points[handleNumber - 1];
        }

        /// <summary>
        /// 返回指针操作
        /// </summary>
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

        /// <summary>
        /// 移动控制点
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Odd handles 1, 3, 5 and 7 are the diagonal points; even handles 2, 4, 6 and 8 are
            // the top, right, bottom and left points.
            if (handleNumber % 2 != 0)
                MoveCorner(point);
            else
                MoveEdage(point, handleNumber);
            OnPropertyChanged();
        }

        /// <summary>
        /// 拖动角点调整半径 
        /// </summary>
        private void MoveCorner(Point point)
        {
            _centerx = this.Points[1].X;
            _centery = this.Points[3].Y;
            // The radius becomes the pointer's distance from Center (the bounding-box midpoint),
            // so dragging any diagonal handle scales the circle about its center.
            _radius = (float)BasicCalculationHelper.GetDistance(this.Center, point);
            this.Points = CalculateCirclePoints();
        }

        /// <summary>
        /// 调整两个方向上的坐标
        /// </summary>
        private void MoveEdage(Point point, int i)
        {
            // Handles 4 and 8 (right, left) move horizontally; handles 2 and 6 (top, bottom) move
            // vertically. After i -= 1, i is the index of the dragged point and (i + 4) % 8 is the
            // opposite point, which stays fixed while the center moves to their midpoint. Example:
            // center (50,50), radius 10, handle 4 dragged to x = 80. The left point is at x = 40,
            // so the center's x becomes 60 and the radius 20.
            if (i % 4 == 0)
            {
                i -= 1;
                _centery = this.Points[3].Y;
                _centerx = (point.X + this.Points[(i + 4) % 8].X) / 2;
                _radius = Math.Abs(point.X - this.Points[(i + 4) % 8].X) / 2;
            }
            else
            {

                i -= 1;
                _centerx = this.Points[1].X;
                _centery = (point.Y + this.Points[(i + 4) % 8].Y) / 2;
                _radius = Math.Abs(point.Y - this.Points[(i + 4) % 8].Y) / 2;
            }
            this.Points = CalculateCirclePoints();
        }
    }
}
