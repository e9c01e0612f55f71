/*
 * Draws a polygon annotation and covers its bounding box with a grid of overlapping view-sized
 * tiles, laid out around the box centre and numbered in a back-and-forth row order. Vertices live
 * in pointArray, which is built by the constructors, AddPoint and setNextPoint, and edited through
 * handles, Move and MoveHandleTo. DrawTracker caches the bounding box in rectangleF. Draw and
 * IntersectsWith then read that cached box, so the grid follows the box from the last tracker pass
 * rather than the current vertices. Each Draw rebuilds _points with one entry per tile, holding
 * the tile's ruler-space corner and whether it is deleted.
 */
#region Imports

using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion Imports

namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// 多边形
    /// </summary>
    public class DrawStitchingPolygon : DrawStithchingBase
    {
        #region Fields

        /// <summary>
        /// Static, so the cursor resource is loaded once and shared by every polygon instance.
        /// </summary>
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));
        public PolygonPolygon polygonStyle;
        private List<PointF> pointArray = new List<PointF>();
        /// <summary>
        /// Cached bounding box, assigned only in DrawTracker; until a selected tracker pass runs it
        /// stays empty, and Draw sizes the grid from that empty box.
        /// </summary>
        private RectangleF rectangleF;

        #endregion Fields

        #region Constructors

        public DrawStitchingPolygon()
        {
            this.objectType = DrawClass.Stitch;
            this.drawToolType = DrawToolType.DrawStitchingPolygon;
            this.Initialize();
        }

        /// <summary>
        /// Starts a polygon being drawn interactively, with the click point as its first vertex and
        /// as startPoint.
        /// </summary>
        public DrawStitchingPolygon(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType = DrawClass.Stitch;
            this.drawToolType = DrawToolType.DrawStitchingPolygon;
            this.polygonStyle = surfaceBox.GetLabelStyleModel().polygonPolygon;
            this.startPoint.X = x1;
            this.startPoint.Y = y1;
            this.pointArray.Add(new PointF(x1, y1));
           
            this.Initialize();
        }

        /// <summary>
        /// annotationList克隆使用
        /// </summary>
        public DrawStitchingPolygon(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Stitch;
            this.drawToolType = DrawToolType.DrawStitchingPolygon;
            this.ISurfaceBox = surfaceBox;
            this.polygonStyle = (PolygonPolygon)parentStyleModel;
            // The caller's list is kept as is, not copied, so later edits to either side affect
            // both. startPoint and endPoint come from the last two entries, so at least two points
            // are needed.
            this.pointArray = points;
            this.startPoint = points[points.Count - 2];
            this.endPoint = points[points.Count - 1];
        }

        #endregion Constructors

        #region Public Methods

        public override DrawObject Clone()
        {
            DrawStitchingPolygon drawPolygon = new DrawStitchingPolygon();
            drawPolygon.objectType = DrawClass.Stitch;
            drawPolygon.drawToolType = DrawToolType.DrawStitchingPolygon;
            drawPolygon.ISurfaceBox = this.ISurfaceBox;
            // Vertices are copied into the clone's own list so moving one polygon leaves the other
            // unchanged; the style object is shared by reference.
            foreach (PointF point in pointArray)
            {
                drawPolygon.pointArray.Add(point);
            }
            drawPolygon.polygonStyle = polygonStyle;
            drawPolygon.startPoint = startPoint;
            drawPolygon.endPoint = endPoint;
            FillDrawObjectFields(drawPolygon);
            return drawPolygon;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawStitchingPolygon drawPolygon = new DrawStitchingPolygon();
            drawPolygon.objectType = DrawClass.Stitch;
            drawPolygon.drawToolType = DrawToolType.DrawStitchingPolygon;
            drawPolygon.ISurfaceBox = surfaceBox;
            foreach (PointF point in pointArray)
            {
                drawPolygon.pointArray.Add(point);
            }
            drawPolygon.startPoint = startPoint;
            drawPolygon.endPoint = endPoint;
            drawPolygon.polygonStyle = polygonStyle;
            FillDrawObjectFields(drawPolygon);
            return drawPolygon;
        }

        /// <summary>
        /// Draws the polygon to a graphics object.
        /// </summary>
        /// <param name="g">The graphics object on which to draw.</param>
        public override void Draw(Graphics g)
        {
            // HandleCount is the vertex count, so a shape with fewer than three vertices draws
            // nothing and leaves _points and tiles from the previous call untouched.
            if (this.HandleCount < 3)
            {
                return; 
                //Have less than 3 handles
            }
            //创建画布
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Color color = Color.Gray;
            Pen pen = new Pen(color, PenWidth);
                int selectPenWidth = 1;
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                // Whatever PenWidth is, the outline and tiles are drawn 1 pixel wide; the outline
                // is gray and the tiles use the style colour set below.
                pen.Width = selectPenWidth;
            g.DrawPolygon(pen, pointArray.ToArray()); //绘制一个多边形

            pen.Color = System.Drawing.Color.FromArgb(polygonStyle.lineColor);

            float addWidth = rectangleF.Width / 2;
            float addHeight = rectangleF.Height / 2;
            //计算行列数
            int numWidth = CalGridNum(rectangleF.Width, ViewWidth);
            int numHeight = CalGridNum(rectangleF.Height, ViewHeight);
            // Tile count and deletion marks are reset only when the grid shape changes, because
            // deletedPointId stores serpentine tile indices that would point at different tiles in
            // a new grid.
            if (numWidth != tiles[0] || numHeight != tiles[1])
            {
                this.tiles[0] = numWidth;
                this.tiles[1] = numHeight;
                deletedPointId.Clear();
                zscan.Clear();
                for (int j = 0; j < tiles[1]; j++)
                {
                    for (int i = 0; i < tiles[0]; i++)
                    {
                        zscan.Add(new ZScanParameter());
                    }
                }
            }

            var rangeCenter = new PointF();

            //中心位置
            rangeCenter.X = rectangleF.X + addWidth;
            rangeCenter.Y = rectangleF.Y + addHeight;

            //计算左上角起始点
            var rangeStartPoint = new PointF();
            // Both branches move the start half of the total grid span left of centre, so the grid
            // is centred on the box. For example, with 3 tiles, ViewWidth 100 and Interval 0.1,
            // the span is 100*(3-0.2)=280 and the start is centre-140.
            if (tiles[0] % 2 == 0)
            {
                rangeStartPoint.X = rangeCenter.X - ViewWidth * (tiles[0] / 2 - Interval / 2 - (tiles[0] / 2 - 1) * Interval);
            }
            else
            {
                var m = (tiles[0] - 1) / 2;
                rangeStartPoint.X = rangeCenter.X - ViewWidth / 2 - m * ViewWidth * (1 - Interval);
            }

            if (tiles[1] % 2 == 0)
            {
                rangeStartPoint.Y = rangeCenter.Y - ViewHeight * (tiles[1] / 2 - Interval / 2 - (tiles[1] / 2 - 1) * Interval);
            }
            else
            {
                var m = (tiles[1] - 1) / 2;
                rangeStartPoint.Y = rangeCenter.Y - ViewHeight / 2 - m * ViewHeight * (1 - Interval);
            }
            // The covered area is n tiles minus n-1 overlaps of Interval times the tile size along
            // each axis.
            rectangleMax = new RectangleF(rangeStartPoint, new SizeF(ViewWidth * (tiles[0] - (tiles[0] - 1) * Interval),
                 ViewHeight * (tiles[1] - (tiles[1] - 1) * Interval)));
            _points.Clear();
            //绘制网格, 较长边为显示时的长边
            var currentPoint = 0;

            for (int j = 0; j < tiles[1]; j++)
            {
                var itemPoints = new List<PointF>();

                for (int i = 0; i < tiles[0]; i++)
                {
                    var x = rangeStartPoint.X + i * (ViewWidth * (1 - Interval));
                    var y = rangeStartPoint.Y + j * (ViewHeight * (1 - Interval));
                    itemPoints.Add(new PointF(x, y));
                }
                // Odd rows are walked right to left, so indices run in a snake pattern. In a 3x2
                // grid, row 0 gets 0,1,2 from the left and row 1 gets 3,4,5 from the right, which
                // makes index 3 the rightmost tile of row 1.
                if (j % 2 == 1)
                {
                    for (int i = itemPoints.Count - 1; i >= 0; i--)
                    {
                        // Key 0 holds the tile's top-left corner in ruler coordinates, and key 1
                        // is 0 for a drawn tile and 1 for a tile marked deleted.
                        var dic = new Dictionary<int, object>();
                        dic.Add(0, this.ISurfaceBox.ScalePointToRulerPoint(new PointF(itemPoints[i].X, itemPoints[i].Y)));

                        if (!deletedPointId.Contains(currentPoint))
                        {
                            g.DrawRectangle(pen, itemPoints[i].X, itemPoints[i].Y, ViewWidth, ViewHeight);
                            dic.Add(1, 0);
                        }
                        else
                        {
                            dic.Add(1, 1);
                        }
                        _points.Add(dic);
                        currentPoint++;
                    }
                }
                else
                {
                    for (int i = 0; i < itemPoints.Count; i++)
                    {
                        var dic = new Dictionary<int, object>();
                        dic.Add(0, this.ISurfaceBox.ScalePointToRulerPoint(new PointF(itemPoints[i].X, itemPoints[i].Y)));
                        if (!deletedPointId.Contains(currentPoint))
                        {
                            g.DrawRectangle(pen, itemPoints[i].X, itemPoints[i].Y, ViewWidth, ViewHeight);
                            dic.Add(1, 0);
                        }
                        else
                        {
                            dic.Add(1, 1);
                        }
                        _points.Add(dic);
                        currentPoint++;
                    }
                }
            }
            pen.Dispose();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the first tile count whose span, minus one extra overlap, exceeds the given
        /// length. For example, if Interval were 0.1 with side 100 and width 250, i=2 gives 170 and
        /// i=3 gives 260, so the result is 3. It returns 0 if no count up to 10000 qualifies.
        /// </summary>
        private int CalGridNum(float width, int side)
        {
            for (int i = 0; i <= 10000; i++)
            {
                if ((i - (i + 1) * DrawStithchingBase.Interval) * side > width)//无重叠
                {
                    return i;
                }
            }
            return 0;
        }

        public void AddPoint(PointF point)
        {
            this.pointArray.Add(point);
        }

        /// <summary>
        /// Gets the handle rectangle for a given handle number.
        /// </summary>
        /// <param name="handleNumber">The index of the handle to return.</param>
        /// <returns>The rectangle for the given handle.</returns>
        public override Rectangle GetHandleRectangle(int handleNumber)
        {
            // While any lock is active every handle rectangle is empty, so HitTest finds no handle
            // and DrawTracker paints nothing visible.
            if (DrawStithchingBase.lockType != LockType.NULL)
            {
                return new Rectangle();
            }

            PointF point = GetHandle(handleNumber);
            // The square spans 100 units on each side of the handle plus the handle's own pixel,
            // giving 201.
            return new Rectangle((int)(point.X - 100), (int)(point.Y - 100), 201, 201);

        }

        /// <summary>
        /// Gets the number of handles.
        /// </summary>
        /// <value>The number of handles.</value>
        public override int HandleCount
        {
            get
            {
                return pointArray.Count;
            }
        }

        /// <summary>
        /// Gets a handle point by its index.
        /// </summary>
        /// <param name="handleNumber">The handle number to return.</param>
        /// <returns>The point for the given handle.</returns>
        public override PointF GetHandle(int handleNumber)
        {
            // Out-of-range handle numbers are clamped to the first or last vertex instead of
            // throwing.
            if (handleNumber < 1) handleNumber = 1;
            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;

            return pointArray[handleNumber - 1];
        }

        /// <summary>
        /// Gets the appropriately mapped cursor for the given handle,
        /// based on the orientation of the handles.
        /// </summary>        
        /// <param name="handleNumber">The handle number for which to get the cursor.</param>
        /// <returns>The cursor for the given handle.</returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// Moves a handle to a point.
        /// </summary>
        /// <param name="point">The point to which to move the handle.</param>
        /// <param name="handleNumber">The number of the handle to move.</param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1) handleNumber = 1;
            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;

            // The integer Point is widened to PointF, so a dragged vertex always lands on whole
            // coordinates.
            pointArray[handleNumber - 1] = point;
        }

        /// <summary>
        /// Move this polygon.
        /// </summary>
        /// <param name="deltaX">The X distance to move.</param>
        /// <param name="deltaY">The Y distance to move.</param>
        public override void Move(int deltaX, int deltaY)
        {
            int numberOfPoints = pointArray.Count;
            for (int counter = 0; counter < numberOfPoints; counter++)
            {
                // Mouse deltas arrive in screen scale and are converted through the surface box to
                // image units before each vertex is shifted.
                PointF pointTmp = new PointF(pointArray[counter].X + this.ISurfaceBox.UnscaleScalar(deltaX),
                    pointArray[counter].Y + this.ISurfaceBox.UnscaleScalar(deltaY));

                pointArray[counter] = pointTmp;
            }
        }

        #endregion Private Methods

        #region Event Processors

        /// <summary>
        /// Draws the markers for this polygon.
        /// </summary>
        /// <param name="g">The graphics object on which to draw.</param>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected) return;

            SolidBrush brush = new SolidBrush(Color.Black);
            for (int handleCounter = 1; handleCounter <= HandleCount; handleCounter++)
            {
                g.FillRectangle(brush, GetHandleRectangle(handleCounter));
            }
            brush.Dispose();
            // This refreshes the box that Draw and IntersectsWith rely on, which is why the grid
            // changes only after a selected shape is redrawn with its tracker.
            rectangleF = GetBoundingBox();
            g.DrawRectangle(new Pen(Color.White), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
        }

        /// <summary>
        /// Tests whether this polygon has been clicked.
        /// </summary>
        /// <param name="point">The point being tested.</param>
        /// <returns>
        /// The index of the handle on which the point was found or zero if the point is
        /// over this polygon but not on a handle.
        /// </returns>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int handleCounter = 1; handleCounter <= HandleCount; handleCounter++)
                {
                    if (GetHandleRectangle(handleCounter).Contains(point)) return handleCounter;
                }
            }

            if (this.PointInObject(point)) return 0;
            return -1; //Miss
        }

        protected override bool PointInObject(Point point)
        {
            // Even-odd ray casting: count the crossings of a horizontal ray running right from the
            // point, and an odd count means the point is inside. For the square
            // (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the right edge at x=10 counts,
            // so the count is 1 and the point is inside.
            int count = 0;//记录交点数量
            int numberOfPoints = this.pointArray.Count;
            PointF firstPoint = this.pointArray[0];
            for (int i = 1; i <= numberOfPoints; i++)
            {
                // The modulo closes the ring by pairing the last vertex back with the first.
                PointF secondPoint = this.pointArray[i % numberOfPoints];

                // The range is open at the bottom and closed at the top, so a vertex shared by two
                // edges is counted once. Horizontal edges never pass the inner check.
                if (point.Y > Math.Min(firstPoint.Y, secondPoint.Y) && point.Y <= Math.Max(firstPoint.Y, secondPoint.Y)) //y坐标在线段所在区间内
                {
                    if (point.X <= Math.Max(firstPoint.X, secondPoint.X)) //解决直线上的问题
                    {
                        if (firstPoint.Y != secondPoint.Y)
                        {
                            //x为测试射线和多边形的交点的x坐标
                            double x = (point.Y - firstPoint.Y) * (secondPoint.X - firstPoint.X) / (secondPoint.Y - firstPoint.Y) + firstPoint.X;
                            //且水平向右射线与多边形的交点大于测试水平射线的x坐标
                            if (firstPoint.X == secondPoint.X || point.X <= x)
                            {
                                count++;
                            }
                        }
                    }
                }
                firstPoint = secondPoint;
            }

            if (count % 2 == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Tests if an object intersects another object.
        /// </summary>
        /// <param name="rectangle">The rectangle being tested for intersection with this line.</param>
        /// <returns>True if any part of the line passes through the rectangle.</returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // This uses the cached box from DrawTracker, not the live vertices, so a polygon that
            // has never been tracked intersects as an empty box at the origin.
            return rectangleF.IntersectsWith(rectangle);
        }

        /// <summary>
        /// Returns the rectangle bounding the polygon.
        /// </summary>
        /// <returns>The polygon's bounding rectangle.</returns>
        public override RectangleF GetBoundingBox()
        {
            // Starts from the first vertex and widens to include the others. An empty vertex list
            // yields an empty rectangle at the origin.
            RectangleF rect;
            float minX = 0, maxX = 0, minY = 0, maxY = 0;
            for (int i = 0; i < this.pointArray.Count; i++)
            {
                if (i == 0)
                {
                    minX = maxX = this.pointArray[i].X;
                    minY = maxY = this.pointArray[i].Y;
                }
                else
                {
                    if (this.pointArray[i].X > maxX) maxX = this.pointArray[i].X;
                    if (this.pointArray[i].X < minX) minX = this.pointArray[i].X;
                    if (this.pointArray[i].Y > maxY) maxY = this.pointArray[i].Y;
                    if (this.pointArray[i].Y < minY) minY = this.pointArray[i].Y;
                }
            }
            rect = new RectangleF(minX, minY, maxX - minX, maxY - minY);
            return rect;
        }

        /// <summary>
        /// Appends a vertex and shifts the pair so that startPoint and endPoint always bracket the
        /// newest segment.
        /// </summary>
        internal void setNextPoint(PointF p)
        {
            AddPoint(p);
            this.startPoint = this.endPoint;
            this.endPoint = p;
        }

        /// <summary>
        /// Moves only endPoint and adds no vertex to pointArray.
        /// </summary>
        internal void setEndPoint(PointF p)
        {
            this.endPoint = p;
        }

        public override List<PointF> GetPoints()
        {
            // Returns the live list, so callers that change it change the polygon directly.
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return polygonStyle;
        }

        #endregion Event Processors
    }
}
