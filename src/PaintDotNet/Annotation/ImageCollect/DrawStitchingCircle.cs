#region Imports

using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

#endregion Imports

namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// Represents a DrawRectangle object.
    /// </summary>
    public class DrawStitchingCircle : DrawStithchingBase
    {
        /// <summary>
        /// Prefix of the serialization key; the order number is appended so that several shapes can
        /// share one SerializationInfo.
        /// </summary>
        private const string entryRectangle = "Rect";
        public CircleModel labelCircleStyleModel;
        public DrawStitchingCircle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            this.objectType = DrawClass.Stitch;
            this.drawToolType = DrawToolType.DrawStitchingCircle;
            this.labelCircleStyleModel = surfaceBox.GetLabelStyleModel().circleModel;
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
            Initialize();
        }

        /// <summary>
        /// Rebuilds the shape from the pair that GetPoints returns: the top-left corner, then the
        /// bottom-right corner.
        /// </summary>
        public DrawStitchingCircle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Stitch;
            this.drawToolType = DrawToolType.DrawStitchingCircle;
            this.ISurfaceBox = surfaceBox;
            this.labelCircleStyleModel = (CircleModel)parentStyleModel;
            this.rectangle.X = points[0].X;
            this.rectangle.Y = points[0].Y;
            // Width and height may come out negative if the points are not in that order; Draw
            // normalizes for display only.
            this.rectangle.Width = points[1].X - points[0].X;
            this.rectangle.Height = points[1].Y - points[0].Y;
        }

        #region Public Methods

        public override DrawObject Clone()
        {
            // The throwaway arguments build a shape whose rectangle and style are then
            // overwritten from this object.
            DrawStitchingCircle drawRectangle = new DrawStitchingCircle(this.ISurfaceBox, 0, 0, 1, 0);
            drawRectangle.objectType = DrawClass.Stitch;
            drawRectangle.drawToolType = DrawToolType.DrawStitchingCircle;
            drawRectangle.ISurfaceBox = this.ISurfaceBox;
            drawRectangle.rectangle = this.rectangle;
            drawRectangle.labelCircleStyleModel = this.labelCircleStyleModel;
            FillDrawObjectFields(drawRectangle);
            return drawRectangle;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawStitchingCircle drawRectangle = new DrawStitchingCircle(surfaceBox, 0, 0, 1, 0);
            drawRectangle.objectType = DrawClass.Stitch;
            drawRectangle.drawToolType = DrawToolType.DrawStitchingCircle;
            drawRectangle.ISurfaceBox = surfaceBox;
            drawRectangle.rectangle = this.rectangle;
            drawRectangle.labelCircleStyleModel = this.labelCircleStyleModel;
            FillDrawObjectFields(drawRectangle);
            return drawRectangle;
        }

        /// <summary>
        /// Draws the rectangle on a graphics object.
        /// </summary>
        /// <param name="g">The graphics object on which to draw.</param>
        public override void Draw(Graphics g)
        {
            Color color = Color.Gray;
            Pen pen = new Pen(color, PenWidth);
                int selectPenWidth = 1;
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                pen.Width = selectPenWidth;

            // Normalizes the rectangle and stores the result in a
            // local temporary rectangle.
            float x1 = this.Rectangle.X;
            float y1 = this.Rectangle.Y;
            float x2 = this.Rectangle.Right;
            float y2 = this.Rectangle.Bottom;

            if (x2 < x1)
            {
                float tmp = x2;
                x2 = x1;
                x1 = tmp;
            }

            if (y2 < y1)
            {
                float tmp = y2;
                y2 = y1;
                y1 = tmp;
            }
            
            // The circle uses the shorter side, so it fits a non-square box and is anchored at its
            // top-left corner.
            float length = (x2 - x1 < y2 - y1) ? (x2 - x1) : (y2 - y1);

            g.DrawEllipse(pen,
            new RectangleF(x1, y1, length, length));
            pen.Color = System.Drawing.Color.FromArgb(labelCircleStyleModel.lineColor);

            // The tile grid below is centred on the raw rectangle and counted from its absolute
            // size, so a box dragged up or left still gets its tiles.
            float addWidth = rectangle.Width / 2;
            float addHeight = rectangle.Height / 2;
            //计算行列数
            int numWidth = CalGridNum(Math.Abs(rectangle.Width), ViewWidth);
            int numHeight = CalGridNum(Math.Abs(rectangle.Height), ViewHeight);
            // Only a change in grid size clears the deleted-tile marks and rebuilds zscan with one
            // entry per tile.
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
            rangeCenter.X = rectangle.X + addWidth;
            rangeCenter.Y = rectangle.Y + addHeight;

            //计算左上角起始点
            var rangeStartPoint = new PointF();
            // Centers the grid on the rectangle. With an even count the center lies on an overlap
            // seam; with an odd count the middle tile is centered.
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
            // Total extent of the grid: one full view plus (1 - Interval) of a view for each extra
            // tile.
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
                // Odd rows are listed right to left, so the scan snakes back and forth;
                // currentPoint keeps counting across rows.
                if (j % 2 == 1)
                {
                    for (int i = itemPoints.Count - 1; i >= 0; i--)
                    {
                        var dic = new Dictionary<int, object>();
                        // Key 0 is the tile's corner in ruler units. Key 1 marks a deleted tile
                        // with 1, so a deleted tile keeps its index.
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

        private int CalGridNum(float width, int side)
        {
            // Returns the smallest count whose footprint, counted with one extra overlap, is wider
            // than the extent, or 0 if none up to 10000 is. A negative width gives 0, since i=0
            // already yields a negative product that is greater than it.
            for (int i = 0; i <= 10000; i++)
            {
                if ((i - (i + 1) * DrawStithchingBase.Interval) * side > width)//无重叠
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Sets the rectangle bounds.
        /// </summary>
        /// <param name="x">X coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">Y coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">Width of the rectangle.</param>
        /// <param name="height">Height of the rectangle.</param>        
        protected void SetRectangle(float x, float y, float width, float height, int handleNumber)
        {
            this.rectangle.X = x;
            this.rectangle.Y = y;
            // Keeps the box square: the top and bottom handles drive the size from height, and all
            // other handles from width.
            if (handleNumber == 2 || handleNumber == 6)
            {
                this.rectangle.Width = height;
                this.rectangle.Height = height;
            }
            else
            {
                this.rectangle.Width = width;
                this.rectangle.Height = width;
            }
        }

        /// <summary>
        /// Gets the handle rectangle for a given handle number.
        /// </summary>
        /// <param name="handleNumber">The index of the handle to return.</param>
        /// <returns>The rectangle for the given handle.</returns>
        public override Rectangle GetHandleRectangle(int handleNumber)
        {
            if (DrawStithchingBase.lockType != LockType.NULL)
            {
                return new Rectangle();
            }

            PointF point = GetHandle(handleNumber);
            // A 201x201 grab area centered on each handle; it is empty unless the base lock type
            // is Unlock.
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
                return 8;

            }
        }

        /// <summary>
        /// Gets a handle point by its index.
        /// </summary>
        /// <param name="handleNumber">The handle number to return.</param>
        /// <returns>The point for the given handle.</returns>
        public override PointF GetHandle(int handleNumber)
        {
            // Handles are numbered clockwise from the top-left corner, 1 to 8, with corners on odd
            // numbers and edge midpoints on even ones. Other numbers give the top-left corner.
            float x, y;
            float xCenter = this.rectangle.X + this.rectangle.Width / 2;
            float yCenter = this.rectangle.Y + this.rectangle.Height / 2;
            x = this.rectangle.X;
            y = this.rectangle.Y;
            switch (handleNumber)
            {
                case 1:
                    x = this.rectangle.X;
                    y = this.rectangle.Y;
                    break;
                case 2:
                    x = xCenter;
                    y = this.rectangle.Y;
                    break;
                case 3:
                    x = this.rectangle.Right;
                    y = this.rectangle.Y;
                    break;
                case 4:
                    x = this.rectangle.Right;
                    y = yCenter;
                    break;
                case 5:
                    x = this.rectangle.Right;
                    y = this.rectangle.Bottom;
                    break;
                case 6:
                    x = xCenter;
                    y = this.rectangle.Bottom;
                    break;
                case 7:
                    x = this.rectangle.X;
                    y = this.rectangle.Bottom;
                    break;
                case 8:
                    x = this.rectangle.X;
                    y = yCenter;
                    break;
            }

            return new PointF(x, y);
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
                for (int handleCounter = 1; handleCounter <= this.HandleCount; handleCounter++)
                {
                    if (GetHandleRectangle(handleCounter).Contains(point))
                        return handleCounter;
                }
            }

            if (this.PointInObject(point)) return 0;
            return -1; //Miss
        }

        protected override bool PointInObject(Point point)
        {
            // Hit testing uses the square box and not the circle, so clicks on the corners still
            // hit. A box with negative size contains nothing.
            return rectangle.Contains(point);
        }

        /// <summary>
        /// Gets the appropriately mapped cursor for the given handle,
        /// based on the orientation of the handles.
        /// </summary>        
        /// <param name="handleNumber">The handle number for which to get the cursor.</param>
        /// <returns>The cursor for the given handle.</returns>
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
        /// Moves a handle to a point.
        /// </summary>
        /// <param name="point">The point to which to move the handle.</param>
        /// <param name="handleNumber">The number of the handle to move.</param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float left = this.Rectangle.Left;
            float top = this.Rectangle.Top;
            float right = this.Rectangle.Right;
            float bottom = this.Rectangle.Bottom;

            // Only the edges belonging to the dragged handle move; SetRectangle then makes the
            // result square again.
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

            this.SetRectangle(left, top, right - left, bottom - top, handleNumber);
        }

        /// <summary>
        /// Tests if an object intersects another object.
        /// </summary>
        /// <param name="rectangle">The rectangle being tested for intersection with this object.</param>
        /// <returns>True if any part of the object passes through the given rectangle.</returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            return this.Rectangle.IntersectsWith(rectangle);
        }

        /// <summary>
        /// Moves an object.
        /// </summary>
        /// <param name="deltaX">The X distance to move.</param>
        /// <param name="deltaY">The Y distance to move.</param>
        public override void Move(int deltaX, int deltaY)
        {
            // The deltas arrive in screen units and are unscaled into image units.
            int unscaledX = this.ISurfaceBox.UnscaleScalar(deltaX);
            int unscaledY = this.ISurfaceBox.UnscaleScalar(deltaY);
            rectangle.X += unscaledX;
            rectangle.Y += unscaledY;
        }

        /// <summary>
        /// Prints the properties of this <see cref="DrawObject"/>.
        /// </summary>
        public override void Dump()
        {
            base.Dump();
            Trace.WriteLine("rectangle.X = " + rectangle.X.ToString(CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Y = " + rectangle.Y.ToString(CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Width = " + rectangle.Width.ToString(CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Height = " + rectangle.Height.ToString(CultureInfo.InvariantCulture));
        }

        public override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            info.AddValue(string.Format
                (CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), rectangle);
            // The rectangle is written before the base fields, and LoadFromStream reads in the
            // same order under the same key.
            base.SaveToStream(info, orderNumber);
        }

        public override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            rectangle = (RectangleF)info.GetValue(string.Format
                (CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber),
                typeof(RectangleF));
            base.LoadFromStream(info, orderNumber);
        }

        /// <summary>
        /// Normalizes a rectangle from the points provided.
        /// </summary>
        /// <param name="x1">The x coordinate of the first point.</param>
        /// <param name="y1">The y coordinate of the first point.</param>
        /// <param name="x2">The x coordinate of the second point.</param>
        /// <param name="y2">The y coordinate of the second point.</param>
        /// <returns>The normalized rectangle.</returns>
        public static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
        {
            if (x2 < x1)
            {
                int tmp = x2;
                x2 = x1;
                x1 = tmp;
            }
            if (y2 < y1)
            {
                int tmp = y2;
                y2 = y1;
                y1 = tmp;
            }

            // The result always has a non-negative width and height, whichever corners were passed
            // in.
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        /// Normalizes a rectangle from the points provided.
        /// </summary>
        /// <param name="p1">The first point.</param>
        /// <param name="p2">The second point.</param>
        /// <returns>The normalized rectangle.</returns>
        public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
        {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Normalizes a <see cref="Rectangle"/> structure.
        /// </summary>
        /// <param name="r">The rectangle to normalize.</param>
        /// <returns>A normalized version of the given rectangle.</returns>
        public static Rectangle GetNormalizedRectangle(Rectangle r)
        {
            return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
        }

        /// <summary>
        /// Returns the rectangle bounding the polygon.
        /// </summary>
        /// <returns>The polygon's bounding rectangle.</returns>
        public override RectangleF GetBoundingBox()
        {
            // Returns the stored rectangle as it is, so its size can be negative after a reversed
            // drag.
            return rectangle;
        }

        public override List<PointF> GetPoints()
        {
            // Two corners, top-left then bottom-right, in the order the list constructor reads
            // them back.
            List<PointF> points = new List<PointF>();
            points.Add(new PointF(rectangle.X, rectangle.Y));
            points.Add(new PointF(rectangle.Right, rectangle.Bottom));
            return points;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelCircleStyleModel;
        }

        #endregion Public Methods
    }
}
