/*
 * Draws an editable polyline annotation from the vertices in pointArray, using the line colour,
 * width and dash style of a DrawAnalysisModel, and totals the segment distances into allLength on
 * every Draw. Besides one handle per vertex it exposes one extra handle at pointL. Draw keeps that
 * handle on the first vertex while pointChange is true, and HitTest moves it to a click inside a
 * RectangleFList rectangle. MoveHandleTo moves a vertex, keeps vertices after the second on the
 * first segment's direction, shifts groups of six RectangleFList rectangles with it, and calls
 * Invalidate so the lazily built hit region is rebuilt.
 */
using PaintDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.Serialization;
using PaintDotNet.Annotation.Action;
using PaintDotNet.Annotation.Enum;
using System.Windows.Forms;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;

namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class DrawMulLineA : DrawObject
    {
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        /// <summary>
        /// Vertices in drawing order; each consecutive pair is one drawn segment, and handle n
        /// (counting from 1) is pointArray[n - 1].
        /// </summary>
        public List<PointF> pointArray;
        private const string entryLength = "Length";
        private const string entryPoint = "Point";
        /// <summary>
        /// Supplies colour, width and dash style to Draw, and the width used to widen the hit path
        /// in CreateObjects.
        /// </summary>
        public LabelStyleModel.DrawAnalysisModel labelCircleStyleModel;
        /// <summary>
        /// Sum of the segment distances computed by the latest Draw; zero until the first Draw.
        /// </summary>
        private double allLength = 0.0;
        /// <summary>
        /// Set by HitTest to the negated index of the RectangleFList entry that was hit, so 0 for
        /// the first entry and -5 for the sixth.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Position of the extra handle numbered pointArray.Count + 1, returned by GetHandle and
        /// set by Draw or HitTest.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// While true, every Draw resets pointL to the first vertex; once false, pointL keeps
        /// whatever HitTest last set.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// True only for objects built from a stored point list; it makes the first Draw clear
        /// pointChange.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Rectangles that move with the vertices in MoveHandleTo, in groups of six; HitTest checks
        /// them after the handles.
        /// </summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>();

        /// <summary>
        /// Starts a new line with one vertex at (x1, y1) and takes its style from the surface's
        /// AnalysisStyleModel.
        /// </summary>
        public DrawMulLineA(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawMulLineA;
            this.labelCircleStyleModel = surfaceBox.AnalysisStyleModel;
            this.pointArray = new List<PointF>();
            this.startPoint.X = x1;
            this.startPoint.Y = y1;
            this.pointArray.Add(new Point(x1, y1));
            Initialize();
        }

        /// <summary>
        /// Rebuilds a line from stored points; the given list itself becomes pointArray, so later
        /// changes to it show in this object, and the style argument must be a DrawAnalysisModel or
        /// the cast throws.
        /// </summary>
        public DrawMulLineA(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawMulLineA;
            ISurfaceBox = surfaceBox;
            labelCircleStyleModel = (LabelStyleModel.DrawAnalysisModel)parentStyleModel;
            pointArray = points;
            configurationFile = true;
        }

        /// <summary>
        /// Uses the (surfaceBox, 0, 0) constructor, which already puts (0,0) into pointArray. That
        /// extra first vertex is cleared before the copied points are added.
        /// </summary>
        public override DrawObject Clone()
        {
            DrawMulLineA drawMulLineA = new DrawMulLineA(ISurfaceBox, 0, 0);
            drawMulLineA.ISurfaceBox = ISurfaceBox;
            drawMulLineA.pointArray.Clear();
            // Points are copied one by one into the clone's own list, so moving a vertex of either
            // object leaves the other unchanged.
            foreach (PointF p in pointArray)
                drawMulLineA.pointArray.Add(p);
            FillDrawObjectFields(drawMulLineA);
            return drawMulLineA;
        }

        /// <summary>
        /// Draws each segment from pointArray[i - 1] to pointArray[i] and adds its GetDistance
        /// value to a running sum; three vertices draw two segments and allLength becomes the sum
        /// of their two distances, while a single vertex draws nothing and sets allLength to 0.
        /// </summary>
        public override void Draw(Graphics g)
        {
            System.Drawing.Drawing2D.Matrix transform = g.Transform;
            System.Drawing.Drawing2D.Matrix matrix = g.Transform;
            double num2 = 0.0;
            double num3 = 0.0;
            int distanceScale = 1;
            if (pointChange)
            {
                // Truncates the first vertex to integer coordinates, so a vertex at (3.7, 2.2)
                // puts pointL at (3, 2).
                this.pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
            }
            for (int index = 1; index <= this.pointArray.Count - 1; ++index)
            {
                // A new pen is made for each segment from the current style and disposed after
                // that segment is drawn.
                Pen pen = new Pen(Color.FromArgb(this.labelCircleStyleModel.lineColor), labelCircleStyleModel.lineWidth);
                pen.DashStyle = (DashStyle)this.labelCircleStyleModel.lineStyle;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // distanceScale is 1, so the value added is GetDistance's result unchanged.
                num3 = BasicCalculationHelper.GetDistance(this.pointArray[index - 1], this.pointArray[index], 10) / distanceScale;
                g.DrawLine(pen, this.pointArray[index - 1], this.pointArray[index]);
                num2 += num3;
                pen.Dispose();
            }
            this.allLength = num2;
            // For lines loaded from stored points, pointL is fixed after the first Draw, so later
            // draws no longer pull it back to the first vertex.
            if (configurationFile)
                pointChange = false;
        }

        /// <summary>
        /// Point converts implicitly to PointF; the cached hit region is not invalidated here.
        /// </summary>
        public void AddPoint(Point point)
        {
            this.pointArray.Add(point);
        }

        /// <summary>
        /// One handle per vertex plus the pointL handle, so a three-vertex line has four handles.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return this.pointArray.Count + 1;
            }
        }

        /// <summary>
        /// Clamps the number first: values below 1 read vertex 1, and values above Count other than
        /// Count + 1 read the last vertex, so with three vertices handle 0 gives pointArray[0],
        /// handle 4 gives pointL and handle 9 gives pointArray[2].
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > this.pointArray.Count && handleNumber != this.pointArray.Count + 1)
                handleNumber = this.pointArray.Count;
            if (handleNumber == this.pointArray.Count + 1)
                return this.pointL;
            return this.pointArray[handleNumber - 1];
        }

        /// <summary>
        /// Handles 1 to 8 map to resize cursors in a repeating diagonal, vertical, diagonal,
        /// horizontal pattern; any other number gets the default cursor.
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
        /// Clamps the number as GetHandle does, then moves one vertex: handle 1 moves freely,
        /// handle 2 also shifts RectangleFList entries 0 to 5, and later vertices are held to the
        /// first segment's direction. The pointL handle moves nothing when its number is above 2.
        /// After any move startPoint follows the first vertex and the cached hit objects are
        /// dropped.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            double num = 0.0;
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > this.pointArray.Count && handleNumber != this.pointArray.Count + 1)
                handleNumber = this.pointArray.Count;
            if (handleNumber > 2)
            {
                if (handleNumber == this.pointArray.Count + 1)
                {
                }
                else
                {
                    // Slanted first segment: the new point goes on a line through the previous
                    // vertex with the first segment's slope. With vertices (0,0) and (10,5) the
                    // slope is 0.5, so dragging handle 3, whose previous vertex is (10,5), to X =
                    // 20 gives Y = 0.5 * 10 + 5 = 10, truncated to an int.
                    if ((double)this.pointArray[0].X != (double)this.pointArray[1].X && (double)this.pointArray[0].Y != (double)this.pointArray[1].Y)
                    {
                        num = (double)(this.pointArray[1].Y - this.pointArray[0].Y) / (double)(this.pointArray[1].X - this.pointArray[0].X);
                        point.Y = (int)(num * (double)(point.X - this.pointArray[handleNumber - 2].X) + (double)this.pointArray[handleNumber - 2].Y);
                        // Handle n shifts RectangleFList[6n - 12] to [6n - 7], so handle 3 shifts
                        // entries 6 to 11, and the loop only reaches n when the list holds at
                        // least n entries. Each offset is the distance from the old vertex to the
                        // new point, which is why the vertex is written only after the loop.
                        for (int index = 1; index <= this.RectangleFList.Count; ++index)
                        {
                            if (index == handleNumber)
                            {
                                RectangleF rectangleF = this.RectangleFList[index * 6 - 12];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 12] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 11];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 11] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 10];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 10] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 9];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 9] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 8];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 8] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 7];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 7] = rectangleF;
                            }
                        }
                        this.pointArray[handleNumber - 1] = point;
                    }
                    // Vertical first segment: X is pinned to the first vertex, so the vertex
                    // slides only up or down. This test and the next are separate ifs; after the
                    // slanted case both fail, since the first two vertices still differ in X and
                    // Y.
                    if ((double)this.pointArray[0].X == (double)this.pointArray[1].X)
                    {
                        point.X = (int)this.pointArray[0].X;
                        for (int index = 1; index <= this.RectangleFList.Count; ++index)
                        {
                            if (index == handleNumber)
                            {
                                RectangleF rectangleF = this.RectangleFList[index * 6 - 12];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 12] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 11];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 11] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 10];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 10] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 9];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 9] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 8];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 8] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 7];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 7] = rectangleF;
                            }
                        }
                        this.pointArray[handleNumber - 1] = point;
                    }
                    if ((double)this.pointArray[0].Y == (double)this.pointArray[1].Y)
                    {
                        // Horizontal first segment: Y is pinned, so the vertex slides only
                        // sideways. If the first two vertices coincide, this runs after the
                        // vertical case as well and the point ends up pinned on both axes.
                        point.Y = (int)this.pointArray[0].Y;
                        for (int index = 1; index <= this.RectangleFList.Count; ++index)
                        {
                            if (index == handleNumber)
                            {
                                RectangleF rectangleF = this.RectangleFList[index * 6 - 12];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 12] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 11];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 11] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 10];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 10] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 9];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 9] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 8];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 8] = rectangleF;
                                rectangleF = this.RectangleFList[index * 6 - 7];
                                rectangleF.Offset(point.X - this.pointArray[index - 1].X, point.Y - this.pointArray[index - 1].Y);
                                this.RectangleFList[index * 6 - 7] = rectangleF;
                            }
                        }
                        this.pointArray[handleNumber - 1] = point;
                    }
                }
            }
            else
            {
                if (handleNumber == 1)
                {
                }
                else if (handleNumber == 2)
                {
                    // Shifts the first group of six rectangles by the vertex's offset, read before
                    // pointArray[1] is overwritten below; this needs RectangleFList to hold at
                    // least six entries, as the drawing tool provides.
                    RectangleF rectangleF = this.RectangleFList[0];
                    rectangleF.Offset(point.X - this.pointArray[1].X, point.Y - this.pointArray[1].Y);
                    this.RectangleFList[0] = rectangleF;
                    rectangleF = this.RectangleFList[1];
                    rectangleF.Offset(point.X - this.pointArray[1].X, point.Y - this.pointArray[1].Y);
                    this.RectangleFList[1] = rectangleF;
                    rectangleF = this.RectangleFList[2];
                    rectangleF.Offset(point.X - this.pointArray[1].X, point.Y - this.pointArray[1].Y);
                    this.RectangleFList[2] = rectangleF;
                    rectangleF = this.RectangleFList[3];
                    rectangleF.Offset(point.X - this.pointArray[1].X, point.Y - this.pointArray[1].Y);
                    this.RectangleFList[3] = rectangleF;
                    rectangleF = this.RectangleFList[4];
                    rectangleF.Offset(point.X - this.pointArray[1].X, point.Y - this.pointArray[1].Y);
                    this.RectangleFList[4] = rectangleF;
                    rectangleF = this.RectangleFList[5];
                    rectangleF.Offset(point.X - this.pointArray[1].X, point.Y - this.pointArray[1].Y);
                    this.RectangleFList[5] = rectangleF;
                }
                // Handles 1 and 2 are stored without any direction constraint.
                this.pointArray[handleNumber - 1] = point;
            }
            // Invalidate discards the cached path, pen and region so the next hit test rebuilds
            // them from the moved vertices.
            this.startPoint = this.pointArray[0];
            this.Invalidate();
        }

        public override void Move(int deltaX, int deltaY)
        {
        }

        /// <summary>
        /// Writes the vertex count under "Length" plus orderNumber, then each vertex under "Point",
        /// orderNumber, a dash and its index; for orderNumber 3 with two vertices the keys are
        /// Length3, Point3-0 and Point3-1. Base fields are written after the points.
        /// </summary>
        public override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", new object[2]
            {
         "Length",
         orderNumber
            }), this.pointArray.Count);
            int num = 0;
            foreach (PointF point in this.pointArray)
                info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", new object[3]
                {
           "Point",
           orderNumber,
           num++
                }), point);
            base.SaveToStream(info, orderNumber);
        }

        /// <summary>
        /// Reads the count and the matching indexed keys that SaveToStream writes, and appends each
        /// point to pointArray, which must already exist; points already in the list stay in front
        /// of the loaded ones.
        /// </summary>
        public override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            int int32 = info.GetInt32(string.Format(CultureInfo.InvariantCulture, "{0}{1}", new object[2]
            {
         "Length",
         orderNumber
            }));
            for (int index = 0; index < int32; ++index)
            {
                // Points are read back as PointF, the type SaveToStream writes.
                PointF point = (PointF)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", new object[3]
                {
           "Point",
           orderNumber,
           index
                }), typeof(PointF));
                this.pointArray.Add(point);
            }
            base.LoadFromStream(info, orderNumber);
        }

        /// <summary>
        /// Builds the hit-test region lazily from the bounding box, or from the segments widened by
        /// the line width when the box is flat in one direction. Any click inside the box counts
        /// as a hit. Invalidate resets it.
        /// </summary>
        protected virtual void CreateObjects()
        {
            if (this.AreaPath != null)
                return;
            this.AreaPath = new GraphicsPath();
            RectangleF boundingBox = this.GetBoundingBox();
            // Both sides positive, or both zero when all vertices truncate to one position, take
            // the rectangle branch; exactly one zero side means all truncated X or all truncated Y
            // coordinates are equal, and the segments are widened instead.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                this.AreaPath.AddRectangle(boundingBox);
            else
            {
                this.AreaPath.AddLines(this.pointArray.ToArray());
                this.AreaPen = new Pen(Color.Black, labelCircleStyleModel.lineWidth);
                this.AreaPath.Widen(this.AreaPen);
            }
            this.AreaPath.CloseFigure();
            this.AreaRegion = new Region(this.AreaPath);
        }

        /// <summary>
        /// Disposes and clears each cached object that exists, so CreateObjects rebuilds all three
        /// on its next call; calling it when nothing is cached does nothing.
        /// </summary>
        protected void Invalidate()
        {
            if (this.AreaPath != null)
            {
                this.AreaPath.Dispose();
                this.AreaPath = null;
            }
            if (this.AreaPen != null)
            {
                this.AreaPen.Dispose();
                this.AreaPen = null;
            }
            if (this.AreaRegion == null)
                return;
            this.AreaRegion.Dispose();
            this.AreaRegion = null;
        }

        protected GraphicsPath AreaPath
        {
            get
            {
                return this.areaPath;
            }
            set
            {
                this.areaPath = value;
            }
        }

        protected Pen AreaPen
        {
            get
            {
                return this.areaPen;
            }
            set
            {
                this.areaPen = value;
            }
        }

        protected Region AreaRegion
        {
            get
            {
                return this.areaRegion;
            }
            set
            {
                this.areaRegion = value;
            }
        }

        /// <summary>
        /// Draws nothing unless selected; each handle rectangle is filled black except the last,
        /// the pointL handle, which gets a transparent brush, and then a white outline is drawn
        /// around GetBoundingBox.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!this.Selected)
                return;
            SolidBrush solidBrush = new SolidBrush(Color.Black);
            for (int handleNumber = 1; handleNumber <= this.HandleCount; ++handleNumber)
            {
                if (handleNumber == this.HandleCount)
                    solidBrush = new SolidBrush(Color.Transparent);
                g.FillRectangle(solidBrush, this.GetHandleRectangle(handleNumber));
            }
            solidBrush.Dispose();
            RectangleF boundingBox = this.GetBoundingBox();
            g.DrawRectangle(new Pen(Color.White), boundingBox.X, boundingBox.Y, boundingBox.Width, boundingBox.Height);
        }

        /// <summary>
        /// For a selected line, handles are tested before RectangleFList; a click inside a
        /// RectangleFList entry moves pointL there, records moveKb and returns pointArray.Count,
        /// the last vertex's handle, so with three vertices a click in the entry at index 4 returns
        /// 3 and sets moveKb to -4. Otherwise it returns 0 for a body hit and -1 for a miss.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (this.Selected)
            {
                for (int handleNumber = 1; handleNumber <= this.HandleCount; ++handleNumber)
                {
                    if (this.GetHandleRectangle(handleNumber).Contains(point))
                        return handleNumber;
                }
                for (int index = 0; index < this.RectangleFList.Count; ++index)
                {
                    if (this.RectangleFList[index].Contains((PointF)point))
                    {
                        this.pointL = point;
                        this.moveKb = -index;
                        return this.pointArray.Count;
                    }
                }
            }
            // Unselected lines skip the handle tests and go straight to the region test.
            if (this.PointInObject(point))
                return 0;
            return -1;
        }

        /// <summary>
        /// CreateObjects must run first because the region is built lazily and is null after
        /// Invalidate.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            this.CreateObjects();
            return this.AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// Uses the same lazy build as PointInObject; the rectangle counts when any part of it lies
        /// in the region.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            this.CreateObjects();
            return this.AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Returns the integer box around all vertices; coordinates are truncated before the min
        /// and max, so vertices (2.7, 5) and (10.2, 1) give X 2, Y 1, width 8 and height 4. An
        /// empty list gives a box at the origin with no size.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            for (int index = 0; index < this.pointArray.Count; ++index)
            {
                if (index == 0)
                {
                    num1 = num2 = (int)this.pointArray[index].X;
                    num3 = num4 = (int)this.pointArray[index].Y;
                }
                else
                {
                    if ((double)this.pointArray[index].X > num2)
                        num2 = (int)this.pointArray[index].X;
                    if ((double)this.pointArray[index].X < num1)
                        num1 = (int)this.pointArray[index].X;
                    if ((double)this.pointArray[index].Y > num4)
                        num4 = (int)this.pointArray[index].Y;
                    if ((double)this.pointArray[index].Y < num3)
                        num3 = (int)this.pointArray[index].Y;
                }
            }
            return (RectangleF)new Rectangle(num1, num3, num2 - num1, num4 - num3);
        }

        /// <summary>
        /// Adds a vertex through AddPoint; unlike the polygon version it leaves startPoint and
        /// endPoint unchanged.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            this.AddPoint(p);
        }

        /// <summary>
        /// Stores only endPoint; pointArray is not changed.
        /// </summary>
        internal void setEndPoint(Point p)
        {
            this.endPoint = p;
        }

        /// <summary>
        /// Returns the live vertex list, so callers that modify it change this line.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return this.pointArray;
        }
        public override ParentStyleModel GetStyle()
        {
            return labelCircleStyleModel;
        }
    }
}
