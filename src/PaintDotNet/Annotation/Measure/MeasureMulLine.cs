/*
 * Draws and edits a polyline measurement: every segment between consecutive vertices gets a line,
 * two end ticks and up to six rotated labels, and the whole line gets up to five summary labels
 * anchored on the first segment. Draw computes the lengths, lays out label rectangles while a
 * layout flag is set, and records the rotation anchors that HitTest and MoveHandleTo use to map
 * mouse points into the labels' rotated frames. HitTest leaves moveKb and pointL for the
 * MoveHandleTo call that follows it. Edits that move vertices also shift the affected labels and
 * call Invalidate so the cached hit region is rebuilt, and GetData reports totals from the last
 * Draw.
 */
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using System;
using System.Collections.Generic;
using PaintDotNet.Annotation.Enum;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using System.Runtime.Serialization;
using PaintDotNet.Base;


namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    ///  多段线尺寸的绘画类
    /// </summary>
    /// <example> 此示例显示如何创建多段线线段的绘制对象 
    /// <code>
    /// MeasureMulLine measureMulLineClass = new MeasureMulLine(this.ISurfaceBox,points,sMeasureStyleModel.measureMulLine, null);
    /// </code>
    /// 
    /// </example>

    public class MeasureMulLine : MeasureDrawObject
    {


        /// <summary>多段线的顶点列表</summary>
        public List<PointF> pointArray;
        /// <summary>Length序列化和反序列化用到的标示</summary>
        private const string entryLength = "Length";
        /// <summary>Point序列化和反序列化用到的标示</summary>
        private const string entryPoint = "Point";

        /// <summary>
        /// 旋转点位置
        /// </summary>
        private PointF rotationPoint; //旋转点位置
        /// <summary>
        /// Anchor for the segment currently being drawn in Draw, chosen from six candidates by
        /// linePositionP; when linePositionP is outside 0 to 5 it keeps the previous segment's
        /// value.
        /// </summary>
        private PointF rotationPoint1; //旋转点位置
        /// <summary>
        /// The anchor each segment's labels were rotated around in the last Draw; entry s belongs
        /// to label group s.
        /// </summary>
        private List<PointF> rotationPoints = new List<PointF>();
        /// <summary>
        /// Which label HitTest last picked for dragging: 1 to 5 name rectangleF1 to rectangleF5,
        /// while zero or a negative value -i names slot i of RectangleFList. MoveHandleTo reads it
        /// when the text handle is moved.
        /// </summary>
        private int moveKb = 0; //拖放位置
        /// <summary>
        /// 配置文件中的顶点是否需要更改
        /// </summary>
        public Boolean pointChange = true; //配置文件中的顶点是否需要更改
        /// <summary>
        /// 点位置是否改变
        /// </summary>
        private bool SavePointChange; //点位置是否改变
        /// <summary>
        /// Names of the MeasureAttributes this tool should show, fetched in Draw from
        /// drawingProperties by drawToolType; when it stays null every label block in Draw is
        /// skipped and only the lines are drawn.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// The source object's array, assigned by Clone as a reference rather than a copy of its
        /// items; Draw falls back to it when drawingProperties has no entry for this tool.
        /// </summary>
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// Rotation of the summary labels, taken from the first segment in Draw and reused by
        /// HitTest and MoveHandleTo to map mouse points into that rotated frame.
        /// </summary>
        private double angle; //旋转角度
        /// <summary>
        /// 配置文件显示
        /// </summary>
        public Boolean configurationFile = false; //配置文件显示
        /// <summary>
        /// 矩形集合
        /// </summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>(); //矩形集合
        /// <summary>
        /// Set only by the first constructor when clone is true; while it is false, a Draw that
        /// finds no property list switches configurationFile on.
        /// </summary>
        private Boolean drawing; //是否为绘制objcet
        /// <summary>
        /// Source of the font, colours, line width, tick length and the two label-position codes
        /// linePositionP and linePositionL that Draw reads.
        /// </summary>
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulLine measureStyleModel;//样式

        /// <summary>
        /// Write-only; the new style takes effect at the next Draw.
        /// </summary>
        public PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulLine MeasureStyleModel
        {

            set { measureStyleModel = value; }
        }
        /// <summary>
        /// Cached hit-test shape built lazily by CreateObjects and released by Invalidate; the pen
        /// and region below share the same lifetime.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        /// <summary>
        /// Scratch values shared by HitTest and MoveHandleTo: the label angle of one segment and
        /// that segment's index num, computed as slot / 6.
        /// </summary>
        private double angle1 = 0; //旋转角度
        private int num = 0; //在旋转矩形坐标集合计算

        /// <summary>
        /// Total pixel length of all segments as of the last Draw; GetData reads it, so its values
        /// follow vertex edits only after the next paint.
        /// </summary>
        private double allLength = 0;
        /// <summary>
        /// 绘制方法
        /// </summary>
        private RectangleF rectangleF1 = new RectangleF(); // 绘制方法矩形
        private RectangleF rectangleF2 = new RectangleF(); // 中文矩形
        private RectangleF rectangleF3 = new RectangleF(); //英文矩形
        private RectangleF rectangleF4 = new RectangleF(); //平均截距
        private RectangleF rectangleF5 = new RectangleF(); //物理平均
        /// <summary>
        /// 最后绘制位置
        /// </summary>
        private Point pointL = new Point(); //最后绘制位置
        /// <summary>
        /// 是否位置点改变
        /// </summary>
        public bool mouseUpPointChange = false; //是否位置点改变

        /// <summary>
        /// 多段线尺寸的绘画类的构造函数
        /// </summary>
        /// <param name="surfaceBox">画布接口</param>
        /// <param name="x1">线段横坐标</param>
        /// <param name="y1">线段纵坐标</param>
        /// <param name="clone">是否克隆</param>
        public MeasureMulLine(ISurfaceBox surfaceBox, int x1, int y1, Boolean clone) : base(surfaceBox)
        {

            // 绘图对象类型
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureMulLine;
            // 选择测量工具
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureMulLine;
            // Starts empty; with clone false no vertex is added here, which lets Clone copy the
            // source's full vertex list without duplicating the first vertex.
            pointArray = new List<PointF>();
            if (clone)
            {
                drawing = true;
                // A new drawing starts with the given point as its first vertex, and drawing marks
                // the object as being drawn so Draw does not switch on configurationFile.
                pointArray.Add(new Point(x1, y1));
            }
            // 起点
            startPoint.X = x1;
            startPoint.Y = y1;

            // 像素物理单位
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            // 像素物理单位:毫米
            unitString = surfaceBox.GetPxPerUnit()[1];
            // GetPxPerUnit yields three strings: the MeasurementUnit name parsed into the enum
            // above, then the two texts reported as MeasureUnitCN and MeasureUnitEN.
            unit = surfaceBox.GetPxPerUnit()[2];
            // Physical length per pixel for the unit; when getMeasureInfo has no entry for it,
            // TryGetValue leaves unitLength at 0 and every physical value comes out 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();

        }



        /// <summary>
        /// 从配置文件读出后的构造函数
        /// </summary>
        /// <param name="surfaceBox">画布接口</param>
        /// <param name="points">顶点</param>
        /// <param name="parentStyleModel">样式</param>
        /// <param name="content">内容</param>
        public MeasureMulLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            // Rebuilds an object from stored vertices and a given style instead of the surface's
            // current style; points must hold at least one vertex because points[0] becomes
            // startPoint.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureMulLine;
            ISurfaceBox = surfaceBox;
            // A cast, so a style model of any other type throws InvalidCastException.
            measureStyleModel = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulLine)parentStyleModel;
            // 顶点
            this.pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            // 起点
            startPoint = points[0];
            // 像素物理单位
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            // 像素物理单位:毫米
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // Same unit lookup as the first constructor; a missing unit leaves unitLength at 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);


            // RectangleFList holds six label slots per segment: segment s uses slots 6s to 6s+5
            // for pixel length, physical length, pixel X, pixel Y, physical X and physical Y.
            // Three vertices give 12 empty slots, which must exist before Draw indexes them.
            for (int a = 0; a < (points.Count - 1) * 6; a++)
            {
                RectangleFList.Add(new RectangleF());
            }
            // Marks the object as loaded, so Draw lays the labels out once and then clears
            // pointChange; after that the saved label positions are kept.
            configurationFile = true;

        }

        /// <summary>
        /// Copies the object onto the same surface: vertices, label slots and the property list,
        /// then the base fields through FillDrawObjectFields.
        /// </summary>
        public override DrawObject Clone()
        {

            // With clone false the new pointArray stays empty, so the loop below adds every vertex
            // exactly once.
            MeasureMulLine measureMulLineClass = new MeasureMulLine(ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            measureMulLineClass.ISurfaceBox = ISurfaceBox;
            //深度复制，修改克隆对象不会改变原始对象
            foreach (PointF cc in pointArray)
            {
                measureMulLineClass.pointArray.Add(cc);
            }
            // The array is shared, not copied; the clone's Draw uses it only when
            // drawingProperties has no entry for the tool.
            if (drawingPropertiesList != null)
                measureMulLineClass.drawingPropertiesListClone = drawingPropertiesList;
            foreach (RectangleF b in RectangleFList)
            {
                // RectangleF is a value type, so saved label positions are copied into the clone
                // rather than shared with it.
                measureMulLineClass.RectangleFList.Add(b);
            }
            FillDrawObjectFields(measureMulLineClass);
            return measureMulLineClass;
        }

        /// <summary>
        /// Copies onto another surface through the loading constructor, which recomputes the units
        /// from surfaceBox and reuses this object's style model.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureMulLine measureMulLineClass = new MeasureMulLine(surfaceBox, GetPoints(), measureStyleModel, null);
            if (drawingPropertiesList != null)
                measureMulLineClass.drawingPropertiesListClone = drawingPropertiesList;
            foreach (RectangleF b in RectangleFList)
            {
                measureMulLineClass.RectangleFList.Add(b);
            }
            FillDrawObjectFields(measureMulLineClass);
            return measureMulLineClass;
        }
        /// <summary>
        /// 获取多段线的一些相关信息
        /// </summary>
        /// <returns>返回多段线的一些相关信息</returns>
        public override Dictionary<System.Enum, Object> GetData()
        {
            // 绘制方法
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"));
            // 中文物理单位
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            // 英文物理单位
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // 像素起始坐标x
            if (data.ContainsKey(MeasureAttributes.PixelStartX))
                data[MeasureAttributes.PixelStartX] = startPoint.X;
            else
                data.Add(MeasureAttributes.PixelStartX, startPoint.X);
            // 像素起始坐标y
            if (data.ContainsKey(MeasureAttributes.PixelStartY))
                data[MeasureAttributes.PixelStartY] = startPoint.Y;
            else
                data.Add(MeasureAttributes.PixelStartY, startPoint.Y);
            // 物理起始坐标x
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));
            // 物理起始坐标y
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));

            // 像素长度
            if (data.ContainsKey(MeasureAttributes.PixelLength))
                data[MeasureAttributes.PixelLength] = Math.Round(allLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelLength, Math.Round(allLength, decimalPlaces));

            // 物理长度，判断小数点位数是否够四位，不够补0
            String physical = Math.Round(allLength * unitLength, decimalPlaces).ToString();
            // Pads the rounded length to decimalPlaces digits after the point: with decimalPlaces
            // 4, 3 becomes "3.0000" and 12.5 becomes "12.5000"; a value that already has enough
            // digits is left as it is.
            if (physical.IndexOf(".") == -1)
            {
                // No point in the text: the first pass appends the point and a zero, every later
                // pass appends one more zero.
                for (int a = 0; a < decimalPlaces; a++)
                {
                    if (a == 0)
                        physical += ".";
                    physical += "0";
                }
            }
            else
            {
                // Digits already after the point; for "12.5" this is 4 - 2 - 1 = 1, so three zeros
                // are appended.
                int size = physical.Length - physical.IndexOf(".") - 1;
                if (size < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - size; i++)
                    {
                        physical += "0";
                    }
                }
            }
            // Physical values are stored as padded strings, while the pixel values stay numbers.
            if (data.ContainsKey(MeasureAttributes.PhysicalLength))
                data[MeasureAttributes.PhysicalLength] = physical;
            else
                data.Add(MeasureAttributes.PhysicalLength, physical);

            // 像素平均截距
            if (data.ContainsKey(MeasureAttributes.PixelAverageIntercept))
                data[MeasureAttributes.PixelAverageIntercept] = Math.Round(allLength / (pointArray.Count - 1), decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelAverageIntercept, Math.Round(allLength / (pointArray.Count - 1), decimalPlaces));

            // 物理单位平均截距，判断小数点位数是否够四位，不够补0
            physical = Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString();
            // Average per segment, total times unitLength over vertices minus one, padded the same
            // way: 30 px over 3 vertices with unitLength 0.5 gives 7.5, stored as "7.5000". With
            // one vertex the divisor is zero and the double division yields NaN.
            if (physical.IndexOf(".") == -1)
            {
                for (int a = 0; a < decimalPlaces; a++)
                {
                    if (a == 0)
                        physical += ".";
                    physical += "0";
                }
            }
            else
            {
                int size = physical.Length - physical.IndexOf(".") - 1;
                if (size < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - size; i++)
                    {
                        physical += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalAverage))
                data[MeasureAttributes.PhysicalAverage] = physical;
            else
                data.Add(MeasureAttributes.PhysicalAverage, physical);

            // Returns the inherited data dictionary itself; each call overwrites its entries with
            // the current values.
            return data;
        }


        /// <summary>
        /// 多段线尺寸的绘画函数
        /// </summary>
        /// <param name="g">绘画图形对象</param>
        public override void Draw(Graphics g)
        {
            // Rebuilt on every Draw with one padded physical length per segment, filled only when
            // a property list exists.
            lengthParagraphs = new List<string>();
            // One anchor per segment is added below; HitTest and MoveHandleTo check num against
            // rotationPoints.Count so they only touch segments recorded since this clear.
            rotationPoints.Clear();
            // TryGetValue sets drawingPropertiesList to null when the tool has no entry, which
            // leads to the fallback below.
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            if (drawingPropertiesList == null)
            {
                drawingPropertiesList = drawingPropertiesListClone;
                // When drawing is false the object switches into configuration mode here, so at
                // the end of this Draw pointChange is cleared and labels stop being relaid.
                if (!drawing)
                    configurationFile = true;
            }
            // SavePointChange is a one-shot request to relay labels; its entry is removed from
            // pointChangeObject at the end of this Draw.
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            // Graphics.Transform returns a copy, so saveTransform keeps the untouched matrix for
            // the final restore while saveTransformText can be rotated for the summary labels.
            System.Drawing.Drawing2D.Matrix saveTransform = g.Transform; // 当前的坐标系
            System.Drawing.Drawing2D.Matrix saveTransformText = g.Transform; // 当前的坐标系
            Font measureFont = new Font(measureStyleModel.font, measureStyleModel.fontSize); //设置字体，大小
            Brush measureBrush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));  //设置字体颜色
            // Local total that shadows the field; it is copied into the field after the loop.
            double allLength = 0; //总长度
            double pixelLength = 0; //像素长度
            SizeF p = new SizeF(); //用于文字长度转换
            // Next slot for each label kind in RectangleFList: each starts at its offset 0 to 5
            // and advances by 6 per segment, so segment s always uses slots 6s to 6s+5 whether or
            // not a label is shown.
            int RectangleFNumber = 0;
            int RectangleFNumberPixelLength = 1;
            int RectangleFNumberPixelStartX = 2;
            int RectangleFNumberPixelStartY = 3;
            int RectangleFNumberPhysicalStartX = 4;
            int RectangleFNumberPhysicalStartY = 5;

            // One pass per segment, from vertex i-1 to vertex i; with fewer than two vertices no
            // segment is drawn.
            for (int i = 1; i <= pointArray.Count - 1; i++)
            {

                //*****线段尺寸绘制*****//

                System.Drawing.Drawing2D.Matrix saveTransformA = g.Transform; // 当前的坐标系
                // Rotated copy for this segment's labels; saveTransformA restores the unrotated
                // matrix once they are drawn.
                System.Drawing.Drawing2D.Matrix saveTransformTextA = g.Transform; // 当前的坐标系
                // Row height is the font size plus half of it with integer division, and the base
                // gap is two thirds of the line width: fontSize 12 and lineWidth 3 give 18 and 2.
                int length = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                int length1 = measureStyleModel.lineWidth * 2 / 3;
                int length2 = length1;

                // length2 grows by one row for each enabled per-segment label, so the offset
                // anchors r1 and r2 sit further out as more labels stack up; with three labels and
                // the numbers above it is 2 + 54 = 56.
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                    {
                        length2 += length;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                    {
                        length2 += length;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                    {
                        length2 += length;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                    {
                        length2 += length;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                    {
                        length2 += length;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                    {
                        length2 += length;
                    }
                }

                PointF r1, r2;
                // GetAnglePoint is then given a point length2 + length1 to the right of each end
                // vertex, that vertex as centre, and the segment angle minus 90 when it is below
                // 90 or plus 90 otherwise.
                double rotationAngle = BasicCalculationHelper.Angle(pointArray[i - 1], pointArray[i], new PointF(pointArray[i - 1].X, pointArray[i].Y));
                if (rotationAngle < 90)
                    r1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i - 1].X + length2 + length1, (int)pointArray[i - 1].Y), pointArray[i - 1], rotationAngle - 90);
                else
                    r1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i - 1].X + length2 + length1, (int)pointArray[i - 1].Y), pointArray[i - 1], rotationAngle + 90);
                if (rotationAngle < 90)
                    r2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i].X + length2 + length1, (int)pointArray[i].Y), pointArray[i], rotationAngle - 90);
                else
                    r2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i].X + length2 + length1, (int)pointArray[i].Y), pointArray[i], rotationAngle + 90);
                // Midpoint of the two offset points, used when linePositionP is 1.
                PointF r = new PointF((r1.X + r2.X) / 2, (r1.Y + r2.Y) / 2);
                // linePositionP picks the anchor: 0, 1 and 2 are the offset start, middle and end;
                // 3, 4 and 5 are the start vertex, segment midpoint and end vertex.
                if (measureStyleModel.linePositionP == 0)
                    rotationPoint1 = r1;
                else if (measureStyleModel.linePositionP == 1)
                    rotationPoint1 = r;
                else if (measureStyleModel.linePositionP == 2)
                    rotationPoint1 = r2;
                else if (measureStyleModel.linePositionP == 3)
                    rotationPoint1 = pointArray[i - 1];
                else if (measureStyleModel.linePositionP == 4)
                    rotationPoint1 = new PointF((pointArray[i - 1].X + pointArray[i].X) / 2, (pointArray[i - 1].Y + pointArray[i].Y) / 2);
                else if (measureStyleModel.linePositionP == 5)
                    rotationPoint1 = pointArray[i];
                // Recorded in segment order, so entry s pairs with slots 6s to 6s+5 for hit
                // testing and dragging.
                rotationPoints.Add(rotationPoint1);



                // For angles of 90 or more the angle is recomputed with the segment reversed, and
                // that value is used both for the text rotation and later for the tick marks.
                if (rotationAngle < 90)
                {

                    saveTransformTextA.RotateAt((float)(rotationAngle), rotationPoint1);
                    g.Transform = saveTransformTextA;
                }
                else
                {
                    rotationAngle = BasicCalculationHelper.Angle(pointArray[i], pointArray[i - 1], new PointF(pointArray[i].X, pointArray[i - 1].Y));
                    saveTransformTextA.RotateAt((float)(rotationAngle), rotationPoint1);
                    g.Transform = saveTransformTextA;
                }





                // 测量文本
                Font font = new Font(measureStyleModel.font, measureStyleModel.fontSize); //设置字体，大小
                Brush brush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));  //设置字体颜色
                Pen linePen = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth); //设置画笔颜色和宽度
                linePen.DashStyle = (DashStyle)measureStyleModel.lineStyle;
                g.SmoothingMode = SmoothingMode.AntiAlias; //抗锯齿


                // 起点与终点的长度
                pixelLength = BasicCalculationHelper.GetDistance(pointArray[i - 1], pointArray[i], 10);
                // The segment's pixel length from GetDistance is also added to the running total.
                allLength += pixelLength;
                // Same row height and gap as above; length5 is the vertical position of the next
                // label below the anchor and grows by one row for each label laid out.
                int length3 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                int length4 = measureStyleModel.lineWidth * 2 / 3;
                int length5 = length4;
                if (drawingPropertiesList != null)
                {
                    // Each label follows one pattern: measure the text, and only while a layout
                    // flag is set (pointChange, SavePointChange, mouseUpPointChange or
                    // mouseUpAttribute) store a new size and a location centred on the anchor;
                    // otherwise the stored rectangle, possibly dragged by the user, is drawn
                    // unchanged.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                    {
                        RectangleF measureRectangleF1 = RectangleFList[RectangleFNumber];
                        p = g.MeasureString(Math.Round(pixelLength, decimalPlaces) + "px", font);
                        measureRectangleF1.Width = p.Width;
                        measureRectangleF1.Height = p.Height;
                        if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
                        {
                            // Centred horizontally on the anchor in the rotated frame: text 40
                            // wide with anchor X 100 and gap 2 starts at 100 + 2 - 20 = 82.
                            measureRectangleF1.Location = new PointF((int)rotationPoint1.X + length4 - (int)p.Width / 2, (int)rotationPoint1.Y + length5);
                            length5 += length3;
                            RectangleFList[RectangleFNumber] = measureRectangleF1;
                        }
                        g.DrawString(Math.Round(pixelLength, decimalPlaces) + "px", font, brush, RectangleFList[RectangleFNumber]);
                        // Moves on to this label kind's slot in the next segment.
                        RectangleFNumber += 6;
                    }
                    else
                    {
                        // A hidden label's slot is reset to an empty rectangle, which keeps the
                        // slot numbering intact and leaves it with zero size.
                        RectangleFList[RectangleFNumber] = new RectangleF();
                        RectangleFNumber += 6;
                    }
                    // 物理单位的长度，判断小数点位数是否够四位，不够补0   
                    String physical = Math.Round(pixelLength * unitLength, decimalPlaces).ToString();
                    // Same padding as in GetData: 2 with decimalPlaces 4 becomes "2.0000".
                    if (physical.IndexOf(".") == -1)
                    {
                        for (int a = 0; a < decimalPlaces; a++)
                        {
                            if (a == 0)
                                physical += ".";
                            physical += "0";
                        }
                    }
                    else
                    {
                        int size = physical.Length - physical.IndexOf(".") - 1;
                        if (size < decimalPlaces)
                        {
                            for (int i1 = 0; i1 < decimalPlaces - size; i1++)
                            {
                                physical += "0";
                            }
                        }
                    }
                    // Stored for every segment whether or not the physical length label is shown.
                    lengthParagraphs.Add(physical);
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                    {
                        RectangleF measureRectangleF1 = RectangleFList[RectangleFNumberPixelLength];
                        p = g.MeasureString(physical + unit, font);
                        measureRectangleF1.Width = p.Width;
                        measureRectangleF1.Height = p.Height;
                        if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
                        {
                            measureRectangleF1.Location = new PointF((int)rotationPoint1.X + length4 - (int)p.Width / 2, (int)rotationPoint1.Y + length5);
                            length5 += length3;
                            RectangleFList[RectangleFNumberPixelLength] = measureRectangleF1;
                        }
                        g.DrawString(physical + unit, font, brush, RectangleFList[RectangleFNumberPixelLength]);
                        RectangleFNumberPixelLength += 6;
                    }
                    else
                    {
                        RectangleFList[RectangleFNumberPixelLength] = new RectangleF();
                        RectangleFNumberPixelLength += 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                    {
                        RectangleF measureRectangleF1 = RectangleFList[RectangleFNumberPixelStartX];
                        // The labels named PixelStartX and PixelStartY show the coordinates of
                        // vertex i, the end of this segment; for the first segment that is the
                        // second vertex.
                        p = g.MeasureString(pointArray[i].X + "", font);
                        measureRectangleF1.Width = p.Width;
                        measureRectangleF1.Height = p.Height;
                        if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
                        {
                            measureRectangleF1.Location = new PointF((int)rotationPoint1.X + length4 - (int)p.Width / 2, (int)rotationPoint1.Y + length5);
                            length5 += length3;
                            RectangleFList[RectangleFNumberPixelStartX] = measureRectangleF1;
                        }
                        g.DrawString(pointArray[i].X + "", font, brush, RectangleFList[RectangleFNumberPixelStartX]);
                        RectangleFNumberPixelStartX += 6;
                    }
                    else
                    {
                        RectangleFList[RectangleFNumberPixelStartX] = new RectangleF();
                        RectangleFNumberPixelStartX += 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                    {
                        RectangleF measureRectangleF1 = RectangleFList[RectangleFNumberPixelStartY];
                        p = g.MeasureString(pointArray[i].Y + "", font);
                        measureRectangleF1.Width = p.Width;
                        measureRectangleF1.Height = p.Height;
                        if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
                        {
                            measureRectangleF1.Location = new PointF((int)rotationPoint1.X + length4 - (int)p.Width / 2, (int)rotationPoint1.Y + length5);
                            length5 += length3;
                            RectangleFList[RectangleFNumberPixelStartY] = measureRectangleF1;
                        }
                        g.DrawString(pointArray[i].Y + "", font, brush, RectangleFList[RectangleFNumberPixelStartY]);
                        RectangleFNumberPixelStartY += 6;
                    }
                    else
                    {
                        RectangleFList[RectangleFNumberPixelStartY] = new RectangleF();
                        RectangleFNumberPixelStartY += 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                    {
                        RectangleF measureRectangleF1 = RectangleFList[RectangleFNumberPhysicalStartX];
                        // Physical coordinates are rounded but not padded, unlike the physical
                        // length.
                        p = g.MeasureString(Math.Round(pointArray[i].X * unitLength, decimalPlaces) + "", font);
                        measureRectangleF1.Width = p.Width;
                        measureRectangleF1.Height = p.Height;
                        if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
                        {
                            measureRectangleF1.Location = new PointF((int)rotationPoint1.X + length4 - (int)p.Width / 2, (int)rotationPoint1.Y + length5);
                            length5 += length3;
                            RectangleFList[RectangleFNumberPhysicalStartX] = measureRectangleF1;
                        }
                        g.DrawString(Math.Round(pointArray[i].X * unitLength, decimalPlaces) + "", font, brush, RectangleFList[RectangleFNumberPhysicalStartX]);
                        RectangleFNumberPhysicalStartX += 6;
                    }
                    else
                    {
                        RectangleFList[RectangleFNumberPhysicalStartX] = new RectangleF();
                        RectangleFNumberPhysicalStartX += 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                    {
                        RectangleF measureRectangleF1 = RectangleFList[RectangleFNumberPhysicalStartY];
                        p = g.MeasureString(Math.Round(pointArray[i].Y * unitLength, decimalPlaces) + "", font);
                        measureRectangleF1.Width = p.Width;
                        measureRectangleF1.Height = p.Height;
                        if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
                        {
                            measureRectangleF1.Location = new PointF((int)rotationPoint1.X + length4 - (int)p.Width / 2, (int)rotationPoint1.Y + length5);
                            length5 += length3;
                            RectangleFList[RectangleFNumberPhysicalStartY] = measureRectangleF1;
                        }
                        g.DrawString(Math.Round(pointArray[i].Y * unitLength, decimalPlaces) + "", font, brush, RectangleFList[RectangleFNumberPhysicalStartY]);
                        RectangleFNumberPhysicalStartY += 6;
                    }
                    else
                    {
                        RectangleFList[RectangleFNumberPhysicalStartY] = new RectangleF();
                        RectangleFNumberPhysicalStartY += 6;
                    }

                }


                // Back to the unrotated frame before the ruler lines, which are drawn in image
                // coordinates.
                g.Transform = saveTransformA;
                saveTransformTextA.Dispose();
                //*****标尺的绘制部分*****//
                PointF LineStart, LineEnd, LineStart1, LineEnd1;
                // Tick ends: points vLineLength above and below each end vertex are passed to
                // GetAnglePoint with the segment angle, and a line joins each pair; the segment
                // itself is drawn after them.
                LineStart = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i - 1].X, pointArray[i - 1].Y + measureStyleModel.vLineLength), pointArray[i - 1], rotationAngle);
                LineEnd = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i - 1].X, pointArray[i - 1].Y - measureStyleModel.vLineLength), pointArray[i - 1], rotationAngle);
                LineStart1 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i].X, pointArray[i].Y + measureStyleModel.vLineLength), pointArray[i], rotationAngle);
                LineEnd1 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i].X, pointArray[i].Y - measureStyleModel.vLineLength), pointArray[i], rotationAngle);

                g.DrawLine(linePen, LineStart.X, LineStart.Y, LineEnd.X, LineEnd.Y);
                g.DrawLine(linePen, LineStart1.X, LineStart1.Y, LineEnd1.X, LineEnd1.Y);
                g.DrawLine(linePen, pointArray[i - 1], pointArray[i]);
                linePen.Dispose();
            }
            // Publishes the total for GetData.
            this.allLength = allLength;

            // Summary labels need a first segment; with fewer than two vertices the transform
            // stays unrotated and rotationPoint and angle keep their previous values.
            if (pointArray.Count > 1)
            {
                // Same offset construction as the segment labels, but for the first segment only,
                // with the offset grown by the enabled summary labels.
                angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));
                int length6 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                int length7 = measureStyleModel.lineWidth * 2 / 3;
                int length8 = length7;
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                    {
                        length8 += length6;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                    {
                        length8 += length6;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        length8 += length6;
                    }
                    // This branch adds nothing, so only four of the five summary labels push the
                    // offset anchors outward.
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        length8 += length6;
                    }
                }


                PointF symbol1, symbol2;
                if (angle < 90)
                    symbol1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + length8 + length7, (int)pointArray[0].Y), pointArray[0], angle - 90);
                else
                    symbol1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + length8 + length7, (int)pointArray[0].Y), pointArray[0], angle + 90);
                if (angle < 90)
                    symbol2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + length8 + length7, (int)pointArray[1].Y), pointArray[1], angle - 90);
                else
                    symbol2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + length8 + length7, (int)pointArray[1].Y), pointArray[1], angle + 90);
                PointF symbolCenter = new PointF((symbol1.X + symbol2.X) / 2, (symbol1.Y + symbol2.Y) / 2);
                // linePositionL chooses among the same six kinds of anchor as linePositionP, built
                // from the first segment.
                if (measureStyleModel.linePositionL == 0)
                    rotationPoint = symbol1;
                else if (measureStyleModel.linePositionL == 1)
                    rotationPoint = symbolCenter;
                else if (measureStyleModel.linePositionL == 2)
                    rotationPoint = symbol2;
                else if (measureStyleModel.linePositionL == 3)
                    rotationPoint = pointArray[0];
                else if (measureStyleModel.linePositionL == 4)
                    rotationPoint = new PointF((pointArray[0].X + pointArray[1].X) / 2, (pointArray[0].Y + pointArray[1].Y) / 2);
                else if (measureStyleModel.linePositionL == 5)
                    rotationPoint = pointArray[1];



                if (angle < 90)
                {

                    // Unlike the segment labels, this rotation stays on g until the final restore,
                    // so everything drawn below is in the summary frame.
                    saveTransformText.RotateAt((float)(angle), new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = saveTransformText;
                }
                else
                {
                    angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    saveTransformText.RotateAt((float)(angle), new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = saveTransformText;
                }
            }


            // Summary layout runs only under the same flags as the segment labels; otherwise
            // rectangleF1 to rectangleF5 keep their stored, possibly dragged, locations.
            if (pointChange == true || SavePointChange == true || mouseUpPointChange == true || mouseUpAttribute == true)
            {
                int length9 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                int length10 = measureStyleModel.lineWidth * 2 / 3;
                // Stacking starts one row above the gap (2 - 18 = -16 with the earlier numbers)
                // when the anchor is an offset point, or at the gap itself when linePositionL 3, 4
                // or 5 puts it on the line; rows go average intercept, physical average, method,
                // unit name, unit symbol.
                int length11 = length10 - length9;
                if (measureStyleModel.linePositionL == 3 || measureStyleModel.linePositionL == 4 || measureStyleModel.linePositionL == 5)
                    length11 = length10;
                // The text handle sits on the summary anchor until a label drag moves it.
                pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                    {
                        p = g.MeasureString(Math.Round(allLength / (pointArray.Count - 1), decimalPlaces) + "px", measureFont);
                        rectangleF4.Location = new Point((int)rotationPoint.X + length10 - (int)p.Width / 2, (int)rotationPoint.Y + length11);
                        length11 += length9;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                    {
                        // Padded like the length; here only its measured width is needed to centre
                        // the label.
                        String physical = Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString();
                        if (physical.IndexOf(".") == -1)
                        {
                            for (int a = 0; a < decimalPlaces; a++)
                            {
                                if (a == 0)
                                    physical += ".";
                                physical += "0";
                            }
                        }
                        else
                        {
                            int size = physical.Length - physical.IndexOf(".") - 1;
                            if (size < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - size; i++)
                                {
                                    physical += "0";
                                }
                            }
                        }
                        p = g.MeasureString(physical + unit, measureFont);
                        rectangleF5.Location = new Point((int)rotationPoint.X + length10 - (int)p.Width / 2, (int)rotationPoint.Y + length11);
                        length11 += length9;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        p = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text").ToString(), measureFont);
                        rectangleF1.Location = new Point((int)rotationPoint.X + length10 - (int)p.Width / 2, (int)rotationPoint.Y + length11);
                        length11 += length9;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        p = g.MeasureString(unitString.ToString(), measureFont);
                        rectangleF2.Location = new Point((int)rotationPoint.X + length10 - (int)p.Width / 2, (int)rotationPoint.Y + length11);
                        length11 += length9;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        p = g.MeasureString(unit.ToString(), measureFont);
                        rectangleF3.Location = new Point((int)rotationPoint.X + length10 - (int)p.Width / 2, (int)rotationPoint.Y + length11);
                        length11 += length9;
                    }
                }



            }
            // Drawing pass for the summary labels: sizes are refreshed every time, locations come
            // from the layout above or from earlier drags, and a hidden label's rectangle is reset
            // to empty.
            if (drawingPropertiesList != null)
            {
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                {
                    p = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text").ToString(), measureFont);

                    rectangleF1.Width = p.Width;
                    rectangleF1.Height = p.Height;
                    g.DrawString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text").ToString(), measureFont, measureBrush, rectangleF1);
                }
                else
                {
                    rectangleF1 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                {
                    p = g.MeasureString(unitString.ToString(), measureFont);

                    rectangleF2.Width = p.Width;
                    rectangleF2.Height = p.Height;
                    g.DrawString(unitString.ToString(), measureFont, measureBrush, rectangleF2);
                }
                else
                {
                    rectangleF2 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                {
                    p = g.MeasureString(unit.ToString(), measureFont);

                    rectangleF3.Width = p.Width;
                    rectangleF3.Height = p.Height;
                    g.DrawString(unit.ToString(), measureFont, measureBrush, rectangleF3);
                }
                else
                {
                    rectangleF3 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                {
                    // Average pixel intercept is the total length over vertices minus one.
                    p = g.MeasureString(Math.Round(allLength / (pointArray.Count - 1), decimalPlaces) + "px", measureFont);

                    rectangleF4.Width = p.Width;
                    rectangleF4.Height = p.Height;
                    g.DrawString(Math.Round(allLength / (pointArray.Count - 1), decimalPlaces) + "px", measureFont, measureBrush, rectangleF4);
                }
                else
                {
                    rectangleF4 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                {
                    String physical = Math.Round(allLength * unitLength / (pointArray.Count - 1), decimalPlaces).ToString();
                    if (physical.IndexOf(".") == -1)
                    {
                        for (int a = 0; a < decimalPlaces; a++)
                        {
                            if (a == 0)
                                physical += ".";
                            physical += "0";
                        }
                    }
                    else
                    {
                        int size = physical.Length - physical.IndexOf(".") - 1;
                        if (size < decimalPlaces)
                        {
                            for (int i = 0; i < decimalPlaces - size; i++)
                            {
                                physical += "0";
                            }
                        }
                    }

                    p = g.MeasureString(physical + unit, measureFont);

                    rectangleF5.Width = p.Width;
                    rectangleF5.Height = p.Height;
                    g.DrawString(physical + unit, measureFont, measureBrush, rectangleF5);
                }
                else
                {
                    rectangleF5 = new RectangleF();
                }
            }

            // Restores the matrix saved before any rotation and disposes the rotated copy.
            g.Transform = saveTransform;
            saveTransformText.Dispose();
            // A loaded object lays its labels out once; an object being drawn keeps relaying them
            // while pointChange stays true.
            if (configurationFile == true)
                pointChange = false;
            // mouseUpAttribute and the tool's pointChangeObject entry are one-shot requests
            // consumed by this Draw.
            mouseUpAttribute = false;
            pointChangeObject.Remove(drawToolType);
        }

        /// <summary>
        /// Stores the mouse-up state; when true, the next Draw relays every label.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }

        /// <summary>
        /// 添加多段线的顶点
        /// </summary>
        /// <param name="point">多段线的顶点</param> 
        public void AddPoint(Point point)
        {
            // Point converts implicitly to PointF; no label slots are added to RectangleFList
            // here.
            pointArray.Add(point);
        }


        /// <summary>
        /// 尺寸会返回尺寸控制手柄的数量
        /// </summary>　
        public override int HandleCount
        {
            get
            {
                // One handle per vertex plus one text handle for dragging labels: 3 vertices give
                // 4 handles, handle 4 being the text handle.
                return pointArray.Count + 1;
            }
        }
        /// <summary>
        /// 获取手柄处的位置
        /// </summary>
        /// <param name="handleNumber">手柄编号</param>
        /// <returns>手柄处的位置信息</returns>
        public override PointF GetHandle(int handleNumber)
        {

            // Out-of-range numbers are clamped: below 1 becomes 1, above the vertex count becomes
            // the last vertex, except vertex count + 1, the text handle. With 3 vertices, 0 gives
            // vertex 1, 7 gives vertex 3 and 4 gives pointL.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;

            // The text handle reports pointL, last set by Draw, HitTest or a label drag.
            if (handleNumber == pointArray.Count + 1)
                return pointL;
            return pointArray[handleNumber - 1];
        }

        /// <summary>
        /// 显示手柄样式
        /// </summary>
        /// <param name="handleNumber">手柄编号</param>
        /// <returns>返回对应手柄编号的手柄样式</returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle, the text handle included, shows the same handleCursor.
            return handleCursor;
        }

        // 求足点
        private Point GetInsectPoint(Point pt1, Point pt2, int insectPtY)
        {
            // Returns the point on the line through pt1 and pt2 at height insectPtY: (0,0) and
            // (10,20) with Y 8 give k 2, b 0 and X 4.
            Point ptInsect = new Point();
            float k = 0;
            // Vertical line: X is fixed and any Y lies on it.
            if (pt1.X == pt2.X)
            {
                ptInsect.X = pt1.X;
                ptInsect.Y = insectPtY;
                return ptInsect;
            }
            else if (pt1.Y == pt2.Y && pt1.Y != insectPtY)
            {
                // A horizontal line away from the requested Y never reaches it, so the default
                // point (0, 0) is returned.
                return ptInsect;
            }
            else if (pt1.Y == pt2.Y && pt1.Y == insectPtY)
            {
                // A horizontal line at the requested Y: pt1's X is used.
                ptInsect.X = pt1.X;
                ptInsect.Y = insectPtY;
                return ptInsect;
            }
            else
            {
                k = (pt2.Y - pt1.Y) / (float)(pt2.X - pt1.X);
                float b = pt1.Y - k * pt1.X;

                // X is truncated toward zero when stored in the Point.
                float insectPtX = (insectPtY - b) / k;

                ptInsect.X = (int)insectPtX;
                ptInsect.Y = insectPtY;

                return ptInsect;
            }
        }

        /// <summary>
        /// 设置手柄指定位置
        /// </summary>
        /// <param name="point">手柄的坐标信息</param>
        /// <param name="handleNumber">手柄编号</param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            //*****原始线坐标移动*****//
            double k = 0;

            // Same clamping as GetHandle.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;

            // Handles above 2 are either the text handle or a vertex from the third on; handles 1
            // and 2 go to the else branch, which applies no direction constraint.
            if (handleNumber > 2)
            {
                if (handleNumber == pointArray.Count + 1)
                {
                    // *****文本尺寸移动*****//

                    if (moveKb == 1 || moveKb == 2 || moveKb == 3 || moveKb == 4 || moveKb == 5){
                    // moveKb 1 to 5 came from HitTest on a summary label; the mouse point is
                    // mapped into that label's rotated frame so its difference from pointL matches
                    // the frame the rectangle lives in.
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
                        }else{
                    // Otherwise moveKb is -i for slot i: the loop finds that slot, recomputes its
                    // segment's label angle from the two vertices, reversing the segment when the
                    // angle exceeds 90, and offsets it. moveKb 0, its initial value, selects slot
                    // 0.
                    for (int i = 0; i < RectangleFList.Count; i++)
                    {
                        num = i / 6;
                        if (num + 1 < pointArray.Count)
                        {
                            angle1 = BasicCalculationHelper.Angle(pointArray[num], pointArray[num + 1], new PointF(pointArray[num].X, pointArray[num + 1].Y));
                            if (angle1 > 90)
                            {
                                angle1 = BasicCalculationHelper.Angle(pointArray[num + 1], pointArray[num], new PointF(pointArray[num + 1].X, pointArray[num].Y));
                            }
                        }
                        RectangleF measureRectangleF1 = RectangleFList[i];
                        // Slots of segments with no anchor recorded in the last Draw are skipped.
                        if (moveKb == -i && num < rotationPoints.Count)
                        {
                            point = SetOffsetAfterRotation(point, rotationPoints[num], angle1);
                            measureRectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y);
                            RectangleFList[i] = measureRectangleF1;
                            break;
                        }


                    }
                    }
                    // Keeps the mapped point so the next move offsets only by the new difference.
                    pointL = point;
                }
                else
                {
                    // A vertex from the third on is constrained by the direction of the first
                    // segment, which these handles never change.
                    mouseUpPointChange = true;
                    //*****斜线移动*****//
                    if (pointArray[0].X != pointArray[1].X && pointArray[0].Y != pointArray[1].Y)
                    {
                        // Diagonal first segment with slope k: at |k| of 1 or more the point is
                        // put on the first segment's line at the mouse Y through GetInsectPoint;
                        // otherwise its Y follows slope k through the previous vertex, so k 0.5,
                        // previous vertex (10, 10) and mouse X 30 give Y 20.
                        k = (double)(pointArray[1].Y - pointArray[0].Y) / (double)(pointArray[1].X - pointArray[0].X);
                        if (Math.Abs(k) >= 1)
                            point = GetInsectPoint(new Point((int)pointArray[0].X, (int)pointArray[0].Y), new Point((int)pointArray[1].X, (int)pointArray[1].Y), point.Y);
                        else
                            point.Y = (int)(k * (point.X - pointArray[handleNumber - 2].X) + pointArray[handleNumber - 2].Y);
                        // Only i equal to handleNumber acts; it moves slots 6i-12 to 6i-7, the six
                        // labels of the segment ending at the moved vertex, by that vertex's
                        // displacement. Handle 3 moves slots 6 to 11.
                        for (int i = 1; i <= RectangleFList.Count; i++)
                        {
                            if (i == handleNumber)
                            {
                                RectangleF measureRectangleF = RectangleFList[i * 6 - 12];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 12] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 11];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 11] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 10];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 10] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 9];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 9] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 8];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 8] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 7];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 7] = measureRectangleF;
                            }

                        }
                        // The vertex is written after its labels are offset, because the offset is
                        // measured from the old position.
                        pointArray[handleNumber - 1] = point;
                    }

                    //*****竖线*****************//
                    if (pointArray[0].X == pointArray[1].X)
                    {
                        // Vertical first segment: the vertex is held to the first vertex's X and
                        // its labels follow by the same displacement.
                        point.X = (int)pointArray[0].X;
                        for (int i = 1; i <= RectangleFList.Count; i++)
                        {
                            if (i == handleNumber)
                            {
                                RectangleF measureRectangleF = RectangleFList[i * 6 - 12];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 12] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 11];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 11] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 10];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 10] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 9];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 9] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 8];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 8] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 7];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 7] = measureRectangleF;

                            }
                        }
                        pointArray[handleNumber - 1] = point;
                    }
                    //*****横线*****************//
                    if (pointArray[0].Y == pointArray[1].Y)
                    {
                        // Horizontal first segment: the vertex is held to the first vertex's Y. If
                        // the first two vertices coincide, both this and the vertical block run.
                        point.Y = (int)pointArray[0].Y;
                        for (int i = 1; i <= RectangleFList.Count; i++)
                        {
                            if (i == handleNumber)
                            {
                                RectangleF measureRectangleF = RectangleFList[i * 6 - 12];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 12] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 11];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 11] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 10];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 10] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 9];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 9] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 8];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 8] = measureRectangleF;

                                measureRectangleF = RectangleFList[i * 6 - 7];
                                measureRectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                                RectangleFList[i * 6 - 7] = measureRectangleF;
                            }
                        }
                        pointArray[handleNumber - 1] = point;
                    }

                }
            }
            else
            {
                // Handle 1 drags the summary labels, which are anchored on the first segment, by
                // the first vertex's displacement.
                if (handleNumber == 1)
                {
                    mouseUpPointChange = true;
                    rectangleF1.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF2.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF3.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF4.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF5.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);

                }
                else if (handleNumber == 2)
                {
                    // Handle 2 moves the first segment's six labels, slots 0 to 5, by the second
                    // vertex's displacement, so RectangleFList must hold at least six entries.
                    RectangleF measureRectangleF = RectangleFList[0];
                    measureRectangleF.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    RectangleFList[0] = measureRectangleF;
                    measureRectangleF = RectangleFList[1];
                    measureRectangleF.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    RectangleFList[1] = measureRectangleF;
                    measureRectangleF = RectangleFList[2];
                    measureRectangleF.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    RectangleFList[2] = measureRectangleF;
                    measureRectangleF = RectangleFList[3];
                    measureRectangleF.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    RectangleFList[3] = measureRectangleF;
                    measureRectangleF = RectangleFList[4];
                    measureRectangleF.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    RectangleFList[4] = measureRectangleF;
                    measureRectangleF = RectangleFList[5];
                    measureRectangleF.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    RectangleFList[5] = measureRectangleF;

                }
                mouseUpPointChange = true;
                // Handles 1 and 2 take the mouse point unchanged.
                pointArray[handleNumber - 1] = point;

            }
            // Keeps startPoint on the first vertex and drops the cached hit region so it is
            // rebuilt from the new vertices.
            startPoint = pointArray[0];
            Invalidate();
        }

        /// <summary>
        /// Moves the whole object: vertices, the text handle, the summary labels and every segment
        /// label shift by the same amount, so labels keep their place relative to the line.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {

            for (int i = 0; i < pointArray.Count; i++)
            {
                // Both deltas pass through ISurfaceBox.UnscaleScalar before being added to each
                // vertex.
                PointF mmc = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = mmc;
            }

            startPoint = pointArray[0];
            //*****文本移动*****//
            int epo = this.ISurfaceBox.UnscaleScalar(deltaX);
            // epo and deltaXC hold the converted X and Y deltas, the same values applied to the
            // vertices above.
            int deltaXC = this.ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += epo;
            pointL.Y += deltaXC;

            rectangleF1.Offset(epo, deltaXC);
            rectangleF2.Offset(epo, deltaXC);
            rectangleF3.Offset(epo, deltaXC);
            rectangleF4.Offset(epo, deltaXC);
            rectangleF5.Offset(epo, deltaXC);
            // RectangleF is a value type, so each slot is copied, offset and written back.
            for (int a = 0; a < RectangleFList.Count; a++)
            {
                RectangleF rectangleF = RectangleFList[a];
                rectangleF.Offset(epo, deltaXC);
                RectangleFList[a] = rectangleF;
            }
            Invalidate();
        }
        /// <summary>
        /// 保存多段线尺寸
        /// 保存内容:顶点，顶点，...,ParentDrawObject对象数据
        /// </summary>
        /// <param name="info">保存数据的集合</param>
        /// <param name="orderNumber">保存对象序号</param>
        public override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // 1.保存顶点，写入顶点的个数
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLength, orderNumber), pointArray.Count);
            // 2.循环写入顶点
            int i = 0;
            // Keys are "Length" plus orderNumber for the count and "Point{order}-{index}" per
            // vertex: object 3 with two vertices writes Length3, Point3-0 and Point3-1.
            foreach (PointF a in pointArray)
            {
                info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", entryPoint, orderNumber, i++), a);
            }
            // 3.保存ParentDrawObject对象数据
            base.SaveToStream(info, orderNumber);
        }
        /// <summary>
        /// 读取多段线尺寸
        /// </summary>
        /// <param name="info">保存数据的集合</param>
        /// <param name="orderNumber">保存对象序号</param>
        public override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            // 1.赋值顶点，给顶点的个数赋值
            PointF point;
            // Reads the count under the same key SaveToStream wrote, then each vertex by its
            // index.
            int pointCount = info.GetInt32(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLength, orderNumber));
            // 2. 循环赋值顶点
            for (int i = 0; i < pointCount; i++)
            {
                point = (PointF)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", entryPoint, orderNumber, i), typeof(PointF));
                // Appends, so any vertices already in pointArray stay in front of the loaded ones.
                pointArray.Add(point);
            }
            // 3.赋值ParentDrawObject对象数据
            base.LoadFromStream(info, orderNumber);
        }


        /// <summary>
        /// Builds the hit-test path and region once; later calls return early until Invalidate
        /// clears AreaPath.
        /// </summary>
        protected virtual void CreateObjects()
        {
            if (AreaPath != null) return;

            AreaPath = new GraphicsPath();
            // The hit area is the axis-aligned box around the vertices, not the line itself. When
            // the box is flat in one direction, the line widened by the line width is used.
            RectangleF boundingBox = GetBoundingBox();
            // The rectangle is used when both sides are positive, and also when both are zero
            // because every vertex falls in one pixel; only a box with exactly one zero side takes
            // the widened-line path.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                // Kept in AreaPen so Invalidate can dispose it later.
                AreaPen = new Pen(Color.Black, measureStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();

            // The region is what PointInObject and IntersectsWith test against.
            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// Releases the cached path, pen and region; any change to the vertices calls it so the
        /// next hit test rebuilds them from current positions.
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

        /// <summary>
        /// Plain accessors over the cached hit-test objects that CreateObjects fills and Invalidate
        /// clears.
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

        /// <summary>
        /// Draw the selection handles for the object
        /// </summary>
        /// <param name="g">Graphics instance to do the drawing</param>
        public override void DrawTracker(Graphics g)
        {
            // Handles are drawn only while the object is selected.
            if (!Selected) return;

            SolidBrush br = new SolidBrush(Color.Black);

            // 文本的控制点透明显示
            for (int i = 1; i <= HandleCount; i++)
            {
                // The last handle is the text handle; it is filled transparent, so it is still
                // found by HitTest through its handle rectangle but shows no square.
                if (i == HandleCount)
                    br = new SolidBrush(Color.Transparent);
                g.FillRectangle(br, GetHandleRectangle(i));
            }
            br.Dispose();
            RectangleF rectangle = GetBoundingBox();
        }

        /// <summary>
        /// Checks if a point is on the object.
        /// </summary>
        /// <param name="point">Point to check</param>
        /// <returns>-1 if not in object, 0 if on a non-moving part of the object, 1...n if on a handle</returns>
        public override int HitTest(Point point)
        {
            // Order matters: handle squares win over labels, summary labels over segment labels,
            // and labels over the line body. Each label hit returns the text handle number, so a
            // following MoveHandleTo with that number takes its label branch.
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // Summary labels are tested in the frame rotated about rotationPoint by angle; a
                // hit stores the mapped point in pointL as the drag origin and records the label
                // in moveKb.
                if (GetRectanglePosition(rectangleF1, point, rotationPoint, angle))
                {//保存Handle最后位置，与MoveHandleTo函数连用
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


                // Segment label slots, six per segment: num = i / 6 gives the segment, whose angle
                // is rebuilt from its vertices and whose anchor comes from rotationPoints. Slot 8
                // belongs to segment 1.
                for (int i = 0; i < RectangleFList.Count; i++)
                {
                    num = i / 6;
                    RectangleF rectangle = RectangleFList[i];
                    if (num + 1 < pointArray.Count && num < rotationPoints.Count)
                    {
                        angle1 = BasicCalculationHelper.Angle(pointArray[num], pointArray[num + 1], new PointF(pointArray[num].X, pointArray[num + 1].Y));
                        if (angle1 > 90)
                        {
                            angle1 = BasicCalculationHelper.Angle(pointArray[num + 1], pointArray[num], new PointF(pointArray[num + 1].X, pointArray[num].Y));
                        }
                        if (GetRectanglePosition(rectangle, point, rotationPoints[num], angle1))
                        {

                            pointL = SetOffsetAfterRotation(point, rotationPoints[num], angle1);
                            // Stored negated so it cannot collide with the summary codes 1 to 5.
                            moveKb = -i;
                            return pointArray.Count + 1;
                        }
                    }
                }
            }
            // Not on a handle or label: 0 inside the cached area, -1 outside it.
            if (PointInObject(point))
                return 0;

            return -1;
        }
        /// <summary>
        /// 判断一个点是否包含在尺寸对象中
        /// </summary>
        /// <param name="point">Point to check</param>
        /// <returns>true表示包含，false表示不包含</returns>
        protected override bool PointInObject(Point point)
        {
            // Rebuilds the cached region if an earlier edit invalidated it.
            CreateObjects();

            return AreaRegion.IsVisible(point);
        }
        /// <summary>
        /// 判断尺寸对象是否与区域相交
        /// </summary>
        /// <param name="rectangle">Rectangle to test with</param>
        /// <returns>true if within the rectangle, otherwise false</returns>
        public override Boolean IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            // Region.IsVisible with a rectangle is true when any part of the rectangle overlaps
            // the region.
            return AreaRegion.IsVisible(rectangle);
        }
        /// <summary>
        /// 返回尺寸控制点区域以外的区域
        /// </summary>
        /// <returns>控制点区域以外的区域</returns>
        public override RectangleF GetBoundingBox()
        {
            // Axis-aligned box over all vertices with each coordinate truncated to int: (10.7, 5)
            // and (3.2, 9.9) give X 3, Y 5, width 7 and height 4. An empty vertex list gives an
            // empty box at the origin.
            Rectangle Rectangle;
            int x1 = 0;
            int x2 = 0;
            int y1 = 0;
            int y2 = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    x1 = x2 = (int)pointArray[i].X;
                    y1 = y2 = (int)pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > x2) x2 = (int)pointArray[i].X;
                    if (pointArray[i].X < x1) x1 = (int)pointArray[i].X;
                    if (pointArray[i].Y > y2) y2 = (int)pointArray[i].Y;
                    if (pointArray[i].Y < y1) y1 = (int)pointArray[i].Y;
                }
            }
            Rectangle = new Rectangle(x1, y1, x2 - x1, y2 - y1);
            return Rectangle;
        }

        /// <summary>
        /// Appends a vertex during drawing, the same as AddPoint.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            AddPoint(p);
        }

        /// <summary>
        /// Only sets endPoint; the vertex list is left unchanged.
        /// </summary>
        internal void setEndPoint(Point p)
        {
            endPoint = p;
        }

        /// <summary>
        /// [务必实现]获取图形的点
        /// </summary> 
        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy, so a caller that changes it changes this object's
            // vertices without Invalidate being called.
            return this.pointArray;
        }

        /// <summary>
        /// [务必实现]获取图形的样式
        /// </summary> 
        public override ParentStyleModel GetStyle()
        {
            // The style model this object draws with, the same one Clone(ISurfaceBox) hands to the
            // copy.
            return measureStyleModel;
        }

    }
}
