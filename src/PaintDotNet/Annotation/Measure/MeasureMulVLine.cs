/*
 * Draws and edits a multi-segment measurement: a polyline with short tick lines at both ends of
 * each segment, up to six text labels per segment and one group of up to five summary labels for
 * the whole line. Draw walks the segments, adds their pixel lengths into allLength, and either
 * lays out or reuses the label rectangles. GetData then builds its exported values from allLength,
 * so it reflects the most recent Draw. Label positions are recomputed only while a change flag is
 * set, so a label the user dragged keeps its place between paints. HitTest records which label or
 * handle was hit in moveKb and pointL, and the MoveHandleTo call that follows relies on those
 * values.
 */
using PaintDotNet.Annotation.Enum;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Handles 1 to Count move the polyline vertices. One extra handle, Count + 1, stands for
    /// whichever label HitTest last selected, and dragging it moves that label.
    /// </summary>
    public class MeasureMulVLine : MeasureDrawObject
    {
        /// <summary>
        /// Vertices in image pixel coordinates. Segment i runs from pointArray[i - 1] to
        /// pointArray[i], so n points give n - 1 segments. Draw paints nothing until there are at
        /// least two points.
        /// </summary>
        public List<PointF> pointArray;


        /// <summary>
        /// Selects the label that the extra handle drags. Values 1 to 5 pick rectangleF1 to
        /// rectangleF5. Zero or a negative value -k picks RectangleFList[k], so the initial 0
        /// matches slot 0. HitTest sets it and MoveHandleTo reads it.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Draw refreshes this from pointChangeObject on each paint, and a missing entry makes it
        /// false. When true, label positions are recomputed on that paint, and Draw then removes
        /// the entry.
        /// </summary>
        private bool SavePointChange = true;
        /// <summary>
        /// Names of the attributes to show, read for this tool type from drawingProperties on each
        /// Draw. When no entry is registered, the array that Clone passed in through
        /// drawingPropertiesListClone is used instead.
        /// </summary>
        private string[] drawingPropertiesList;
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// While true, every Draw recomputes the label rectangles. Draw clears it after painting,
        /// but only when configurationFile is set.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set by MouseUp and by dragging a vertex. While true, each Draw recomputes label
        /// positions. Within this class only MouseUp(false) resets it.
        /// </summary>
        public bool mouseUpPointChange = false;

        /// <summary>
        /// Builds a line for interactive drawing from the first mouse position. With clone true,
        /// the point is added and the line is marked as being drawn. With clone false, the list
        /// starts empty so that Clone can fill it.
        /// </summary>
        public MeasureMulVLine(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            objectType = PaintDotNet.Annotation.Enum.DrawClass.Measure;
            drawToolType = PaintDotNet.Annotation.Enum.DrawToolType.MeasureMulVLine;
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureMulVLine;
            pointArray = new List<PointF>();
            startPoint.X = x1;
            startPoint.Y = y1;
            if (clone)
            {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
            }
            // GetPxPerUnit supplies, in order, the unit enum name, its display string and its
            // short symbol. unitLength is the factor that turns pixels into that unit, and it
            // stays 0 when getMeasureInfo has no entry for the unit.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// Replaces the style used by the next Draw. Label positions already stored are not
        /// recomputed by this setter.
        /// </summary>
        public PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulVLine MeasureStyleModel { set { measureStyleModel = value; } }
        //格式化输出
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        /// <summary>
        /// Sum of the segment pixel lengths from the most recent Draw. GetData and the average
        /// labels divide it by the segment count.
        /// </summary>
        double allLength = 0;

        /// <summary>
        /// The five summary labels, which HitTest and MoveHandleTo address as moveKb 1 to 5. They
        /// are laid out from the anchor of the first segment.
        /// </summary>
        RectangleF rectangleF1 = new RectangleF();//测量方式
        RectangleF rectangleF2 = new RectangleF();//单位（cn）
        RectangleF rectangleF3 = new RectangleF();//单位（en）
        RectangleF rectangleF4 = new RectangleF();//平均间距px
        RectangleF rectangleF5 = new RectangleF();//平均间距物理
        /// <summary>
        /// Counts calls to getLevelPoint for the middle positions so that each label in a stack
        /// gets its own row. Draw resets it before each segment and before the summary group.
        /// </summary>
        private int autoNum = 0;//自动偏移
        /// <summary>
        /// Last drag position in the unrotated label frame. GetHandle returns it for the extra
        /// handle, and each label move shifts the label by the change from this point.
        /// </summary>
        Point pointL = new Point();

        /// <summary>
        /// Six slots per segment, in this order: pixel length, physical length, X, Y, physical X,
        /// physical Y. Segment s (counted from 0) uses indices 6s to 6s + 5. The list must hold at
        /// least 6 × (points − 1) entries before Draw indexes into it.
        /// </summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>();//多段线测量像素长度
        /// <summary>
        /// When true, Draw clears pointChange after painting, so later paints keep the stored label
        /// positions. It is set by the points-based constructor. Draw also sets it when no drawing
        /// properties are registered and the line is not being drawn interactively.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Rebuilds a line from stored points and a style. The points are deep-copied, so later
        /// edits here do not touch the caller's list. points[0] must exist, because it becomes
        /// startPoint.
        /// </summary>
        public MeasureMulVLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = PaintDotNet.Annotation.Enum.DrawClass.Measure;
            drawToolType = PaintDotNet.Annotation.Enum.DrawToolType.MeasureMulVLine;
            ISurfaceBox = surfaceBox;
            measureStyleModel = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulVLine)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            startPoint = points[0];

            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);

            // Reserves one empty rectangle for each label slot. For example, 3 points give 2
            // segments and therefore 12 slots.
            for (int i = 0; i < (points.Count - 1) * 6; i++)
            {
                RectangleFList.Add(new RectangleF());
            }

            // Marks the line as configuration-loaded, so the first Draw fixes the label positions
            // and later paints reuse them.
            configurationFile = true;
        }


        /// <summary>
        /// 克隆图形
        /// </summary>
        public override DrawObject Clone()
        {
            // The first constructor with clone false starts with an empty list, which then
            // receives every point in order.
            MeasureMulVLine ruler = new MeasureMulVLine(ISurfaceBox, (int)pointArray[0].X,
                (int)pointArray[0].Y, false);
            ruler.ISurfaceBox = ISurfaceBox;
            foreach (var p in pointArray)
            {
                ruler.pointArray.Add(p);
            }

            // The properties array is shared by reference and used as the clone's fallback when no
            // properties are registered for this tool type.
            if (drawingPropertiesList != null)
                ruler.drawingPropertiesListClone = drawingPropertiesList;

            // RectangleF is a struct, so each label rectangle, including any drag offset, is
            // copied by value.
            foreach (var d in RectangleFList)
            {
                ruler.RectangleFList.Add(d);
            }

            FillDrawObjectFields(ruler);
            return ruler;
        }

        /// <summary>
        /// 克隆图形（用于ChangeToolStyle）
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Goes through the points-based constructor, which deep-copies the current points and
            // takes this object's current style.
            MeasureMulVLine ruler = new MeasureMulVLine(ISurfaceBox, GetPoints(), measureStyleModel, null);


            if (drawingPropertiesList != null)
                ruler.drawingPropertiesListClone = drawingPropertiesList;

            foreach (var d in RectangleFList)
            {
                ruler.RectangleFList.Add(d);
            }

            FillDrawObjectFields(ruler);
            return ruler;
        }

        //格式化输出
        public override Dictionary<System.Enum, object> GetData()
        {
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"));

            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);

            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // The start coordinates are startPoint, which tracks vertex 1. The physical variants
            // are the pixel values multiplied by unitLength and rounded to decimalPlaces.
            if (data.ContainsKey(MeasureAttributes.PixelStartX))
                data[MeasureAttributes.PixelStartX] = startPoint.X;
            else
                data.Add(MeasureAttributes.PixelStartX, startPoint.X);

            if (data.ContainsKey(MeasureAttributes.PixelStartY))
                data[MeasureAttributes.PixelStartY] = startPoint.Y;
            else
                data.Add(MeasureAttributes.PixelStartY, startPoint.Y);

            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PixelLength))
                data[MeasureAttributes.PixelLength] = Math.Round(allLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelLength, Math.Round(allLength, decimalPlaces));

            // Pads the rounded physical length with zeros to exactly decimalPlaces digits. With
            // decimalPlaces 2, 12 becomes "12.00" and 12.5 becomes "12.50". With decimalPlaces 0,
            // a whole number stays unchanged.
            string range = Math.Round(allLength * unitLength, decimalPlaces).ToString();
            if (range.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        range += ".";
                    range += "0";
                }
            }
            else
            {
                int rangePlaces = range.Length - range.IndexOf(".") - 1;
                if (rangePlaces < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - rangePlaces; i++)
                    {
                        range += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalLength))
                data[MeasureAttributes.PhysicalLength] = range;
            else
                data.Add(MeasureAttributes.PhysicalLength, range);

            //平均间距
            if (data.ContainsKey(MeasureAttributes.PixelAverageIntercept))
                data[MeasureAttributes.PixelAverageIntercept] = Math.Round(allLength / (pointArray.Count - 1), decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelAverageIntercept, Math.Round(allLength / (pointArray.Count - 1), decimalPlaces));

            // The physical average uses the same zero padding. For example, 300 px over 4 points
            // with unitLength 0.5 gives 50, which is written as "50.00" when decimalPlaces is 2.
            string rangeP = Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString();
            if (rangeP.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        rangeP += ".";
                    rangeP += "0";
                }
            }
            else
            {
                int rangePlaces = rangeP.Length - rangeP.IndexOf(".") - 1;
                if (rangePlaces < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - rangePlaces; i++)
                    {
                        rangeP += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalAverage))
                data[MeasureAttributes.PhysicalAverage] = rangeP;
            else
                data.Add(MeasureAttributes.PhysicalAverage, rangeP);
            return data;
        }

        /// <summary>
        /// Style that supplies the font, colors, line width and dash style, the tick length
        /// vLineLength, the label positions linePositionP and linePositionL, and the followLine
        /// switch.
        /// </summary>
        PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulVLine measureStyleModel;

        /// <summary>
        /// Anchor of the summary labels, taken from the first segment. It is kept between paints
        /// because HitTest and MoveHandleTo map mouse points through the same rotation.
        /// </summary>
        private PointF rotationPoint = new PointF();
        /// <summary>
        /// Anchor of the segment labels currently being drawn, tested or moved. It is recomputed
        /// for each segment from linePositionP.
        /// </summary>
        private PointF rotationPoint1 = new PointF();//用于旋转的点

        /// <summary>
        /// Rotation applied to the segment labels (P) and the summary labels (L) when followLine is
        /// on. The value is -90 for positions 0 to 2 and 90 for positions 3 to 5, so it depends
        /// only on the position setting and is the same for every segment.
        /// </summary>
        double angleRotationP = 0.0f;
        double angleRotationL = 0.0f;

        /// <summary>
        /// True only for a line created interactively with clone true. It keeps Draw from marking
        /// the line as configuration-loaded.
        /// </summary>
        bool drawing = false;

        /// <summary>
        /// Segment index, computed as k / 6, for the label slot currently being tested or moved.
        /// </summary>
        int num = 0;


        /// <summary>
        /// For each segment, draws the line, two tick lines and up to six labels. It then draws the
        /// summary group anchored on the first segment. Text sizes come from g.MeasureString with
        /// the style font. At the end it clears the one-shot flags, so the next paint reuses the
        /// stored positions.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (pointArray.Count > 1)
            {
                // Rebuilt on each paint with one physical-length string per segment, whether or
                // not that label is shown.
                lengthParagraphs = new List<string>();

                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);

                // Falls back to the array handed over by Clone. A line that is not being drawn
                // interactively is then treated as configuration-loaded, so pointChange is cleared
                // after this paint.
                if (drawingPropertiesList == null)
                {
                    drawingPropertiesList = drawingPropertiesListClone;
                    if (!drawing)
                        configurationFile = true;
                }

                // Counts the enabled per-segment attributes (six possible) and summary attributes
                // (five possible). getLevelPoint uses these counts to center a stack of labels
                // vertically for the middle positions.
                int LT_line_number = 0;//左上格式化行数
                int RT_line_number = 0;//右上格式化行数
                if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                {
                    LT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                {
                    LT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                {
                    LT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                {
                    LT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                {
                    LT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                {
                    LT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                {
                    RT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                {
                    RT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                {
                    RT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                {
                    RT_line_number += 1;
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                {
                    RT_line_number += 1;
                }


                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                Font font = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                Brush textBrush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));

                double wholeLength = 0;
                double lineLength = 0;
                SizeF sizeF = new SizeF();
                // Each counter walks one label kind through RectangleFList in steps of 6: slot 0
                // is pixel length, 1 physical length, 2 X, 3 Y, 4 physical X and 5 physical Y.
                int nRect2 = 0;
                int nRect = 1;
                int nRect3 = 2;
                int nRect4 = 3;
                int nRect5 = 4;
                int nRect6 = 5;


                // The transform is saved at the start of each pass and restored at the end, so a
                // followLine rotation applies only to that segment's labels.
                for (int i = 1; i <= pointArray.Count - 1; i++)
                {
                    autoNum = 0;
                    // Graphics.Transform returns a copy, so matrix can be rotated without
                    // affecting g until it is assigned back.
                    Matrix original = g.Transform;
                    Matrix matrix = g.Transform;
                    Font font1 = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                    Brush textBrush1 = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                    Pen pen = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth);
                    pen.DashStyle = (DashStyle)measureStyleModel.lineStyle;//设置画笔样式
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    // Pixel length of this segment. It is added to wholeLength after the segment
                    // line is drawn.
                    lineLength = BasicCalculationHelper.GetDistance(pointArray[i - 1], pointArray[i], 10);
                    // Each tick line starts vLineLength above and below a segment end.
                    // GetAnglePoint then turns it around that end: 90 degrees at the start point
                    // and 270 degrees at the end point.
                    PointF startPoints2 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i - 1].X, pointArray[i - 1].Y + measureStyleModel.vLineLength), pointArray[i - 1], 90);
                    PointF endPoints2 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i - 1].X, pointArray[i - 1].Y - measureStyleModel.vLineLength), pointArray[i - 1], 90);

                    PointF startPoints4 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i].X, pointArray[i].Y + measureStyleModel.vLineLength), pointArray[i], 270);
                    PointF endPoints4 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i].X, pointArray[i].Y - measureStyleModel.vLineLength), pointArray[i], 270);

                    g.DrawLine(pen, startPoints2.X, startPoints2.Y, endPoints2.X, endPoints2.Y);
                    g.DrawLine(pen, startPoints4.X, startPoints4.Y, endPoints4.X, endPoints4.Y);

                    g.DrawLine(pen, pointArray[i - 1], pointArray[i]);
                    wholeLength += lineLength;
                    //旋转点
                    if (measureStyleModel.linePositionP == 0)
                    {
                        rotationPoint1 = pointArray[i];
                        angleRotationP = -90;
                    }
                    else if (measureStyleModel.linePositionP == 1)
                    {
                        rotationPoint1 = new PointF((pointArray[i].X + pointArray[i - 1].X) / 2, (pointArray[i - 1].Y + pointArray[i].Y) / 2);
                        angleRotationP = -90;
                    }
                    else if (measureStyleModel.linePositionP == 2)
                    {
                        rotationPoint1 = pointArray[i - 1];
                        angleRotationP = -90;
                    }
                    else if (measureStyleModel.linePositionP == 3)
                    {
                        rotationPoint1 = pointArray[i];
                        angleRotationP = 90;
                    }
                    else if (measureStyleModel.linePositionP == 4)
                    {
                        rotationPoint1 = new PointF((pointArray[i].X + pointArray[i - 1].X) / 2, (pointArray[i - 1].Y + pointArray[i].Y) / 2);
                        angleRotationP = 90;
                    }
                    else if (measureStyleModel.linePositionP == 5)
                    {
                        rotationPoint1 = pointArray[i - 1];
                        angleRotationP = 90;
                    }

                    // With followLine, the whole label stack is rotated about the anchor, so the
                    // positions below are in that rotated frame.
                    if (measureStyleModel.followLine)
                    {
                        matrix.RotateAt((float)angleRotationP, new PointF(rotationPoint1.X, rotationPoint1.Y));
                        g.Transform = matrix;
                    }

                    // Label stacking uses integer math. offset is 1.5 × fontSize, and the first
                    // label sits offset + 2/3 × lineWidth above the anchor. For example, fontSize
                    // 12 and lineWidth 2 give offset 18 and a first height of 19, then 37, 55 and
                    // so on for each newly placed label.
                    int offset = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                    int divide = measureStyleModel.lineWidth * 2 / 3;
                    int starty = offset + divide;

                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                        {
                            // Slot 0 holds the pixel length. The measured size is stored together
                            // with the position, so when no change flag is set, the previous
                            // rectangle and any drag applied to it are drawn unchanged.
                            RectangleF temp = RectangleFList[nRect2];

                            sizeF = g.MeasureString(Math.Round(lineLength, decimalPlaces).ToString() + "px", font);
                            temp.Width = sizeF.Width;
                            temp.Height = sizeF.Height;

                            // Any change flag triggers a new position. With followLine, the label
                            // is centered above the anchor in the rotated frame; otherwise
                            // getLevelPoint places it beside the anchor.
                            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                            {
                                if (measureStyleModel.followLine)
                                {
                                    temp.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y - starty);
                                }
                                else
                                {
                                    temp.Location = getLevelPoint(rotationPoint1, sizeF, measureStyleModel.linePositionP, starty, LT_line_number);
                                }
                                starty += offset;
                                RectangleFList[nRect2] = temp;
                            }

                            g.DrawString(Math.Round(lineLength, decimalPlaces).ToString() + "px", font, textBrush, RectangleFList[nRect2]);


                            nRect2 += 6;
                        }
                        else
                        {
                            // A hidden label gets an empty rectangle in its slot. The counter
                            // still advances, so the slots stay aligned with their segments.
                            RectangleFList[nRect2] = new RectangleF();
                            nRect2 += 6;
                        }

                        // Applies the same zero padding as GetData to this segment's physical
                        // length.
                        string range = Math.Round(lineLength * unitLength, decimalPlaces).ToString();
                        if (range.IndexOf(".") == -1)
                        {
                            for (int i1 = 0; i1 < decimalPlaces; i1++)
                            {
                                if (i1 == 0)
                                    range += ".";
                                range += "0";
                            }
                        }
                        else
                        {
                            int rangePlaces = range.Length - range.IndexOf(".") - 1;
                            if (rangePlaces < decimalPlaces)
                            {
                                for (int i1 = 0; i1 < decimalPlaces - rangePlaces; i1++)
                                {
                                    range += "0";
                                }
                            }
                        }
                        lengthParagraphs.Add(range);
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                        {
                            RectangleF temp = RectangleFList[nRect];
                            sizeF = g.MeasureString(range + unit, font);
                            temp.Width = sizeF.Width;
                            temp.Height = sizeF.Height;

                            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                            {
                                if (measureStyleModel.followLine)
                                {
                                    temp.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y - starty);
                                }
                                else
                                {
                                    temp.Location = getLevelPoint(rotationPoint1, sizeF, measureStyleModel.linePositionP, starty, LT_line_number);
                                }
                                starty += offset;
                                RectangleFList[nRect] = temp;
                            }

                            g.DrawString(range + unit, font, textBrush, RectangleFList[nRect]);
                            nRect += 6;


                        }
                        else
                        {
                            RectangleFList[nRect] = new RectangleF();
                            nRect += 6;
                        }

                        // Slots 2 and 3 show the pixel coordinates of the segment's end point,
                        // pointArray[i]. Slots 4 and 5 show the same coordinates multiplied by
                        // unitLength.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            RectangleF temp = RectangleFList[nRect3];
                            sizeF = g.MeasureString(pointArray[i].X.ToString(), font);
                            temp.Width = sizeF.Width;
                            temp.Height = sizeF.Height;

                            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                            {
                                if (measureStyleModel.followLine)
                                {
                                    temp.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y - starty);
                                }
                                else
                                {
                                    temp.Location = getLevelPoint(rotationPoint1, sizeF, measureStyleModel.linePositionP, starty, LT_line_number);
                                }
                                starty += offset;
                                RectangleFList[nRect3] = temp;
                            }

                            g.DrawString(pointArray[i].X.ToString(), font, textBrush, RectangleFList[nRect3]);
                            nRect3 += 6;
                        }
                        else
                        {
                            RectangleFList[nRect3] = new RectangleF();
                            nRect3 += 6;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            RectangleF temp = RectangleFList[nRect4];
                            sizeF = g.MeasureString(pointArray[i].Y.ToString(), font);
                            temp.Width = sizeF.Width;
                            temp.Height = sizeF.Height;

                            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                            {
                                if (measureStyleModel.followLine)
                                {
                                    temp.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y - starty);
                                }
                                else
                                {
                                    temp.Location = getLevelPoint(rotationPoint1, sizeF, measureStyleModel.linePositionP, starty, LT_line_number);
                                }
                                starty += offset;
                                RectangleFList[nRect4] = temp;
                            }

                            g.DrawString(pointArray[i].Y.ToString(), font, textBrush, RectangleFList[nRect4]);


                            nRect4 += 6;
                        }
                        else
                        {
                            RectangleFList[nRect4] = new RectangleF();
                            nRect4 += 6;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            RectangleF temp = RectangleFList[nRect5];
                            sizeF = g.MeasureString(Math.Round(pointArray[i].X * unitLength, decimalPlaces).ToString(), font);
                            temp.Width = sizeF.Width;
                            temp.Height = sizeF.Height;

                            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                            {
                                if (measureStyleModel.followLine)
                                {
                                    temp.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y - starty);
                                }
                                else
                                {
                                    temp.Location = getLevelPoint(rotationPoint1, sizeF, measureStyleModel.linePositionP, starty, LT_line_number);
                                }
                                starty += offset;
                                RectangleFList[nRect5] = temp;
                            }

                            g.DrawString(Math.Round(pointArray[i].X * unitLength, decimalPlaces).ToString(), font, textBrush, RectangleFList[nRect5]);


                            nRect5 += 6;
                        }
                        else
                        {
                            RectangleFList[nRect5] = new RectangleF();
                            nRect5 += 6;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            RectangleF temp = RectangleFList[nRect6];
                            sizeF = g.MeasureString(Math.Round(pointArray[i].Y * unitLength, decimalPlaces).ToString(), font);
                            temp.Width = sizeF.Width;
                            temp.Height = sizeF.Height;

                            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                            {
                                if (measureStyleModel.followLine)
                                {
                                    temp.Location = new Point((int)rotationPoint1.X - (int)sizeF.Width / 2, (int)rotationPoint1.Y - starty);
                                }
                                else
                                {
                                    temp.Location = getLevelPoint(rotationPoint1, sizeF, measureStyleModel.linePositionP, starty, LT_line_number);
                                }
                                starty += offset;
                                RectangleFList[nRect6] = temp;
                            }

                            g.DrawString(Math.Round(pointArray[i].Y * unitLength, decimalPlaces).ToString(), font, textBrush, RectangleFList[nRect6]);

                            nRect6 += 6;
                        }
                        else
                        {
                            RectangleFList[nRect6] = new RectangleF();
                            nRect6 += 6;
                        }

                    }

                    // Restores the transform saved for this segment, then releases the per-segment
                    // matrix and pen.
                    g.Transform = original;
                    matrix.Dispose();
                    pen.Dispose();
                }

                // allLength is stored for GetData. The summary group's anchor comes from the first
                // segment, using linePositionL with the same 0 to 5 rules as the segment labels.
                allLength = wholeLength;
                Matrix original1 = g.Transform;
                Matrix matrix1 = g.Transform;
                autoNum = 0;
                // Summary positions are recomputed only under the same change flags. Otherwise
                // rectangleF1 to rectangleF5 keep their stored, possibly dragged, locations.
                if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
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

                    int offset = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                    int divide = measureStyleModel.lineWidth * 2 / 3;
                    int starty = offset + divide;

                    // The extra handle starts at the summary anchor.
                    pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                    if (drawingPropertiesList != null)
                    {
                        // Stacking order from the anchor outward is: average pixels, physical
                        // average, method, unit name, unit symbol. Only the locations are set
                        // here; the sizes are set when the labels are drawn below.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(allLength / (pointArray.Count - 1), decimalPlaces).ToString() + "px", font);
                            if (measureStyleModel.followLine)
                            {
                                rectangleF4.Location = new Point((int)rotationPoint.X - (int)sizeF.Width / 2, (int)rotationPoint.Y - starty);
                            }
                            else
                            {
                                rectangleF4.Location = getLevelPoint(rotationPoint, sizeF, measureStyleModel.linePositionL, starty, RT_line_number);
                            }
                            starty += offset;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                        {
                            string rangeP = Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString();
                            if (rangeP.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        rangeP += ".";
                                    rangeP += "0";
                                }
                            }
                            else
                            {
                                int rangePlaces = rangeP.Length - rangeP.IndexOf(".") - 1;
                                if (rangePlaces < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - rangePlaces; i++)
                                    {
                                        rangeP += "0";
                                    }
                                }
                            }

                            sizeF = g.MeasureString(Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString() + unit, font);
                            if (measureStyleModel.followLine)
                            {
                                rectangleF5.Location = new Point((int)rotationPoint.X - (int)sizeF.Width / 2, (int)rotationPoint.Y - starty);
                            }
                            else
                            {
                                rectangleF5.Location = getLevelPoint(rotationPoint, sizeF, measureStyleModel.linePositionL, starty, RT_line_number);
                            }
                            starty += offset;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"), font);
                            if (measureStyleModel.followLine)
                            {
                                rectangleF1.Location = new Point((int)rotationPoint.X - (int)sizeF.Width / 2, (int)rotationPoint.Y - starty);
                            }
                            else
                            {
                                rectangleF1.Location = getLevelPoint(rotationPoint, sizeF, measureStyleModel.linePositionL, starty, RT_line_number);
                            }
                            starty += offset;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString(unitString, font);
                            if (measureStyleModel.followLine)
                            {
                                rectangleF2.Location = new Point((int)rotationPoint.X - (int)sizeF.Width / 2, (int)rotationPoint.Y - starty);
                            }
                            else
                            {
                                rectangleF2.Location = getLevelPoint(rotationPoint, sizeF, measureStyleModel.linePositionL, starty, RT_line_number);
                            }
                            starty += offset;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString(unit, font);
                            if (measureStyleModel.followLine)
                            {
                                rectangleF3.Location = new Point((int)rotationPoint.X - (int)sizeF.Width / 2, (int)rotationPoint.Y - starty);
                            }
                            else
                            {
                                rectangleF3.Location = getLevelPoint(rotationPoint, sizeF, measureStyleModel.linePositionL, starty, RT_line_number);
                            }
                            starty += offset;
                        }
                    }

                }
                // The rotation is applied on every paint, using the anchor and angle from the last
                // recomputation.
                if (measureStyleModel.followLine)
                {
                    matrix1.RotateAt((float)angleRotationL, new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = matrix1;
                }

                // Draws the summary labels and updates each rectangle's size from its current
                // text. A disabled label is reset to an empty rectangle, which also discards any
                // drag offset it had.
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"), font);
                        rectangleF1.Width = sizeF.Width;
                        rectangleF1.Height = sizeF.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"), font, textBrush, rectangleF1);
                    }
                    else
                    {
                        rectangleF1 = new RectangleF();
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        sizeF = g.MeasureString(unitString, font);
                        rectangleF2.Width = sizeF.Width;
                        rectangleF2.Height = sizeF.Height;
                        g.DrawString(unitString, font, textBrush, rectangleF2);
                    }
                    else
                    {
                        rectangleF2 = new RectangleF();
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        sizeF = g.MeasureString(unit, font);
                        rectangleF3.Width = sizeF.Width;
                        rectangleF3.Height = sizeF.Height;
                        g.DrawString(unit, font, textBrush, rectangleF3);
                    }
                    else
                    {
                        rectangleF3 = new RectangleF();
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(allLength / (pointArray.Count - 1), decimalPlaces).ToString() + "px", font);
                        rectangleF4.Width = sizeF.Width;
                        rectangleF4.Height = sizeF.Height;
                        g.DrawString(Math.Round(allLength / (pointArray.Count - 1), decimalPlaces).ToString() + "px", font, textBrush, rectangleF4);
                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }

                    // Zero-pads the physical average the same way as GetData before drawing it.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                    {
                        string rangeP = Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString();
                        if (rangeP.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    rangeP += ".";
                                rangeP += "0";
                            }
                        }
                        else
                        {
                            int rangePlaces = rangeP.Length - rangeP.IndexOf(".") - 1;
                            if (rangePlaces < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - rangePlaces; i++)
                                {
                                    rangeP += "0";
                                }
                            }
                        }

                        sizeF = g.MeasureString(rangeP + unit, font);
                        rectangleF5.Width = sizeF.Width;
                        rectangleF5.Height = sizeF.Height;
                        g.DrawString(rangeP + unit, font, textBrush, rectangleF5);
                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                }

                // Restores the caller's transform, then clears the one-shot flags. pointChange is
                // cleared only for configuration-loaded lines, mouseUpAttribute is always cleared,
                // and removing this tool type's pointChangeObject entry makes SavePointChange read
                // false next time.
                g.Transform = original1;
                if (configurationFile)
                    pointChange = false;
                mouseUpAttribute = false;
                pointChangeObject.Remove(drawToolType);

                matrix1.Dispose();
            }
        }

        /// <summary>
        /// Records the mouse-up state. While it is true, each Draw recomputes the label positions.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }

        /// <summary>
        /// Appends a vertex, which adds a segment. RectangleFList is not extended here, so it must
        /// still end up with six slots per segment before the next Draw.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }
        #region 变换(使鼠标形状变化)
        /// <summary>
        /// One handle per vertex, plus the label-drag handle at Count + 1.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return pointArray.Count + 1;
            }
        }

        /// <summary>
        /// Handle numbers below 1 clamp to 1. Numbers above Count, other than Count + 1, clamp to
        /// Count. Count + 1 returns pointL. For example, with 3 points, handle 7 maps to vertex 3
        /// and handle 4 returns pointL.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;

            if (handleNumber == pointArray.Count + 1)
                return (PointF)pointL;
            else
                return pointArray[handleNumber - 1];
        }

        public override System.Windows.Forms.Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// Handle numbers are clamped the same way as in GetHandle. The label handle moves the
        /// label that the last HitTest selected. A vertex handle moves only vertically, lines up
        /// with the previous vertex's X, and carries that segment's six labels along.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;

            if (handleNumber == pointArray.Count + 1)
            {
                // For summary labels, the mouse point is mapped back through the summary rotation,
                // and the chosen rectangle moves by the change since pointL.
                if (moveKb == 1 || moveKb == 2 || moveKb == 3 || moveKb == 4 || moveKb == 5)
                {
                    point = SetOffsetAfterRotation(point, rotationPoint, angleRotationL);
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
                }
                else
                {
                    // For segment labels, this walks the slots and rebuilds each segment's anchor
                    // from linePositionP, as Draw does. Only slot k with moveKb equal to -k is
                    // moved, after mapping the point through that segment's rotation.
                    for (int k = 0; k < RectangleFList.Count; k++)
                    {
                        num = k / 6;
                        if (num + 1 < pointArray.Count)
                        {
                            if (measureStyleModel.linePositionP == 0)
                            {
                                rotationPoint1 = pointArray[num + 1];
                            }
                            else if (measureStyleModel.linePositionP == 1)
                            {
                                rotationPoint1 = new PointF((pointArray[num + 1].X + pointArray[num].X) / 2, (pointArray[num].Y + pointArray[num + 1].Y) / 2);
                            }
                            else if (measureStyleModel.linePositionP == 2)
                            {
                                rotationPoint1 = pointArray[num];
                            }
                            else if (measureStyleModel.linePositionP == 3)
                            {
                                rotationPoint1 = pointArray[num + 1];
                            }
                            else if (measureStyleModel.linePositionP == 4)
                            {
                                rotationPoint1 = new PointF((pointArray[num + 1].X + pointArray[num].X) / 2, (pointArray[num].Y + pointArray[num + 1].Y) / 2);
                            }
                            else if (measureStyleModel.linePositionP == 5)
                            {
                                rotationPoint1 = pointArray[num];
                            }

                            RectangleF temp = RectangleFList[k];
                            if (moveKb == -k)
                            {
                                point = SetOffsetAfterRotation(point, rotationPoint1, angleRotationP);
                                temp.Offset(point.X - pointL.X, point.Y - pointL.Y);
                                RectangleFList[k] = temp;
                                break;
                            }
                        }
                    }
                }

                // Storing the new point makes the next move relative to this one.
                pointL = point;
            }
            else
            {
                // A vertex move forces label positions to be recomputed on the following paints.
                mouseUpPointChange = true;
                // Vertex 1 has no previous vertex, so it keeps its own X, and the summary labels
                // follow its vertical change.
                if (handleNumber != 1)
                {
                    // Handle h moves the six slots of the segment that ends at vertex h, which are
                    // indices 6(h − 2) to 6(h − 2) + 5. For h = 3 those are slots 6 to 11. X
                    // shifts onto the previous vertex's X, and Y shifts by the vertical move.
                    for (int i = 1; i <= RectangleFList.Count; i++)
                    {
                        if (i == handleNumber)
                        {
                            RectangleF temp = RectangleFList[i * 6 - 12];
                            temp.Offset(pointArray[handleNumber - 2].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 12] = temp;

                            temp = RectangleFList[i * 6 - 11];
                            temp.Offset(pointArray[handleNumber - 2].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 11] = temp;

                            temp = RectangleFList[i * 6 - 10];
                            temp.Offset(pointArray[handleNumber - 2].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 10] = temp;

                            temp = RectangleFList[i * 6 - 9];
                            temp.Offset(pointArray[handleNumber - 2].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 9] = temp;

                            temp = RectangleFList[i * 6 - 8];
                            temp.Offset(pointArray[handleNumber - 2].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 8] = temp;

                            temp = RectangleFList[i * 6 - 7];
                            temp.Offset(pointArray[handleNumber - 2].X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 7] = temp;
                        }
                    }
                    // The vertex takes the previous vertex's X and the mouse Y, so the segment
                    // ending here becomes vertical.
                    pointArray[handleNumber - 1] = new PointF(pointArray[handleNumber - 2].X, point.Y);
                }
                else
                {
                    // The X difference here is zero, so the summary labels move only vertically.
                    rectangleF1.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF2.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF3.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF4.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF5.Offset(pointArray[0].X - pointArray[0].X, point.Y - pointArray[0].Y);
                    pointArray[0] = new PointF(pointArray[0].X, point.Y);
                }
            }

            // startPoint tracks vertex 1 for GetData. Invalidate drops the cached hit region so it
            // is rebuilt from the new points.
            startPoint = pointArray[0];
            Invalidate();
        }
        #endregion

        /// <summary>
        /// Shifts the whole object by a screen delta converted to image units with UnscaleScalar.
        /// The vertices, the drag point and every label rectangle move together, so the labels keep
        /// their places relative to the line.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int n = pointArray.Count;
            for (int i = 0; i < n; i++)
            {
                PointF temp = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX),
                    pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = temp;
            }
            startPoint = pointArray[0];

            int nx = ISurfaceBox.UnscaleScalar(deltaX);
            int ny = ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += nx;
            pointL.Y += ny;
            rectangleF1.Offset(nx, ny);
            rectangleF2.Offset(nx, ny);
            rectangleF3.Offset(nx, ny);
            rectangleF4.Offset(nx, ny);
            rectangleF5.Offset(nx, ny);
            for (int i = 0; i < RectangleFList.Count; i++)
            {
                RectangleF temp = RectangleFList[i];
                temp.Offset(nx, ny);
                RectangleFList[i] = temp;
            }
            Invalidate();
        }

        #region 矩形对象图元与鼠标的交互
        /// <summary>
        /// Builds the hit region once per geometry. The polyline is widened with a 7-pixel pen so
        /// that clicks near a segment count as hits, and the result is kept until Invalidate clears
        /// it.
        /// </summary>
        protected virtual void CreateObjects()
        {
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            AreaPen = new Pen(Color.Black, 7);

            AreaPath.AddLines(pointArray.ToArray());
            AreaPath.Widen(AreaPen);

            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// Disposes and nulls the cached path, pen and region. The next PointInObject or
        /// IntersectsWith call rebuilds them from the current points.
        /// </summary>
        protected void Invalidate()
        {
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
        #endregion

        /// <summary>
        /// Only a selected line shows handles. Vertex handles are filled black, and the last
        /// handle, the label-drag handle, is filled transparent, so it has a hit area but no
        /// visible mark.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;
            SolidBrush brush = new SolidBrush(Color.Black);

            for (int i = 1; i <= HandleCount; i++)
            {
                if (i == HandleCount)
                    brush = new SolidBrush(Color.Transparent);
                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();

            RectangleF rect = GetBoundingBox();
        }

        /// <summary>
        /// Checks, in order: handles, summary labels, segment labels, then the line itself. A label
        /// hit stores the unrotated mouse point in pointL and the label in moveKb, then returns
        /// Count + 1 so the following MoveHandleTo drags that label. Handles and labels are tested
        /// only when the line is selected. A hit on the line returns 0 and a miss returns -1.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }

                // Label rectangles are tested in the rotated frame of their anchor, so a tilted
                // label is hit where it appears on screen.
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

                // Slots beyond the current segment count are skipped by the num + 1 < Count check.
                // For example, with 3 points, slots 0 to 11 are tested.
                for (int k = 0; k < RectangleFList.Count; k++)
                {
                    num = k / 6;
                    RectangleF temp = RectangleFList[k];
                    if (num + 1 < pointArray.Count)
                    {
                        if (measureStyleModel.linePositionP == 0)
                        {
                            rotationPoint1 = pointArray[num + 1];
                        }
                        else if (measureStyleModel.linePositionP == 1)
                        {
                            rotationPoint1 = new PointF((pointArray[num + 1].X + pointArray[num].X) / 2, (pointArray[num].Y + pointArray[num + 1].Y) / 2);
                        }
                        else if (measureStyleModel.linePositionP == 2)
                        {
                            rotationPoint1 = pointArray[num];
                        }
                        else if (measureStyleModel.linePositionP == 3)
                        {
                            rotationPoint1 = pointArray[num + 1];
                        }
                        else if (measureStyleModel.linePositionP == 4)
                        {
                            rotationPoint1 = new PointF((pointArray[num + 1].X + pointArray[num].X) / 2, (pointArray[num].Y + pointArray[num + 1].Y) / 2);
                        }
                        else if (measureStyleModel.linePositionP == 5)
                        {
                            rotationPoint1 = pointArray[num];
                        }
                        if (GetRectanglePosition(temp, point, rotationPoint1, angleRotationP))
                        {
                            pointL = SetOffsetAfterRotation(point, rotationPoint1, angleRotationP);
                            moveKb = -k;
                            return pointArray.Count + 1;
                        }
                    }
                }
            }
            if (PointInObject(point))
                return 0;

            return -1;
        }

        /// <summary>
        /// Lazily builds the widened hit region and tests the point against it.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// True when any part of the rectangle touches the widened line.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Axis-aligned box over the vertices only, without labels or tick lines. An empty point
        /// list gives a zero rectangle at the origin. For example, points (10, 40), (10, 5) and
        /// (30, 20) give left 10, top 5, width 20 and height 35.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            float left = 0, right = 0, top = 0, bottom = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    left = right = pointArray[i].X;
                    top = bottom = pointArray[i].Y;
                }
                else
                {
                    //确定绘图区域中点的范围
                    if (pointArray[i].X > right)
                        right = pointArray[i].X;
                    if (pointArray[i].X < left)
                        left = pointArray[i].X;
                    if (pointArray[i].Y > bottom)
                        bottom = pointArray[i].Y;
                    if (pointArray[i].Y < top)
                        top = pointArray[i].Y;
                }
            }
            return new RectangleF(left, top, right - left, bottom - top);
        }


        /// <summary>
        /// Adds the next vertex through AddPoint.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            AddPoint(p);
        }

        /// <summary>
        /// Stores endPoint only; the vertex list is unchanged.
        /// </summary>
        internal void setEndPoint(Point p)
        {
            endPoint = p;
        }


        /// <summary>
        /// Returns the live list, so changes by the caller alter this line. The points-based
        /// constructor deep-copies it.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }


        public override ParentStyleModel GetStyle()
        {
            return measureStyleModel;
        }

        /// <summary>
        /// Places a label beside its anchor when followLine is off. Types 0 to 2 put the label's
        /// right edge 10 pixels left of the anchor, and types 3 to 5 put its left edge 10 pixels
        /// right. End and start types sit offset above the anchor, while the middle types 1 and 4
        /// center a stack of num labels. Types outside 0 to 5 return (0, 0).
        /// </summary>
        private PointF getLevelPoint(PointF point, SizeF sizeF, int type, int offset, int num)
        {
            PointF pointF = new PointF();
            int level = 0;
            // For middle types, each call takes the next row as autoNum counts up. With num 4 and
            // height 20, half is 2 and successive calls give levels 40, 20, 0 and -20. After the
            // extra 5 pixels, the label tops sit 45, 25 and 5 pixels above the anchor and 15 below
            // it.
            if (type == 1 || type == 4)
            {
                int half;
                bool single = false;
                if (num % 2 == 0)
                {
                    half = num / 2;
                }
                else
                {
                    half = (num - 1) / 2;
                    single = true;
                }
                if (half != 0)
                {
                    if (autoNum < half)
                    {
                        if (autoNum == 0)
                        {
                            level = (int)((half - autoNum) * sizeF.Height);
                        }
                        else
                        {
                            level = (int)((half - autoNum) * sizeF.Height);
                        }
                    }
                    else
                    {
                        level = -(int)(((autoNum - half)) * sizeF.Height);
                    }
                }
                // For an odd count, this adds a row only when autoNum has reached num, which
                // happens only on a call beyond the counted labels.
                if (single && autoNum == num)
                {
                    level += (int)sizeF.Height;
                }
                autoNum++;
            }
            switch (type)
            {
                case 0: //左侧出口
                    pointF = new PointF(point.X - sizeF.Width - 10, point.Y - offset);
                    break;
                case 1://左侧中间
                    pointF = new PointF(point.X - sizeF.Width - 10, point.Y - level - 5);
                    break;
                case 2://左侧入口
                    pointF = new PointF(point.X - sizeF.Width - 10, point.Y - offset);
                    break;

                case 3://右侧出口
                    pointF = new PointF(point.X + 10, point.Y - offset);
                    break;
                case 4://右侧中间
                    pointF = new PointF(point.X + 10, point.Y - level - 5);
                    break;
                case 5://右侧入口
                    pointF = new PointF(point.X + 10, point.Y - offset);
                    break;
            }
            return pointF;
        }
    }
}
