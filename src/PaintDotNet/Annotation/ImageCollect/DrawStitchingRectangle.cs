/*
 * Defines an annotation rectangle that lays a grid of overlapping, fixed-size view tiles over its
 * area for stitching image capture. The bounds live in the rectangle field. Each Draw call works
 * out how many tiles of DrawStithchingBase.ViewWidth by ViewHeight, overlapped by the Interval
 * fraction, are needed to cover them, centres that grid on the rectangle, and rebuilds _points
 * with one entry per tile in serpentine row order. When the tile count changes, Draw clears
 * deletedPointId and refills zscan so both match the new grid. Eight handles resize it, and
 * DrawStithchingBase.lockType can hide handles or hold the area constant.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;
using PaintDotNet.Annotation.Enum;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// The grid state (tiles, zscan, _points, deletedPointId, rectangleMax) is inherited and
    /// overwritten by Draw, so it reflects the last paint rather than the current bounds until Draw
    /// runs again.
    /// </summary>
    public class DrawStitchingRectangle : DrawStithchingBase
    {
        #region 样式
        /// <summary>
        /// Its lineColor colours the tile outlines in Draw; GetStyle returns it and both Clone
        /// overloads copy it to the new instance.
        /// </summary>
        public PolygonRectangle labelRectStyleModel;
        #endregion 样式
        /// <summary>
        /// Builds from a top-left corner and size, taking the style from the surface's label style
        /// settings, then runs Initialize; ToolStitchingRectangle calls this with a 1x1 size on
        /// mouse-down or with an explicit size.
        /// </summary>
        public DrawStitchingRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            deletedPointId = new List<int>();//已删除的点
            _points = new List<Dictionary<int, Object>>();
            objectType = PaintDotNet.Annotation.Enum.DrawClass.Stitch;
            drawToolType = DrawToolType.DrawStitchingRectangle;

            labelRectStyleModel = surfaceBox.GetLabelStyleModel().polygonRectangle;

            this.ISurfaceBox = surfaceBox;
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
            Initialize();
        }

        /// <summary>
        /// Rebuilds from the two corners GetPoints produces, points[0] as top-left and points[1] as
        /// bottom-right, so the list needs at least two entries; the style must be a
        /// PolygonRectangle or the cast throws InvalidCastException. Unlike the other constructor
        /// it does not call Initialize.
        /// </summary>
        public DrawStitchingRectangle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel)
        {
            deletedPointId = new List<int>();//已删除的点
            _points = new List<Dictionary<int, Object>>();
            objectType = PaintDotNet.Annotation.Enum.DrawClass.Stitch;
            drawToolType = DrawToolType.DrawStitchingRectangle;
            this.ISurfaceBox = surfaceBox;
            labelRectStyleModel = (PolygonRectangle)parentStyleModel;

            rectangle.X = points[0].X;
            rectangle.Y = points[0].Y;
            rectangle.Width = points[1].X - points[0].X;
            rectangle.Height = points[1].Y - points[0].Y;
        }

        #region OVERRIDE

        #region Draw

        /// <summary>
        /// Creates the copy through the first constructor with placeholder bounds, then overwrites
        /// the bounds and style with this instance's values before FillDrawObjectFields fills in
        /// the rest.
        /// </summary>
        public override DrawObject Clone()
        {
            DrawStitchingRectangle drawRectangle = new DrawStitchingRectangle(ISurfaceBox, 0, 0, 1, 0);
            drawRectangle.objectType = PaintDotNet.Annotation.Enum.DrawClass.Stitch;
            drawRectangle.drawToolType = DrawToolType.DrawStitchingRectangle;
            drawRectangle.ISurfaceBox = ISurfaceBox;
            drawRectangle.rectangle = rectangle;
            drawRectangle.labelRectStyleModel = labelRectStyleModel;
            FillDrawObjectFields(drawRectangle);
            return drawRectangle;
        }

        /// <summary>
        /// Same as Clone() but binds the copy to another surface; the style that constructor reads
        /// from that surface is replaced by this instance's style.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawStitchingRectangle drawRectangle = new DrawStitchingRectangle(surfaceBox, 0, 0, 1, 0);
            drawRectangle.objectType = PaintDotNet.Annotation.Enum.DrawClass.Stitch;
            drawRectangle.drawToolType = DrawToolType.DrawStitchingRectangle;
            drawRectangle.ISurfaceBox = surfaceBox;
            drawRectangle.rectangle = rectangle;
            drawRectangle.labelRectStyleModel = labelRectStyleModel;
            FillDrawObjectFields(drawRectangle);
            return drawRectangle;
        }

        public override void Draw(System.Drawing.Graphics g)
        {
            Color color = Color.Gray;
            Pen pen = new Pen(color, PenWidth);

            // The PenWidth given to the pen above is replaced by a solid width of 1 before
            // anything is drawn.
            int width = 1;
            pen.DashStyle = DashStyle.Solid;
            pen.Width = width;
            // The outline goes through DrawObject.GetNormalizedRectangle because Width and Height
            // go negative when the bottom-right handle is dragged above or left of the top-left
            // corner.
            RectangleF cacheRect = new RectangleF(rectangle.X + OffsetX, rectangle.Y + OffsetY, rectangle.Width, rectangle.Height);
            g.DrawRectangle(pen, DrawObject.GetNormalizedRectangle(cacheRect));

            // Tile outlines use the style's line colour, while the outer outline above stays gray.
            pen.Color = Color.FromArgb(labelRectStyleModel.lineColor);
            //移动中心点
            float centerX = rectangle.Width / 2;
            float centerY = rectangle.Height / 2;

            //计算格子数
            int tileX = CalGridNum(Math.Abs(rectangle.Width), DrawStithchingBase.ViewWidth);
            int tileY = CalGridNum(Math.Abs(rectangle.Height), DrawStithchingBase.ViewHeight);

            // Only a change in grid size resets per-tile state: deleted tiles are forgotten and
            // zscan gets one fresh ZScanParameter per tile, so its length is tiles[0]*tiles[1].
            // Repaints at the same count keep both.
            if (tileX != tiles[0] || tileY != tiles[1])
            {
                //设置公共区域
                tiles[0] = tileX;
                tiles[1] = tileY;
                deletedPointId.Clear();

                //重设图棋盘缓存
                zscan.Clear();
                for (int i = 0; i < tiles[1]; i++)
                {
                    for (int j = 0; j < tiles[0]; j++)
                    {
                        //默认模式为Z字形
                        zscan.Add(new ZScanParameter());
                    }
                }
            }


            //获取矩形中点
            PointF middle = new PointF();
            middle.X = rectangle.X + centerX;
            middle.Y = rectangle.Y + centerY;

            PointF first = new PointF();
            // first is the top-left corner of the top-left tile, placed so the grid is centred on
            // middle. With example values ViewWidth 100 and Interval 0.1, two tiles give first.X =
            // middle.X - 100*(1 - 0.05 - 0) = middle.X - 95; the second starts 90 later and ends
            // at middle.X + 95. Three tiles take the odd branch: middle.X - 50 - 1*100*0.9 =
            // middle.X - 140, and the last tile ends at middle.X + 140.
            if (tiles[0] % 2 == 0)
            {
                first.X = middle.X - DrawStithchingBase.ViewWidth *
                    (tiles[0] / 2 - DrawStithchingBase.Interval / 2.0f - ((tiles[0] / 2) - 1) * DrawStithchingBase.Interval);
            }
            else
            {
                int factor = (tiles[0] - 1) / 2;
                // ViewWidth is an integer (CalGridNum takes it as int), so ViewWidth / 2 is
                // integer division and an odd view width loses half a unit here.
                first.X = middle.X - DrawStithchingBase.ViewWidth / 2 - factor * DrawStithchingBase.ViewWidth * (1 - DrawStithchingBase.Interval);
            }
            if (tiles[1] % 2 == 0)
            {
                first.Y = middle.Y - DrawStithchingBase.ViewHeight *
                    (tiles[1] / 2 - DrawStithchingBase.Interval / 2.0f - ((tiles[1] / 2) - 1) * DrawStithchingBase.Interval);
            }
            else
            {
                int factor = (tiles[1] - 1) / 2;
                first.Y = middle.Y - DrawStithchingBase.ViewHeight / 2 - factor * DrawStithchingBase.ViewHeight * (1 - DrawStithchingBase.Interval);
            }

            // rectangleMax is the grid's full extent without the display offset: n tiles
            // overlapping by Interval span ViewWidth*(n - (n-1)*Interval), e.g. 100*(3 - 0.2) =
            // 280 for the three-tile case, matching 140 either side of centre.
            rectangleMax = new RectangleF(first,
                new SizeF(DrawStithchingBase.ViewWidth * (tiles[0] - (tiles[0] - 1) * DrawStithchingBase.Interval),
                 DrawStithchingBase.ViewHeight * (tiles[1] - (tiles[1] - 1) * DrawStithchingBase.Interval)));
            // _points is rebuilt on every paint, so it only reflects the grid from the most recent
            // Draw.
            _points.Clear();
            // pointId numbers tiles in the serpentine order walked below, and deletedPointId
            // entries refer to that numbering.
            int pointId = 0;

            for (int i = 0; i < tiles[1]; i++)
            {
                // Collects the row's tile corners left to right; stepping by a view size times (1
                // - Interval) makes neighbours overlap by the Interval fraction of a tile.
                List<PointF> tmp_points = new List<PointF>();
                for (int j = 0; j < tiles[0]; j++)
                {
                    float x = first.X + j * (DrawStithchingBase.ViewWidth * (1 - DrawStithchingBase.Interval));
                    float y = first.Y + i * (DrawStithchingBase.ViewHeight * (1 - DrawStithchingBase.Interval));
                    tmp_points.Add(new PointF(x, y));
                }

                // Odd rows are walked right to left so consecutive ids form a zigzag: with 3
                // columns, row 0 gets ids 0,1,2 from the left and row 1 gets ids 3,4,5 from the
                // right end back.
                if (i % 2 == 1)
                {
                    for (int j = tmp_points.Count - 1; j >= 0; j--)
                    {
                        Dictionary<int, Object> dict = new Dictionary<int, Object>();
                        // Key 0 holds the tile corner converted by ScalePointToRulerPoint, taken
                        // without the display offset used for drawing; key 1 is 0 for a drawn tile
                        // and 1 for one listed in deletedPointId, which is still stored but not
                        // drawn.
                        dict.Add(0, this.ISurfaceBox.ScalePointToRulerPoint(new PointF(tmp_points[j].X, tmp_points[j].Y)));
                        if (!deletedPointId.Contains(pointId))
                        {
                            g.DrawRectangle(pen, tmp_points[j].X + DrawStithchingBase.OffsetX, tmp_points[j].Y + DrawStithchingBase.OffsetY,
                                DrawStithchingBase.ViewWidth, DrawStithchingBase.ViewHeight);
                            dict.Add(1, 0);
                        }
                        else
                        {
                            dict.Add(1, 1);
                        }
                        _points.Add(dict);
                        pointId++;
                    }
                }
                else
                {
                    // Even rows run left to right with the same entry format as the odd-row
                    // branch.
                    for (int j = 0; j < tmp_points.Count; j++)
                    {
                        Dictionary<int, Object> dict = new Dictionary<int, Object>();
                        dict.Add(0, this.ISurfaceBox.ScalePointToRulerPoint(new PointF(tmp_points[j].X, tmp_points[j].Y)));
                        if (!deletedPointId.Contains(pointId))
                        {
                            g.DrawRectangle(pen, tmp_points[j].X + DrawStithchingBase.OffsetX, tmp_points[j].Y + DrawStithchingBase.OffsetY,
                                DrawStithchingBase.ViewWidth, DrawStithchingBase.ViewHeight);
                            dict.Add(1, 0);
                        }
                        else
                        {
                            dict.Add(1, 1);
                        }
                        _points.Add(dict);
                        pointId++;
                    }
                }
            }
            pen.Dispose();
        }

        /// <summary>
        /// 计算格子数
        /// </summary>
        /// <param name="width"></param>
        /// <param name="side"></param>
        /// <returns></returns>
        private int CalGridNum(float width, int side)
        {
            // Returns the smallest i from 0 to 10000 for which (i - (i+1)*Interval)*side exceeds
            // width, or 0 if none does. With side 100, Interval 0.1 and width 250, i=2 gives 170
            // and i=3 gives 260, so 3. A width of 0 yields 1, since i=0 gives -10 and i=1 gives
            // 80.
            for (int i = 0; i <= 10000; i++)
            {
                if ((i - (i + 1) * DrawStithchingBase.Interval) * side > width)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Stores the bounds without normalising, so MoveHandleTo can leave width or height
        /// negative.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }

        #endregion Draw

        #region Handle

        public override int HandleCount
        {
            get
            {
                // Handles 1 to 8 run clockwise from the top-left corner: odd numbers are corners
                // and even numbers are edge midpoints.
                return 8;
            }
        }

        public override PointF GetHandle(int handleNumber)
        {
            float x, y;
            float xCenter = rectangle.X + rectangle.Width / 2.0f;
            float yCenter = rectangle.Y + rectangle.Height / 2.0f;
            // Handle numbers outside 1 to 8 keep this top-left default, the same point as handle
            // 1.
            x = rectangle.X;
            y = rectangle.Y;

            switch (handleNumber)
            {
                case 1:
                    x = rectangle.X;
                    y = rectangle.Y;
                    break;
                case 2:
                    x = xCenter;
                    y = rectangle.Y;
                    break;
                case 3:
                    x = rectangle.Right;
                    y = rectangle.Y;
                    break;
                case 4:
                    x = rectangle.Right;
                    y = yCenter;
                    break;
                case 5:
                    x = rectangle.Right;
                    y = rectangle.Bottom;
                    break;
                case 6:
                    x = xCenter;
                    y = rectangle.Bottom;
                    break;
                case 7:
                    x = rectangle.X;
                    y = rectangle.Bottom;
                    break;
                case 8:
                    x = rectangle.X;
                    y = yCenter;
                    break;
            }

            return OffsetPointF(x, y);
        }

        public override Rectangle GetHandleRectangle(int handleNumber)
        {
            // With the size locked every handle gets an empty rectangle, which contains no point,
            // so HitTest can only report 0 or -1.
            if (DrawStithchingBase.lockType == LockType.SIZE)
            {
                return new Rectangle();
            }
            else if (DrawStithchingBase.lockType == LockType.AREA)
            {
                //只显示中间的四个
                if (handleNumber % 2 == 1)
                {
                    // With the area locked the corners (odd numbers) get no hit area, leaving the
                    // four edge midpoints whose drags MoveHandleTo corrects to keep the area.
                    return new Rectangle();
                }
            }

            PointF point = GetHandle(handleNumber);
            // The hit area is a 201 by 201 square centred on the handle, 100 units each way.
            return new Rectangle((int)(point.X - 100f), (int)(point.Y - 100f), 201, 201);
        }

        public override int HitTest(Point point)
        {
            // Handles are tested only while selected and before the body, so a handle over the
            // rectangle wins; the result is a handle number, 0 for the body or -1 for a miss.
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
            else
                return -1;
        }

        protected override bool PointInObject(Point point)
        {
            // Tests the stored rectangle as is, without the display offset or normalisation used
            // when drawing.
            return rectangle.Contains(point);
        }

        public override System.Windows.Forms.Cursor GetHandleCursor(int handleNumber)
        {
            // Corners get diagonal arrows and edge midpoints single-axis arrows, matching the
            // edges MoveHandleTo moves for each number.
            switch (handleNumber)
            {
                case 1:
                    return System.Windows.Forms.Cursors.SizeNWSE;
                case 2:
                    return System.Windows.Forms.Cursors.SizeNS;
                case 3:
                    return System.Windows.Forms.Cursors.SizeNESW;
                case 4:
                    return System.Windows.Forms.Cursors.SizeWE;
                case 5:
                    return System.Windows.Forms.Cursors.SizeNWSE;
                case 6:
                    return System.Windows.Forms.Cursors.SizeNS;
                case 7:
                    return System.Windows.Forms.Cursors.SizeNESW;
                case 8:
                    return System.Windows.Forms.Cursors.SizeWE;
                default:
                    return System.Windows.Forms.Cursors.Default;
            }
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Starts from the current edges and moves only those the handle owns, e.g. handle 5
            // changes right and bottom while left and top stay.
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
            float widthChanged = 0f;
            float delta = 0f;
            // With the area locked, an edge-midpoint drag shrinks or grows the other dimension
            // equally on both sides so width times height stays the same; corner handles have no
            // case here.
            if (DrawStithchingBase.lockType == LockType.AREA)
            {
                switch (handleNumber)
                {
                    case 2:
                        //关键是求得剧中偏移的一点
                        widthChanged = Rectangle.Top - top;
                        delta = (Rectangle.Width
                            - Rectangle.Width * Rectangle.Height / (Rectangle.Height + widthChanged)) / 2;
                        left += delta;
                        right -= delta;
                        break;
                    case 4:
                        // Right handle: widthChanged is the width gained, and delta trims top and
                        // bottom so the height becomes W*H/(W+widthChanged).
                        widthChanged = right - Rectangle.Right;
                        delta = (Rectangle.Height
                           - Rectangle.Width * Rectangle.Height / (Rectangle.Width + widthChanged)) / 2;
                        top += delta;
                        bottom -= delta;
                        break;
                    case 6:

                        // Bottom handle mirrors the top one, measuring the gain at the bottom
                        // edge.
                        widthChanged = bottom - Rectangle.Bottom;
                        delta = (Rectangle.Width
                            - Rectangle.Width * Rectangle.Height / (Rectangle.Height + widthChanged)) / 2;
                        left += delta;
                        right -= delta;
                        break;
                    case 8:
                        // Left handle mirrors the right one, measuring the gain at the left edge.
                        widthChanged = Rectangle.Left - left;
                        delta = (Rectangle.Height
                           - Rectangle.Width * Rectangle.Height / (Rectangle.Width + widthChanged)) / 2;
                        top += delta;
                        bottom -= delta;
                        break;
                }
            }
            // Width and height are plain differences, so dragging past the opposite edge gives a
            // negative size.
            SetRectangle(left, top, right - left, bottom - top);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            // The parameter named rectangle hides the field here, so the test runs against the
            // Rectangle member.
            return Rectangle.IntersectsWith(rectangle);
        }

        public override void Move(int deltaX, int deltaY)
        {
            // Deltas arrive in screen units and are unscaled to image units first; only the
            // position changes, not the size.
            int x = this.ISurfaceBox.UnscaleScalar(deltaX);
            int y = this.ISurfaceBox.UnscaleScalar(deltaY);
            rectangle.X = rectangle.X + x;
            rectangle.Y = rectangle.Y + y;
        }

        public override RectangleF GetBoundingBox()
        {
            // Returned unnormalised, so width or height may be negative.
            return rectangle;
        }

        public override List<PointF> GetPoints()
        {
            List<PointF> list = new List<PointF>();
            // Top-left then bottom-right, the order the list-based constructor reads back.
            list.Add(new PointF(rectangle.X, rectangle.Y));
            list.Add(new PointF(rectangle.Right, rectangle.Bottom));
            return list;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelRectStyleModel;
        }

        #endregion Handle

        #endregion OVERRIDE
    }

}
