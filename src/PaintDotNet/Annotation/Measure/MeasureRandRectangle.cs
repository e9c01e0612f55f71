/*
 * Implements a rectangle measurement that can be tilted at any angle. Its four corners are kept in
 * pointArray in the order start, end, linePoint and linePoint1, and Draw derives the perimeter and
 * area from the lengths of edges 0–1 and 0–3. A shape is either built while the user drags, going
 * from two points to four the first time handle 3 moves, or rebuilt from a saved four-point list.
 * Draw paints the outline, rotates the canvas about a pivot corner and stacks the enabled
 * measurement labels there. HitTest and MoveHandleTo reuse that pivot and angle so labels can be
 * picked and dragged in the same rotated frame. Handles 1–8 reshape corners and edges, 9–12 turn
 * the whole shape about centerPoint, and 13 drags a label; CalcOtherRectangle, CalcCenter and the
 * largerRect refresh in DrawTracker keep the hit-test box in step.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using MeasureRandRectangleModel = PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureRandRectangle;

#endregion

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Geometry is held twice: as float corners in pointArray and as the startPoint, endPoint,
    /// linePoint and linePoint1 fields, which several handle cases store truncated to whole pixels.
    /// Code that changes corners must keep both in step and then refresh k1, the inherited
    /// rectangle and centerPoint, because the corner and edge drags, the rotation and hit testing
    /// read those derived values.
    /// </summary>
    public class MeasureRandRectangle : MeasureDrawObject
    {
        /// <summary>
        /// Style settings that Draw reads for the font, font size, text colour, line colour, line
        /// width and dash style. GetStyle returns this instance, and Clone(ISurfaceBox) hands the
        /// same instance to the copy.
        /// </summary>
        public MeasureRandRectangleModel measureRandRectangle;

        /// <summary>
        /// Index 0 is startPoint, 1 endPoint, 2 linePoint and 3 linePoint1, and Draw joins them as
        /// 0-1, 1-2, 2-3 and 3-0. The list holds two entries while the first edge is being drawn
        /// and four once handle 3 has been moved.
        /// </summary>
        public List<PointF> pointArray;

        /// <summary>
        /// True while a rotation drag through handles 9–12 is under way. The first MoveHandleTo of
        /// a drag sets it and seeds lastPoint, and Normalize clears it so the next drag starts
        /// again from the grabbed corner.
        /// </summary>
        public bool isPress = false;

        /// <summary>
        /// Angle that CalcOtherPoint passes to GetAnglePoint when it builds corners 2 and 3. It is
        /// taken from edge 0–1 only while first is false.
        /// </summary>
        public double angleF = 0;
        /// <summary>
        /// Once true, CalcOtherPoint keeps the stored angleF instead of recomputing it. CalcCenter
        /// and both clone paths set it.
        /// </summary>
        public bool first = false;
        /// <summary>
        /// Set for shapes rebuilt from saved points or cloned. In the handle 3 drag it chooses
        /// between rebuilding both far corners with CalcOtherPoint (false) and re-projecting corner
        /// 3 alone (true).
        /// </summary>
        public bool finish = false;
        /// <summary>
        /// length and area are written only by Draw, from the edge lengths. GetData therefore
        /// reports zero until the shape has been painted with four corners.
        /// </summary>
        private double length = 0; //矩形周长
        private double area = 0; //矩形面积
        /// <summary>
        /// Label boxes in the rotated frame that Draw sets up: 1 the measure method, 2 and 3 the
        /// two unit texts, 4 and 5 the pixel start X and Y, 6 and 7 the physical start X and Y, 8
        /// and 9 the pixel and physical area, 10 and 11 the pixel and physical perimeter. moveKb
        /// uses the same numbering, and a disabled label's box is reset to an empty rectangle on
        /// each Draw.
        /// </summary>
        private RectangleF rectangleF1 = new RectangleF();
        private RectangleF rectangleF2 = new RectangleF();
        private RectangleF rectangleF3 = new RectangleF();
        private RectangleF rectangleF4 = new RectangleF();
        private RectangleF rectangleF5 = new RectangleF();
        private RectangleF rectangleF6 = new RectangleF();
        private RectangleF rectangleF7 = new RectangleF();
        private RectangleF rectangleF8 = new RectangleF();
        private RectangleF rectangleF9 = new RectangleF();
        private RectangleF rectangleF10 = new RectangleF();
        private RectangleF rectangleF11 = new RectangleF();
        /// <summary>
        /// Anchor for handle 13. Draw resets it to corner 0 whenever labels are laid out, HitTest
        /// moves it to the clicked point mapped into the label frame, and a label drag shifts the
        /// chosen box by the change from it.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// Asks Draw to re-stack the labels at the pivot corner. It starts true so the first paint
        /// lays them out, and Draw clears it after any paint where configurationFile is set.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// True for a shape rebuilt from saved points. It is also set when Draw finds no label list
        /// for this tool and the object was not created with clone set. Once true, each Draw ends
        /// by clearing pointChange, so labels keep positions the user dragged them to.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Also forces a label re-layout. Corner, edge and rotation drags set it, MouseUp writes
        /// it, and Draw never clears it.
        /// </summary>
        public bool mouseUpPointChange = false;
        /// <summary>
        /// Pivot corner chosen by Draw: the canvas is rotated about it and the labels are stacked
        /// from it. HitTest and label drags pass it with angle so mouse points land in the same
        /// rotated frame.
        /// </summary>
        private PointF PointF = new PointF();
        /// <summary>
        /// Mirrors corner 2, the corner held fixed when corner 0 is dragged.
        /// </summary>
        private PointF linePoint; //垂线上的点
        /// <summary>
        /// Mirrors corner 3, the corner held fixed when corner 1 is dragged.
        /// </summary>
        private PointF linePoint1; //垂线上的点
        /// <summary>
        /// Computed by CalcCenter from the axis-aligned box, whose centre is also the rectangle's
        /// centre. Rotation drags turn every point about it and do not move it.
        /// </summary>
        private PointF centerPoint; //矩形中心点
        /// <summary>
        /// Starts at the grabbed handle's box corner and is replaced by each drag position, so
        /// every step turns the shape only by the angle swept since the previous event.
        /// </summary>
        private PointF lastPoint; //同心旋转时上一步坐标
        /// <summary>
        /// Slope dy/dx of edge 0–1, set by CalcSlope; -1/k1 serves the perpendicular edges. For
        /// corners (0,0) and (10,5), k1 is 0.5 and -1/k1 is -2. A horizontal edge gives k1 of zero
        /// and an infinite -1/k1.
        /// </summary>
        public double k1; //斜率
        /// <summary>
        /// Box from GetBoundingBox, 10 units larger on each side. Handles 9–12 sit on its corners,
        /// and PointInObject and IntersectsWith test against it. The list constructor, Clone and
        /// DrawTracker refresh it; Move and MoveHandleTo do not.
        /// </summary>
        private RectangleF largerRect;
        /// <summary>
        /// Number of the label box (1–11, as for rectangleF1–11) that the last label hit in HitTest
        /// chose. Handle 13 drags move only that box, and the default 0 moves none.
        /// </summary>
        private int moveKb;
        /// <summary>
        /// Read from pointChangeObject for this tool type on each Draw. Draw removes that entry at
        /// the end, so one request lays the labels out once.
        /// </summary>
        private bool SavePointChange;

        /// <summary>
        /// Names of the MeasureAttributes values to show, matched against each enum value's
        /// ToString. It is looked up from drawingProperties on every Draw.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// Fallback label list, shared by reference from the source object when cloning. Draw uses
        /// it when drawingProperties has no entry for this tool.
        /// </summary>
        private string[] drawingPropertiesListClone;

        /// <summary>
        /// Set only by the coordinate constructor when clone is true. While it is false, a Draw
        /// that falls back to drawingPropertiesListClone also sets configurationFile.
        /// </summary>
        private bool drawing;

        /// <summary>
        /// Degrees by which Draw rotated the canvas; it stays zero when no single corner is
        /// leftmost. HitTest and label drags pass it to GetRectanglePosition and
        /// SetOffsetAfterRotation together with the pivot.
        /// </summary>
        private double angle; //文本盒角度

        /// <summary>
        /// 绘制偏移矩形
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="x1">开始X坐标</param>
        /// <param name="y1">开始Y坐标</param>
        /// <param name="x2">结束X坐标</param>
        /// <param name="y2">结束Y坐标</param>
        /// <param name="clone">拷贝</param>
        public MeasureRandRectangle(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2, bool clone)
        {
            // With clone false the corner list stays empty and the caller fills it. With clone
            // true the start and end become the first edge and drawing is set.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureRandRectangle;
            pointArray = new List<PointF>();
            measureRandRectangle = surfaceBox.GetMeasureStyleModel().measureRandRectangle;
            startPoint.X = x1;
            startPoint.Y = y1;
            endPoint.X = x2;
            endPoint.Y = y2;
            if (clone)
            {
                drawing = true;
                pointArray.Add(startPoint);
                pointArray.Add(endPoint);
            }
            // Index 0 of GetPxPerUnit must be a MeasurementUnit name, or Enum.Parse throws. Index
            // 1 becomes unitString and index 2 becomes unit, the suffix appended to physical
            // values.
            measurementUnit = (MeasurementUnit) System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength turns pixel values into physical ones: coordinates and perimeter are
            // multiplied by it once, area by its square.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
        }

        /// <summary>
        /// Updates the inherited data dictionary in place and returns it. It holds the method name,
        /// the unit texts, the start corner in pixels and in physical units, then area and
        /// perimeter as of the last Draw. Pixel values are stored as rounded numbers; physical area
        /// and perimeter are stored as strings padded to decimalPlaces digits.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            //测量方法
            if (data.ContainsKey(Enum.MeasureAttributes.MeasureMethod))
                data[Enum.MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text");
            else data.Add(Enum.MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"));
            //单位-中文
            if (data.ContainsKey(Enum.MeasureAttributes.MeasureUnitCN))
                data[Enum.MeasureAttributes.MeasureUnitCN] = unitString;
            else data.Add(Enum.MeasureAttributes.MeasureUnitCN, unitString);
            //单位-英文
            if (data.ContainsKey(Enum.MeasureAttributes.MeasureUnitEN))
                data[Enum.MeasureAttributes.MeasureUnitEN] = unit;
            else data.Add(Enum.MeasureAttributes.MeasureUnitEN, unit);
            //像素单位X
            if (data.ContainsKey(Enum.MeasureAttributes.PixelStartX))
                data[Enum.MeasureAttributes.PixelStartX] = startPoint.X;
            else data.Add(Enum.MeasureAttributes.PixelStartX, startPoint.X);
            //像素单位Y
            if (data.ContainsKey(Enum.MeasureAttributes.PixelStartY))
                data[Enum.MeasureAttributes.PixelStartY] = startPoint.Y;
            else data.Add(Enum.MeasureAttributes.PixelStartY, startPoint.Y);
            //物理单位X
            if (data.ContainsKey(Enum.MeasureAttributes.PhysicalStartX))
                data[Enum.MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, decimalPlaces);
            else data.Add(Enum.MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));
            //物理单位Y
            if (data.ContainsKey(Enum.MeasureAttributes.PhysicalStartY))
                data[Enum.MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, decimalPlaces);
            else data.Add(Enum.MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));
            //像素面积
            if (data.ContainsKey(Enum.MeasureAttributes.PixelArea))
                data[Enum.MeasureAttributes.PixelArea] = Math.Round(area, decimalPlaces);
            else data.Add(Enum.MeasureAttributes.PixelArea, Math.Round(area, decimalPlaces));
            //物理面积
            string lastArea = Math.Round(area * unitLength * unitLength, decimalPlaces).ToString();
            // Pads the rounded text to exactly decimalPlaces fraction digits, which Math.Round
            // plus ToString does not keep. With decimalPlaces 3, 12 becomes 12.000 and 12.5
            // becomes 12.500. With decimalPlaces 0 and a whole number, nothing is appended.
            if (lastArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0) lastArea += ".";
                    lastArea += "0";
                }
            }
            else
            {
                // Counts the digits after the point: for 12.5 the length is 4 and the point sits
                // at index 2, so 4 - 2 - 1 = 1, and two zeros follow for decimalPlaces 3.
                int decimal1 = lastArea.Length - lastArea.IndexOf(".") - 1;
                if (decimal1 < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - decimal1); i++)
                    {
                        lastArea += "0";
                    }
                }
            }
            // Stored as the padded string, not a number, so consumers see the same digits the
            // label shows.
            if (data.ContainsKey(Enum.MeasureAttributes.PhysicalArea))
                data[Enum.MeasureAttributes.PhysicalArea] = lastArea;
            else data.Add(Enum.MeasureAttributes.PhysicalArea, lastArea);
            //像素周长
            if (data.ContainsKey(Enum.MeasureAttributes.PixelCircumference))
                data[Enum.MeasureAttributes.PixelCircumference] = Math.Round(length, decimalPlaces);
            else data.Add(Enum.MeasureAttributes.PixelCircumference, Math.Round(length, decimalPlaces));
            //物理周长
            lastArea = Math.Round(length * unitLength, decimalPlaces).ToString();
            // Same padding applied to the physical perimeter, reusing the lastArea variable.
            if (lastArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0) lastArea += ".";
                    lastArea += "0";
                }
            }
            else
            {
                int decimal1 = lastArea.Length - lastArea.IndexOf(".") - 1;
                if (decimal1 < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - decimal1); i++)
                    {
                        lastArea += "0";
                    }
                }
            }
            if (data.ContainsKey(Enum.MeasureAttributes.PhysicalCircumference))
                data[Enum.MeasureAttributes.PhysicalCircumference] = lastArea;
            else data.Add(Enum.MeasureAttributes.PhysicalCircumference, lastArea);
            return data;
        }

        /// <summary>
        /// 绘制自由矩形
        /// </summary>
        public MeasureRandRectangle(ISurfaceBox surfaceBox, List<PointF> points,
            ParentStyleModel parentStyleModel, object content)
        {
            // Rebuilds a finished shape from a saved list that must hold at least four corners in
            // pointArray order; fewer makes the indexing throw. parentStyleModel must be the
            // rectangle style model, or the cast throws.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureRandRectangle;

            ISurfaceBox = surfaceBox;
            measureRandRectangle = (MeasureRandRectangleModel) parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            startPoint.X = points[0].X;
            startPoint.Y = points[0].Y;
            endPoint.X = points[1].X;
            endPoint.Y = points[1].Y;
            linePoint.X = points[2].X;
            linePoint.Y = points[2].Y;
            linePoint1.X = points[3].X;
            linePoint1.Y = points[3].Y;
            finish = true;
            // CalcCenter and GetBoundingBox read the rectangle that CalcOtherRectangle writes, so
            // these calls must stay in this order.
            CalcSlope();
            CalcOtherRectangle();
            CalcCenter();
            largerRect = GetBoundingBox();
            measurementUnit = (MeasurementUnit) System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Marks the shape as loaded: the first Draw lays the labels out, and later paints
            // leave dragged labels where they are.
            configurationFile = true;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public override DrawObject Clone()
        {
            // Uses the coordinate constructor with clone false, so the new corner list starts
            // empty. The dummy coordinates are overwritten below, and the source corners are
            // appended one by one into the copy's own list.
            MeasureRandRectangle freeCircle = new MeasureRandRectangle(ISurfaceBox, 0, 0, 0, 1, false);
            freeCircle.objectType = DrawClass.Measure;
            freeCircle.drawToolType = DrawToolType.MeasureRandRectangle;
            freeCircle.ISurfaceBox = ISurfaceBox;

            foreach (PointF point in pointArray)
            {
                freeCircle.pointArray.Add(point);
            }
            freeCircle.startPoint = startPoint;
            freeCircle.endPoint = endPoint;
            freeCircle.linePoint = linePoint;
            freeCircle.linePoint1 = linePoint1;
            freeCircle.finish = true;
            freeCircle.first = true;
            // Only a four-corner copy gets its slope, box, centre and largerRect rebuilt, since
            // CalcOtherRectangle reads four corners.
            if (freeCircle.pointArray.Count == 4)
            {
                freeCircle.CalcSlope();
                freeCircle.CalcOtherRectangle();
                freeCircle.CalcCenter();
                freeCircle.largerRect = freeCircle.GetBoundingBox();
            }
            // The copy receives the same array instance as its fallback label list.
            if (drawingPropertiesList != null)
                freeCircle.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(freeCircle);
            return freeCircle;
        }

        /// <summary>
        /// Copy for another surface: the list constructor reads units from that surface, so the
        /// source must already have four corners. GetPoints supplies the live list, and the
        /// constructor passes it to DrawRulerHelper.DeepCopyListByReflect.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureRandRectangle freeCircle =
                new MeasureRandRectangle(surfaceBox, this.GetPoints(), measureRandRectangle, null);
            freeCircle.finish = true;
            freeCircle.first = true;
            if (drawingPropertiesList != null)
                freeCircle.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(freeCircle);
            return freeCircle;
        }

        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="g">绘制的画布</param>
        public override void Draw(Graphics g)
        {
            // The label list is looked up on every paint, so a change in drawingProperties shows
            // at once. When there is no entry, the list carried over by a clone is used instead.
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            if (drawingPropertiesList == null)
            {
                drawingPropertiesList = drawingPropertiesListClone;
                if (!drawing)
                    configurationFile = true;
            }
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            g.SmoothingMode = SmoothingMode.AntiAlias; //更好平滑度
            Font font =
                new Font(measureRandRectangle.font,
                    measureRandRectangle.fontSize);
            Brush brush = new SolidBrush(Color.FromArgb(measureRandRectangle.textColor));
            Color lineColor = Color.FromArgb(measureRandRectangle.lineColor);
            Pen pen = new Pen(lineColor, measureRandRectangle.lineWidth); //指定线条颜色宽度
            pen.DashStyle = (DashStyle) measureRandRectangle.lineStyle;
            // Graphics.Transform returns a copy, so matrix keeps the caller's transform for the
            // restore at the end while matrix1 receives the rotation on top of it.
            Matrix matrix = g.Transform;
            Matrix matrix1 = g.Transform;
            // With two corners only the first edge is shown, as while it is being drawn. Three
            // corners draw nothing, and no labels or measurements appear before there are four.
            if ((pointArray.Count == 2))
            {
                g.DrawLine(pen, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
            }
            else if (pointArray.Count >= 4)
            {
                SizeF sizef=default(SizeF);
                // Edges 0-1, 1-2, 0-3 and 2-3 close the outline, so the corners run round the
                // shape in list order.
                g.DrawLine(pen, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
                g.DrawLine(pen, pointArray[1].X, pointArray[1].Y, pointArray[2].X, pointArray[2].Y);
                g.DrawLine(pen, pointArray[0].X, pointArray[0].Y, pointArray[3].X, pointArray[3].Y);
                g.DrawLine(pen, pointArray[2].X, pointArray[2].Y, pointArray[3].X, pointArray[3].Y);

                // Width is edge 0–1 and height is edge 0–3. Width 30 and height 40 give length 140
                // and area 1200, both in pixels; GetData and the labels scale them by unitLength
                // and its square.
                double width = BasicCalculationHelper.GetDistance(pointArray[0], pointArray[1], 10);
                double height = BasicCalculationHelper.GetDistance(pointArray[0], pointArray[3], 10);

                length = (width + height) * 2;
                area = width * height;

                #region 旋转

                // The leftmost corner becomes the pivot, and the canvas is rotated about it so the
                // labels follow the edge that leaves it. If two corners tie for the smallest X, as
                // with an unrotated rectangle, no branch matches. Then the first leftmost corner is
                // the pivot, angle is zero and no rotation is applied.
                PointF = pointArray.OrderBy(p => p.X).First();
                // angle starts at zero on each paint, so a shape with no single leftmost corner
                // leaves the previous rotation behind.
                angle = 0;
                if (pointArray[0].X < pointArray[1].X && pointArray[0].X < pointArray[2].X &&
                    pointArray[0].X < pointArray[3].X)
                {
                    PointF = pointArray[0];
                    // The neighbour with the smaller Y (higher on screen) sets the angle. The
                    // third argument shares the pivot's X and that neighbour's Y, forming a
                    // right-angle corner with the two points. A result of 90 or more is recomputed
                    // with the two points swapped.
                    if (pointArray[1].Y > pointArray[3].Y)
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[3],
                            new PointF(pointArray[0].X, pointArray[3].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[0].X, pointArray[0].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[3], pointArray[0],
                                new PointF(pointArray[3].X, pointArray[0].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[0].X, pointArray[0].Y));
                            g.Transform = matrix1;
                        }
                    }
                    else
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1],
                            new PointF(pointArray[0].X, pointArray[1].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[0].X, pointArray[0].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0],
                                new PointF(pointArray[1].X, pointArray[0].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[0].X, pointArray[0].Y));
                            g.Transform = matrix1;
                        }
                    }
                }
                else if (pointArray[1].X < pointArray[0].X && pointArray[1].X < pointArray[2].X &&
                         pointArray[1].X < pointArray[3].X)
                {
                    // Corner 1 is the pivot here; its neighbours 0 and 2 are compared in the same
                    // way.
                    PointF = pointArray[1];
                    if (pointArray[0].Y > pointArray[2].Y)
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[2],
                            new PointF(pointArray[1].X, pointArray[2].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[1].X, pointArray[1].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[2], pointArray[1],
                                new PointF(pointArray[2].X, pointArray[1].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[1].X, pointArray[1].Y));
                            g.Transform = matrix1;
                        }
                    }
                    else
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0],
                            new PointF(pointArray[1].X, pointArray[0].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[1].X, pointArray[1].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1],
                                new PointF(pointArray[0].X, pointArray[1].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[1].X, pointArray[1].Y));
                            g.Transform = matrix1;
                        }
                    }
                }
                else if (pointArray[2].X < pointArray[0].X && pointArray[2].X < pointArray[1].X &&
                         pointArray[2].X < pointArray[3].X)
                {
                    // Corner 2 is the pivot here, with neighbours 1 and 3.
                    PointF = pointArray[2];
                    if (pointArray[1].Y > pointArray[3].Y)
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[2], pointArray[3],
                            new PointF(pointArray[2].X, pointArray[3].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[2].X, pointArray[2].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[3], pointArray[2],
                                new PointF(pointArray[3].X, pointArray[2].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[2].X, pointArray[2].Y));
                            g.Transform = matrix1;
                        }
                    }
                    else
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[2], pointArray[1],
                            new PointF(pointArray[2].X, pointArray[1].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[2].X, pointArray[2].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[2],
                                new PointF(pointArray[1].X, pointArray[2].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[2].X, pointArray[2].Y));
                            g.Transform = matrix1;
                        }
                    }
                }
                else if (pointArray[3].X < pointArray[0].X && pointArray[3].X < pointArray[1].X &&
                         pointArray[3].X < pointArray[2].X)
                {
                    // Corner 3 is the pivot here, with neighbours 0 and 2.
                    PointF = pointArray[3];
                    if (pointArray[0].Y > pointArray[2].Y)
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[3], pointArray[2],
                            new PointF(pointArray[3].X, pointArray[2].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[3].X, pointArray[3].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[2], pointArray[3],
                                new PointF(pointArray[2].X, pointArray[3].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[3].X, pointArray[3].Y));
                            g.Transform = matrix1;
                        }
                    }
                    else
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[3], pointArray[0],
                            new PointF(pointArray[3].X, pointArray[0].Y));
                        if (angle < 90)
                        {
                            matrix1.RotateAt((float) angle, new PointF(pointArray[3].X, pointArray[3].Y));
                            g.Transform = matrix1;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[3],
                                new PointF(pointArray[0].X, pointArray[3].Y));
                            matrix1.RotateAt((float) angle, new PointF(pointArray[3].X, pointArray[3].Y));
                            g.Transform = matrix1;
                        }
                    }
                }

                #endregion

                //绘制字符串
                //文本盒位置
                if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) //反转
                {
                    // Line step is 1.5 times the font size, so 12 gives 18. x and y start at two
                    // thirds of the line width in integer maths, so width 3 gives 2 and width 1
                    // gives 0.
                    float f = measureRandRectangle.fontSize + (float) measureRandRectangle.fontSize / 2;
                    int x = measureRandRectangle.lineWidth * 2 / 3;
                    int y = measureRandRectangle.lineWidth * 2 / 3;

                    // Handle 13 returns to corner 0, in whole pixels, whenever the labels are
                    // re-laid out.
                    pointL = new Point((int) pointArray[0].X, (int) pointArray[0].Y);
                    if (drawingPropertiesList != null)
                    {
                        // Each enabled label is centred on the pivot's X and placed one step below
                        // the previous one. The order is perimeter, area, method, units, then
                        // start coordinates. These coordinates are in the rotated frame, so the
                        // column turns with the shape.
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelCircumference.ToString()))
                        {
                            sizef = g.MeasureString(Math.Round(length,decimalPlaces) +
                                                "px",
                                font);
                            rectangleF10.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            // Only labels that are shown advance y, so hidden ones leave no gap.
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            string lastLength = Math.Round(length * unitLength, decimalPlaces).ToString();
                            if (lastLength.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0) lastLength += ".";
                                    lastLength += "0";
                                }
                            }
                            else
                            {
                                int decimal1 = lastLength.Length - lastLength.IndexOf(".") - 1;
                                if (decimal1 < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - decimal1); i++)
                                    {
                                        lastLength += "0";
                                    }
                                }
                            }
                            // The width is measured on the same padded text and unit that the
                            // drawing pass shows, so the centring matches.
                            sizef = g.MeasureString(lastLength + unit, font);
                            rectangleF11.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelArea.ToString()))
                        {
                            sizef = g.MeasureString(Math.Round(area,decimalPlaces) + "px²", font);
                            rectangleF8.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalArea.ToString()))
                        {
                            string lastArea = Math.Round(area * unitLength * unitLength, decimalPlaces).ToString();
                            if (lastArea.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0) lastArea += ".";
                                    lastArea += "0";
                                }
                            }
                            else
                            {
                                int decimal1 = lastArea.Length - lastArea.IndexOf(".") - 1;
                                if (decimal1 < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - decimal1); i++)
                                    {
                                        lastArea += "0";
                                    }
                                }
                            }


                            sizef = g.MeasureString(lastArea + unit + "²",
                                font);
                            rectangleF9.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizef = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "",
                                font);
                            rectangleF1.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizef = g.MeasureString(unitString ?? "", font);
                            rectangleF2.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizef = g.MeasureString(unit ?? "", font);
                            rectangleF3.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelStartX.ToString()))
                        {
                            sizef = g.MeasureString(startPoint.X.ToString() ?? "", font);
                            rectangleF4.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelStartY.ToString()))
                        {
                            sizef = g.MeasureString(startPoint.Y.ToString() ?? "", font);
                            rectangleF5.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            sizef = g.MeasureString(Math.Round(startPoint.X * unitLength, decimalPlaces).ToString() ?? "",
                                font);
                            rectangleF6.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                        if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            sizef = g.MeasureString(Math.Round(startPoint.Y * unitLength, decimalPlaces).ToString() ?? "",
                                font);
                            rectangleF7.Location = new Point(
                                (int) PointF.X + x - (int) sizef.Width / 2,
                                (int) PointF.Y + y);
                            y += (int) f;
                        }
                    }
                }

                //绘制文本
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.MeasureMethod.ToString()))
                    {
                        sizef = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "",
                            font);
                        // Only the size is taken from the new measurement; the location comes from
                        // the layout pass or a label drag.
                        rectangleF1 = new RectangleF(rectangleF1.Location, sizef);
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "",
                            font, brush, rectangleF1);
                    }
                    else
                    {
                        rectangleF1 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        sizef = g.MeasureString(unitString ?? "", font);
                        rectangleF2 = new RectangleF(rectangleF2.Location, sizef);
                        g.DrawString(unitString ?? "", font, brush, rectangleF2);
                    }
                    else
                    {
                        rectangleF2 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        sizef = g.MeasureString(unit ?? "", font);
                        rectangleF3 = new RectangleF(rectangleF3.Location, sizef);
                        g.DrawString(unit ?? "", font, brush, rectangleF3);
                    }
                    else
                    {
                        rectangleF3 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelStartX.ToString()))
                    {
                        sizef = g.MeasureString(startPoint.X.ToString() ?? "", font);
                        rectangleF4 = new RectangleF(rectangleF4.Location, sizef);
                        g.DrawString(startPoint.X.ToString() ?? "", font, brush, rectangleF4);
                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelStartY.ToString()))
                    {
                        sizef = g.MeasureString(startPoint.Y.ToString() ?? "", font);
                        rectangleF5 = new RectangleF(rectangleF5.Location, sizef);
                        g.DrawString(startPoint.Y.ToString() ?? "", font, brush, rectangleF5);
                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalStartX.ToString()))
                    {
                        sizef = g.MeasureString(Math.Round(startPoint.X * unitLength, decimalPlaces).ToString() ?? "",
                            font);
                        rectangleF6 = new RectangleF(rectangleF6.Location, sizef);
                        g.DrawString(Math.Round(startPoint.X * unitLength, decimalPlaces).ToString() ?? "", font, brush,
                            rectangleF6);
                    }
                    else
                    {
                        rectangleF6 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalStartY.ToString()))
                    {
                        sizef = g.MeasureString(Math.Round(startPoint.Y * unitLength, decimalPlaces).ToString() ?? "",
                            font);
                        rectangleF7 = new RectangleF(rectangleF7.Location, sizef);
                        g.DrawString(Math.Round(startPoint.Y * unitLength, decimalPlaces).ToString() ?? "", font, brush,
                            rectangleF7);
                    }
                    else
                    {
                        rectangleF7 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelArea.ToString()))
                    {
                        sizef = g.MeasureString(Math.Round(area,decimalPlaces) + "px²", font);
                        rectangleF8 = new RectangleF(rectangleF8.Location, sizef);
                        g.DrawString(Math.Round(area,decimalPlaces) + "px²",font, brush, rectangleF8);
                    }
                    else
                    {
                        rectangleF8 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalArea.ToString()))
                    {
                        string lastArea = Math.Round(area * unitLength * unitLength, decimalPlaces).ToString();
                        if (lastArea.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0) lastArea += ".";
                                lastArea += "0";
                            }
                        }
                        else
                        {
                            int decimal1 = lastArea.Length - lastArea.IndexOf(".") - 1;
                            if (decimal1 < decimalPlaces)
                            {
                                for (int i = 0; i < (decimalPlaces - decimal1); i++)
                                {
                                    lastArea += "0";
                                }
                            }
                        }
                        sizef = g.MeasureString(lastArea + unit + "²", font);
                        rectangleF9 = new RectangleF(rectangleF9.Location, sizef);
                        g.DrawString(lastArea + unit + "²", font, brush, rectangleF9);
                    }
                    else
                    {
                        rectangleF9 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PixelCircumference.ToString()))
                    {
                        sizef = g.MeasureString(Math.Round(length,decimalPlaces) + "px", font);
                        rectangleF10 = new RectangleF(rectangleF10.Location, sizef);
                        g.DrawString(Math.Round(length,decimalPlaces) + "px", font, brush, rectangleF10);
                    }
                    else
                    {
                        rectangleF10 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(Enum.MeasureAttributes.PhysicalCircumference.ToString()))
                    {
                        string lastLength = Math.Round(length * unitLength, decimalPlaces).ToString();
                        if (lastLength.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0) lastLength += ".";
                                lastLength += "0";
                            }
                        }
                        else
                        {
                            int decimal1 = lastLength.Length - lastLength.IndexOf(".") - 1;
                            if (decimal1 < decimalPlaces)
                            {
                                for (int i = 0; i < (decimalPlaces - decimal1); i++)
                                {
                                    lastLength += "0";
                                }
                            }
                        }
                        sizef = g.MeasureString(lastLength + unit, font);
                        rectangleF11 = new RectangleF(rectangleF11.Location, sizef);
                        g.DrawString(lastLength + unit, font, brush, rectangleF11);
                    }
                    else
                    {
                        rectangleF11 = new RectangleF();
                    }
                }
            }
            // Restoring the saved copy removes the rotation for whatever is drawn after this
            // object.
            g.Transform = matrix; //状态恢复
            matrix1.Dispose();
            // For loaded or configured shapes one layout pass is enough; clearing pointChange
            // stops later paints from undoing label drags.
            if (configurationFile)
            {
                pointChange = false;
            }
            // mouseUpAttribute and this tool's pointChangeObject entry are one-shot requests,
            // consumed by this paint.
            mouseUpAttribute = false;

            pointChangeObject.Remove(drawToolType);
        }

        //up
        public override void MouseUp(bool up)
        {
            // Stored for the next Draw; true makes it re-stack the labels at the pivot.
            mouseUpPointChange = up;
        }

        //中心点
        public void CalcCenter()
        {
            // Uses the inherited axis-aligned rectangle, so CalcOtherRectangle must run first.
            // Setting first here freezes angleF for later CalcOtherPoint calls.
            centerPoint = new PointF(rectangle.X + (rectangle.Width / 2), rectangle.Y + (rectangle.Height / 2));
            first = true;
        }

        //中线斜率（起始点）
        public void CalcSlope()
        {
            // Needs at least two corners. The cast makes the division double, so a zero dx gives
            // an infinite or NaN slope rather than an exception.
            k1 = (double) (pointArray[1].Y - pointArray[0].Y) / (pointArray[1].X - pointArray[0].X);
        }

        //点的个数
        public override int HandleCount => 13;

        /// <summary>
        /// 点获取
        /// </summary>
        /// <param name="handleNumber"></param>
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1–4 are the corners and 5–8 the midpoints of edges 0–1, 1–2, 2–3 and 3–0,
            // all from coordinates truncated to int; the midpoint of 3 and 8 is 11 / 2 = 5.
            // Handles that need corners that do not exist yet, and unknown numbers, return (0,0).
            float x = 0;
            float y = 0;
            switch (handleNumber)
            {
                case 1:
                    x = (int) pointArray[0].X;
                    y = (int) pointArray[0].Y;
                    break;
                case 2:
                    x = (int) pointArray[1].X;
                    y = (int) pointArray[1].Y;
                    break;
                case 3:
                    if (pointArray.Count >= 3)
                    {
                        x = (int) pointArray[2].X;
                        y = (int) pointArray[2].Y;
                    }
                    break;
                case 4:
                    if (pointArray.Count >= 4)
                    {
                        x = (int) pointArray[3].X;
                        y = (int) pointArray[3].Y;
                    }
                    break;
                case 5:
                    x = ((int) pointArray[0].X + (int) pointArray[1].X) / 2;
                    y = ((int) pointArray[0].Y + (int) pointArray[1].Y) / 2;
                    break;
                case 6:
                    if (pointArray.Count >= 3)
                    {
                        x = ((int) pointArray[1].X + (int) pointArray[2].X) / 2;
                        y = ((int) pointArray[1].Y + (int) pointArray[2].Y) / 2;
                    }
                    break;
                case 7:
                    if (pointArray.Count >= 4)
                    {
                        x = ((int) pointArray[2].X + (int) pointArray[3].X) / 2;
                        y = ((int) pointArray[2].Y + (int) pointArray[3].Y) / 2;
                    }
                    break;
                case 8:
                    if (pointArray.Count >= 4)
                    {
                        x = ((int) pointArray[3].X + (int) pointArray[0].X) / 2;
                        y = ((int) pointArray[3].Y + (int) pointArray[0].Y) / 2;
                    }
                    break;
                // Handles 9–12 are the corners of largerRect, clockwise from top-left, and start a
                // rotation; 13 is the label anchor pointL.
                case 9:
                    x = largerRect.X;
                    y = largerRect.Y;
                    break;
                case 10:
                    x = largerRect.Right;
                    y = largerRect.Y;
                    break;
                case 11:
                    x = largerRect.Right;
                    y = largerRect.Bottom;
                    break;
                case 12:
                    x = largerRect.X;
                    y = largerRect.Bottom;
                    break;
                case 13:
                    x = pointL.X;
                    y = pointL.Y;
                    break;
            }
            return new PointF(x, y);
        }

        /// <summary>
        /// 点击检测
        /// </summary>
        /// <param name="point">测量对象点</param>
        public override int HitTest(Point point)
        {
            Console.WriteLine(point.X + "|" + point.Y);
            // Handles are tried first, in order 1 to 13, and the first box containing the point
            // wins. The label boxes 1 to 11 are tested next in the rotated frame. A label hit
            // stores the mapped point in pointL and its number in moveKb, then reports handle 13
            // so MoveHandleTo drags that label.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                    {
                        Console.WriteLine(i);
                        return i;
                    }
                }
                if (GetRectanglePosition(rectangleF1, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 1;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF2, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 2;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF3, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 3;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF4, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 4;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF5, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 5;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF6, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 6;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF7, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 7;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF8, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 8;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF9, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 9;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF10, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 10;
                    return 13;
                }
                else if (GetRectanglePosition(rectangleF11, point, PointF, angle))
                {
                    pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 11;
                    return 13;
                }

            }
            // Handles and labels count only when the shape is selected. Otherwise anything inside
            // largerRect is the body (0), and -1 means a miss.
            if (PointInObject(point))
                return 0;
            return -1;
        }

        /// <summary>
        /// 点在图形内
        /// </summary>
        /// <param name="point">坐标点</param>
        protected override bool PointInObject(Point point)
        {
            // Tests the inflated axis-aligned box, not the tilted outline, so points in the box's
            // corners outside the shape still hit.
            return largerRect.Contains(point);
        }

        /// <summary>
        /// 是否与扩大的矩形相交
        /// </summary>
        /// <param name="rectangle">矩形</param>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Uses the same inflated box as hit testing, so a selection rectangle that reaches
            // only its margin still picks the shape.
            return largerRect.IntersectsWith(rectangle);
        }

        /// <summary>
        /// 查找光标类型
        /// </summary>
        /// <param name="handleNumber">点名</param>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // The same cursor is returned for all thirteen handles.
            return handleCursor;
        }

        /// <summary>
        /// 点位置移动
        /// </summary>
        /// <param name="point">移动到的点位置</param>
        /// <param name="handleNumber">点编号</param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Numbers below 9 reshape corners and set mouseUpPointChange so the next Draw
            // re-stacks the labels; 9–12 rotate and 13 drags a label. Dragging a corner keeps the
            // opposite corner fixed and reuses the current k1, so the shape keeps its direction.
            // GetDropFeet receives the moved corner, a slope and the fixed corner.
            if (handleNumber < 9)
            {
                mouseUpPointChange = true;
                switch (handleNumber)
                {
                    case 1:
                        // Labels follow corner 0. The offsets must be taken before pointArray[0]
                        // is replaced, since they are measured from its old position.
                        rectangleF1.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF2.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF3.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF4.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF5.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF6.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF7.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF8.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF9.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF10.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        rectangleF11.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                        startPoint = point;
                        pointArray[0] = startPoint;
                        // Corner 2 stays, and corners 1 and 3 are rebuilt from the new corner 0
                        // using k1 and -1/k1. endPoint and linePoint1 keep truncated copies.
                        pointArray[1] = BasicCalculationHelper.GetDropFeet(startPoint, k1, linePoint);
                        endPoint.X = (int) pointArray[1].X;
                        endPoint.Y = (int) pointArray[1].Y;
                        pointArray[3] = BasicCalculationHelper.GetDropFeet(startPoint, (-1 / k1), linePoint);
                        linePoint1.X = (int) pointArray[3].X;
                        linePoint1.Y = (int) pointArray[3].Y;
                        break;
                    case 2:
                        // While only two corners exist, this just moves the end of the first edge.
                        // With four, corner 3 stays and corners 0 and 2 are recomputed.
                        endPoint = point;
                        pointArray[1] = endPoint;
                        if (pointArray.Count > 3)
                        {
                            pointArray[0] = BasicCalculationHelper.GetDropFeet(endPoint, k1, linePoint1);
                            startPoint.X = (int) pointArray[0].X;
                            startPoint.Y = (int) pointArray[0].Y;
                            pointArray[2] = BasicCalculationHelper.GetDropFeet(endPoint, (-1 / k1), linePoint1);
                            linePoint.X = (int) pointArray[2].X;
                            linePoint.Y = (int) pointArray[2].Y;
                        }
                        break;
                    case 3:
                        // During creation, the first call appends a third entry; CalcOtherPoint
                        // then overwrites it and appends the fourth, so the list goes from two
                        // corners to four in one step. k1 is recomputed from edge 0–1 before
                        // corner 1 moves, and corner 0 stays fixed.
                        linePoint = point;
                        CalcSlope();
                        pointArray[1] = BasicCalculationHelper.GetDropFeet(point, -1 / k1, pointArray[0]);
                        endPoint.X = (int) pointArray[1].X;
                        endPoint.Y = (int) pointArray[1].Y;
                        if (pointArray.Count == 2)
                        {
                            pointArray.Add(point);
                            CalcOtherPoint(point);
                        }
                        else
                        {
                            pointArray[2] = linePoint;
                            // Before finish, CalcOtherPoint rebuilds both far corners from the
                            // cursor. After finish, only corner 3 is re-projected from corner 0.
                            if (!finish)
                                CalcOtherPoint(point);
                            if (pointArray.Count == 4 && finish)
                            {
                                pointArray[3] = BasicCalculationHelper.GetDropFeet(linePoint, k1, pointArray[0]);
                                linePoint1.X = (int) pointArray[3].X;
                                linePoint1.Y = (int) pointArray[3].Y;
                            }
                        }
                        break;
                    case 4:
                        // With three corners the point is appended. Otherwise corner 1 stays and
                        // corners 0 and 2 are recomputed around the new corner 3.
                        linePoint1 = point;
                        if (pointArray.Count == 3)
                        {
                            pointArray.Add(point);
                        }
                        else
                        {
                            pointArray[3] = point;
                            pointArray[0] = BasicCalculationHelper.GetDropFeet(linePoint1, -1 / k1, endPoint);
                            startPoint.X = (int) pointArray[0].X;
                            startPoint.Y = (int) pointArray[0].Y;
                            pointArray[2] = BasicCalculationHelper.GetDropFeet(linePoint1, k1, endPoint);
                            linePoint.X = (int) pointArray[2].X;
                            linePoint.Y = (int) pointArray[2].Y;
                        }
                        break;
                    case 5:
                        // Edge handles move one edge: each of its ends goes to GetDropFeet with
                        // the cursor and k1 (edges 0–1 and 2–3) or -1/k1 (edges 1–2 and 3–0). The
                        // other two corners are not touched, and all four must exist.
                        pointArray[0] = BasicCalculationHelper.GetDropFeet(point, k1, pointArray[0]);
                        startPoint.X = (int) pointArray[0].X;
                        startPoint.Y = (int) pointArray[0].Y;
                        pointArray[1] = BasicCalculationHelper.GetDropFeet(point, k1, pointArray[1]);
                        endPoint.X = (int) pointArray[1].X;
                        endPoint.Y = (int) pointArray[1].Y;
                        break;
                    case 6:
                        pointArray[1] = BasicCalculationHelper.GetDropFeet(point, (-1 / k1), pointArray[1]);
                        endPoint.X = (int) pointArray[1].X;
                        endPoint.Y = (int) pointArray[1].Y;
                        pointArray[2] = BasicCalculationHelper.GetDropFeet(point, (-1 / k1), pointArray[2]);
                        linePoint.X = (int) pointArray[2].X;
                        linePoint.Y = (int) pointArray[2].Y;
                        break;
                    case 7:
                        pointArray[2] = BasicCalculationHelper.GetDropFeet(point, k1, pointArray[2]);
                        linePoint.X = (int) pointArray[2].X;
                        linePoint.Y = (int) pointArray[2].Y;
                        pointArray[3] = BasicCalculationHelper.GetDropFeet(point, k1, pointArray[3]);
                        linePoint1.X = (int) pointArray[3].X;
                        linePoint1.Y = (int) pointArray[3].Y;
                        break;
                    case 8:
                        pointArray[3] = BasicCalculationHelper.GetDropFeet(point, -1 / k1, pointArray[3]);
                        linePoint1.X = (int) pointArray[3].X;
                        linePoint1.Y = (int) pointArray[3].Y;
                        pointArray[0] = BasicCalculationHelper.GetDropFeet(point, (-1 / k1), pointArray[0]);
                        startPoint.X = (int) pointArray[0].X;
                        startPoint.Y = (int) pointArray[0].Y;
                        break;
                }
                // Box and centre are refreshed only for a full shape; largerRect waits for
                // DrawTracker.
                if (pointArray.Count == 4)
                {
                    CalcOtherRectangle();
                    CalcCenter();
                }
            }
            else
            {
                // For handles 9–12, x and y hold the grabbed box corner, which seeds a rotation
                // drag. Handle 13 moves the label that HitTest chose.
                float x = 0;
                float y = 0;
                switch (handleNumber)
                {
                    case 9:
                        mouseUpPointChange = true;
                        x = largerRect.X;
                        y = largerRect.Y;
                        break;
                    case 10:
                        mouseUpPointChange = true;
                        x = largerRect.Right;
                        y = largerRect.Y;
                        break;
                    case 11:
                        mouseUpPointChange = true;
                        x = largerRect.Right;
                        y = largerRect.Bottom;
                        break;
                    case 12:
                        mouseUpPointChange = true;
                        x = largerRect.X;
                        y = largerRect.Bottom;
                        break;
                    case 13:
                        // The cursor is mapped into the label frame, as pointL was in HitTest, so
                        // the offset is taken between points in the same coordinates.
                        // mouseUpPointChange is left alone, so the next Draw keeps the new
                        // location.
                        point = SetOffsetAfterRotation(point, PointF, angle);
                        if (moveKb == 1)
                            rectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 2)
                            rectangleF2.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 3)
                            rectangleF3.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 4)
                            rectangleF4.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 5)
                            rectangleF5.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 6)
                            rectangleF6.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 7)
                            rectangleF7.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 8)
                            rectangleF8.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 9)
                            rectangleF9.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 10)
                            rectangleF10.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        else if (moveKb == 11)
                            rectangleF11.Offset(point.X - pointL.X, point.Y - pointL.Y);
                        pointL = point;
                        break;
                }
                // On the first event of a drag, lastPoint starts at the grabbed corner.
                // CalculateAngle then gives the angle swept about centerPoint from lastPoint to
                // the cursor, and every corner and mirrored point is passed through GetAnglePoint
                // with it. centerPoint is not recomputed, so the pivot stays put for the whole
                // drag; Normalize refreshes the box afterwards.
                if (!(handleNumber == 13))
                {
                    mouseUpPointChange = true;
                    if (!isPress)
                    {
                        isPress = true;
                        lastPoint = new PointF(x, y);
                    }
                    double degrees = BasicCalculationHelper.CalculateAngle(centerPoint.X, centerPoint.Y
                        , lastPoint.X, lastPoint.Y, point.X, point.Y);
                    lastPoint = point;
                    for (int i = 0; i < pointArray.Count; i++)
                    {
                        pointArray[i] = BasicCalculationHelper.GetAnglePoint(pointArray[i], centerPoint, degrees);
                    }
                    startPoint = BasicCalculationHelper.GetAnglePoint(startPoint, centerPoint, degrees);
                    endPoint = BasicCalculationHelper.GetAnglePoint(endPoint, centerPoint, degrees);
                    linePoint = BasicCalculationHelper.GetAnglePoint(linePoint, centerPoint, degrees);
                    linePoint1 = BasicCalculationHelper.GetAnglePoint(linePoint1, centerPoint, degrees);
                    // Edge 0–1 has turned, so k1 is refreshed for the next corner or edge drag.
                    CalcSlope();
                }
            }
        }

        /// <summary>
        /// 根据两个点和角度计算其它点
        /// </summary>
        /// <param name="temp"></param>
        private void CalcOtherPoint(PointF temp)
        {
            // Builds corners 2 and 3 from the first edge, using only the cursor's Y offset from
            // endPoint. With endPoint (100,50) and cursor Y 80 the offset is 30, so corner 2
            // starts at (100,80) and corner 3 at startPoint moved down 30. Each is then passed
            // through GetAnglePoint with angleF about its own end of the edge.
            if (!first)
            {
                // angleF comes from edge 0–1 and the right-angle helper point, plus 180 when the
                // edge runs right to left. It is computed only until first is set.
                angleF = BasicCalculationHelper.Angle(startPoint, endPoint,
                    new PointF(startPoint.X, endPoint.Y));
                if (startPoint.X > endPoint.X)
                {
                    angleF += 180;
                }
            }
            float difference = temp.Y - endPoint.Y;
            linePoint = new PointF(endPoint.X, endPoint.Y + difference);
            linePoint = BasicCalculationHelper.GetAnglePoint(linePoint, new PointF(endPoint.X, endPoint.Y), angleF);
            // Appends when the list is short and overwrites otherwise, so the method serves both
            // the first build and later redrags.
            if (pointArray.Count == 2)
            {
                pointArray.Add(linePoint);
            }
            else
            {
                pointArray[2] = linePoint;
            }
            linePoint1 = new PointF(startPoint.X, startPoint.Y + difference);
            linePoint1 = BasicCalculationHelper.GetAnglePoint(linePoint1, new PointF(startPoint.X, startPoint.Y),
                angleF);
            if (pointArray.Count == 3)
            {
                pointArray.Add(linePoint1);
            }
            else
            {
                pointArray[3] = linePoint1;
            }
            CalcOtherRectangle();
        }

        /// <summary>
        /// 根据四个点计算矩形
        /// </summary>
        private void CalcOtherRectangle()
        {
            // Writes the axis-aligned box of the four corners, truncated to int, into the
            // inherited rectangle. X values 10.7, 50.2, 40 and 5.9 give X = 5 and Width =
            // (int)44.3 = 44. Needs four corners.
            float[] X = new float[]
            {
                pointArray[0].X, pointArray[1].X, pointArray[2].X, pointArray[3].X
            };
            rectangle.X = ((int) Math.Min(X[0], Math.Min(X[1], Math.Min(X[2], X[3]))));
            float[] Y = new float[]
            {
                pointArray[0].Y, pointArray[1].Y, pointArray[2].Y, pointArray[3].Y
            };
            rectangle.Y = ((int) Math.Min(Y[0], Math.Min(Y[1], Math.Min(Y[2], Y[3]))));
            rectangle.Width = (int) (Math.Abs(Math.Max(Math.Max(Math.Max(X[0], X[1]), X[2]), X[3])
                                              - Math.Min(Math.Min(Math.Min(X[0], X[1]), X[2]), X[3])));
            rectangle.Height = (int) (Math.Abs(Math.Max(Math.Max(Math.Max(Y[0], Y[1]), Y[2]), Y[3])
                                               - Math.Min(Math.Min(Math.Min(Y[0], Y[1]), Y[2]), Y[3])));
        }
        //<summary>
        //移动 object
        //</summary>
        //<param name="deltaX">X轴移动值</param>
        //<param name="deltaY">Y轴移动值</param>
        public override void Move(int deltaX, int deltaY)
        {
            // Deltas go through UnscaleScalar before use. Corners, mirrored points, the label
            // anchor and every label box shift together, so labels keep their place relative to
            // the shape.
            var unscaledDeltaX = ISurfaceBox.UnscaleScalar(deltaX);
            var unscaledDeltaY = ISurfaceBox.UnscaleScalar(deltaY);
            
            startPoint.X += unscaledDeltaX;
            startPoint.Y += unscaledDeltaY;
            endPoint.X += unscaledDeltaX;
            endPoint.Y += unscaledDeltaY;
            linePoint.X += unscaledDeltaX;
            linePoint.Y += unscaledDeltaY;
            linePoint1.X += unscaledDeltaX;
            linePoint1.Y += unscaledDeltaY;
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX),
                    pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
            }
            // startPoint is re-synced from the shifted corner 0.
            startPoint = pointArray[0];
            pointL.X += unscaledDeltaX;
            pointL.Y += unscaledDeltaY;
            rectangleF1.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF2.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF3.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF4.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF5.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF6.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF7.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF8.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF9.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF10.Offset(unscaledDeltaX, unscaledDeltaY);
            rectangleF11.Offset(unscaledDeltaX, unscaledDeltaY);
            // Box and centre follow the move; largerRect is refreshed in DrawTracker.
            CalcOtherRectangle();
            CalcCenter();
        }

        /// <summary>
        /// 获取边界矩形
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            // Inflates the rectangle by 10 on each side, so (5, 8, 44, 30) becomes (-5, -2, 64,
            // 50). CalcOtherRectangle must have run first.
            return new RectangleF
            {
                X = rectangle.X - 10,
                Y = rectangle.Y - 10,
                Width = rectangle.Width + 20,
                Height = rectangle.Height + 20
            };
        }

        /// <summary>
        /// 绘制追踪效果
        /// </summary>
        /// <param name="g">画布容器</param>
        public override void DrawTracker(Graphics g)
        {
            // Refreshes largerRect before painting, so handles 9–12 and hit tests follow the
            // latest shape. Handles 1–8 are black, 9–12 red, and 13 transparent, so the label
            // anchor can be grabbed but is not seen. Nothing is drawn with fewer than three
            // corners.
            if (Selected)
            {
                if ((pointArray.Count >= 3))
                {
                    var brush = new SolidBrush(Color.Black);
                    largerRect = GetBoundingBox();

                    for (int i = 1; i <= HandleCount; i++)
                    {
                        if (i < 9)
                        {
                            g.FillRectangle(brush, GetHandleRectangle(i));
                        }
                        else
                        {
                            brush = new SolidBrush(Color.Red);

                            if (i == HandleCount)
                                brush = new SolidBrush(Color.Transparent);

                            g.FillRectangle(brush, GetHandleRectangle(i));
                        }
                    }

                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Ends a drag: clearing isPress makes the next rotation start again from its grabbed
        /// corner, and the box is rebuilt from the turned corners.
        /// </summary>
        public override void Normalize()
        {
            isPress = false;
            CalcOtherRectangle();
        }

        /// <summary>
        /// Returns the live list, so changes made by the caller alter this shape.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return measureRandRectangle;
        }
    }
}
