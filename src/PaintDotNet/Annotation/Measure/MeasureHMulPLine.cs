/*
 * Draws and edits a measurement made of a two-point baseline plus further points, each joined by a
 * horizontal segment to the vertical through the first point, and labels it with lengths,
 * coordinates and units. Draw walks the points, sums the segment lengths into Length, and lays out
 * up to six labels per point in RectangleFList and five baseline labels in rectangleF1 to
 * rectangleF5; GetData later reports the same values. HitTest records which label was grabbed in
 * moveKb and pointL and returns the extra last handle, and MoveHandleTo then drags that label or,
 * for a point handle, moves the point and its labels. Label positions are recomputed only while
 * pointChange, the saved point-change flag, mouseUpPointChange or mouseUpAttribute holds;
 * otherwise the stored boxes are reused, so dragged labels stay put. The hit-test region is built
 * lazily and discarded by Invalidate after every move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet.Annotation.Enum;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Resources;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// 水平多段线
    /// </summary>
    public class MeasureHMulPLine : MeasureDrawObject
    {
        /// <summary>
        /// Indexes 0 and 1 are the baseline drawn between them. Every later index is a measured
        /// point that Draw joins by a horizontal segment to the X of pointArray[0]. Handles 1 to
        /// Count map to these entries in order.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// Which label the last HitTest grabbed: 1 to 5 select rectangleF1 to rectangleF5, and zero
        /// or a negative value is the negated RectangleFList index. Slot 0 therefore encodes as 0,
        /// the same as the field's default. MoveHandleTo reads it to decide what to drag.
        /// </summary>
        private int moveKb;
        /// <summary>
        /// Copied from pointChangeObject at the start of each Draw. While true it forces label
        /// positions to be recomputed, and Draw removes the entry at the end, so it lasts a single
        /// pass.
        /// </summary>
        private bool SavePointChange;
        /// <summary>
        /// Names of MeasureAttributes members to display, matched against each attribute's
        /// ToString. It is refreshed from drawingProperties on every Draw, and while it is null no
        /// labels are drawn or laid out.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// Fallback list handed over by Clone, used when drawingProperties has no entry for this
        /// tool type.
        /// </summary>
        private string[] drawingPropertiesListClone;
        private bool drawing;//是否手动触发
        /// <summary>
        /// Anchor and pivot of the five baseline labels. It is only updated while labels are being
        /// re-laid out, so between layouts HitTest and MoveHandleTo use the value from the last
        /// such Draw.
        /// </summary>
        private PointF rotationPoint;//水平旋转点
        private PointF rotationPoint1;//多边形边长旋转点

        /// <summary>
        /// Source of the font, text colour, line colour, width and dash style, and of linePositionL
        /// and linePositionP, which pick where each label stack is anchored.
        /// </summary>
        private Base.SettingModel.MeasureStyleModel.MeasureHMulPLine measureStyleModel;

        /// <summary>
        /// Write-only; GetStyle returns the same model object.
        /// </summary>
        public Base.SettingModel.MeasureStyleModel.MeasureHMulPLine MeasureStyleModel
        {
            set { measureStyleModel = value; }
        }
        #region 变量

        /// <summary>
        /// 绘画类的路径
        /// </summary>
        private GraphicsPath areaPath = null;

        /// <summary>
        /// 绘画类的画笔
        /// </summary>
        private Pen areaPen = null;

        /// <summary>
        /// 绘画类的区域
        /// </summary>
        private Region areaRegion = null;

        #endregion 变量


        /// <summary>
        /// Sum of the horizontal segment lengths computed by the last Draw. GetData reports it, so
        /// GetData reflects the geometry as of the last paint, not of later point changes.
        /// </summary>
        private double Length = 0;//实际长度

        /// <summary>
        /// Baseline label boxes: 1 is the measure method, 2 and 3 the MeasureUnitCN and
        /// MeasureUnitEN captions, 4 the pixel average and 5 the physical average. Their locations
        /// are set in the unrotated frame relative to rotationPoint and are drawn after the
        /// graphics is rotated by angleRotationL about that point.
        /// </summary>
        private RectangleF rectangleF1 = new RectangleF();
        private RectangleF rectangleF2 = new RectangleF();
        private RectangleF rectangleF3 = new RectangleF();
        private RectangleF rectangleF4 = new RectangleF();
        private RectangleF rectangleF5 = new RectangleF();
        /// <summary>
        /// Position of the extra last handle and the reference point for label drags: HitTest and
        /// each MoveHandleTo step store the pointer here, so the next step offsets the label by the
        /// difference only.
        /// </summary>
        private Point pointL = new Point();//多边形边上控制点

        /// <summary>
        /// While true, every Draw lays the labels out afresh. Draw clears it only when
        /// configurationFile is set, after which user-moved labels keep their stored positions
        /// until another flag asks for a layout.
        /// </summary>
        public bool pointChange = true;//绘制相关放生改变的点坐标
        /// <summary>
        /// Set for objects rebuilt from stored points, and by Draw for objects that have no
        /// properties entry and are not being drawn interactively; it is what lets Draw clear
        /// pointChange.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Six label boxes per measured point, in the order pixel length, physical length, pixel X,
        /// pixel Y, physical X, physical Y. Disabled labels are stored as empty boxes so the stride
        /// stays six. Draw indexes it directly, so it must already hold six entries per measured
        /// point or the indexer throws.
        /// </summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>();


        /// <summary>
        /// Nothing in this class changes it from 0, so per-point labels are passed to
        /// GetRectanglePosition and SetOffsetAfterRotation with an angle of 0.
        /// </summary>
        private double angleRotationP = 0;//多边形边旋转角度
        /// <summary>
        /// Angle, -90 or 90, by which Draw rotates the graphics about rotationPoint before drawing
        /// the baseline labels; chosen from linePositionL during layout and otherwise kept.
        /// </summary>
        private double angleRotationL = 0;//水平横线旋转角度
        /// <summary>
        /// Scratch value holding a label group number, the slot index divided by 6, in HitTest and
        /// MoveHandleTo.
        /// </summary>
        private int num = 0; //多边形循环次数
        /// <summary>
        /// Set by MouseUp and by dragging a point handle; while true Draw re-lays out the labels.
        /// Within this class only MouseUp(false) can clear it.
        /// </summary>
        public bool mouseUpPointChange = false;//鼠标放手触发
        /// <summary>
        /// Foot of each point's horizontal segment, at pointArray[0].X and the point's Y, one per
        /// pass of Draw's loop, so entry k belongs to pointArray[k + 1]. It is rebuilt every Draw
        /// and read by HitTest and MoveHandleTo, which therefore need a Draw first.
        /// </summary>
        private List<PointF> pointFs = new List<PointF>();
        /// <summary>
        /// Starts an interactive measurement at (x1, y1). startPoint always takes the click, but
        /// the point is put into pointArray only when clone is true, which also marks the object as
        /// being drawn; callers passing false add the points themselves, as Clone does.
        /// </summary>
        public MeasureHMulPLine(ISurfaceBox surfaceBox, int x1, int y1, bool clone) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureHMulPLine;

            // Style comes from the surface's current measure style settings rather than a saved
            // model.
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureHMulPLine;

            pointArray = new List<PointF>();
            {
                startPoint.X = x1; startPoint.Y = y1;
            }
            if (clone)
            {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
            }
            // GetPxPerUnit supplies three strings: the MeasurementUnit name, parsed here, then the
            // two unit captions. Enum.Parse throws if the first string names no member.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength turns pixels into the chosen unit. If getMeasureInfo has no entry for the
            // unit, TryGetValue leaves it at 0 and every physical value comes out as 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// Refreshes and returns the shared data dictionary, adding each key the first time and
        /// overwriting it later, so repeated calls keep one entry per attribute. All length values
        /// come from Length, which only Draw sets.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            if (!data.ContainsKey(MeasureAttributes.MeasureMethod))
            {
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text"));
            }
            else
            {
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text");
            }
            if (!data.ContainsKey(MeasureAttributes.MeasureUnitCN))
            {
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            }
            else
            {
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            }
            if (!data.ContainsKey(MeasureAttributes.MeasureUnitEN))
            {
                data.Add(MeasureAttributes.MeasureUnitEN, unit);
            }
            else
            {
                data[MeasureAttributes.MeasureUnitEN] = unit;
            }
            if (!data.ContainsKey(MeasureAttributes.PixelStartX))
            {
                data.Add(MeasureAttributes.PixelStartX, startPoint.X);
            }
            else
            {
                data[MeasureAttributes.PixelStartX] = startPoint.X;
            }
            if (!data.ContainsKey(MeasureAttributes.PixelStartY))
            {
                data.Add(MeasureAttributes.PixelStartY, startPoint.Y);
            }
            else
            {
                data[MeasureAttributes.PixelStartY] = startPoint.Y;
            }
            if (!data.ContainsKey(MeasureAttributes.PhysicalStartX))
            {
                // Physical start coordinates are the pixel coordinates times unitLength, rounded
                // to decimalPlaces; for example X 120 with unitLength 0.5 and two places gives 60.
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));
            }
            else
            {
                data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, decimalPlaces);
            }
            if (!data.ContainsKey(MeasureAttributes.PhysicalStartY))
            {
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));
            }
            else
            {
                data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, decimalPlaces);
            }
            if (!data.ContainsKey(MeasureAttributes.PixelLength))
            {
                data.Add(MeasureAttributes.PixelLength, Math.Round(Length, decimalPlaces));
            }
            else
            {
                data[MeasureAttributes.PixelLength] = Math.Round(Length, decimalPlaces);
            }
            // Pads the rounded value to decimalPlaces digits after the point. With three places,
            // 2.5 gives "2.5", one digit after the point, so two zeros are appended to make
            // "2.500", and 4 has no point, so ".000" is appended. With zero places a whole number
            // is left unchanged.
            string physicalLength = Math.Round(Length * unitLength, decimalPlaces).ToString();
            if ((physicalLength.IndexOf(".") == -1))
            {
                for (int x = 0; x < decimalPlaces; x++)
                {
                    if (x == 0)
                        physicalLength += ".";
                    physicalLength = physicalLength + "0";
                }
            }
            else
            {
                int number = physicalLength.Length - physicalLength.IndexOf(".") - 1;
                if (number < decimalPlaces)
                {
                    for (int x = 0; x < decimalPlaces - number; x++)
                    {
                        physicalLength = physicalLength + "0";
                    }
                }
            }
            if (!data.ContainsKey(MeasureAttributes.PhysicalLength))
            {
                data.Add(MeasureAttributes.PhysicalLength, physicalLength);
            }
            else
            {
                data[MeasureAttributes.PhysicalLength] = physicalLength;
            }

            // Example: five points and a Length of 60 give 60 / 3 = 20 pixels. GetData treats two
            // or fewer points as zero, while Draw tests for exactly two.
            double averageIntercept = pointArray.Count <= 2 ? 0 : Length / (pointArray.Count - 2);
            if (!data.ContainsKey(MeasureAttributes.PixelAverageIntercept))
            {
                // The average divides by the number of measured points, Count - 2, as Draw does.
                // It is 0 when only the baseline exists.
                data.Add(MeasureAttributes.PixelAverageIntercept, Math.Round(averageIntercept, decimalPlaces));
            }
            else
            {
                data[MeasureAttributes.PixelAverageIntercept] = Math.Round(averageIntercept, decimalPlaces);
            }
            // The average gets the same padding as the physical length before it is stored as
            // text.
            physicalLength = Math.Round(averageIntercept * unitLength, decimalPlaces).ToString();
            if ((physicalLength.IndexOf(".") == -1))
            {
                for (int x = 0; x < decimalPlaces; x++)
                {
                    if (x == 0)
                        physicalLength += ".";
                    physicalLength = physicalLength + "0";
                }
            }
            else
            {
                int number = physicalLength.Length - physicalLength.IndexOf(".") - 1;
                if (number < decimalPlaces)
                {
                    for (int x = 0; x < decimalPlaces - number; x++)
                    {
                        physicalLength = physicalLength + "0";
                    }
                }
            }
            if (!data.ContainsKey(MeasureAttributes.PhysicalAverage))
            {
                data.Add(MeasureAttributes.PhysicalAverage, physicalLength);
            }
            else
            {
                data[MeasureAttributes.PhysicalAverage] = physicalLength;
            }
            return data;
        }


        /// <summary>
        /// Rebuilds a measurement from saved points and style. The list is deep-copied and
        /// points[0] becomes startPoint, so an empty list throws. RectangleFList is pre-filled with
        /// (Count - 1) * 6 empty boxes, for example 18 for four points, which covers Draw's six per
        /// measured point. configurationFile lets the first Draw lay the labels out and then freeze
        /// them.
        /// </summary>
        public MeasureHMulPLine(ISurfaceBox surfaceBox, List<PointF> points, Base.SettingModel.ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureHMulPLine;
            {
                this.ISurfaceBox = surfaceBox;
                measureStyleModel = (Base.SettingModel.MeasureStyleModel.MeasureHMulPLine)parentStyleModel;
                pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
                startPoint = points[0];
                measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
                unitString = surfaceBox.GetPxPerUnit()[1];
                unit = surfaceBox.GetPxPerUnit()[2];
                surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
                for (int i = 0; i < (points.Count - 1) * 6; i++)
                {
                    RectangleFList.Add(new RectangleF());
                }
                configurationFile = true;
            }
        }

        /// <summary>
        /// Copies through the interactive constructor with clone false, so the first point is not
        /// added twice before all points are appended. The properties array is shared by reference,
        /// and the label boxes, being structs, are copied by value. This method does not copy the
        /// baseline boxes, pointL or the anchors.
        /// </summary>
        public override DrawObject Clone()
        {
            MeasureHMulPLine newRectangle = new MeasureHMulPLine(ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            {
                newRectangle.ISurfaceBox = this.ISurfaceBox;
                foreach (PointF point in pointArray)
                {
                    newRectangle.pointArray.Add(point);
                }

                if (drawingPropertiesList != null)
                {
                    newRectangle.drawingPropertiesListClone = drawingPropertiesList;
                }
                foreach (RectangleF rectangleF in RectangleFList)
                {
                    newRectangle.RectangleFList.Add(rectangleF);
                }
            }
            FillDrawObjectFields(newRectangle);
            return newRectangle;
        }
        /// <summary>
        /// Builds the copy for another surface through the stored-points constructor, which
        /// deep-copies the points. It then replaces the pre-sized label list with a deep copy of
        /// this one, so moved labels keep their places.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureHMulPLine newRectangle = new MeasureHMulPLine(surfaceBox, GetPoints(), measureStyleModel,
               null);
            if (drawingPropertiesList != null)
            {
                newRectangle.drawingPropertiesListClone = drawingPropertiesList;
            }
            newRectangle.RectangleFList = DrawRulerHelper.DeepCopyListByReflect(RectangleFList);
            FillDrawObjectFields(newRectangle);
            return newRectangle;
        }
        /// <summary>
        /// Paints the baseline and each point's horizontal segment, accumulates Length, and lays
        /// out and paints both label sets. Each call resets lengthParagraphs and pointFs and
        /// consumes the one-shot flags at the end, so Draw must run before GetData, HitTest or
        /// MoveHandleTo can see current values.
        /// </summary>
        public override void Draw(Graphics g)
        {
            lengthParagraphs = new List<string>();
            pointFs.Clear();
            // A missing entry leaves drawingPropertiesList null, so the clone's list is used
            // instead; outside interactive drawing such an object is then treated like a loaded
            // one.
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            if (drawingPropertiesList == null)
            {
                drawingPropertiesList = drawingPropertiesListClone;
                if (!drawing)
                    configurationFile = true;
            }
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            double dis = 0;
            Font LengthFont = new Font(measureStyleModel.font, measureStyleModel.fontSize);
            Brush LengthBrush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
            // num1 to num6 are the next RectangleFList slots for the six per-point labels. Each
            // starts at its offset within a group of six and steps by 6 per labelled point, so
            // pointArray[2] uses slots 0 to 5 and pointArray[3] slots 6 to 11.
            int num1 = 0, num2 = 1, num3 = 2, num4 = 3, num5 = 4, num6 = 5;
            SizeF sizeF = new SizeF();
            // i runs over pointArray indexes 1 to Count - 1, since HandleCount is Count + 1. With
            // two points only the baseline is drawn. From three points on, index 1 also gets a
            // horizontal segment, but labels start at index 2.
            for (int i = 1; i <= HandleCount - 2; i++)
            {
                if (HandleCount - 1 >= 2)
                {
                    Font LengthFont1 = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                    Brush LengthBrush1 = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    Color lineColor = Color.FromArgb(measureStyleModel.lineColor);
                    Pen pen = new Pen(lineColor, measureStyleModel.lineWidth);
                    pen.DashStyle = (DashStyle)measureStyleModel.lineStyle;
                    double disc = 0; //线段距离
                    // disc is the baseline length from pointArray[0] to pointArray[1].
                    disc = BasicCalculationHelper.GetDistance(pointArray[0], pointArray[1], 10);
                    if (HandleCount - 1 == 2)
                    {
                        g.DrawLine(pen, pointArray[0], pointArray[1]);
                    }
                    if (HandleCount - 1 >= 3)
                    {
                        g.DrawLine(pen, pointArray[0], pointArray[1]);
                        // pointb takes pointArray[0].X and the point's Y, so the segment to the
                        // point is horizontal and its length is the point's horizontal distance
                        // from pointArray[0]. For example, pointArray[0] at (10, 0) and a point at
                        // (40, 25) give pointb (10, 25) and a length of 30.
                        PointF pointb = new PointF();
                        pointb.X = pointArray[0].X;
                        pointb.Y = pointArray[i].Y;
                        float x = pointArray[i].X - pointArray[0].X;
                        if (x == 0)
                            x = 1;
                        float y = pointArray[i].Y - pointArray[0].Y;
                        if (y == 0)
                            y = 1;
                        int FangXiang = 0;
                        if (x > 0 && y > 0)
                        {
                            FangXiang = 4;
                        }
                        else if (x > 0 && y < 0)
                        {
                            FangXiang = 1;
                        }
                        else if (x < 0 && y < 0)
                        {
                            FangXiang = 2;
                        }
                        else if (x < 0 && y > 0)
                        {
                            FangXiang = 3;
                        }
                        int jiaodu = 0;
                        if (FangXiang == 1 || FangXiang == 4)
                            jiaodu = 0;
                        else
                            jiaodu = 180;
                        double distan = BasicCalculationHelper.GetDistance(pointb, pointArray[i], 10);
                        // One foot is added per loop pass, index 1 included, which keeps pointFs
                        // aligned with pointArray from index 1.
                        pointFs.Add(pointb);
                        g.DrawLine(pen, pointb, pointArray[i]);
                        double str = 0;//横线距离
                        if (i == 1)
                            str = disc;
                        else
                            str = distan;
                        // Every segment, including the one for index 1, is added to dis, which
                        // becomes Length after the loop.
                        dis = dis + distan;
                        // PointChangeYP is the height of the label stack: disP2Y plus one
                        // distanceY per enabled per-point label. With fontSize 12 (distanceY 18),
                        // lineWidth 3 (disP2Y 2) and two labels enabled it is 2 + 36 = 38. The
                        // divisions are integer, so lineWidth 1 gives disP2Y 0.
                        int distanceY = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字之间height
                        int disP2Y = measureStyleModel.lineWidth * 2 / 3;
                        int PointChangeYP = disP2Y;
                        if (drawingPropertiesList != null)
                        {
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                            {
                                PointChangeYP = PointChangeYP + distanceY;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                            {
                                PointChangeYP = PointChangeYP + distanceY;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                            {
                                PointChangeYP = PointChangeYP + distanceY;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                            {
                                PointChangeYP = PointChangeYP + distanceY;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                            {
                                PointChangeYP = PointChangeYP + distanceY;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                            {
                                PointChangeYP = PointChangeYP + distanceY;
                            }
                        }
                        // Positions 0 to 2 lift the anchor by PointChangeYP + disP2Y above the
                        // segment's start, middle or end; since the stack grows downward from the
                        // anchor, it ends just above the line. In the example above the anchor is
                        // 40 above the line and the first label's top is 38 above. Positions 3 to
                        // 5 put the anchor on the line; any other value keeps the previous anchor.
                        if (measureStyleModel.linePositionP == 0)
                            rotationPoint1 = new PointF(pointb.X, pointb.Y - PointChangeYP - disP2Y);
                        else if (measureStyleModel.linePositionP == 1)
                            rotationPoint1 = new PointF((pointb.X + pointArray[i].X) / 2, pointb.Y - PointChangeYP - disP2Y);
                        else if (measureStyleModel.linePositionP == 2)
                            rotationPoint1 = new PointF(pointArray[i].X, pointArray[i].Y - PointChangeYP - disP2Y);
                        else if (measureStyleModel.linePositionP == 3)
                            rotationPoint1 = pointb;
                        else if (measureStyleModel.linePositionP == 4)
                            rotationPoint1 = new PointF((pointb.X + pointArray[i].X) / 2, (pointb.Y + pointArray[i].Y) / 2);
                        else if (measureStyleModel.linePositionP == 5)
                            rotationPoint1 = pointArray[i];
                        // dis1YP is the running offset below the anchor; each label placed under
                        // the layout condition advances it by distanceYP.
                        int distanceYP = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字之间height
                        int disYP = measureStyleModel.lineWidth * 2 / 3;
                        int dis1YP = disYP;
                        if (drawingPropertiesList != null)
                        {
                            if (i > 1) //首次任意多长度绘图不开始处理
                            {
                                #region 长度
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                                {
                                    // The measured size and the anchor-based location are written
                                    // back only under the layout condition. Otherwise the stored
                                    // box, possibly moved by a drag, is drawn with its old size
                                    // and place.
                                    RectangleF rectangle = RectangleFList[num1];
                                    sizeF = g.MeasureString(Math.Round(str, decimalPlaces) + "px", LengthFont);
                                    rectangle.Width = sizeF.Width; rectangle.Height = sizeF.Height;
                                    // The condition reduces to pointChange || SavePointChange ||
                                    // mouseUpPointChange || mouseUpAttribute.
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangle.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y + dis1YP);
                                        dis1YP = dis1YP + distanceYP;
                                        RectangleFList[num1] = rectangle;
                                    }
                                    g.DrawString(Math.Round(str, decimalPlaces) + "px", LengthFont, LengthBrush, RectangleFList[num1]);
                                    num1 = num1 + 6;
                                }
                                else
                                {
                                    // A disabled label still uses up its slot as an empty box,
                                    // keeping the six-slot stride for the points that follow.
                                    RectangleFList[num1] = new RectangleF();
                                    num1 = num1 + 6;
                                }

                                // The physical length text is built and collected in
                                // lengthParagraphs for every labelled point, even when it is not
                                // displayed.
                                string physicalLength = Math.Round(str * unitLength, decimalPlaces).ToString();
                                if ((physicalLength.IndexOf(".") == -1))
                                {
                                    for (int x1 = 0; x1 < decimalPlaces; x1++)
                                    {
                                        if (x1 == 0)
                                            physicalLength += ".";
                                        physicalLength = physicalLength + "0";
                                    }
                                }
                                else
                                {
                                    int number = physicalLength.Length - physicalLength.IndexOf(".") - 1;
                                    if (number < decimalPlaces)
                                    {
                                        for (int x1 = 0; x1 < decimalPlaces - number; x1++)
                                        {
                                            physicalLength = physicalLength + "0";
                                        }
                                    }
                                }
                                lengthParagraphs.Add(physicalLength);
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                                {
                                    RectangleF rectangle = RectangleFList[num2];
                                    sizeF = g.MeasureString(physicalLength + unit, LengthFont);
                                    rectangle.Width = sizeF.Width; rectangle.Height = sizeF.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangle.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y + dis1YP);
                                        dis1YP = dis1YP + distanceYP;
                                        RectangleFList[num2] = rectangle;
                                    }
                                    g.DrawString(physicalLength + unit, LengthFont, LengthBrush, RectangleFList[num2]);
                                    num2 = num2 + 6;
                                }
                                else
                                {
                                    RectangleFList[num2] = new RectangleF();
                                    num2 = num2 + 6;
                                }
                                #endregion
                                #region 点
                                // The coordinate labels show the measured point's own pixel and
                                // physical coordinates, not those of pointb.
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                                {
                                    RectangleF rectangle = RectangleFList[num3];
                                    sizeF = g.MeasureString(pointArray[i].X.ToString() ?? "", LengthFont);
                                    rectangle.Width = sizeF.Width; rectangle.Height = sizeF.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangle.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y + dis1YP);
                                        dis1YP = dis1YP + distanceYP;
                                        RectangleFList[num3] = rectangle;
                                    }
                                    g.DrawString((pointArray[i].X).ToString() ?? "", LengthFont, LengthBrush, RectangleFList[num3]);
                                    num3 = num3 + 6;
                                }
                                else
                                {
                                    RectangleFList[num3] = new RectangleF();
                                    num3 = num3 + 6;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                                {
                                    RectangleF rectangle = RectangleFList[num4];
                                    sizeF = g.MeasureString(pointArray[i].Y.ToString() ?? "", LengthFont);
                                    rectangle.Width = sizeF.Width; rectangle.Height = sizeF.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangle.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y + dis1YP);
                                        dis1YP = dis1YP + distanceYP;
                                        RectangleFList[num4] = rectangle;
                                    }
                                    g.DrawString((pointArray[i].Y).ToString() ?? "", LengthFont, LengthBrush, RectangleFList[num4]);
                                    num4 = num4 + 6;
                                }
                                else
                                {
                                    RectangleFList[num4] = new RectangleF();
                                    num4 = num4 + 6;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                                {
                                    RectangleF rectangle = RectangleFList[num5];
                                    sizeF = g.MeasureString(Math.Round(pointArray[i].X * unitLength, decimalPlaces).ToString() ?? "", LengthFont);
                                    rectangle.Width = sizeF.Width; rectangle.Height = sizeF.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangle.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y + dis1YP);
                                        dis1YP = dis1YP + distanceYP;
                                        RectangleFList[num5] = rectangle;
                                    }
                                    g.DrawString(Math.Round(pointArray[i].X * unitLength, decimalPlaces).ToString() ?? "", LengthFont, LengthBrush, RectangleFList[num5]);
                                    num5 = num5 + 6;
                                }
                                else
                                {
                                    RectangleFList[num5] = new RectangleF();
                                    num5 = num5 + 6;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                                {
                                    RectangleF rectangle = RectangleFList[num6];
                                    sizeF = g.MeasureString(Math.Round(pointArray[i].Y * unitLength, decimalPlaces).ToString() ?? "", LengthFont);
                                    rectangle.Width = sizeF.Width; rectangle.Height = sizeF.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangle.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y + dis1YP);
                                        dis1YP = dis1YP + distanceYP;
                                        RectangleFList[num6] = rectangle;
                                    }
                                    g.DrawString(Math.Round(pointArray[i].Y * unitLength, decimalPlaces).ToString() ?? "", LengthFont, LengthBrush, RectangleFList[num6]);
                                    num6 = num6 + 6;
                                }
                                else
                                {
                                    RectangleFList[num6] = new RectangleF();
                                    num6 = num6 + 6;
                                }
                                #endregion

                            }
                        }
                        pen.Dispose();
                    }
                }
            }
            // With two or fewer points no segment is summed, so Length becomes 0.
            Length = dis;

            // Baseline labels need both baseline points, so they are skipped when there are fewer
            // than two.
            if (HandleCount - 1 > 1)
            {
                // Graphics.Transform returns a copy, so m keeps the original for restoring while
                // matrix can be rotated and assigned.
                Matrix m = g.Transform;
                System.Drawing.Drawing2D.Matrix matrix = g.Transform;
                // Under the same layout condition, linePositionL picks the anchor (pointArray[1],
                // the baseline midpoint or pointArray[0]) and the turn: -90 for 0 to 2, 90 for 3
                // to 5. Otherwise the anchor and angle from the last layout are reused.
                if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                {
                    if (measureStyleModel.linePositionL == 0)
                    {
                        rotationPoint = pointArray[1];
                        angleRotationL = -90;
                    }
                    else if (measureStyleModel.linePositionL == 1)
                    {
                        rotationPoint = new PointF((pointArray[1].X + pointArray[0].X) / 2, (pointArray[0].Y + pointArray[1].Y) / 2);
                        angleRotationL = -90;
                    }
                    else if (measureStyleModel.linePositionL == 2)
                    {
                        rotationPoint = pointArray[0];
                        angleRotationL = -90;
                    }
                    else if (measureStyleModel.linePositionL == 3)
                    {
                        rotationPoint = pointArray[1];
                        angleRotationL = 90;
                    }
                    else if (measureStyleModel.linePositionL == 4)
                    {
                        rotationPoint = new PointF((pointArray[1].X + pointArray[0].X) / 2, (pointArray[0].Y + pointArray[1].Y) / 2);
                        angleRotationL = 90;
                    }
                    else if (measureStyleModel.linePositionL == 5)
                    {
                        rotationPoint = pointArray[0];
                        angleRotationL = 90;
                    }
                    // Baseline labels stack upward from the anchor in the unrotated frame, in the
                    // order pixel average, physical average, method, MeasureUnitCN, MeasureUnitEN.
                    // The first sits distanceY + disP1Y above the anchor and each later one
                    // distanceY further; with fontSize 12 and lineWidth 3 that is 20, then 38.
                    int distanceY = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字之间height
                    int disP1Y = measureStyleModel.lineWidth*2/3;//首个文字高度偏移
                    int PointChangeY = distanceY + disP1Y;
                    // The label handle is moved to the anchor, so after each layout it sits at
                    // rotationPoint.
                    pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                    /** 水平线上方文字 */
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                        {
                            double PixelAverageIntercept;
                            // Only the location is set here; width and height are filled in when
                            // the label is drawn under the rotated transform.
                            if (pointArray.Count == 2)
                                PixelAverageIntercept = 0;
                            else
                                PixelAverageIntercept = Length / (pointArray.Count - 2);
                            sizeF = g.MeasureString(Math.Round(PixelAverageIntercept, decimalPlaces).ToString() + "px", LengthFont);
                            rectangleF4.Location = new Point((int)(rotationPoint.X) - (int)sizeF.Width / 2, (int)(rotationPoint.Y) - PointChangeY);
                            PointChangeY = PointChangeY + distanceY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                        {
                            double PhysicalAverage;
                            if (pointArray.Count == 2)
                                PhysicalAverage = 0;
                            else
                                PhysicalAverage = Length / (pointArray.Count - 2);
                            string PhysicalAveragestring = Math.Round(PhysicalAverage * unitLength, decimalPlaces).ToString();
                            if ((PhysicalAveragestring.IndexOf(".") == -1))
                            {
                                for (int x = 0; x < decimalPlaces; x++)
                                {
                                    if (x == 0)
                                        PhysicalAveragestring += ".";
                                    PhysicalAveragestring = PhysicalAveragestring + "0";
                                }
                            }
                            else
                            {
                                int number = PhysicalAveragestring.Length - PhysicalAveragestring.IndexOf(".") - 1;
                                if (number < decimalPlaces)
                                {
                                    for (int x = 0; x < decimalPlaces - number; x++)
                                    {
                                        PhysicalAveragestring = PhysicalAveragestring + "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(PhysicalAveragestring + unit, LengthFont);
                            rectangleF5.Location = new Point((int)(rotationPoint.X) - (int)sizeF.Width / 2, (int)(rotationPoint.Y) - PointChangeY);
                            PointChangeY = PointChangeY + distanceY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text") ?? "", LengthFont);
                            rectangleF1.Location = new Point((int)(rotationPoint.X) - (int)sizeF.Width / 2, (int)(rotationPoint.Y) - PointChangeY);
                            PointChangeY = PointChangeY + distanceY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString(unitString ?? "", LengthFont);
                            rectangleF2.Location = new Point((int)(rotationPoint.X) - (int)sizeF.Width / 2, (int)(rotationPoint.Y) - PointChangeY);
                            PointChangeY = PointChangeY + distanceY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString(unit ?? "", LengthFont);
                            rectangleF3.Location = new Point((int)(rotationPoint.X) - (int)sizeF.Width / 2, (int)(rotationPoint.Y) - PointChangeY);
                            PointChangeY = PointChangeY + distanceY;
                        }
                    }
                }
                #region 旋转
                // Rotating about rotationPoint turns the whole stack around the anchor by
                // angleRotationL, so labels laid out above the anchor end up beside it.
                matrix.RotateAt((float)angleRotationL, rotationPoint);
                g.Transform = matrix;
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text") ?? "", LengthFont);
                        rectangleF1.Width = sizeF.Width; rectangleF1.Height = sizeF.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text") ?? "", LengthFont, LengthBrush, rectangleF1);

                    }
                    else
                    {
                        rectangleF1 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        sizeF = g.MeasureString(unitString ?? "", LengthFont);
                        rectangleF2.Width = sizeF.Width; rectangleF2.Height = sizeF.Height;
                        g.DrawString(unitString ?? "", LengthFont, LengthBrush, rectangleF2);
                    }
                    else
                    {
                        rectangleF2 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        sizeF = g.MeasureString(unit ?? "", LengthFont);
                        rectangleF3.Width = sizeF.Width; rectangleF3.Height = sizeF.Height;
                        g.DrawString(unit ?? "", LengthFont, LengthBrush, rectangleF3);
                    }
                    else
                    {
                        rectangleF3 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                    {
                        double PixelAverageIntercept;
                        if (pointArray.Count == 2)
                            PixelAverageIntercept = 0;
                        else
                            PixelAverageIntercept = Length / (pointArray.Count - 2);
                        sizeF = g.MeasureString(Math.Round(PixelAverageIntercept, decimalPlaces).ToString() + "px", LengthFont);
                        rectangleF4.Width = sizeF.Width; rectangleF4.Height = sizeF.Height;
                        g.DrawString(Math.Round(PixelAverageIntercept, decimalPlaces).ToString() + "px", LengthFont, LengthBrush, rectangleF4);

                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                    {
                        double PhysicalAverage;
                        if (pointArray.Count == 2)
                            PhysicalAverage = 0;
                        else
                            PhysicalAverage = Length / (pointArray.Count - 2);
                        string PhysicalAveragestring = Math.Round(PhysicalAverage * unitLength, decimalPlaces).ToString();
                        if ((PhysicalAveragestring.IndexOf(".") == -1))
                        {
                            for (int x = 0; x < decimalPlaces; x++)
                            {
                                if (x == 0)
                                    PhysicalAveragestring += ".";
                                PhysicalAveragestring = PhysicalAveragestring + "0";
                            }
                        }
                        else
                        {
                            int number = PhysicalAveragestring.Length - PhysicalAveragestring.IndexOf(".") - 1;
                            if (number < decimalPlaces)
                            {
                                for (int x = 0; x < decimalPlaces - number; x++)
                                {
                                    PhysicalAveragestring = PhysicalAveragestring + "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(PhysicalAveragestring + unit, LengthFont);
                        rectangleF5.Width = sizeF.Width; rectangleF5.Height = sizeF.Height;
                        g.DrawString(PhysicalAveragestring + unit, LengthFont, LengthBrush, rectangleF5);

                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                }
                // Restoring the saved transform keeps the rotation from affecting later drawing on
                // g.
                g.Transform = m;
                matrix.Dispose();
                #endregion
            }
            // A loaded object drops pointChange after this paint, freezing the label layout until
            // a flag asks for it again. The mouse-up attribute and the saved point-change entry
            // are consumed on every call.
            if (configurationFile)
                pointChange = false;
            mouseUpAttribute = false;
            pointChangeObject.Remove(drawToolType);
        }
        /// <summary>
        /// Stores the flag that Draw treats as a request to re-lay out the labels.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }
        /// <summary> 增加点 </summary>
        public void AddPoint(PointF point)
        {
            pointArray.Add(point);
        }

        /// <summary>
        /// One handle per point plus a last one at pointL, used as the target when a label is
        /// dragged. Five points give six handles, handle 6 being the label handle.
        /// </summary>
        public override int HandleCount
        {
            get { return pointArray.Count + 1; }
        }

        /// <summary>
        /// Out-of-range numbers are clamped: below 1 becomes 1, and anything above Count other than
        /// Count + 1 becomes Count. With four points, 0 returns pointArray[0], 7 returns
        /// pointArray[3] and 5 returns pointL.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
                return pointL;
            else
                return pointArray[handleNumber - 1];
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// Handle numbers are clamped as in GetHandle. The label handle drags whichever label the
        /// last HitTest chose. A point handle moves that point, offsets label boxes by the same
        /// amount, and flags a re-layout.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
            {
                if (moveKb == 1 || moveKb == 2 || moveKb == 3 || moveKb == 4 || moveKb == 5)
                {
                    #region 清空Point重负计算
                    // The pointer is converted with the baseline anchor and angle, and the label
                    // moves by its distance from pointL, so each call adds only the movement since
                    // the previous step.
                    point = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
                    if (moveKb == 1)
                        rectangleF1.Offset(point.X - pointL.X, (point.Y - pointL.Y));
                    else if (moveKb == 2)
                        rectangleF2.Offset(point.X - pointL.X, (point.Y - pointL.Y));
                    else if (moveKb == 3)
                        rectangleF3.Offset(point.X - pointL.X, (point.Y - pointL.Y));
                    else if (moveKb == 4)
                        rectangleF4.Offset(point.X - pointL.X, (point.Y - pointL.Y));
                    else if (moveKb == 5)
                        rectangleF5.Offset(point.X - pointL.X, (point.Y - pointL.Y));
                    #endregion
                }
                else
                {
                    // Walks the slots, rebuilding the anchor for each slot's group from pointFs of
                    // the last Draw. Only the slot whose index equals -moveKb is moved, and the
                    // loop stops there.
                    for (int i = 0; i < RectangleFList.Count; i++)
                    {
                        num = i / 6;
                        if (num + 1 < this.pointArray.Count)
                        {
                            if (measureStyleModel.linePositionP == 0)
                            {
                                rotationPoint1 = pointArray[num + 1];
                            }
                            else if (measureStyleModel.linePositionP == 1)
                            {
                                rotationPoint1 = new PointF((pointArray[num + 1].X + pointFs[num].X) / 2, (pointFs[num].Y + pointArray[num + 1].Y) / 2);
                            }
                            else if (measureStyleModel.linePositionP == 2)
                            {
                                rotationPoint1 = pointFs[num];
                            }
                            else if (measureStyleModel.linePositionP == 3)
                            {
                                rotationPoint1 = pointArray[num + 1];
                            }
                            else if (measureStyleModel.linePositionP == 4)
                            {
                                rotationPoint1 = new PointF((pointArray[num + 1].X + pointFs[num].X) / 2, (pointFs[num].Y + pointArray[num + 1].Y) / 2);
                            }
                            else if (measureStyleModel.linePositionP == 5)
                            {
                                rotationPoint1 = pointArray[num];
                            }

                            RectangleF rectangle = this.RectangleFList[i];
                            if (moveKb == -i)
                            {
                                point = SetOffsetAfterRotation(point, rotationPoint1, angleRotationP);
                                rectangle.Offset(point.X - pointL.X, (point.Y - pointL.Y));
                                RectangleFList[i] = rectangle;
                                break;
                            }
                        }
                    }
                }
                // Stored after either branch so the next drag step measures from here; when no
                // slot matched, this is the unconverted pointer.
                pointL = point;
            }
            else
            {
                // Moving a point sets the flag that makes the next Draw re-lay out the labels at
                // their anchors.
                mouseUpPointChange = true;
                if (handleNumber == 1)
                {
                    // The first point only moves vertically: its X is kept, and the baseline boxes
                    // shift by the vertical change alone, since their X term is zero.
                    this.rectangleF1.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.rectangleF2.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.rectangleF3.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.rectangleF4.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.rectangleF5.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArray[handleNumber - 1] = new PointF((float)pointArray[0].X, point.Y);
                }

                else if (handleNumber == 2)
                {
                    // Only the pass where i equals handleNumber does anything. It offsets slots i
                    // * 6 - 12 to i * 6 - 7, which for handle 2 are slots 0 to 5. The X term is
                    // zero and the point keeps its X, so this handle moves only vertically.
                    for (int i = 1; i <= RectangleFList.Count; i++)
                    {
                        if (i == handleNumber)
                        {
                            RectangleF rectangle = this.RectangleFList[i * 6 - 12];
                            rectangle.Offset(pointArray[1].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 12] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 11];
                            rectangle.Offset(pointArray[1].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 11] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 10];
                            rectangle.Offset(pointArray[1].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 10] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 9];
                            rectangle.Offset(pointArray[1].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 9] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 8];
                            rectangle.Offset(pointArray[1].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 8] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 7];
                            rectangle.Offset(pointArray[1].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 7] = rectangle;
                        }
                    }
                    this.pointArray[handleNumber - 1] = new PointF((float)pointArray[1].X, point.Y);
                }

                else
                {
                    // Other handles move freely. Handle h offsets slots 6h - 12 to 6h - 7 by the
                    // point's full movement; handle 3, for example, shifts slots 6 to 11. If h
                    // exceeds the list's count, the loop never reaches it and no box moves.
                    for (int i = 1; i <= RectangleFList.Count; i++)
                    {
                        if (i == handleNumber)
                        {
                            RectangleF rectangle = this.RectangleFList[i * 6 - 12];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 12] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 11];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 11] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 10];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 10] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 9];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 9] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 8];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 8] = rectangle;

                            rectangle = this.RectangleFList[i * 6 - 7];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            this.RectangleFList[i * 6 - 7] = rectangle;
                        }
                    }

                    this.pointArray[handleNumber - 1] = point;
                }
            }

            // Dropping the cached region makes the next hit test rebuild it from the new points.
            Invalidate();
        }

        /// <summary>
        /// Moves the whole object by a screen delta. The points, pointL and every per-point label
        /// box move by the unscaled delta, the same value x and y hold below, and startPoint is
        /// kept equal to the first point.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
            }
            startPoint = pointArray[0];
            int x = this.ISurfaceBox.UnscaleScalar(deltaX);
            int y = this.ISurfaceBox.UnscaleScalar(deltaY);
            this.pointL.X += x;
            this.pointL.Y += y;
            this.rectangleF1.Offset(y, -x);
            this.rectangleF2.Offset(y, -x);
            this.rectangleF3.Offset(y, -x);
            this.rectangleF4.Offset(y, -x);
            this.rectangleF5.Offset(y, -x);
            for (int z = 0; z < this.RectangleFList.Count; z++)
            {
                RectangleF rectangleF = this.RectangleFList[z];
                rectangleF.Offset(x, y);
                this.RectangleFList[z] = rectangleF;
            }
            Invalidate();
        }
        /// <summary>
        /// 绘画类的创建
        /// </summary>
        protected virtual void CreateObjects()
        {
            // The region stays cached until Invalidate discards it.
            if (AreaPath != null)
                return;

            //先创建绘画类的路径GraphicsPath

            AreaPath = new GraphicsPath();
            RectangleF boundingBox = GetBoundingBox();
            // The bounding box is used when its width and height are both positive or both zero.
            // When only one is zero, as for points on one horizontal or vertical line, the
            // polyline is widened by a pen of the line width so that it still has an area to
            // click. For example, (10, 10) and (10, 50) give width 0 and take this path.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                AreaPen = new Pen(Color.Black, measureStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();//关闭当前路径/

            //创建绘画类的区域
            AreaRegion = new Region(AreaPath);
        }
        /// <summary>
        /// 绘画类的路径GraphicsPath、绘画类的画笔AreaPen、绘画类的区域AreaRegion的销毁
        /// </summary>
        protected void Invalidate()
        {
            // Each object is disposed and set to null, so CreateObjects rebuilds all three on next
            // use.
            if (AreaPath != null)
            {
                AreaPath.Dispose();
                AreaPath = null;
            }

            if (AreaPen != null)
            {
                AreaPen.Dispose();
                AreaPen = null;
            }

            if (AreaRegion != null)
            {
                AreaRegion.Dispose();
                AreaRegion = null;
            }
        }
        /// <summary>
        /// 绘画类的路径GraphicsPath
        /// </summary>
        protected GraphicsPath AreaPath
        {
            get
            {
                return areaPath;
            }
            set
            {
                areaPath = value;
            }
        }
        /// <summary>
        /// 绘画类的画笔
        /// </summary>
        protected Pen AreaPen
        {
            get
            {
                return areaPen;
            }
            set
            {
                areaPen = value;
            }
        }
        /// <summary>
        /// 绘画类的区域
        /// </summary>
        protected Region AreaRegion
        {
            get
            {
                return areaRegion;
            }
            set
            {
                areaRegion = value;
            }
        }
        public override void DrawTracker(Graphics g)
        {
            // Nothing is drawn unless the object is selected. Point handles are filled black and
            // the last, label handle transparent, so it can be hit but is not seen.
            if (!Selected)
                return;
            SolidBrush handleBrush = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; i++)
            {
                if (i == HandleCount)
                    handleBrush = new SolidBrush(Color.Transparent);
                g.FillRectangle(handleBrush, GetHandleRectangle(i));
            }
            handleBrush.Dispose();
            RectangleF rectangle = GetBoundingBox();
        }

        /// <summary>
        /// 命中测试，判断鼠标坐标是否落到某个句柄上
        /// </summary>
        /// <param name="point">鼠标坐标点</param>
        /// <returns>如果是句柄则返回句柄号，否则返回0。</returns>
        public override int HitTest(Point point)
        {
            // Handles are tested first, the label handle included, then the five baseline labels,
            // then the per-point labels, then the body. A label hit records moveKb and pointL and
            // returns Count + 1, the label handle, for MoveHandleTo.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                if (GetRectanglePosition(rectangleF1, point, rotationPoint, angleRotationL))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
                    moveKb = 1;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF2, point, rotationPoint, angleRotationL))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
                    moveKb = 2;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF3, point, rotationPoint, angleRotationL))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
                    moveKb = 3;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF4, point, rotationPoint, angleRotationL))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
                    moveKb = 4;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF5, point, rotationPoint, angleRotationL))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
                    moveKb = 5;
                    return pointArray.Count + 1;
                }
                // Each slot's anchor is rebuilt from its group num = i / 6 and from pointFs of the
                // last Draw; groups with num + 1 not below Count are skipped. The first matching
                // slot wins and is stored as -i.
                for (int i = 0; i < RectangleFList.Count; i++)//多边形边长问题
                {
                    num = i / 6;

                    RectangleF rectangle = this.RectangleFList[i];
                    if (num + 1 < this.pointArray.Count)
                    {
                        if (measureStyleModel.linePositionP == 0)
                        {
                            rotationPoint1 = pointArray[num + 1];
                        }
                        else if (measureStyleModel.linePositionP == 1)
                        {
                            rotationPoint1 = new PointF((pointArray[num + 1].X + pointFs[num].X) / 2, (pointFs[num].Y + pointArray[num + 1].Y) / 2);
                        }
                        else if (measureStyleModel.linePositionP == 2)
                        {
                            rotationPoint1 = pointFs[num];
                        }
                        else if (measureStyleModel.linePositionP == 3)
                        {
                            rotationPoint1 = pointArray[num + 1];
                        }
                        else if (measureStyleModel.linePositionP == 4)
                        {
                            rotationPoint1 = new PointF((pointArray[num + 1].X + pointFs[num].X) / 2, (pointFs[num].Y + pointArray[num + 1].Y) / 2);
                        }
                        else if (measureStyleModel.linePositionP == 5)
                        {
                            rotationPoint1 = pointArray[num];
                        }
                        if (GetRectanglePosition(rectangle, point, rotationPoint1, angleRotationP))
                        {
                            pointL = SetOffsetAfterRotation(point, rotationPoint1, angleRotationP);
                            moveKb = -i;
                            return pointArray.Count + 1;
                        }
                    }
                }
            }
            // Returns 0 when the body is hit and -1 otherwise; objects that are not selected only
            // reach this test.
            if (PointInObject(point))
                return 0;
            else
                return -1;
        }
        /// <summary>
        /// 判断鼠标是否选择上对象，使用Region类的IsVisible方法判断
        /// </summary>
        /// <param name="point">鼠标坐标位置</param>
        /// <returns>如果为true表示选择上对象，否则表示没有选择上</returns>
        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // IsVisible with a rectangle is true when any part of it lies in the region, so a
            // partial overlap counts.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }
        /// <summary>
        /// 获得对象
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            // Smallest box around all points, from their minimum and maximum X and Y; labels are
            // not included. An empty pointArray yields a zero box at the origin.
            RectangleF rectangle;
            float MinX = 0;
            float MaxX = 0;
            float MinY = 0;
            float MaxY = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    MinX = MaxX = pointArray[i].X;
                    MinY = MaxY = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > MaxX)
                        MaxX = pointArray[i].X;
                    if (pointArray[i].X < MinX)
                        MinX = pointArray[i].X;
                    if (pointArray[i].Y > MaxY)
                        MaxY = pointArray[i].Y;
                    if (pointArray[i].Y < MinY)
                        MinY = pointArray[i].Y;
                }
            }
            rectangle = new RectangleF(MinX, MinY, MaxX - MinX, MaxY - MinY);
            return rectangle;
        }
        internal void setNextPoint(PointF p)
        {
            AddPoint(p);
        }

        internal void setEndPoint(Point p)
        {
            endPoint = p;
        }

        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy, so changes made by the caller alter this
            // measurement.
            return pointArray;
        }
        public override Base.SettingModel.ParentStyleModel GetStyle()
        {
            return measureStyleModel;
        }
    }
}
