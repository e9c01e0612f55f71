/*
 * Shared base for the field-of-view shapes. Each shape keeps its outline as a list of points, and
 * its bounding box, center, hit testing, moving, area and rotation all come from that list. Draw
 * looks at every View object in the surface's GraphicsList. It cuts the Union-mode outlines out of
 * the clip region, adds the Complement-mode outlines back, and fills the result with
 * half-transparent white. Rotation takes two calls: MoveRotate starts a rotation on the first drag
 * step and keeps the pivot fixed, and Normalize must end it so that SetK can refresh a subclass's
 * slope.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using PaintDotNet.Annotation.Enum;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Base.CommTool;
    using System;
    using PaintDotNet;

    public abstract class ViewBase : DrawObject
    {
        /// <summary>
        /// 设置合并的模式 
        /// </summary>
        public CombineMode combineMode;

        /// <summary>
        /// 上一个鼠标按下的点 
        /// </summary>
        protected PointF _lastPoint;

        /// <summary>
        /// 是否正在旋转
        /// </summary>
        protected bool _isRotating = false;

        /// <summary>
        /// 所有的点 
        /// </summary>
        public virtual List<PointF> Points
        {
            get
            {
                // The list is created on first use, so a shape with no points reads as an empty
                // list rather than null.
                if (pointArrayList == null)
                    pointArrayList = new List<PointF>();
                return pointArrayList;
            }
            set
            {
                // The items are copied into a fresh list, so later edits to the caller's list (for
                // example a clone's source) don't reach this shape.
                pointArrayList = new List<PointF>();
                foreach (var item in value)
                {
                    pointArrayList.Add(item);
                }
            }
        }
        /// <summary>
        /// Both cursors are loaded once from embedded resources and shared by all views; subclasses
        /// return them from GetHandleCursor for their rotate and resize handles.
        /// </summary>
        public static Cursor m_rotateCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRotateHandle.cur"));
        public static Cursor m_resizeCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationResizeHandle.cur"));

        /// <summary>
        /// 判断是否能够旋转 
        /// </summary>
        public bool Rotatable = false;

        /// <summary>
        /// 根据坐标添加
        /// </summary>
        public void AddPoint(int x, int y)
        {
            this.AddPoint(new PointF(x, y));
        }


        /// <summary>
        /// 点集合操作
        /// </summary>
        /// <param name="point"></param>
        protected void AddPoint(PointF point)
        {
            this.Points.Add(point);
        }

        /// <summary>
        /// 取出所有点
        /// </summary>
        /// <returns></returns>
        public override List<PointF> GetPoints()
        {
            return Points;
        }

        /// <summary>
        /// 核心绘图区
        /// </summary>
        public override RectangleF Rectangle
        {
            //用于Handle位置确认 

            get
            {
                // The handles and IntersectsWith use this box, so they follow the outline's extent
                // rather than its exact shape.
                return GetBoundingBox();
            }
        }

        /// <summary>
        /// 得到包围矩形
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            // With no points all four values stay 0, which gives an empty rectangle at the origin.
            // Coordinates are truncated to int: points (1.7, 2.2) and (5.9, 8.1) give X 1, Y 2,
            // width 4 and height 6.
            int minX = 0;
            int maxX = 0;
            int minY = 0;
            int maxY = 0;
            for (int i = 0; i < this.Points.Count; i++)
            {
                if (i == 0)
                {
                    minX = maxX = (int)this.Points[i].X;
                    minY = maxY = (int)this.Points[i].Y;
                }
                else
                {
                    if (this.Points[i].X > maxX)
                        maxX = (int)this.Points[i].X;
                    if (this.Points[i].X < minX)
                        minX = (int)this.Points[i].X;
                    if (this.Points[i].Y > maxY)
                        maxY = (int)this.Points[i].Y;
                    if (this.Points[i].Y < minY)
                        minY = (int)this.Points[i].Y;
                }
            }
            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        public override void Draw(Graphics g)
        {
            Region returnRegion = g.Clip;
            ViewBase v = null;
            // Scans GraphicsList from the end for a View in Union mode. If none is found, the View
            // with the lowest index that the scan met is switched to Union, so at least one
            // outline is cut out whenever the list holds a View.
            int count = ISurfaceBox.GraphicsList.Count - 1;
            while (true)
            {
                if (ISurfaceBox.GraphicsList[count].objectType == DrawClass.View)
                {
                    v = (ViewBase)ISurfaceBox.GraphicsList[count];
                    if (v.combineMode == CombineMode.Union)
                        break;
                }
                count--;
                if (count < 0)
                {
                    v.combineMode = CombineMode.Union;
                    break;
                }
            }
            // Both regions are built over the whole list, not just this view: x is the union of
            // all Union-mode outlines and y the union of all Complement-mode outlines.
            Region xRegion = GetUnionOrDeleteView(CombineMode.Union);
            Region yRegion = GetUnionOrDeleteView(CombineMode.Complement);
            if (xRegion != null)
            {
                // Xor keeps the area that lies in exactly one of the clip and the Union outlines,
                // so outlines that lie inside the clip become holes in the overlay.
                returnRegion.Xor(xRegion);
            }
            if (yRegion != null)
            {
                // Complement outlines are added back to the filled area, so they are covered again
                // even where they sit inside a Union hole.
                returnRegion.Union(yRegion);
            }
            // White at alpha 127 lightens everything outside the open view areas and leaves the
            // holes untouched.
            SolidBrush brush = new SolidBrush(Color.FromArgb(127, 255, 255, 255));
            g.FillRegion(brush, returnRegion);
        }


        /// <summary>
        /// 得到共同计算的区域的函数
        /// </summary>
        private Region GetUnionOrDeleteView(CombineMode combineMode)
        {
            // Returns null when no View has the requested mode.
            Region returnRegion = null;
            if (this.ISurfaceBox.GraphicsList != null && this.ISurfaceBox.GraphicsList.Count > 0)
            {
                for (int i = 0; i < this.ISurfaceBox.GraphicsList.Count; i++)
                {
                    if (this.ISurfaceBox.GraphicsList[i].objectType == DrawClass.View)
                    {
                        ViewBase v = (ViewBase)this.ISurfaceBox.GraphicsList[i];
                        System.Drawing.Drawing2D.GraphicsPath gp = new GraphicsPath();
                        // Circles are traced as a closed curve through their eight points. The
                        // straight-edged tools become polygons once they have more than two
                        // points; a shape with fewer points gives an empty path.
                        switch (v.drawToolType)
                        {
                            case DrawToolType.ViewCircle:
                                gp.AddClosedCurve(this.ISurfaceBox.GraphicsList[i].GetPoints().ToArray());
                                break;
                            case DrawToolType.ViewSquare:
                            case DrawToolType.ViewPolygon:
                            case DrawToolType.ViewTriangle:
                            case DrawToolType.ViewRectangle:
                            case DrawToolType.ViewRectangleEx:
                                if (this.ISurfaceBox.GraphicsList[i].GetPoints().Count > 2)
                                {
                                    gp.AddPolygon(this.ISurfaceBox.GraphicsList[i].GetPoints().ToArray());
                                }
                                break;
                            default:
                                break;
                        }
                        // A path is built for every View but merged only when its mode matches, so
                        // the same loop serves both Union and Complement.
                        if (v.combineMode == combineMode)
                        {
                            if (returnRegion == null)
                                returnRegion = new Region(gp);
                            else
                                returnRegion.Union(gp);
                        }
                    }
                }
            }
            return returnRegion;
        }

        /// <summary>
        /// 
        /// 绘制图形节点
        /// 
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected) return;
            SolidBrush brush = new SolidBrush(Color.FromArgb(184, Color.Black));
            // A rotatable shape with more than two points uses its last handle as the rotate
            // handle, drawn as a red ellipse; all other handles are dark squares. Handle numbers
            // start at 1, the same as in HitTest.
            if (Rotatable && this.Points.Count > 2)
            {
                for (int i = 1; i <= HandleCount - 1; i++)
                {
                    g.FillRectangle(brush, GetHandleRectangle(i));
                }
                brush = new SolidBrush(Color.Red);
                g.FillEllipse(brush, GetHandleRectangle(HandleCount));
                brush.Dispose();
            }
            else
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    g.FillRectangle(brush, GetHandleRectangle(i));
                }
            }

        }

        /// <summary>
        /// 设置斜率 
        /// </summary>
        public double K { get; set; } = 0;
        /// <summary>
        /// K is the slope that subclasses use to keep their edges aligned after a rotation. The
        /// base version does nothing; ViewRectangleEx and ViewTriangle recompute K from their
        /// points.
        /// </summary>
        public virtual void SetK() { }

        /// <summary>
        /// Center的中心点
        /// </summary>
        public virtual PointF Center
        {
            get
            {
                // Midpoint of the bounding box; for example, the box (10, 20, 40, 30) gives (30,
                // 35). The setter ignores any value assigned to it.
                float x = this.Rectangle.X + Math.Abs(this.Rectangle.Width / 2f);
                float y = this.Rectangle.Y + Math.Abs(this.Rectangle.Height / 2f);

                return new PointF(x, y);
            }
            set { }
        }

        /// <summary>
        /// 
        /// 开始旋转
        /// 
        /// </summary>
        protected virtual void StartRotate()
        {
            _isRotating = true;
            // The pivot is captured only once per rotation, so it stays put even though the
            // bounding box, and with it Center, shifts as the points turn.
            _lastCenter = this.Center;
        }

        protected PointF _lastCenter;
        /// <summary>
        /// 结束了一次的角度的记录
        /// </summary>
        protected virtual void EndRotate()
        {
            _isRotating = false;
            SetK();
        }

        /// <summary>
        /// 
        /// Move
        /// 
        /// </summary>
        /// <param name="point"></param>
        protected virtual void MoveRotate(PointF point)
        {
            // The first step records the pivot and uses the pointer itself as the previous point,
            // so turning is measured from where the drag began.
            if (!_isRotating)
            {
                StartRotate();
                _lastPoint = point;
            }
            //计算旋转角度
            double a = BasicCalculationHelper.CalculateAngle(_lastCenter.X, _lastCenter.Y,
                _lastPoint.X, _lastPoint.Y, point.X, point.Y);
            //在中心地带旋转
            _lastPoint = point;
            // Rotation is incremental: each step turns every point by only the angle since the
            // previous step, around the fixed pivot, and the steps add up to the whole drag.
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = BasicCalculationHelper.GetAnglePoint(Points[i], _lastCenter, a);
            }
        }

        /// <summary>
        /// 记录角度或者斜率 
        /// </summary>
        public override void Normalize()
        {
            // Ends a rotation and lets SetK refresh the slope. Without this call, the next
            // rotation would reuse the old pivot and the old last pointer.
            if (_isRotating)
                EndRotate();
        }

        /// <summary>
        /// 命中测试
        /// </summary>
        public override int HitTest(Point point)
        {
            // Returns the handle number when a handle of a selected shape contains the point, 0
            // when the point is inside the outline, and -1 otherwise. Handles are checked first,
            // so they win over the body.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }
            if (PointInObject(point))
                return 0;
            return -1;
        }

        /// <summary>
        /// 是否点击在指定的区域中
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            // Ray casting: counts how many edges a ray cast from the point in the +X direction
            // crosses; an odd count means inside. The i % j index adds the closing edge from the
            // last point back to the first. There must be at least one point, because Points[0] is
            // read first. Example: the square (0,0),(10,0),(10,10),(0,10) and the point (5,5)
            // cross only the right edge, so the count is 1 and the point is inside.
            int count = 0;
            PointF startp = this.Points[0];
            PointF endp;
            int j = Points.Count;

            for (int i = 1; i <= j; i++)
            {
                endp = Points[i % j];
                // An edge counts only when point.Y lies in its half-open Y range. A vertex shared
                // by two edges is therefore counted once, and horizontal edges never count.
                if (point.Y > Math.Min(startp.Y, endp.Y) && point.Y <= Math.Max(startp.Y, endp.Y))
                {
                    if (point.X <= Math.Max(startp.X, endp.X))
                    {
                        if (startp.Y != endp.Y)
                        {
                            // X where the edge meets the horizontal line through the point. The
                            // crossing counts when the point lies left of it or the edge is
                            // vertical.
                            double xNum = (point.Y - startp.Y) * (endp.X - startp.X) / (endp.Y - startp.Y) + startp.X;
                            if (startp.X == endp.X || point.X <= xNum)
                            {
                                count++;
                            }
                        }
                    }
                }
                startp = endp;
            }
            if (count % 2 == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 判断是否与矩形相交
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Only the bounding box is tested, so a rectangle that touches an empty corner of a
            // slanted or round outline still counts as intersecting.
            return Rectangle.IntersectsWith(rectangle);
        }

        /// <summary>
        /// 移动
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                // PointF is a struct, so a copy is shifted and written back; assigning Points[i].X
                // directly through the list indexer wouldn't compile.
                PointF p = Points[i];
                p.X += deltaX;
                p.Y += deltaY;
                Points[i] = p;
            }
            OnPropertyChanged();
        }

        public virtual double Getacreage()
        {
            // Shoelace formula over the closed outline, with the last point paired with the first;
            // the absolute value makes the vertex order irrelevant. Example:
            // (0,0),(10,0),(10,10),(0,10) gives s = 200 and s1 = 0, so the area is 100. An empty
            // list gives 0.
            int i = Points.Count;
            double s = 0f, s1 = 0f;
            for (int j = 0; j < i; j++)
            {
                float x = Points[j].X;
                float y = j + 1 < i ? Points[j + 1].Y : Points[0].Y;
                s += x * y;
                x = Points[j].Y;
                y = j + 1 < i ? Points[j + 1].X : Points[0].X;
                s1 += x * y;
            }
            return Math.Abs(0.5 * (s - s1));
        }
        protected ViewBase()
        {
        }
    }
}
