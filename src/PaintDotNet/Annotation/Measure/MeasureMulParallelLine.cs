/*
 * Measures several parallel distances from one base line. The first two points set the base line.
 * Each further point is joined to the foot point that GetDropFeet gives for it on that line, and a
 * copy of the base line is drawn at the same offset from both base points. Those distances are
 * summed into Length and averaged. Draw recomputes all geometry and text on every paint and keeps
 * label boxes in RectangleFList (six per measured point) and in rectangleF1 to rectangleF5
 * (summary labels). It only re-lays them out while a change flag is set, so dragged labels
 * otherwise stay put. HitTest must run before a label drag: it maps a click on a label to the
 * extra handle Count + 1 and records which label in moveKb and the start position in pointL, which
 * MoveHandleTo then uses. Point edits call Invalidate, and CreateObjects rebuilds the hit-test
 * region lazily afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Index 0 and 1 of pointArray form the base line and index 2 onward are measured points. Each
    /// measured point owns six consecutive RectangleFList slots starting at (index - 2) * 6.
    /// HandleCount is one more than the point count, and that last handle is the label-drag handle
    /// placed at pointL.
    /// </summary>
    public class MeasureMulParallelLine : MeasureDrawObject
    {

        /// <summary>
        /// The live point list; GetPoints hands out this same list, so edits made through it show
        /// up in the next Draw and hit test.
        /// </summary>
        public List<PointF> pointArray;      // 数据集合


        private const string entryLength = "Length";      // 平行线距离
        private const string entryPoint = "Point";      // 线点集合
        /// <summary>
        /// Set by HitTest: 1 to 5 pick rectangleF1 to rectangleF5, and 0 or a negative value -i
        /// picks RectangleFList slot i. Slot 0 is therefore encoded as 0, which is also the initial
        /// value. MoveHandleTo reads it when the label handle is dragged.
        /// </summary>
        private int moveKb;//当前焦点方框

        /// <summary>
        /// Names of MeasureAttributes values to show, looked up from drawingProperties by tool type
        /// at the start of each Draw; while null, no labels are laid out or drawn.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// Fallback list used by Draw when drawingProperties has no entry for this tool type; both
        /// Clone methods fill it from the source object's list.
        /// </summary>
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// True only when the first constructor runs with clone set; while false, a Draw that falls
        /// back to the clone list marks the object as configurationFile.
        /// </summary>
        private bool drawing;
        /// <summary>
        /// Base line angle from the last Draw, recomputed with swapped endpoints when it is 90 or
        /// more; the summary labels are rotated by it, and HitTest and MoveHandleTo undo that
        /// rotation with it.
        /// </summary>
        private double angle;
        /// <summary>
        /// Summary label anchor chosen by linePositionL in the last Draw; it keeps its previous
        /// value when the style value is outside 0 to 5 or when there are fewer than two points.
        /// </summary>
        private PointF rotationPoint;
        /// <summary>
        /// Scratch anchor for the current measured point's labels during Draw; each value is also
        /// appended to rotationPoints.
        /// </summary>
        private PointF rotationPoint1;
        /// <summary>
        /// The anchor each parallel line's labels were rotated around in the last Draw; entry s
        /// belongs to label group s.
        /// </summary>
        private List<PointF> rotationPoints = new List<PointF>();
        /// <summary>
        /// Source of font, colours, line width and dash style, and of the two anchor choices
        /// linePositionL (summary labels) and linePositionP (per-point labels).
        /// </summary>
        private MeasureStyleModel.MeasureMulParallelLine measureStyleModel;

        /// <summary>
        /// Sum of the distances computed in the last Draw; GetData reports it, so its values only
        /// match the current points once a Draw has run.
        /// </summary>
        double Length = 0;
        /// <summary>
        /// Writes each result into the shared data dictionary, overwriting keys that exist and
        /// adding the rest, and returns that same dictionary. Physical values are pixel values
        /// times unitLength, rounded to decimalPlaces.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            if (data.ContainsKey(MeasureAttributes.MeasureMethod)) data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.ParallelLines.Text");
            else data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.ParallelLines.Text"));

            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN)) data[MeasureAttributes.MeasureUnitCN] = unitString;
            else data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN)) data[MeasureAttributes.MeasureUnitEN] = unit;
            else data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // Start coordinates here come from startPoint, which MoveHandleTo and Move keep equal
            // to pointArray[0].
            if (data.ContainsKey(MeasureAttributes.PixelStartX)) data[MeasureAttributes.PixelStartX] = startPoint.X;
            else data.Add(MeasureAttributes.PixelStartX, startPoint.X);
            if (data.ContainsKey(MeasureAttributes.PixelStartY)) data[MeasureAttributes.PixelStartY] = startPoint.Y;
            else data.Add(MeasureAttributes.PixelStartY, startPoint.Y);

            // Physical start values are rounded but, unlike the length strings below, not padded
            // with zeros.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX)) data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, decimalPlaces);
            else data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY)) data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, decimalPlaces);
            else data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PixelLength)) data[MeasureAttributes.PixelLength] = Math.Round(Length, decimalPlaces);
            else data.Add(MeasureAttributes.PixelLength, Math.Round(Length, decimalPlaces));
            // Pads the rounded physical length to exactly decimalPlaces digits. With decimalPlaces
            // 2, a value of 3 gives "3" and then "3.00", and 3.5 gives "3.50". With decimalPlaces
            // 0 nothing is appended.
            string strunit = Math.Round(Length * unitLength, decimalPlaces).ToString();
            if (strunit.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0) strunit += ".";
                    strunit += "0";
                }
            }
            else
            {
                // Counts the digits after the point: for "12.5" the length is 4 and the point sits
                // at index 2, so jj is 1 and one zero is added when decimalPlaces is 2.
                int jj = strunit.Length - strunit.IndexOf(".") - 1;
                if (jj < decimalPlaces)
                {
                    for (int j = 0; j < decimalPlaces - jj; j++)
                    {
                        strunit += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalLength)) data[MeasureAttributes.PhysicalLength] = strunit;
            else data.Add(MeasureAttributes.PhysicalLength, strunit);

            // The average divides the total by the number of points beyond the two base points;
            // for 5 points and Length 30 that is 10.
            if (data.ContainsKey(MeasureAttributes.PixelAverageDistance)) data[MeasureAttributes.PixelAverageDistance] = Math.Round(Length / (pointArray.Count - 2), decimalPlaces);
            else data.Add(MeasureAttributes.PixelAverageDistance, Math.Round(Length / (pointArray.Count - 2), decimalPlaces));
            // Same zero padding as the physical length, applied to the physical average.
            string strunit1 = Math.Round(Length / (pointArray.Count - 2) * unitLength, decimalPlaces).ToString();
            if (strunit1.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0) strunit1 += ".";
                    strunit1 += "0";
                }
            }
            else
            {
                int jj = strunit1.Length - strunit1.IndexOf(".") - 1;
                if (jj < decimalPlaces)
                {
                    for (int j = 0; j < decimalPlaces - jj; j++)
                    {
                        strunit1 += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalAverageDistance)) data[MeasureAttributes.PhysicalAverageDistance] = strunit1;
            else data.Add(MeasureAttributes.PhysicalAverageDistance, strunit1);
            return data;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="surfaceBox">画布</param>
        /// <param name="x1">横坐标</param>
        /// <param name="y1">纵坐标</param>
        /// <param name="clone">复制对象</param>
        public MeasureMulParallelLine(ISurfaceBox surfaceBox, int x1, int y1, bool clone) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureMulParallelLine;
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureMulParallelLine;

            pointArray = new List<PointF>();
            startPoint.X = x1;
            startPoint.Y = y1;
            // Interactive creation adds the first point and sets drawing. Clone passes false so
            // the list starts empty and it can append every source point without doubling the
            // first.
            if (clone)
            {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
            }
            // GetPxPerUnit supplies the unit enum name, the display unit string and the unit
            // suffix, in that order. unitLength stays 0 when getMeasureInfo has no entry for the
            // unit, which turns every physical value into 0.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// 带有初始化数据的构造函数
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="points"></param>
        /// <param name="parentStyleModel"></param>
        /// <param name="content"></param>
        public MeasureMulParallelLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureMulParallelLine;

            // This constructor does not pass the surface to the base constructor, so it sets
            // ISurfaceBox here.
            this.ISurfaceBox = surfaceBox;
            measureStyleModel = (MeasureStyleModel.MeasureMulParallelLine)parentStyleModel;
            // startPoint below reads points[0], so the list passed in must hold at least one
            // point.
            pointArray = DrawRulerHelper.DeepCopyListByReflect<System.Drawing.PointF>(points);
            startPoint = points[0];
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Reserves six empty label slots per measured point so Draw can index RectangleFList
            // by slot: 5 points give 18 slots, and fewer than three points give none.
            for (int i = 0; i < (points.Count - 2) * 6; i++)
            {
                RectangleFList.Add(new System.Drawing.RectangleF());
            }
            // Marks the object as loaded, so its first Draw lays out the labels (pointChange
            // starts true) and then clears pointChange.
            configurationFile = true;
        }

        // 复制距离线对象
        public override DrawObject Clone()
        {
            // Builds a copy on the same surface with clone false, so its list starts empty and the
            // loop adds each point once.
            MeasureMulParallelLine clone = new MeasureMulParallelLine(ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            clone.ISurfaceBox = ISurfaceBox;
            foreach (var point in pointArray)
            {
                clone.pointArray.Add(point);
            }

            // The copy only draws with this list when drawingProperties has no entry for its tool
            // type at draw time.
            if (drawingPropertiesList != null) clone.drawingPropertiesListClone = drawingPropertiesList;

            // RectangleF is a struct, so each label box added here is an independent value in the
            // copy's list.
            foreach (var RectangleF in RectangleFList)
            {
                clone.RectangleFList.Add(RectangleF);
            }

            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// 复制对象，传入新的画布，参考新画布创建绘图对象
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <returns></returns>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The data constructor reserves blank label slots, which are then replaced by the
            // copied RectangleFList. The style model object is passed by reference, so both
            // objects share it.
            MeasureMulParallelLine drawObject
                = new MeasureMulParallelLine(surfaceBox, GetPoints(), measureStyleModel, null);

            if (drawingPropertiesList != null) drawObject.drawingPropertiesListClone = drawingPropertiesList;

            drawObject.RectangleFList = DrawRulerHelper.DeepCopyListByReflect<System.Drawing.RectangleF>(RectangleFList);
            FillDrawObjectFields(drawObject);
            return drawObject;
        }

        #region 画多平行轴

        /// <summary>
        /// Write-only; the new style takes effect on the next Draw, which reads fonts, pens and
        /// anchor choices from measureStyleModel each time.
        /// </summary>
        public MeasureStyleModel.MeasureMulParallelLine MeasureStyleModel
        {
            set { measureStyleModel = value; }
        }

        /// <summary>
        /// Cached hit-test geometry, built by CreateObjects and disposed and cleared by Invalidate.
        /// </summary>
        System.Drawing.Drawing2D.GraphicsPath areaPath = null;
        System.Drawing.Pen areaPen = null;
        System.Drawing.Region areaRegion = null;

        /// <summary>
        /// Summary label boxes: 1 method name, 2 unit string, 3 unit suffix, 4 pixel average, 5
        /// physical average. Their locations persist between Draws so a dragged label stays where
        /// it was left.
        /// </summary>
        RectangleF rectangleF1, rectangleF2, rectangleF3, rectangleF4, rectangleF5;
        /// <summary>
        /// Label handle position: set to the summary anchor when labels are re-laid out, and to the
        /// rotation-adjusted mouse position during a label drag.
        /// </summary>
        Point pointL;

        // 绘制多平行线区域
        public override void Draw(Graphics g)
        {
            // Both lists are rebuilt on every Draw. lengthParagraphs gets one physical length
            // string per measured point while a properties list exists, and rotationPoints gets
            // one anchor per labelled point.
            lengthParagraphs = new System.Collections.Generic.List<string>();
            rotationPoints.Clear();
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            // With no entry for this tool type the clone list is used, and an object not being
            // drawn interactively is treated as loaded, which freezes label positions after this
            // Draw.
            if (drawingPropertiesList == null)
            {
                //回显或到克隆数据
                drawingPropertiesList = drawingPropertiesListClone;
                if (!drawing) configurationFile = true;
            }
            // SavePointChange is one-shot: this tool type's entry is removed from
            // pointChangeObject at the end of Draw.
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            Font font = new Font(measureStyleModel.font, measureStyleModel.fontSize);
            Brush brush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
            // num sums each measured distance. n to n5 are the RectangleFList indexes of the six
            // label kinds for the current point; each starts at its offset 0 to 5 and steps by 6
            // per labelled point.
            double num = 0;
            SizeF size = new SizeF();
            int n = 0;
            int n1 = 1;
            int n2 = 2;
            int n3 = 3;
            int n4 = 4;
            int n5 = 5;
            RectangleF rectangleF;

            // j runs over point indexes 1 to Count - 1; index 1 only contributes geometry and
            // distance, because labels start at j = 2.
            for (int j = 1; j <= HandleCount - 2; j++)
            {
                if (HandleCount - 1 >= 2) //如果点多于两个
                {
                    Font font1 = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                    Brush brush1 = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    Color color = Color.FromArgb(measureStyleModel.lineColor);
                    Pen pen = new Pen(color, measureStyleModel.lineWidth);
                    pen.DashStyle = (DashStyle)measureStyleModel.lineStyle;
                    // Graphics.Transform returns a copy, so myMatrix keeps the current transform
                    // for restoring while myMatrix1 is rotated for this point's labels.
                    Matrix myMatrix = g.Transform;
                    Matrix myMatrix1 = g.Transform;

                    //计算直角垂足
                    if (HandleCount - 1 == 2)//如果只有两个点则不计算垂足，直接连接两个点
                    {
                        // With exactly two points only the base line between them is drawn.
                        g.DrawLine(pen, this.pointArray[0], this.pointArray[1]);
                    }
                    if (HandleCount - 1 >= 3)//如果点多于两个
                    {
                        PointF point;
                        point = new PointF();
                        // point is the foot point GetDropFeet gives for pointArray[j] against the
                        // two base points. The local angle, which hides the field of that name, is
                        // the slope of the segment from point to pointArray[j]. centerZoomSize is
                        // that segment's length, the distance being measured.
                        point = BasicCalculationHelper.GetDropFeet(this.pointArray[1], this.pointArray[0], this.pointArray[j]);
                        double angle = BasicCalculationHelper.Angle(point, this.pointArray[j], new PointF(point.X, this.pointArray[j].Y));
                        double centerZoomSize = BasicCalculationHelper.GetDistance(point, this.pointArray[j], 10);

                        // angle2, angle3 and degree are the directions of pointArray[1] and
                        // pointArray[j] from pointArray[0], folded by 180 - x when above 90;
                        // degree is the base line's folded angle and is used to build angle4.
                        double angle2 = Math.Round(BasicCalculationHelper.AngleText(this.pointArray[0], new PointF(this.pointArray[0].X + 10, this.pointArray[0].Y), this.pointArray[1]), 10);
                        double angle3 = Math.Round(BasicCalculationHelper.AngleText(this.pointArray[0], new PointF(this.pointArray[0].X + 10, this.pointArray[0].Y), this.pointArray[j]), 10);
                        double degree = BasicCalculationHelper.AngleText(this.pointArray[0], new PointF(this.pointArray[0].X + 20, this.pointArray[0].Y), this.pointArray[1]);
                        if (angle2 > 90)
                        {
                            angle2 = 180 - angle2;
                        }
                        if (angle3 > 90)
                        {
                            angle3 = 180 - angle3;
                        }
                        if (degree > 90)
                        {
                            degree = 180 - degree;
                        }

                        // A zero difference is replaced by 1, so a component exactly level with
                        // pointArray[0] counts as positive. The codes are 4 for +x +y, 1 for +x
                        // -y, 2 for -x -y and 3 for -x +y.
                        float px = this.pointArray[1].X - this.pointArray[0].X;
                        if (px == 0)
                            px = 1;
                        float py = this.pointArray[1].Y - this.pointArray[0].Y;
                        if (py == 0)
                            py = 1;
                        int XY = 0;//1为第四象限,2为第三象限，3为第二象限，4为第一象限
                        if (px > 0 && py > 0) { XY = 4; } else if (px > 0 && py < 0) { XY = 1; } else if (px < 0 && py < 0) { XY = 2; } else if (px < 0 && py > 0) { XY = 3; }

                        float px1 = this.pointArray[j].X - this.pointArray[0].X;
                        if (px1 == 0)
                            px1 = 1;
                        float py1 = this.pointArray[j].Y - this.pointArray[0].Y;
                        if (py1 == 0)
                            py1 = 1;
                        int JW = 0;//1为第四象限,2为第三象限，3为第二象限，4为第一象限
                        if (px1 > 0 && py1 > 0) { JW = 4; } else if (px1 > 0 && py1 < 0) { JW = 1; } else if (px1 < 0 && py1 < 0) { JW = 2; } else if (px1 < 0 && py1 > 0) { JW = 3; }
                        double angle4 = 0;
                        // angle4 is the direction in which the base line is shifted to reach the
                        // measured point. A horizontal or vertical base line is settled by the
                        // point's quadrant alone: base (0,0) to (10,0) with point (5,-4) gives JW
                        // 1 and angle4 270.
                        if (this.pointArray[1].Y == this.pointArray[0].Y && (JW == 1 || JW == 2))
                        {
                            angle4 = 270;
                        }
                        else if (this.pointArray[1].Y == this.pointArray[0].Y && (JW == 3 || JW == 4))
                        {
                            angle4 = 90;
                        }
                        else if (this.pointArray[1].X == this.pointArray[0].X && (JW == 1 || JW == 4))
                        {
                            angle4 = 0;
                        }
                        else if (this.pointArray[1].X == this.pointArray[0].X && (JW == 2 || JW == 3))
                        {
                            angle4 = 180;
                        }
                        else
                        {
                            // XY 1 and 3 describe the same line direction, as do 2 and 4, so they
                            // share branches. When the point lies in a quadrant the base line also
                            // crosses, comparing angle3 with angle2 decides which side it is on;
                            // otherwise the quadrant decides.
                            if ((XY == 1 && JW == 1) || (XY == 3 && JW == 1))
                            {
                                if (angle3 > angle2)
                                {
                                    angle4 = 270 - degree;
                                }
                                else
                                {
                                    angle4 = 90 - degree;
                                }

                            }
                            else if ((XY == 1 && JW == 2) || (XY == 3 && JW == 2))
                            {
                                angle4 = 270 - degree;
                            }
                            else if ((XY == 1 && JW == 3) || (XY == 3 && JW == 3))
                            {
                                if (angle3 > angle2)
                                {
                                    angle4 = 90 - degree;
                                }
                                else
                                {
                                    angle4 = 270 - degree;
                                }

                            }
                            else if ((XY == 1 && JW == 4) || (XY == 3 && JW == 4))
                            {
                                angle4 = 90 - degree;
                            }
                            else if ((XY == 2 && JW == 1) || (XY == 4 && JW == 1))
                            {
                                angle4 = 270 + degree;
                            }
                            else if ((XY == 2 && JW == 2) || (XY == 4 && JW == 2))
                            {
                                if (angle3 > angle2)
                                {
                                    angle4 = 270 + degree;
                                }
                                else
                                {
                                    angle4 = 90 + degree;
                                }
                            }
                            else if ((XY == 2 && JW == 3) || (XY == 4 && JW == 3))
                            {
                                angle4 = 90 + degree;
                            }
                            else if ((XY == 2 && JW == 4) || (XY == 4 && JW == 4))
                            {
                                if (angle3 > angle2)
                                {
                                    angle4 = 90 + degree;
                                }
                                else
                                {
                                    angle4 = 270 + degree;
                                }
                            }
                        }
                        // Both base points are offset by the same truncated distance at angle4,
                        // giving the shifted copy of the base line drawn later in image
                        // coordinates.
                        PointF apoint = BasicCalculationHelper.GetAnglePoint(new PointF(this.pointArray[0].X + (int)centerZoomSize, this.pointArray[0].Y), this.pointArray[0], angle4);
                        PointF bpoint = BasicCalculationHelper.GetAnglePoint(new PointF(this.pointArray[1].X + (int)centerZoomSize, this.pointArray[1].Y), this.pointArray[1], angle4);

                        // Every j adds to the total, index 1 included.
                        num += centerZoomSize;
                        if (j > 1)
                        {
                            // space is 1.5 font sizes in integer math (fontSize 12 gives 18, 9
                            // gives 13). zoomSize is two thirds of the line width (3 gives 2, 1
                            // gives 0).
                            int space = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;           // 行间隔
                            int zoomSize = measureStyleModel.lineWidth * 2 / 3;
                            int spaceLine = zoomSize;
                            // 计算高度
                            if (drawingPropertiesList != null)
                            {
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                                {
                                    spaceLine = spaceLine + space;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                                {
                                    spaceLine = spaceLine + space;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                                {
                                    spaceLine = spaceLine + space;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                                {
                                    spaceLine = spaceLine + space;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                                {
                                    spaceLine = spaceLine + space;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                                {
                                    spaceLine = spaceLine + space;
                                }
                            }
                            // Which side of the segment pointA and pointB go to depends on whether
                            // the segment angle is below 90.
                            PointF pointA;
                            if (angle < 90)
                                pointA = BasicCalculationHelper.GetAnglePoint(new Point((int)point.X + spaceLine + zoomSize, (int)point.Y), point, angle - 90);
                            else
                                pointA = BasicCalculationHelper.GetAnglePoint(new Point((int)point.X + spaceLine + zoomSize, (int)point.Y), point, angle + 90);
                            PointF pointB;
                            if (angle < 90)
                                pointB = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[j].X + spaceLine + zoomSize, (int)pointArray[j].Y), pointArray[j], angle - 90);
                            else
                                pointB = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[j].X + spaceLine + zoomSize, (int)pointArray[j].Y), pointArray[j], angle + 90);
                            PointF pointC = new PointF((pointA.X + pointB.X) / 2, (pointA.Y + pointB.Y) / 2);
                            // linePositionP picks the anchor: 0 pointA, 1 midpoint of pointA and
                            // pointB, 2 pointB, 3 the foot point, 4 midpoint of foot and measured
                            // point, 5 the measured point. Any other value reuses the previous
                            // anchor.
                            if (measureStyleModel.linePositionP == 0)
                                rotationPoint1 = pointA;
                            else if (measureStyleModel.linePositionP == 1)
                                rotationPoint1 = pointC;
                            else if (measureStyleModel.linePositionP == 2)
                                rotationPoint1 = pointB;
                            else if (measureStyleModel.linePositionP == 3)
                                rotationPoint1 = point;
                            else if (measureStyleModel.linePositionP == 4)
                                rotationPoint1 = new PointF((point.X + pointArray[j].X) / 2, (point.Y + pointArray[j].Y) / 2);
                            else if (measureStyleModel.linePositionP == 5)
                                rotationPoint1 = pointArray[j];
                            // Appended in order of j, so index j - 2 matches the slot group i / 6
                            // used by HitTest and MoveHandleTo.
                            rotationPoints.Add(rotationPoint1);
                            // Angles of 90 or more are replaced by the angle measured from
                            // pointArray[j] towards the foot before rotating around the anchor.
                            if (angle < 90)
                            {
                                myMatrix1.RotateAt((float)angle, rotationPoint1);
                                g.Transform = myMatrix1;
                            }
                            else
                            {
                                angle = BasicCalculationHelper.Angle(pointArray[j], point, new PointF(pointArray[j].X, point.Y));
                                myMatrix1.RotateAt((float)angle, rotationPoint1);
                                g.Transform = myMatrix1;
                            }
                            // Only the last measured point's angle survives here, and HitTest and
                            // MoveHandleTo use it for every slot group.
                            angleRotation = angle;
                            int space1 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;           // 行间隔
                            int zoomSize1 = measureStyleModel.lineWidth * 2 / 3;
                            int spaceLine1 = zoomSize1;
                            // 计算高度
                            if (drawingPropertiesList != null)
                            {
                                // Each label kind follows one pattern. Its box is sized to the
                                // text, moved below the anchor only while a change flag is set,
                                // and drawn in its stored box. A hidden kind gets an empty box so
                                // it cannot be hit. Shown labels stack downward by space1.
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                                {
                                    rectangleF = RectangleFList[n];
                                    size = g.MeasureString(Math.Round(centerZoomSize, decimalPlaces).ToString() + "px", font);
                                    rectangleF.Width = size.Width;
                                    rectangleF.Height = size.Height;
                                    // True when pointChange, SavePointChange or mouseUpPointChange
                                    // is set, or mouseUpAttribute; otherwise the stored location
                                    // is kept. Example: anchor (100, 50), zoomSize1 2 and text
                                    // width 40 give (82, 52), and with fontSize 12 the next shown
                                    // label goes to y 70.
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangleF.Location = new PointF((int)rotationPoint1.X + zoomSize1 - (int)size.Width / 2, (int)rotationPoint1.Y + spaceLine1);
                                        spaceLine1 = spaceLine1 + space1;
                                        RectangleFList[n] = rectangleF;
                                    }
                                    g.DrawString(Math.Round(centerZoomSize, decimalPlaces).ToString() + "px", font, brush, RectangleFList[n]);
                                    n = n + 6;
                                }
                                else
                                {
                                    RectangleFList[n] = new System.Drawing.RectangleF();
                                    n = n + 6;
                                }
                                // The physical length string is built and added to
                                // lengthParagraphs even when the PhysicalLength label is hidden.
                                string strunit1 = Math.Round(centerZoomSize * unitLength, decimalPlaces).ToString();
                                if (strunit1.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0) strunit1 += ".";
                                        strunit1 += "0";
                                    }
                                }
                                else
                                {
                                    int jj = strunit1.Length - strunit1.IndexOf(".") - 1;
                                    if (jj < decimalPlaces)
                                    {
                                        for (int j1 = 0; j1 < decimalPlaces - jj; j1++)
                                        {
                                            strunit1 += "0";
                                        }
                                    }
                                }
                                lengthParagraphs.Add(strunit1);
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                                {
                                    rectangleF = RectangleFList[n1];
                                    size = g.MeasureString(strunit1 + unit, font);
                                    rectangleF.Width = size.Width;
                                    rectangleF.Height = size.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangleF.Location = new PointF((int)rotationPoint1.X + zoomSize1 - (int)size.Width / 2, (int)rotationPoint1.Y + spaceLine1);
                                        spaceLine1 = spaceLine1 + space1;
                                        RectangleFList[n1] = rectangleF;
                                    }
                                    g.DrawString(strunit1 + unit, font, brush, RectangleFList[n1]);
                                    n1 = n1 + 6;
                                }
                                else
                                {
                                    RectangleFList[n1] = new System.Drawing.RectangleF();
                                    n1 = n1 + 6;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                                {
                                    rectangleF = RectangleFList[n2];
                                    // These coordinate labels show the measured point's own
                                    // coordinates, not startPoint as GetData does.
                                    size = g.MeasureString(this.pointArray[j].X.ToString() ?? "", font);
                                    rectangleF.Width = size.Width;
                                    rectangleF.Height = size.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangleF.Location = new PointF((int)rotationPoint1.X + zoomSize1 - (int)size.Width / 2, (int)rotationPoint1.Y + spaceLine1);
                                        spaceLine1 = spaceLine1 + space1;
                                        RectangleFList[n2] = rectangleF;
                                    }
                                    g.DrawString(this.pointArray[j].X.ToString() ?? "", font, brush, RectangleFList[n2]);
                                    n2 = n2 + 6;
                                }
                                else
                                {
                                    RectangleFList[n2] = new System.Drawing.RectangleF();
                                    n2 = n2 + 6;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                                {
                                    rectangleF = RectangleFList[n3];
                                    size = g.MeasureString(this.pointArray[j].Y.ToString() ?? "", font);
                                    rectangleF.Width = size.Width;
                                    rectangleF.Height = size.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangleF.Location = new PointF((int)rotationPoint1.X + zoomSize1 - (int)size.Width / 2, (int)rotationPoint1.Y + spaceLine1);
                                        spaceLine1 = spaceLine1 + space1;
                                        RectangleFList[n3] = rectangleF;
                                    }
                                    g.DrawString(this.pointArray[j].Y.ToString() ?? "", font, brush, RectangleFList[n3]);
                                    n3 = n3 + 6;
                                }
                                else
                                {
                                    RectangleFList[n3] = new System.Drawing.RectangleF();
                                    n3 = n3 + 6;
                                }
                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                                {
                                    rectangleF = RectangleFList[n4];
                                    // Physical coordinates are pixel values times unitLength,
                                    // rounded without zero padding.
                                    size = g.MeasureString(Math.Round(this.pointArray[j].X * unitLength, decimalPlaces).ToString() ?? "", font);
                                    rectangleF.Width = size.Width;
                                    rectangleF.Height = size.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangleF.Location = new PointF((int)rotationPoint1.X + zoomSize1 - (int)size.Width / 2, (int)rotationPoint1.Y + spaceLine1);
                                        spaceLine1 = spaceLine1 + space1;
                                        RectangleFList[n4] = rectangleF;
                                    }
                                    g.DrawString(Math.Round(this.pointArray[j].X * unitLength, decimalPlaces).ToString() ?? "", font, brush, RectangleFList[n4]);
                                    n4 = n4 + 6;
                                }
                                else
                                {
                                    RectangleFList[n4] = new System.Drawing.RectangleF();
                                    n4 = n4 + 6;
                                }

                                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                                {
                                    rectangleF = RectangleFList[n5];
                                    size = g.MeasureString(Math.Round(this.pointArray[j].Y * unitLength, decimalPlaces).ToString() ?? "", font);
                                    rectangleF.Width = size.Width;
                                    rectangleF.Height = size.Height;
                                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                                    {
                                        rectangleF.Location = new PointF((int)rotationPoint1.X + zoomSize1 - (int)size.Width / 2, (int)rotationPoint1.Y + spaceLine1);
                                        spaceLine1 = spaceLine1 + space1;
                                        RectangleFList[n5] = rectangleF;
                                    }
                                    g.DrawString(Math.Round(this.pointArray[j].Y * unitLength, decimalPlaces).ToString() ?? "", font, brush, RectangleFList[n5]);
                                    n5 = n5 + 6;
                                }
                                else
                                {
                                    RectangleFList[n5] = new System.Drawing.RectangleF();
                                    n5 = n5 + 6;
                                }
                            }
                        }

                        // Restores the saved transform so the measured segment and the shifted
                        // base line are drawn without the label rotation.
                        g.Transform = myMatrix;
                        g.DrawLine(pen, this.pointArray[j], point);
                        g.DrawLine(pen, apoint, bpoint);
                        myMatrix1.Dispose();
                        pen.Dispose();
                    }
                }
            }

            // Length holds the sum for this Draw and is what GetData reads.
            Length = num;

            // numyc is the divisor for the averages drawn below; two points use 1 so Draw never
            // divides by zero.
            int numyc = 0;
            if (pointArray.Count == 2)
                numyc = 1;
            else
                numyc = pointArray.Count - 2;

            // myMatrix2 keeps the transform for the final restore, and myMatrix3 takes the
            // summary-label rotation.
            Matrix myMatrix2 = g.Transform;
            Matrix myMatrix3 = g.Transform;

            if (this.pointArray.Count > 1)
            {
                // The summary labels get their anchor from the base line the same way per-point
                // labels do, but with linePositionL and the five summary label kinds.
                angle = PaintDotNet.Base.CommTool.BasicCalculationHelper.Angle(this.pointArray[0], this.pointArray[1], new PointF(this.pointArray[0].X, this.pointArray[1].Y));
                int space = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;           // 行间隔
                int zoomSize = measureStyleModel.lineWidth * 2 / 3;
                int spaceLine = zoomSize;
                // 计算高度
                if (drawingPropertiesList != null)
                {
                    // The height counts the five summary kinds, which are stacked in this same
                    // order further down.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageDistance.ToString()))
                    {
                        spaceLine = spaceLine + space;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverageDistance.ToString()))
                    {
                        spaceLine = spaceLine + space;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        spaceLine = spaceLine + space;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        spaceLine = spaceLine + space;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        spaceLine = spaceLine + space;
                    }
                }
                PointF pointA;
                if (angle < 90)
                    pointA = PaintDotNet.Base.CommTool.BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + spaceLine + zoomSize, (int)pointArray[0].Y), pointArray[0], angle - 90);
                else
                    pointA = PaintDotNet.Base.CommTool.BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + spaceLine + zoomSize, (int)pointArray[0].Y), pointArray[0], angle + 90);
                PointF pointB;
                if (angle < 90)
                    pointB = PaintDotNet.Base.CommTool.BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + spaceLine + zoomSize, (int)pointArray[1].Y), pointArray[1], angle - 90);
                else
                    pointB = PaintDotNet.Base.CommTool.BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + spaceLine + zoomSize, (int)pointArray[1].Y), pointArray[1], angle + 90);
                PointF pointC = new PointF((pointA.X + pointB.X) / 2, (pointA.Y + pointB.Y) / 2);
                // linePositionL picks: 0 pointA, 1 their midpoint, 2 pointB, 3 pointArray[0], 4
                // the base line midpoint, 5 pointArray[1]. Any other value keeps the last
                // rotationPoint.
                if (measureStyleModel.linePositionL == 0)
                    rotationPoint = pointA;
                else if (measureStyleModel.linePositionL == 1)
                    rotationPoint = pointC;
                else if (measureStyleModel.linePositionL == 2)
                    rotationPoint = pointB;
                else if (measureStyleModel.linePositionL == 3)
                    rotationPoint = pointArray[0];
                else if (measureStyleModel.linePositionL == 4)
                    rotationPoint = new PointF((pointArray[0].X + pointArray[1].X) / 2, (pointArray[0].Y + pointArray[1].Y) / 2);
                else if (measureStyleModel.linePositionL == 5)
                    rotationPoint = pointArray[1];
                // This rotation stays on g through the drawing of all summary labels and is undone
                // at the end of Draw.
                if (angle < 90)
                {
                    myMatrix3.RotateAt((float)angle, rotationPoint);
                    g.Transform = myMatrix3;
                }
                else
                {
                    angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    myMatrix3.RotateAt((float)angle, rotationPoint);
                    g.Transform = myMatrix3;
                }
            }
            // Re-lays out the summary boxes only while a change flag is set. They are stacked
            // below the anchor as pixel average, physical average, method, unit string, unit
            // suffix, and pointL moves to the anchor so the label handle follows.
            if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
            {
                int space2 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;           // 行间隔
                int zoomSize2 = measureStyleModel.lineWidth * 2 / 3;
                int spaceLine2 = zoomSize2;
                pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                // 计算高度
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageDistance.ToString()))
                    {
                        size = g.MeasureString(Math.Round(Length / numyc, decimalPlaces).ToString() + "px", font);
                        rectangleF4.Location = new Point((int)rotationPoint.X + zoomSize2 - (int)size.Width / 2, (int)rotationPoint.Y + spaceLine2);
                        spaceLine2 = spaceLine2 + space2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverageDistance.ToString()))
                    {
                        // Same zero padding as in GetData, here on the physical average.
                        string strunit1 = Math.Round(Length / numyc * unitLength, decimalPlaces).ToString();
                        if (strunit1.IndexOf(".") == -1)
                        {
                            for (int i2 = 0; i2 < decimalPlaces; i2++)
                            {
                                if (i2 == 0) strunit1 += ".";
                                strunit1 += "0";
                            }
                        }
                        else
                        {
                            int jj = strunit1.Length - strunit1.IndexOf(".") - 1;
                            if (jj < decimalPlaces)
                            {
                                for (int j = 0; j < decimalPlaces - jj; j++)
                                {
                                    strunit1 += "0";
                                }
                            }
                        }
                        size = g.MeasureString(strunit1 + unit, font);
                        rectangleF5.Location = new PointF((int)rotationPoint.X + zoomSize2 - (int)size.Width / 2, (int)rotationPoint.Y + spaceLine2);
                        spaceLine2 = spaceLine2 + space2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.ParallelLines.Text") ?? "", font);
                        rectangleF1.Location = new PointF((int)rotationPoint.X + zoomSize2 - (int)size.Width / 2, (int)rotationPoint.Y + spaceLine2);
                        spaceLine2 = spaceLine2 + space2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        size = g.MeasureString(unitString ?? "", font);
                        rectangleF2.Location = new PointF((int)rotationPoint.X + zoomSize2 - (int)size.Width / 2, (int)rotationPoint.Y + spaceLine2);
                        spaceLine2 = spaceLine2 + space2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        size = g.MeasureString(unit ?? "", font);
                        rectangleF3.Location = new PointF((int)rotationPoint.X + zoomSize2 - (int)size.Width / 2, (int)rotationPoint.Y + spaceLine2);
                        spaceLine2 = spaceLine2 + space2;
                    }
                }
            }
            // Each shown summary label is re-sized to its current text and drawn at its stored
            // location; a hidden one is reset to an empty rectangle so HitTest cannot find it.
            if (drawingPropertiesList != null)
            {
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                {
                    size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.ParallelLines.Text") ?? "", font);
                    rectangleF1.Width = size.Width;
                    rectangleF1.Height = size.Height;
                    g.DrawString(PdnResources.GetString("Menu.MeasureAction.ParallelLines.Text") ?? "", font, brush, rectangleF1);
                }
                else
                {
                    rectangleF1 = new System.Drawing.RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                {
                    size = g.MeasureString(unitString ?? "", font);
                    rectangleF2.Width = size.Width;
                    rectangleF2.Height = size.Height;
                    g.DrawString(unitString ?? "", font, brush, rectangleF2);
                }
                else
                {
                    rectangleF2 = new System.Drawing.RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                {
                    size = g.MeasureString(unit ?? "", font);
                    rectangleF3.Width = size.Width;
                    rectangleF3.Height = size.Height;
                    g.DrawString(unit ?? "", font, brush, rectangleF3);
                }
                else
                {
                    rectangleF3 = new System.Drawing.RectangleF();
                }

                if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageDistance.ToString()))
                {
                    size = g.MeasureString(Math.Round(Length / numyc, decimalPlaces).ToString() + "px", font);
                    rectangleF4.Width = size.Width;
                    rectangleF4.Height = size.Height;
                    g.DrawString(Math.Round(Length / numyc, decimalPlaces).ToString() + "px", font, brush, rectangleF4);
                }
                else
                {
                    rectangleF4 = new System.Drawing.RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverageDistance.ToString()))
                {
                    string strunit1 = Math.Round(Length / numyc * unitLength, decimalPlaces).ToString();
                    if (strunit1.IndexOf(".") == -1)
                    {
                        for (int i1 = 0; i1 < decimalPlaces; i1++)
                        {
                            if (i1 == 0) strunit1 += ".";
                            strunit1 += "0";
                        }
                    }
                    else
                    {
                        int jj = strunit1.Length - strunit1.IndexOf(".") - 1;
                        if (jj < decimalPlaces)
                        {
                            for (int j = 0; j < decimalPlaces - jj; j++)
                            {
                                strunit1 += "0";
                            }
                        }
                    }
                    size = g.MeasureString(strunit1 + unit, font);
                    rectangleF5.Width = size.Width;
                    rectangleF5.Height = size.Height;
                    g.DrawString(strunit1 + unit, font, brush, rectangleF5);
                }
                else
                {
                    rectangleF5 = new System.Drawing.RectangleF();
                }
            }
            // Restores the transform saved before the summary rotation.
            g.Transform = myMatrix2;
            myMatrix3.Dispose();
            // For loaded or cloned objects label layout runs once. After that, only
            // SavePointChange, mouseUpPointChange or mouseUpAttribute move labels again.
            if (configurationFile)
                pointChange = false;
            // mouseUpAttribute and this tool type's pointChangeObject entry are consumed by each
            // Draw.
            mouseUpAttribute = false;
            pointChangeObject.Remove(drawToolType);
        }

        /// <summary>
        /// Starts true, so a new object lays out labels on every Draw until configurationFile makes
        /// Draw clear it.
        /// </summary>
        public bool pointChange = true;

        /// <summary>
        /// Set for objects built from data, and by Draw when it falls back to the clone list
        /// outside interactive drawing.
        /// </summary>
        public bool configurationFile = false;

        /// <summary>
        /// Set by MouseUp and by point drags in MoveHandleTo; while true, every Draw re-lays out
        /// all labels.
        /// </summary>
        public bool mouseUpPointChange = false;

        /// <summary>
        /// Copy of this tool type's pointChangeObject entry, read at the start of Draw.
        /// </summary>
        private bool SavePointChange;

        /// <summary>
        /// Only Draw's label layout condition reads the stored flag.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }
        /// <summary>
        /// 增加一个坐标轴
        /// </summary>
        /// <param name="point">左边点</param>
        public void AddPoint(Point point)
        {
            // Draw indexes RectangleFList by point when labels are shown, so the six slots for a
            // new measured point must exist before such a Draw.
            pointArray.Add(point);
        }

        /// <summary>
        /// One handle per point plus the label handle at pointL.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return pointArray.Count + 1; // 点数量
            }
        }

        // Hit-Testing and Testing Handles
        public override PointF GetHandle(int handleNumber)
        {
            // OPTIONAL - ensure the handleNumber is valid.
            if (handleNumber < 1)
                handleNumber = 1;
            // Out-of-range numbers are clamped to 1 or to the last point, except Count + 1, which
            // returns the label handle pointL.
            if (handleNumber > pointArray.Count && !(handleNumber == pointArray.Count + 1))
                handleNumber = pointArray.Count;

            if (handleNumber == pointArray.Count + 1)
            {
                return pointL;
            }
            else
            {
                return pointArray[handleNumber - 1];
            }
        }

        /// <summary>
        /// Per-point label boxes, six per measured point in the order pixel length, physical
        /// length, pixel X, pixel Y, physical X, physical Y; the slot is 6 * (index - 2) + k.
        /// </summary>
        public System.Collections.Generic.List<RectangleF> RectangleFList = new System.Collections.Generic.List<RectangleF>();

        /// <summary>
        /// Rotation angle of the last measured point's labels from the last Draw.
        /// </summary>
        double angleRotation = 0;
        /// <summary>
        /// Scratch slot-group index used by HitTest and MoveHandleTo.
        /// </summary>
        int num = 0;

        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle, the label handle included, shows the same cursor.
            return handleCursor;
        }

        //平行线图旋转偏移量
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // OPTIONAL - ensure the handleNumber is valid.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && !(handleNumber == pointArray.Count + 1))
                handleNumber = pointArray.Count;

            // Count + 1 means a label drag prepared by HitTest. SetOffsetAfterRotation converts
            // the mouse point using the label's anchor and angle, the label moves by the
            // difference from pointL (the previous converted point), and pointL is then updated.
            if (handleNumber == pointArray.Count + 1)
            {
                // 判断鼠标位置类型
                if (moveKb == 1 || moveKb == 2 || moveKb == 3 || moveKb == 4 || moveKb == 5)
                {
                    // Summary labels are converted with the base anchor and base angle.
                    point = SetOffsetAfterRotation(point, rotationPoint, angle);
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
                    // moveKb = -i identifies slot i. Slot i belongs to point index i / 6 + 2, and
                    // that line's label anchor from Draw is used as the rotation centre when
                    // converting the mouse position.
                    for (int i = 0; i < RectangleFList.Count; i++)
                    {
                        num = i / 6;
                        if (num + 2 < pointArray.Count && num < rotationPoints.Count)
                        {
                            RectangleF rect = RectangleFList[i];
                            if (moveKb == -i)
                            {
                                point = SetOffsetAfterRotation(point, rotationPoints[num], angleRotation);
                                rect.Offset(point.X - pointL.X, point.Y - pointL.Y);
                                RectangleFList[i] = rect;
                                break;
                            }
                        }
                    }
                }
                pointL = point;
            }
            else
            {
                // A point drag makes later Draws re-lay out labels until MouseUp sets the flag
                // again.
                mouseUpPointChange = true;
                // From handle 3 on, handle i is pointArray[i - 1] and its six label boxes (slots
                // 6i - 18 to 6i - 13, e.g. slots 6 to 11 for handle 4) move with the point. Handle
                // 2 moves no labels. Handle 1 shifts the summary boxes by the vector from
                // rotationPoint to the new point.
                if (handleNumber != 1)
                {
                    for (int i = 1; i <= RectangleFList.Count; i++)
                    {
                        if (i == handleNumber && handleNumber != 2)
                        {
                            RectangleF rect = RectangleFList[i * 6 - 18];
                            rect.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 18] = rect;

                            rect = RectangleFList[i * 6 - 17];
                            rect.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 17] = rect;

                            rect = RectangleFList[i * 6 - 16];
                            rect.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 16] = rect;

                            rect = RectangleFList[i * 6 - 15];
                            rect.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 15] = rect;

                            rect = RectangleFList[i * 6 - 14];
                            rect.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 14] = rect;

                            rect = RectangleFList[i * 6 - 13];
                            rect.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 13] = rect;
                        }
                    }
                }
                else
                {
                    // 移动所有文本显示

                    rectangleF1.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF2.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF3.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF4.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF5.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                }

                // The point is replaced only after the label offsets, which read its old position.
                pointArray[handleNumber - 1] = point;
            }

            // Invalidate drops the cached hit region so it is rebuilt from the new points.
            startPoint = pointArray[0];
            Invalidate();
        }

        #region 移动对象
        public override void Move(int deltaX, int deltaY)
        {
            // Every point, pointL and every label box moves by the same unscaled delta, so labels
            // keep their place relative to the geometry.
            int count = pointArray.Count;
            for (int i = 0; i < count; i++)
            {
                var point = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = point;
            }
            // 所有点起点
            startPoint = pointArray[0];

            int delX = ISurfaceBox.UnscaleScalar(deltaX);
            int delY = ISurfaceBox.UnscaleScalar(deltaY);

            // 移动显示区域
            pointL.X += delX;
            pointL.Y += delY;
            rectangleF1.Offset(delX, delY);
            rectangleF2.Offset(delX, delY);
            rectangleF3.Offset(delX, delY);
            rectangleF4.Offset(delX, delY);
            rectangleF5.Offset(delX, delY);

            for (int i = 0; i < RectangleFList.Count; i++)
            {
                RectangleF rect = RectangleFList[i];
                rect.Offset(delX, delY);
                RectangleFList[i] = rect;
            }
            Invalidate();
        }
        #endregion

        /// <summary>
        /// Builds the hit-test region lazily from the points' bounding box, or from their polyline
        /// widened by the line width when the box is flat in one direction. Invalidate drops it so
        /// the region follows the latest geometry.
        /// </summary>
        protected virtual void CreateObjects()
        {
            if (AreaPath != null)
                return;

            AreaPath = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.RectangleF boundingBox = GetBoundingBox();
            // When both sides are zero, as with a single point or coincident points, the rectangle
            // branch is also taken and the region is empty.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                // The pen is kept in AreaPen so Invalidate disposes it together with the path.
                AreaPen = new System.Drawing.Pen(System.Drawing.Color.Black, measureStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();
            AreaRegion = new System.Drawing.Region(AreaPath);
        }

        protected void Invalidate()
        {
            // Each cached object is disposed and set to null; a null AreaPath is what makes
            // CreateObjects rebuild.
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

        protected System.Drawing.Drawing2D.GraphicsPath AreaPath
        {
            get { return areaPath; }
            set { areaPath = value; }
        }
        protected System.Drawing.Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }
        protected System.Drawing.Region AreaRegion
        {
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        public override void DrawTracker(Graphics g)
        {
            // Point handles are filled black and the label handle transparent; HitTest still finds
            // the label handle by its rectangle.
            if (!this.Selected) return;
            SolidBrush brush = new SolidBrush(Color.Black);
            for (int i = 1; i <= this.HandleCount; i++)
            {
                if (i == HandleCount)
                    brush = new SolidBrush(Color.Transparent);
                g.FillRectangle(brush, this.GetHandleRectangle(i));
            }
            brush.Dispose();
            RectangleF boundingBoxs = this.GetBoundingBox();
        }
        public override int HitTest(Point point)
        {
            // Order matters: all handles first, then the five summary labels, then the per-point
            // slots, and finally the object region (0 inside, -1 outside). A label hit returns
            // Count + 1 and prepares moveKb and pointL for MoveHandleTo.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                if (GetRectanglePosition(rectangleF1, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 1;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF2, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 2;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF3, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 3;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF4, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 4;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF5, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 5;
                    return pointArray.Count + 1;
                }
                for (int i = 0; i < RectangleFList.Count; i++)
                {
                    num = i / 6;
                    // Skips slots whose measured point no longer exists or whose anchor was not
                    // recorded by the last Draw.
                    if (num + 2 < pointArray.Count && num < rotationPoints.Count)
                    {
                        RectangleF rect = RectangleFList[i];
                        if (GetRectanglePosition(rect, point, rotationPoints[num], angleRotation))
                        {
                            pointL = SetOffsetAfterRotation(point, rotationPoints[num], angleRotation);
                            moveKb = -i;
                            return pointArray.Count + 1;
                        }
                    }
                }
            }

            if (PointInObject(point))
                return 0;
            else
                return -1;
        }
        protected override bool PointInObject(Point point)
        {
            // The region is built on first use after each Invalidate.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        public override System.Drawing.RectangleF GetBoundingBox()
        {
            // Minimum and maximum over all points; an empty list gives a zero rectangle at the
            // origin.
            float top = 0;
            float left = 0;
            float bottom = 0;
            float right = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    left = right = pointArray[i].X;
                    top = bottom = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > right) right = pointArray[i].X;
                    if (pointArray[i].X < left) left = pointArray[i].X;
                    if (pointArray[i].Y > bottom) bottom = pointArray[i].Y;
                    if (pointArray[i].Y < top) top = pointArray[i].Y;
                }
            }
            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// 动态绘图获取点
        /// </summary>
        /// <param name="p"></param>
        internal void setNextPoint(Point p)
        {
            // Same as AddPoint, including the need for matching label slots.
            AddPoint(p);
        }

        internal void setEndPoint(Point p)
        {
            // Only records endPoint; no point is added.
            endPoint = p;
        }

        #region 获取PointF集合
        public override List<PointF> GetPoints()
        {
            // Returns the live list, so callers share it with this object.
            return pointArray;
        }
        #endregion

        #region 获取样式模型
        public override ParentStyleModel GetStyle()
        {
            // Returns the style object itself, which Clone(surfaceBox) also passes on.
            return measureStyleModel;
        }
        #endregion


        #endregion

    }
}
