/*
 * Measures the angle between two line segments defined by four points on the canvas and draws
 * selected measurement labels next to them. Points accumulate in pointArray through AddPoint while
 * drawing, and Draw renders in stages: the first segment at two points, a dotted connector at
 * three, and at four the second segment, the angle and the labels. Label positions are recomputed
 * only when one of several change flags is set. Labels are drawn in a frame rotated about the
 * first point, so HitTest and MoveHandleTo pass the pointer through the same pivot and angle to
 * let a label be dragged by an extra handle. Move, MoveHandleTo and Invalidate keep points, label
 * rectangles and the lazily built hit-test region in step, and GetData exports the latest values
 * keyed by MeasureAttributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.PropertyWindow.PropertyColumn;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Windows.Forms;
using PaintDotNet.Annotation.PropertyWindow;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Annotation.Attributes;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using PaintDotNet.Base.CommTool;
using MeasureFourPointAngleModel = PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureFourPointAngle;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Handles are numbered 1 to pointArray.Count for the points, plus one more (pointArray.Count +
    /// 1) that stands for the draggable label at pointL; with four points that extra handle is 5,
    /// which is why MoveHandleTo treats handleNumber below 5 as a point.
    /// </summary>
    public class MeasureFourPointAngle : MeasureDrawObject
    {

        /// <summary>
        /// 两条线之间的角度
        /// </summary>
        private double fourPointAngle = 0;


        /// <summary>
        /// 存储绘制的点
        /// </summary>
        public List<PointF> pointArray;      

        /// <summary>
        /// Cached path of the bounding box, built lazily by CreateObjects and disposed by
        /// Invalidate whenever points move, so the next hit test rebuilds it.
        /// </summary>
        private GraphicsPath areaPath = null;
        /// <summary>
        /// 图形路径
        /// </summary>
        protected GraphicsPath AreaPath
        {
            get { return areaPath; }
            set { areaPath = value; }
        }

        private Pen areaPen = null;

        /// <summary>
        /// 设置或获取线条和填充区域的画笔。
        /// </summary>
        protected Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }
        /// <summary>
        /// Region made from areaPath in CreateObjects; IntersectsWith tests against it, so it must
        /// be rebuilt after Invalidate clears it.
        /// </summary>
        private Region areaRegion = null;
        /// <summary>
        /// 图形区域
        /// </summary>
        protected Region AreaRegion
        {
            get { return areaRegion; }
            set { areaRegion = value; }
        }


        /// <summary>
        /// Supplies font, font size, text colour, line colour, width and dash style to Draw; the
        /// property is write-only, and GetStyle is the way to read the model back.
        /// </summary>
        private MeasureFourPointAngleModel measureStyleModel;
        /// <summary>
        /// 样式设置面板
        /// </summary>
        public MeasureFourPointAngleModel MeasureStyleModel
        {
            set
            {
                measureStyleModel = value;
            }
        }


        /// <summary>
        /// 存储测量方法的矩形
        /// </summary>
        private RectangleF rectangleF1 = new RectangleF();
        /// <summary>
        /// 存储中文单位的矩形
        /// </summary>
        private RectangleF rectangleF2 = new RectangleF();
        /// <summary>
        /// 存储英文单位的矩形
        /// </summary>
        private RectangleF rectangleF3 = new RectangleF();
        /// <summary>
        /// 存储起点像素横坐标的矩形
        /// </summary>
        private RectangleF rectangleF4 = new RectangleF();
        /// <summary>
        /// 存储起点像素纵坐标的矩形
        /// </summary>
        private RectangleF rectangleF5 = new RectangleF();
        /// <summary>
        /// 存储起点物理横坐标的矩形
        /// </summary>
        private RectangleF rectangleF6 = new RectangleF();
        /// <summary>
        /// 存储起点物理纵坐标的矩形
        /// </summary>
        private RectangleF rectangleF7 = new RectangleF();
        /// <summary>
        /// 存储角度的矩形
        /// </summary>
        private RectangleF rectangleF8 = new RectangleF();

        /// <summary>
        /// Index 1 to 8 of the label rectangle HitTest last picked, numbered like rectangleF1 to
        /// rectangleF8; MoveHandleTo offsets only that rectangle. It is 0 until a label has been
        /// hit.
        /// </summary>
        private int moveKb;
        /// <summary>
        /// Position of the extra label handle. A label relayout in Draw resets it to the fourth
        /// point; during a label drag it holds the last mapped pointer position, so each
        /// MoveHandleTo applies only the movement since the previous call.
        /// </summary>
        private Point pointL = new Point();





        /// <summary>
        ///  判断是否因为修改属性而改变了绘图区域，一旦修改属性，点的写法和修改点就无效了
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// 判断是否为新建出来的，
        /// true 表示不是配置文件，
        /// false表示配置文件
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// 用来判断是否改变了点
        /// </summary>
        public bool mouseUpPointChange = false;


        /// <summary>
        /// Reloaded from pointChangeObject at the start of every Draw; Draw removes that entry at
        /// its end, so a flag stored there forces a label relayout for one draw only.
        /// </summary>
        private bool SavePointChange;
        /// <summary>
        /// Rotation in degrees applied about pointArray[0] when drawing the labels; HitTest and
        /// MoveHandleTo pass the same value when mapping pointer positions, so it must match the
        /// last Draw.
        /// </summary>
        double angleClass;

        //测量天使图形的四个点点击后的属性
        private string[] drawingPropertiesList;
        //备份原先从业务层传入的属性
        private string[] drawingPropertiesListClone;


        #region 初始化方法

        /// <summary>
        /// Interactive constructor that reads style and unit settings from the surface. With clone
        /// true the pointer position becomes the first point; Clone passes false because it copies
        /// every point itself, and the first point would otherwise appear twice.
        /// </summary>
        public MeasureFourPointAngle(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureFourPointAngle;
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureFourPointAngle;
            pointArray = new List<PointF>();
            if (clone)
                this.pointArray.Add(new Point(x1, y1));
            this.startPoint = new PointF(x1, y1);
            // GetPxPerUnit supplies three strings: index 0 must parse as a MeasurementUnit name
            // (Enum.Parse throws otherwise), index 1 becomes unitString and index 2 becomes unit.
            this.measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            this.unitString = surfaceBox.GetPxPerUnit()[1];
            this.unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength converts pixels to physical units; GetData and the labels multiply start
            // coordinates by it.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        //业务层
        public MeasureFourPointAngle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureFourPointAngle;
            this.ISurfaceBox = surfaceBox;
            this.measureStyleModel = (MeasureFourPointAngleModel)parentStyleModel;
            // Deep copy, so later edits to this object's points do not reach the caller's list,
            // including the live list that Clone(ISurfaceBox) passes in through GetPoints.
            this.pointArray = PaintDotNet.Base.CommTool.DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            // points must hold at least one entry; the first one becomes startPoint.
            this.startPoint = points[0];

            this.measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            this.unitString = surfaceBox.GetPxPerUnit()[1];
            this.unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Marks the object as restored; after its first Draw, pointChange is cleared so labels
            // are not relaid out on every repaint.
            this.configurationFile = true;
        }

        /// <summary>
        ///  克隆x1,y1是鼠标的初始位置
        /// </summary>
        /// <returns></returns>
        public override DrawObject Clone()
        {
            // pointArray[0] is read here, so cloning requires at least one point; the new object
            // starts empty because clone is false, then receives every point in order.
            MeasureFourPointAngle measureFourPointAngle = new MeasureFourPointAngle(this.ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            measureFourPointAngle.objectType = DrawClass.Measure;
            measureFourPointAngle.drawToolType = DrawToolType.MeasureFourPointAngle;
            measureFourPointAngle.ISurfaceBox = this.ISurfaceBox;
            foreach (PointF point in pointArray)
            {
                measureFourPointAngle.pointArray.Add(point);
            }

            // Hands over the label list so the copy's Draw can fall back to it while the copy has
            // no entry of its own in drawingProperties.
            if(this.drawingPropertiesList!=null)
                measureFourPointAngle.drawingPropertiesListClone = this.drawingPropertiesList;

            this.FillDrawObjectFields(measureFourPointAngle);
            return measureFourPointAngle;
        }
        /// <summary>
        /// 根据配置信息重新继续绘图
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <returns></returns>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Rebuilds the measurement on another surface through the restore constructor, which
            // takes that surface's unit settings while keeping this object's points and style
            // model.
            MeasureFourPointAngle mesasureFourPointAngle = new MeasureFourPointAngle(surfaceBox, this.GetPoints(), this.measureStyleModel, null);
            //带测量数据，不解放
            if (this.drawingPropertiesList != null)
                mesasureFourPointAngle.drawingPropertiesListClone = this.drawingPropertiesList;
            this.FillDrawObjectFields(mesasureFourPointAngle);
            return mesasureFourPointAngle;
        }

        //toolInfo
        public override Dictionary<System.Enum, object> GetData()
        {
            // Each entry is added or overwritten, so repeated calls keep one value per key. Values
            // reflect the last Draw: fourPointAngle stays 0 until four points have been drawn.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.AngleMeasurement.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.AngleMeasurement.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = this.unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, this.unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = this.unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, this.unit);
            if (data.ContainsKey(MeasureAttributes.PixelStartX))
                data[MeasureAttributes.PixelStartX] = this.startPoint.X;
            else
                data.Add(MeasureAttributes.PixelStartX, this.startPoint.X);
            if (data.ContainsKey(MeasureAttributes.PixelStartY))
                data[MeasureAttributes.PixelStartY] = this.startPoint.Y;
            else
                data.Add(MeasureAttributes.PixelStartY, this.startPoint.Y);
            // Physical coordinates are pixel coordinates times unitLength, rounded; for example X
            // = 120 with unitLength 0.5 and decimalPlaces 2 gives 60.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round(this.startPoint.X * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(this.startPoint.X * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round(this.startPoint.Y * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(this.startPoint.Y * unitLength, decimalPlaces));

            // Pads the rounded angle to exactly decimalPlaces digits after the point. With
            // decimalPlaces 2, 45 becomes "45" then "45.00", and 45.5 becomes "45.5", a = 1, then
            // "45.50". With decimalPlaces 0 nothing is appended. Draw repeats the same padding for
            // the angle label.
            string fpa = Math.Round(fourPointAngle, decimalPlaces).ToString();
            if (fpa.IndexOf(".") == -1)//无小数点
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        fpa += ".";
                    fpa += "0";
                }
            }
            else
            {
                int a = fpa.Length - (fpa.IndexOf(".") + 1);
                if (a < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - a; i++)
                    {
                        fpa += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.Angle))
                data[MeasureAttributes.Angle] = fpa;
            else
                data.Add(MeasureAttributes.Angle, fpa);

            return data;
        }
        #endregion 初始化方法

        #region 画图
        /// <summary>
        /// 画图
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            //每次绘制画出图形都会调用该方法
            //每次绘制都有属于自己的样式，每个样式在添加装饰器的时候添加默认的特殊属性
            this.drawingProperties.TryGetValue(this.drawToolType, out this.drawingPropertiesList);
            // drawingPropertiesList is refreshed from the shared drawingProperties map on every
            // call and is null when no entry exists; with four points the fallback to the cloned
            // list below applies.
            this.pointChangeObject.TryGetValue(this.drawToolType, out this.SavePointChange);
            //this.drawingPropertiesList的来源，如果是新建的无。如果为配置文件有（即PropertyTool传来的值）
            Font ft = new Font(measureStyleModel.font, measureStyleModel.fontSize);
            Brush brush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
            SizeF fontSize;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            //通过组合的方式画图
            Color lineColor = Color.FromArgb(measureStyleModel.lineColor);
            // The pen starts with the style's dash and an arrow end cap. The three-point branch
            // switches it to dotted and flat, but that branch and the four-point one never run in
            // the same call, so the second segment keeps the configured style.
            Pen lineColorPen = new Pen(lineColor, measureStyleModel.lineWidth);
            lineColorPen.DashStyle = (System.Drawing.Drawing2D.DashStyle)measureStyleModel.lineStyle;
            lineColorPen.EndCap = LineCap.ArrowAnchor;

            // matrixO keeps the incoming transform so it can be restored after the rotated labels;
            // matrixT is the one that gets rotated.
            Matrix matrixO = g.Transform;
            Matrix matrixT = g.Transform;

            // HandleCount - 1 is the number of points, so the first segment appears once at least
            // two points exist.
            if (this.HandleCount - 1 > 1)//第一条
            {
                g.DrawLine(lineColorPen, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
            }
            // With exactly three points only a dotted connector from the end of the first segment
            // to the third point is shown, previewing where the second segment starts.
            if (this.HandleCount - 1 == 3)//画虚线
            {
                lineColorPen.DashStyle = DashStyle.Dot;
                lineColorPen.EndCap = LineCap.Flat;
                g.DrawLine(lineColorPen, pointArray[1].X, pointArray[1].Y, pointArray[2].X, pointArray[2].Y);
            }
            #region 四个点都绘制
            // Everything below needs exactly four points; with more points neither this block nor
            // the three-point preview runs, and only the first segment is drawn.
            if (this.HandleCount - 1 == 4)
            {
                // A restored or cloned object may have no entry in drawingProperties yet. It then
                // uses the label list copied in Clone and is treated as restored, so pointChange
                // is cleared at the end of this draw.
                if (this.drawingPropertiesList == null)
                {
                    this.drawingPropertiesList = this.drawingPropertiesListClone;
                    this.configurationFile = true;
                }
                //获取最小的点
                float xMax = new float[] { pointArray[0].X, pointArray[1].X, pointArray[2].X, pointArray[3].X }.Min();
                // rectangle becomes the axis-aligned box around the four points, and PointInObject
                // tests clicks against it. For points (10,40), (50,20), (30,60) and (70,30) it is
                // X 10, Y 20, width 60, height 40.
                rectangle.X = xMax;
                float yMax = new float[] { pointArray[0].Y, pointArray[1].Y, pointArray[2].Y, pointArray[3].Y }.Min();
                rectangle.Y = yMax;

                rectangle.Width = Math.Abs(new float[] { pointArray[0].X, pointArray[1].X, pointArray[2].X, pointArray[3].X }.Max() - new float[] { pointArray[0].X, pointArray[1].X, pointArray[2].X, pointArray[3].X }.Min());
                rectangle.Height = Math.Abs(new float[] { pointArray[0].Y, pointArray[1].Y, pointArray[2].Y, pointArray[3].Y }.Max() - new float[] { pointArray[0].Y, pointArray[1].Y, pointArray[2].Y, pointArray[3].Y }.Min());

                // Direction vectors of the two segments, from point 0 to point 1 and from point 2
                // to point 3; the segments need not meet.
                PointF vector1 = new PointF(pointArray[1].X - pointArray[0].X, pointArray[1].Y - pointArray[0].Y);
                PointF vector2 = new PointF(pointArray[3].X - pointArray[2].X, pointArray[3].Y - pointArray[2].Y);
                // The angle comes from the dot product, arccos(v1·v2 / (|v1||v2|)) in degrees, so
                // it lies between 0 and 180 and depends on the drawing direction: v1 = (10,0) with
                // v2 = (0,10) gives 90, and with v2 = (-10,0) gives 180. If either segment has
                // zero length the denominator is 0 and the result is NaN.
                fourPointAngle = Math.Acos((vector1.X * vector2.X + vector1.Y * vector2.Y) / (Math.Sqrt(vector1.X * vector1.X + vector1.Y * vector1.Y) * Math.Sqrt(vector2.X * vector2.X + vector2.Y * vector2.Y))) * 180 / Math.PI;

                g.DrawLine(lineColorPen, pointArray[2].X, pointArray[2].Y, pointArray[3].X, pointArray[3].Y);
                //计算与水平线角度
                angleClass = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));
                // angleClass comes from BasicCalculationHelper.Angle on the first segment and the
                // corner point (pointArray[0].X, pointArray[1].Y). Below 90 it is used directly;
                // otherwise it is recomputed with the two endpoints swapped. Either way the labels
                // are rotated about pointArray[0].
                if (angleClass < 90)//与水平角度小于90度以下
                {
                    matrixT.RotateAt((float)angleClass, pointArray[0]);
                    g.Transform = matrixT;
                }
                else//大于90度
                {
                    angleClass = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    matrixT.RotateAt((float)angleClass, pointArray[0]);
                    g.Transform = matrixT;
                }

                // Same as pointChange || SavePointChange || mouseUpPointChange ||
                // mouseUpAttribute. Only then are label locations recomputed; otherwise the
                // rectangles keep their previous locations, which is how a label dragged through
                // MoveHandleTo stays where it was dropped.
                if (!(!this.pointChange && !this.SavePointChange && !this.mouseUpPointChange) || mouseUpAttribute)
                {
                    // Spacing uses integer arithmetic: with fontSize 12 and lineWidth 3,
                    // rectangletmagin = 12 + 6 = 18 and rectangleL = 2 + 12 = 14. The first label
                    // therefore sits 14 above pointArray[0], and each further one 18 higher.
                    int rectangletmagin = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                    int rectangleL = measureStyleModel.lineWidth * 2 / 3 + measureStyleModel.fontSize;
                    int rectangleT = rectangleL;

                    // A relayout resets the label handle to the fourth point, discarding any drag
                    // position stored in pointL.
                    pointL = new Point((int)pointArray[3].X, (int)pointArray[3].Y);
                    if (this.drawingPropertiesList != null)
                    {
                        // Labels stack upward in this order, and only listed ones take a slot:
                        // physical Y nearest the first point, then physical X, pixel Y, pixel X,
                        // English unit, Chinese unit and method, with the angle on top. Each is
                        // centred horizontally on pointArray[0].X + rectangleL; with rectangleL 14
                        // and a text width of 40, its left edge is pointArray[0].X - 6.
                        // Coordinates are in the rotated frame.
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            fontSize = g.MeasureString(Math.Round(startPoint.Y * unitLength, decimalPlaces) + "", ft);
                            rectangleF7.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            fontSize = g.MeasureString(Math.Round(startPoint.X * unitLength, decimalPlaces) + "", ft);
                            rectangleF6.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PixelStartY.ToString()))
                        {
                            fontSize = g.MeasureString(startPoint.Y + "", ft);
                            rectangleF5.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PixelStartX.ToString()))
                        {
                            fontSize = g.MeasureString(startPoint.X + "", ft);
                            rectangleF4.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            fontSize = g.MeasureString(unit + "", ft);
                            rectangleF3.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            fontSize = g.MeasureString(unitString + "", ft);
                            rectangleF2.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.MeasureMethod.ToString()))
                        {
                            fontSize = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.AngleMeasurement.Text") + "", ft);
                            rectangleF1.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                        if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.Angle.ToString()))
                        {
                            // Same padding as in GetData, so the measured width matches the text
                            // drawn below.
                            string fpa = Math.Round(fourPointAngle, decimalPlaces).ToString();
                            if (fpa.IndexOf(".") == -1)//无小数点
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        fpa += ".";
                                    fpa += "0";
                                }
                            }
                            else
                            {
                                int a = fpa.Length - (fpa.IndexOf(".") + 1);
                                if (a < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - a; i++)
                                    {
                                        fpa += "0";
                                    }
                                }
                            }
                            fontSize = g.MeasureString(fpa + unitAngle, ft);
                            rectangleF8.Location = new Point((int)pointArray[0].X + rectangleL - (int)fontSize.Width / 2, (int)pointArray[0].Y - rectangleT);
                            rectangleT = rectangleT + rectangletmagin;
                        }
                    }
                }

                //绘制文字
                if (this.drawingPropertiesList != null)
                {
                    // Sizes are remeasured and the text drawn on every call, even when locations
                    // were kept, so each rectangle's size tracks the current font and value.
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.MeasureMethod.ToString()))
                    {
                        fontSize = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.AngleMeasurement.Text") + "", ft);
                        rectangleF1.Width = fontSize.Width;
                        rectangleF1.Height = fontSize.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.AngleMeasurement.Text") + "", ft, brush, rectangleF1);
                    }
                    else
                    {
                        // A label that is no longer listed is reset to an empty rectangle at the
                        // origin.
                        rectangleF1 = new RectangleF();
                    }

                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        fontSize = g.MeasureString(unitString + "", ft);
                        rectangleF2.Width = fontSize.Width;
                        rectangleF2.Height = fontSize.Height;
                        g.DrawString(unitString + "", ft, brush, rectangleF2);
                    }
                    else
                    {
                        rectangleF2 = new RectangleF();
                    }
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        fontSize = g.MeasureString(unit + "", ft);
                        rectangleF3.Width = fontSize.Width;
                        rectangleF3.Height = fontSize.Height;
                        g.DrawString(unit + "", ft, brush, rectangleF3);
                    }
                    else
                    {
                        rectangleF3 = new RectangleF();
                    }
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PixelStartX.ToString()))
                    {
                        fontSize = g.MeasureString(startPoint.X + "", ft);
                        rectangleF4.Width = fontSize.Width;
                        rectangleF4.Height = fontSize.Height;
                        g.DrawString(startPoint.X + "", ft, brush, rectangleF4);
                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PixelStartY.ToString()))
                    {
                        fontSize = g.MeasureString(startPoint.Y + "", ft);
                        rectangleF5.Width = fontSize.Width;
                        rectangleF5.Height = fontSize.Height;
                        g.DrawString(startPoint.Y + "", ft, brush, rectangleF5);
                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PhysicalStartX.ToString()))
                    {
                        fontSize = g.MeasureString(Math.Round(startPoint.X * unitLength, decimalPlaces) + "", ft);
                        rectangleF6.Width = fontSize.Width;
                        rectangleF6.Height = fontSize.Height;
                        g.DrawString(Math.Round(startPoint.X * unitLength, decimalPlaces) + "", ft, brush, rectangleF6);
                    }
                    else
                    {
                        rectangleF6 = new RectangleF();
                    }
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.PhysicalStartY.ToString()))
                    {
                        fontSize = g.MeasureString(Math.Round(startPoint.Y * unitLength, decimalPlaces) + "", ft);
                        rectangleF7.Width = fontSize.Width;
                        rectangleF7.Height = fontSize.Height;
                        g.DrawString(Math.Round(startPoint.Y * unitLength, decimalPlaces) + "", ft, brush, rectangleF7);
                    }
                    else
                    {
                        rectangleF7 = new RectangleF();
                    }
                    if (this.drawingPropertiesList.Contains(PaintDotNet.Annotation.Enum.MeasureAttributes.Angle.ToString()))
                    {
                        string fpa = Math.Round(fourPointAngle, decimalPlaces).ToString();
                        if (fpa.IndexOf(".") == -1)//无小数点
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    fpa += ".";
                                fpa += "0";
                            }
                        }
                        else
                        {
                            int a = fpa.Length - (fpa.IndexOf(".") + 1);
                            if (a < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - a; i++)
                                {
                                    fpa += "0";
                                }
                            }
                        }
                        fontSize = g.MeasureString(fpa + unitAngle, ft);
                        rectangleF8.Width = fontSize.Width;
                        rectangleF8.Height = fontSize.Height;
                        g.DrawString(fpa + unitAngle, ft, brush, rectangleF8);
                    }
                    else
                    {
                        rectangleF8 = new RectangleF();
                    }
                }

                // Restores the unrotated transform so later drawing on g is not affected.
                g.Transform = matrixO;
            }
            #endregion
            matrixT.Dispose();
            lineColorPen.Dispose();
            //只有第一次的配置文件设置是true,后面来自于configurationFile的updataObject方式，一律为false
            if (this.configurationFile)
                this.pointChange = false;//表示不需要重新计算和获取属性值
            // mouseUpAttribute and the pointChangeObject entry each force at most one relayout.
            // mouseUpPointChange is not cleared here and keeps forcing relayout until MouseUp is
            // called with false.
            this.mouseUpAttribute = false;
            this.pointChangeObject.Remove(this.drawToolType);
        }
        #endregion 画图

        #region 选中移动等事件
        /// <summary>
        /// 鼠标抬起
        /// </summary>
        /// <param name="up"></param>
        public override void MouseUp(bool up)
        {
            // While up is true, every Draw recomputes the label locations; see the combined
            // condition in Draw.
            this.mouseUpPointChange = up;
        }
        /// <summary>
        /// 设置下个数据点
        /// </summary>
        /// <param name="p"></param>
        internal void setNextPoint(Point p)
        {
            // Appends without limiting the count; the staged drawing in Draw depends on how many
            // points exist.
            this.AddPoint(p);
        }

        /// <summary>
        /// 向数据点组中添加数据
        /// </summary>
        /// <param name="point"></param>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }


        public override int HandleCount
        {
            get
            {
                // One handle per point plus the label handle; Draw subtracts 1 to get the point
                // count.
                return pointArray.Count + 1;
            }
        }

        public override PointF  GetHandle(int handleNumber)
        {
            // Out-of-range numbers are clamped: with four points, 0 maps to handle 1, 5 returns
            // pointL, and 9 maps to the fourth point.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
                return pointL;
            return pointArray[handleNumber - 1];
            
        }

        /// <summary>
        /// 获取Handle光标
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// 移动图形对象
        /// </summary>
        /// <param name="point"></param>
        /// <param name="handleNumber"></param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Handles 1 to 4 move a point and set mouseUpPointChange, so the next Draw relays out
            // the labels. Any other number drags the label that HitTest chose.
            if (handleNumber < 5)//移动的是四个点之一的位置
            {
                this.mouseUpPointChange = true;
                pointArray[handleNumber - 1] = point;
            }
            else
            {
                // Passes the pointer through SetOffsetAfterRotation with pointArray[0] and
                // angleClass, the same call HitTest used to set pointL. Both points are therefore
                // in one frame, and their difference is the label's shift: pointL (100,50) and a
                // mapped point (105,48) move the label by (5,-2).
                point = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                if (this.moveKb == 1)
                {
                    this.rectangleF1.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 2)
                {
                    this.rectangleF2.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 3)
                {
                    this.rectangleF3.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 4)
                {
                    this.rectangleF4.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 5)
                {
                    this.rectangleF5.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 6)
                {
                    this.rectangleF6.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 7)
                {
                    this.rectangleF7.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                else if (this.moveKb == 8)
                {
                    this.rectangleF8.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                }
                // Storing the new position makes the next call apply only the further movement.
                this.pointL = point;
            }

            // startPoint mirrors the first point, so GetData and the start-coordinate labels use
            // its current value.
            this.startPoint = pointArray[0];
            this.Invalidate();
        }

        /// <summary>
        /// 移动图形对象
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        public override void Move(int deltaX, int deltaY)
        {
            int p = pointArray.Count;
            for (int i = 0; i < p; i++)
            {
                // Each point is shifted by the deltas after they pass through
                // ISurfaceBox.UnscaleScalar.
                PointF pr = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = pr;
            }
            this.startPoint = pointArray[0];
            int movewidth = this.ISurfaceBox.UnscaleScalar(deltaX);
            int moveheight = this.ISurfaceBox.UnscaleScalar(deltaY);
            // pointL and all eight label rectangles move by the same amount, so the labels follow
            // the lines without a relayout; the empty rectangles of hidden labels are shifted too.
            pointL.X += movewidth;
            pointL.Y += moveheight;
            this.rectangleF1.Offset(movewidth, moveheight);
            this.rectangleF2.Offset(movewidth, moveheight);
            this.rectangleF3.Offset(movewidth, moveheight);
            this.rectangleF4.Offset(movewidth, moveheight);
            this.rectangleF5.Offset(movewidth, moveheight);
            this.rectangleF6.Offset(movewidth, moveheight);
            this.rectangleF7.Offset(movewidth, moveheight);
            this.rectangleF8.Offset(movewidth, moveheight);
            this.Invalidate();
        }

        /// <summary>
        /// 重画矩形
        /// </summary>
        protected void Invalidate()
        {
            // Drops the cached geometry. CreateObjects rebuilds the path and region on the next
            // PointInObject or IntersectsWith because it builds only when AreaPath is null.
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
        /// 绘制Tracker的轮廓
        /// </summary>
        /// <param name="g"></param>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;
            SolidBrush fillBrush = new SolidBrush(Color.Black);
            // Point handles are filled black. The last one, the label handle at pointL, uses a
            // transparent brush, so it is invisible but still found by HitTest.
            for (int i = 1; i <= HandleCount; i++)
            {
                if (i == HandleCount)
                    fillBrush = new SolidBrush(Color.Transparent);
                g.FillRectangle(fillBrush, GetHandleRectangle(i));
            }
            fillBrush.Dispose();
        }

        /// <summary>
        /// 依据参数点返回点
        /// 注意：此时point是绘图区域DrawingControl的坐标，而非整体页面的坐标
        /// </summary>
        /// <param name="point"></param>
        /// <returns>返回int：-1：不是图像区域；0：选中点在图像区域；N：点击handle的编号</returns>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                // The order of checks matters: handle rectangles come first (a hit on the
                // invisible label handle returns its number without changing moveKb), then label
                // rectangles 1 to 8 with the first match winning, then the body. Returns -1
                // outside, 0 on the body, and otherwise a handle number.
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // Label hits are tested by GetRectanglePosition with the same pivot and angle Draw
                // used for the rotation. A hit records the mapped pointer in pointL and the label
                // index in moveKb for MoveHandleTo.
                if (GetRectanglePosition(rectangleF1, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 1;
                    // Returns the label handle number, which with four points is 5 and sends
                    // MoveHandleTo to its label-dragging branch.
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF2, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 2;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF3, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 3;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF4, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 4;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF5, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 5;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF6, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 6;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF7, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 7;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF8, point, pointArray[0], angleClass))
                {
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angleClass);
                    this.moveKb = 8;
                    return pointArray.Count + 1;
                }
            }
            // Reached when the object is not selected or nothing above matched, so an unselected
            // object can only report the body or a miss.
            if (PointInObject(point))
                return 0;
            return -1;
        }

        /// <summary>
        /// 点是否在该图形中
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected override bool PointInObject(Point point)
        {
            // CreateObjects keeps the cached region current, but the test itself uses rectangle,
            // the box Draw sets once four points exist.
            CreateObjects();
            return this.rectangle.Contains(point);
        }
        /// <summary>
        /// 图形对象选中与矩形框相交区域
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            // True when any part of the given rectangle overlaps the bounding-box region.
            return AreaRegion.IsVisible(rectangle);
        }
        /// <summary>
        /// 设置图形路径
        /// </summary>
        protected virtual void CreateObjects()
        {
            // Builds only when nothing is cached, so Invalidate must run after geometry changes or
            // the old bounds stay in use.
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();
            AreaRegion = new Region(AreaPath);
        }
        //获取矩形
        public override RectangleF GetBoundingBox()
        {
            Rectangle rect = new Rectangle();
            int xMin = 0, xMax = 0, yMin = 0, yMax = 0;
            // Integer minimum and maximum over all points, with coordinates truncated toward zero;
            // with no points the result is an empty rectangle at the origin.
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    xMin = xMax = (int)pointArray[i].X;
                    yMin = yMax = (int)pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > xMax)
                        xMax = (int)pointArray[i].X;
                    if (pointArray[i].X < xMin)
                        xMin = (int)pointArray[i].X;
                    if (pointArray[i].Y > yMax)
                        yMax = (int)pointArray[i].Y;
                    if (pointArray[i].Y < yMin)
                        yMin = (int)pointArray[i].Y;
                }

            }
            // Example: points (10.7,5) and (3.2,20) give xMin 3, xMax 10, yMin 5 and yMax 20, so
            // Rectangle(3,5,7,15).
            rect = new Rectangle(xMin, yMin, xMax - xMin, yMax - yMin);
            return rect;
        }

        /// <summary>
        /// 获取绘图对象坐标实体信息
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<System.Drawing.PointF> GetPoints()
        {
            // Returns the live list, not a copy, so callers that change it change this
            // measurement.
            return this.pointArray;
        }

        public override PaintDotNet.Base.SettingModel.ParentStyleModel GetStyle()
        {
            // Returns the style model set by the constructors or the MeasureStyleModel setter.
            return measureStyleModel;
        }
        #endregion 选中移动等事件
    }
}
