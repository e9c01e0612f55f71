/*
 * Fits one or two circles through clicked points and measures the distance between their centers.
 * It draws the circles, a line joining the two centers and a stack of optional text labels rotated
 * to follow that line. Draw computes all derived state: the centers (x0, y0) and (x01, y01), the
 * diameter kept in radius, the line angle and length, and the label rectangles. GetData,
 * GetHandle, HitTest and MoveHandleTo read those fields, so they reflect the most recent Draw.
 * Handles 1–3 and 5–7 are the six points, 4 and 8 the fitted centers, and 9 a dragged label;
 * cached hit geometry is rebuilt lazily after Invalidate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base;
using System.Linq;
using PaintDotNet.Base.SettingModel;
using static  PaintDotNet.Base.SettingModel.MeasureStyleModel;
using PaintDotNet.Base.CommTool;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// The number of stored points decides what Draw renders. Two points give a plain line. Three
    /// or four give the fitted first circle, with the fourth adding a line from its center. Five
    /// add a segment from the fourth to the fifth point. Six give both circles, the
    /// center-to-center line and the labels.
    /// </summary>
    public class MeasureCenterCenterSize : MeasureDrawObject
    {

        /// <summary>
        /// Holds the fitted circle's diameter, not its radius: Draw stores twice the
        /// center-to-point distance, and every displayed radius divides it by 2. For points (0,0),
        /// (2,0), (0,2) the center is (1,1), this field becomes 2·√2 ≈ 2.8284271247 and the shown
        /// pixel radius is about 1.414.
        /// </summary>
        private double radius = 0;
        /// <summary>
        /// Angle of the center-to-center line, taken from BasicCalculationHelper.Angle in Draw and
        /// possibly recomputed there with the centers swapped; the final value is the one HitTest
        /// and MoveHandleTo use, with rotationPoint, to map the mouse into the rotated label frame.
        /// </summary>
        private double angle = 0;
        /// <summary>
        /// Stored points in click order: indexes 0–2 define the first circle and 3–5 the second. It
        /// is public and GetPoints returns this same list, so outside edits change what the next
        /// Draw fits.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// 圆心
        /// </summary>
        private double x0;
        /// <summary>
        /// (x0, y0) is the first circle's fitted center; Draw falls back to the first point when
        /// the three points are too close to a line to solve. It feeds handle 4, the
        /// center-coordinate labels and data entries, and one end of the center line.
        /// </summary>
        private double y0;
        /// <summary>
        /// (x01, y01) is the second circle's center, assigned only in the six-point part of Draw;
        /// it is handle 8 and the other end of the center line.
        /// </summary>
        private double x01;
        private double y01;
        /// <summary>
        /// Style record supplying line color, width and dash style, font, text color and
        /// linePosition; Clone(ISurfaceBox) hands this same instance to the copy, so style edits
        /// affect both.
        /// </summary>
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureCenterCenterSize measureCenterCenterSize;
        /// <summary>
        /// Which label rectangle the last HitTest grabbed, numbered 1–17 to match the rectangleF
        /// suffix, so that a handle-9 drag in MoveHandleTo offsets only that label.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Extra rotation in degrees applied to each circle about its own center; at zero the
        /// ellipse is drawn with the current transform unchanged.
        /// </summary>
        private double jangle = 0;
        public bool arrowPosition = true;
        /// <summary>
        /// Copied on each Draw from pointChangeObject for this tool type; a true entry forces one
        /// label layout, after which Draw removes the entry so it does not repeat.
        /// </summary>
        private bool SavePointChange;
        public bool isPress = false;
        /// <summary>
        /// Lazily built hit-test cache: CreateObjects fills the path and region from the bounding
        /// box, and Invalidate disposes them and sets them back to null so they are rebuilt.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        /// <summary>
        ///绘图类
        /// </summary>
        private String[] drawingPropertiesList;
        /// <summary>
        /// Fallback label list copied in from the source object by both Clone overloads. Draw
        /// adopts it when the per-tool lookup in drawingProperties leaves drawingPropertiesList
        /// null. Doing so also sets configurationFile.
        /// </summary>
        private String[] drawingPropertiesListClone;
        /// <summary>
        /// Label rectangles, one per optional property, kept in the rotated label frame: 1 method,
        /// 2 and 3 unit names, 4–5 area, 6–7 circumference, 8–11 center coordinates, 12–13 radius,
        /// 14–15 diameter, 16–17 distance, pixel before physical in each pair. Locations come from
        /// the layout pass, drags or moves; sizes come from the drawing pass.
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
        private RectangleF rectangleF12 = new RectangleF();
        private RectangleF rectangleF13 = new RectangleF();
        private RectangleF rectangleF14 = new RectangleF();
        private RectangleF rectangleF15 = new RectangleF();
        private RectangleF rectangleF16 = new RectangleF();
        private RectangleF rectangleF17 = new RectangleF();
        /// <summary>
        /// Pivot for the label rotation, chosen by linePosition in Draw; HitTest and MoveHandleTo
        /// pass it with angle to SetOffsetAfterRotation. It keeps its previous value when
        /// linePosition is outside 0–5.
        /// </summary>
        private PointF rotationPoint;
        /// <summary>
        /// Position of handle 9. The label layout sets it to the pivot. While a label is dragged it
        /// follows the last mouse point mapped into the rotated frame, so each drag step moves the
        /// label by the movement since the previous step.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// Starts true so the first six-point Draw lays out the labels; Draw clears it at the end
        /// once configurationFile is set, after which layout reruns only when another trigger flag
        /// is raised.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set for objects built by the loading constructor or whose label list came from the clone
        /// fallback; it decides whether Draw clears pointChange after drawing.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Raised by point and center drags in MoveHandleTo and assigned by MouseUp; while it is
        /// true, every six-point Draw lays the labels out again from the pivot.
        /// </summary>
        public bool mouseUpPointChange= false;
        /// <summary>
        /// Distance between the two fitted centers, set in Draw from the centers rounded to whole
        /// pixels; it stays 0 until a six-point Draw has run.
        /// </summary>
        private double length=0;

        /// <param name="surfaceBox"></param>
        public MeasureCenterCenterSize(ISurfaceBox surfaceBox)
            : base(surfaceBox)
        {
            // Sets only the type tags and an empty point list before Initialize; unlike the other
            // constructors it reads no unit or style settings from the surface.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCenterCenterSize;
            pointArray = new List<PointF>();
            Initialize();
        }

        /// <summary>
        /// Creation-time constructor: unit settings come from the surface and the style from its
        /// measure style model. With clone false no point is seeded, because Clone appends every
        /// point itself.
        /// </summary>
        public MeasureCenterCenterSize(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCenterCenterSize;
            // GetPxPerUnit is read as three strings: the first is a MeasurementUnit member name,
            // the second goes to unitString, the third to unit; Enum.Parse throws if the first
            // names no member.
            measurementUnit = ((MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]));
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength is the factor that turns pixels into physical units throughout this
            // class. If the surface has no entry for the unit, TryGetValue leaves it 0 and every
            // physical value comes out 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            measureCenterCenterSize = this.ISurfaceBox.GetMeasureStyleModel().measureCenterCenterSize;
            pointArray = new List<PointF>();
            // Seeds the first point; further points arrive through AddPoint or setNextPoint, and
            // each added point moves Draw to the next rendering case.
            if (clone)
                pointArray.Add(new Point(x1, y1));
             Initialize();
        }

        /// <summary>
        ///加载配置文件
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="points"></param>
        /// <param name="parentStyleModel"></param>
        /// <param name="content"></param>
        public MeasureCenterCenterSize(ISurfaceBox surfaceBox, List<PointF> points, PaintDotNet.Base.SettingModel.ParentStyleModel parentStyleModel, object content)
        {
            // Loading constructor. The style argument must be the MeasureCenterCenterSize style
            // type or the cast throws, and points must hold at least one point because points[0]
            // is read for startPoint.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCenterCenterSize;
            this.ISurfaceBox = surfaceBox;
            measureCenterCenterSize = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureCenterCenterSize)parentStyleModel;
            // Deep-copying lets the new object and the caller's list move independently, which is
            // what allows Clone(ISurfaceBox) to pass GetPoints() straight in.
            pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            startPoint = points[0];
            measurementUnit = ((MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]));
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Marks the object as loaded so the first Draw clears pointChange after laying out
            // labels; later layouts then need a drag, a saved change flag or an attribute change.
            configurationFile = true;
        }
       
        #region //克隆函数  Clones the current DrawObject and its properties
        //
        // 摘要:
        //     克隆
        //
        // 参数:
        //   surfaceBox:
        //     对象
        //
        // 返回结果:
        //     克隆对象
        public override DrawObject Clone()
        {
            // Requires at least one point. Passing clone false keeps the constructor from adding
            // pointArray[0], which the loop below adds together with the remaining points.
            MeasureCenterCenterSize obj = new MeasureCenterCenterSize(this.ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            obj.objectType = DrawClass.Measure;
            obj.drawToolType = DrawToolType.MeasureCenterCenterSize;
            obj.ISurfaceBox = this.ISurfaceBox;
            foreach (PointF p in pointArray)
            {
                obj.pointArray.Add(p);
            }
            // The copy holds this array by reference and uses it only as the fallback when its own
            // per-tool lookup comes back null.
            if (drawingPropertiesList != null)
                obj.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(obj);
            return obj;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
           
            // Rebuilds through the loading constructor, so the copy is marked configurationFile,
            // gets deep-copied points and reads unit settings from the target surface rather than
            // from this object.
            MeasureCenterCenterSize obj = new MeasureCenterCenterSize(surfaceBox, GetPoints(), measureCenterCenterSize,null);
            if (drawingPropertiesList != null)
                obj.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(obj);
            return obj;
        }
        #endregion

        #region//获取Data数据
        //
        // 摘要:
        //     获取绘图类数据
        //
        // 返回结果:
        //     绘图类数据字典
        public override Dictionary<System.Enum, object> GetData()
        {

            // Each entry is overwritten if present and added otherwise, so the same base
            // dictionary is refreshed on every call. All values come from fields that the last
            // Draw set: radius, length and the first center (x0, y0).
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.RegistrationMeasurement.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod,PdnResources.GetString("Menu.MeasureAction.RegistrationMeasurement.Text"));

            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);

            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // Pixel values are stored as rounded doubles, while the physical ones below are stored
            // as strings padded to decimalPlaces.
            if (data.ContainsKey(MeasureAttributes.PixelDistance))
                data[MeasureAttributes.PixelDistance] = Math.Round(length, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelDistance, Math.Round(length, decimalPlaces));

            // Padding with decimalPlaces 2: if the rounded value prints as "3" there is no dot, so
            // the loop appends "." and then two zeros, giving "3.00". "3.5" has one digit after
            // the dot, so one zero is appended, giving "3.50". With decimalPlaces 0 nothing is
            // added.
            string physicalDistance = Math.Round(length * unitLength, decimalPlaces).ToString();
            if (physicalDistance.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        physicalDistance += ".";
                    physicalDistance += "0";
                }

            }
            else
            {
                int len = physicalDistance.Length - (physicalDistance.IndexOf(".") + 1);
                if (len < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - len; i++)
                    {
                        physicalDistance += "0";
                    }
                }
            }          
            if (data.ContainsKey(MeasureAttributes.PhysicalDistance))
                 data[MeasureAttributes.PhysicalDistance] =physicalDistance;
            else
                data.Add(MeasureAttributes.PhysicalDistance, physicalDistance);

            // radius holds the diameter, so area is π·(radius/2)². With radius 2.8284 that is π·2
            // ≈ 6.283 square pixels.
            if (data.ContainsKey(MeasureAttributes.PixelArea))
                data[MeasureAttributes.PixelArea] = Math.Round(Math.PI * radius / 2 * radius / 2, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelArea, Math.Round(Math.PI * radius / 2 * radius / 2, decimalPlaces));

            // Physical area scales by unitLength squared because both sides of each pixel are
            // converted.
            string physicalArea = Math.Round(Math.PI * radius / 2 * radius / 2 * unitLength * unitLength, decimalPlaces).ToString();
            if (physicalArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        physicalArea += ".";
                    physicalArea += "0";
                }

            }
            else
            {
                int len = physicalArea.Length - (physicalArea.IndexOf(".") + 1);
                if (len < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - len; i++)
                    {
                        physicalArea += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalArea))
                data[MeasureAttributes.PhysicalArea] = physicalArea;
            else
                data.Add(MeasureAttributes.PhysicalArea, physicalArea);

            // Circumference is π times the diameter field; for the 2.8284 example that is about
            // 8.886 pixels.
            if (data.ContainsKey(MeasureAttributes.PixelCircumference))
                data[MeasureAttributes.PixelCircumference] = Math.Round(Math.PI * radius, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCircumference, Math.Round(Math.PI * radius, decimalPlaces));

            string physicalCircumference = Math.Round(Math.PI * radius * unitLength, decimalPlaces).ToString();
            if (physicalCircumference.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        physicalCircumference += ".";
                    physicalCircumference += "0";
                }

            }
            else
            {
                int len = physicalCircumference.Length - (physicalCircumference.IndexOf(".") + 1);
                if (len < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - len; i++)
                    {
                        physicalCircumference += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference))
                data[MeasureAttributes.PhysicalCircumference] = physicalCircumference;
            else
                data.Add(MeasureAttributes.PhysicalCircumference, physicalCircumference);

            // Center coordinates describe the first circle only. Physical ones are multiplied by
            // unitLength but stored as rounded doubles without the string padding.
            if (data.ContainsKey(MeasureAttributes.PixelCenterX))
                data[MeasureAttributes.PixelCenterX] = Math.Round(x0, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCenterX, Math.Round(x0, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PixelCenterY))
                data[MeasureAttributes.PixelCenterY] = Math.Round(y0, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCenterY, Math.Round(y0, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalCenterX))
                data[MeasureAttributes.PhysicalCenterX] = Math.Round(x0 * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalCenterX, Math.Round(x0 * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalCenterY))
                data[MeasureAttributes.PhysicalCenterY] = Math.Round(y0 * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalCenterY, Math.Round(y0 * unitLength, decimalPlaces));

            // Pixel radius halves the stored diameter; the diameter entries below use the field
            // directly.
            if (data.ContainsKey(MeasureAttributes.PixelRadius))
                data[MeasureAttributes.PixelRadius] = Math.Round(radius / 2, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelRadius, Math.Round(radius / 2, decimalPlaces));

            string physicalRadius = Math.Round(radius / 2 * unitLength, decimalPlaces).ToString();
            if (physicalRadius.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        physicalRadius += ".";
                    physicalRadius += "0";
                }

            }
            else
            {
                int len = physicalRadius.Length - (physicalRadius.IndexOf(".") + 1);
                if (len < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - len; i++)
                    {
                        physicalRadius += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalRadius))
                data[MeasureAttributes.PhysicalRadius] = physicalRadius;
            else
                data.Add(MeasureAttributes.PhysicalRadius, physicalRadius);

            if (data.ContainsKey(MeasureAttributes.PixelDiameter))
                data[MeasureAttributes.PixelDiameter] = Math.Round(radius, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelDiameter, Math.Round(radius, decimalPlaces));

            string physicalDiameter = Math.Round(radius * unitLength, decimalPlaces).ToString();
            if (physicalDiameter.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        physicalDiameter += ".";
                    physicalDiameter += "0";
                }

            }
            else
            {
                int len = physicalDiameter.Length - (physicalDiameter.IndexOf(".") + 1);
                if (len < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - len; i++)
                    {
                        physicalDiameter += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalDiameter))
                data[MeasureAttributes.PhysicalDiameter] = physicalDiameter;
            else
                data.Add(MeasureAttributes.PhysicalDiameter, physicalDiameter);
            // With six points, the radius-based entries describe the second circle, because the
            // last loop turn in Draw leaves its diameter in radius unless those points were nearly
            // collinear. The center entries describe the first circle.
            return data;
        }
        #endregion

        #region//绘制图形 Draws the DrawObject
        //
        // 摘要:
        //     绘制图形
        //
        // 参数:
        //   g:
        //     画布
        public override void Draw(Graphics g)
        {
                    // The label selection and the one-shot relayout flag are looked up per tool
                    // type in shared dictionaries; with no entry, TryGetValue leaves the list null
                    // and the flag false.
                    drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                    pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                    //线条颜色
                    Color color = Color.FromArgb(measureCenterCenterSize.lineColor);
                    // pen draws the circles and the center line; its PenWidth width is replaced
                    // just below by the style's lineWidth, and its dash style comes from the style
                    // too.
                    Pen pen = new Pen(color, PenWidth);
                  
                    //线条宽度
                    int w = measureCenterCenterSize.lineWidth;
                    pen.DashStyle = (DashStyle)measureCenterCenterSize.lineStyle;
                    pen.Width = w;
                    Font font = new Font(measureCenterCenterSize.font, measureCenterCenterSize.fontSize);
                    Brush brush = new SolidBrush(Color.FromArgb(measureCenterCenterSize.textColor));
                    // A second pen with the same color, width and dash style, used for the
                    // two-point line.
                    Pen p = new Pen(Color.FromArgb(measureCenterCenterSize.lineColor), measureCenterCenterSize.lineWidth);
                    p.DashStyle = (DashStyle)measureCenterCenterSize.lineStyle;
                    
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    
                    // HandleCount is the point count plus one, so this tests for exactly two
                    // points; only a straight line between them is drawn, with no circle or
                    // labels.
                    if (HandleCount - 1 == 2)
                    {
                        g.DrawLine(p, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
                    }

                    // Three or four points: fit and draw the first circle; a fourth point adds a
                    // line from the fitted center to that point.
                    if (HandleCount - 1 == 3 || HandleCount-1==4)
                    {
                        // A clone or loaded object may have no entry in drawingProperties, so it
                        // falls back to the list copied from its source and counts as loaded.
                        if (drawingPropertiesList == null)
                        {
                            drawingPropertiesList = drawingPropertiesListClone;
                            configurationFile = true;
                        }
                        float x1 = pointArray[0].X;
                        float y1 = pointArray[0].Y;
                        float x2 = pointArray[1].X;
                        float y2 = pointArray[1].Y;
                        float x3 = pointArray[2].X;
                        float y3 = pointArray[2].Y;
                        double x12 = x1 - x2;
                        double y12 = y1 - y2;
                        double x13 = x1 - x3;
                        double y13 = y1 - y3;
                        // Circle through three points: subtracting the circle equation at point 1
                        // from the equations at points 2 and 3 gives the linear system x12·x0 +
                        // y12·y0 = pq and x13·x0 + y13·y0 = pr.
                        double pq = (x1 * x1 - x2 * x2 + (y1 * y1 - y2 * y2)) / 2;
                        double pr = (x1 * x1 - x3 * x3 + (y1 * y1 - y3 * y3)) / 2;
                        // Fallback center used when the system cannot be solved; radius then keeps
                        // whatever value it had before.
                        x0 = x1;
                        y0 = y1;
                        
                        // b is the negated determinant of that system; a value near zero means the
                        // three points lie on, or very close to, one line.
                        double b = y12 * x13 - x12 * y13;
                       
                        if (Math.Abs(b) > 0.001)
                        {
                            // Cramer's rule with the sign folded into b. For (0,0), (2,0), (0,2):
                            // x12 = −2, y12 = 0, x13 = 0, y13 = −2, pq = −2, pr = −2, b = −4,
                            // giving center (1,1) and radius = 2·√2, the diameter, rounded to 10
                            // decimals.
                            x0 = -(y13 * pq - y12 * pr) / b;
                            y0 = -(x12 * pr - x13 * pq) / b;
                            radius = Math.Round(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) * 2,10);
                        }
                       
                            p.StartCap = LineCap.ArrowAnchor;
                            p.EndCap = LineCap.Round;
                          
                         // The base rectangle field becomes the circle's bounding square, with its
                         // side equal to the diameter, centered on the fitted center; Normalize
                         // works on this same field.
                         rectangle.X = (float)(x0 - radius / 2);
                            rectangle.Y = (float)(y0 - radius / 2);
                            rectangle.Width = (float)radius;
                            rectangle.Height = (float)radius;
                          string tempSize = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString() + unit + "²" + "\r\n"
                               + Math.Round(radius / 2 * unitLength, decimalPlaces).ToString() + unit + "\r\n"
                               + Math.Round(radius * unitLength, decimalPlaces).ToString() + unit + "\r\n";


                    SizeF size = g.MeasureString(tempSize, font);
                    RectangleF textRect = new RectangleF();
                    textRect.Width = size.Width;
                    textRect.Height = size.Height;
                           

                    // With jangle at zero the ellipse is drawn directly. Otherwise the current
                    // transform is kept, a copy gets a rotation about the center, and the kept
                    // transform is put back after drawing.
                    if (jangle == 0)
                    {
                        g.DrawEllipse(pen, rectangle);
                    }
                    else
                    {
                        Matrix mat = g.Transform;
                        Matrix matrix = g.Transform;
                        matrix.RotateAt((float)(jangle), new PointF(float.Parse(x0.ToString()), float.Parse(y0.ToString())));
                        g.Transform = matrix;
                        g.DrawEllipse(pen, rectangle);
                        g.Transform = mat;
                        matrix.Dispose();
                    }
                    // The fourth point is joined to the fitted center in the unrotated frame.
                    if (HandleCount - 1 == 4)
                        g.DrawLine(pen, new PointF((float)x0, (float)y0),pointArray[3]);
                }
                
                // Five points: the same fit and circle as above, plus a segment from the fourth to
                // the fifth point, which are the first two points of the second circle.
                if (HandleCount - 1 == 5)
                {
                    if (drawingPropertiesList == null)
                    {
                        drawingPropertiesList = drawingPropertiesListClone;
                        configurationFile = true;
                    }
                    float x1 = pointArray[0].X;
                    float y1 = pointArray[0].Y;
                    float x2 = pointArray[1].X;
                    float y2 = pointArray[1].Y;
                    float x3 = pointArray[2].X;
                    float y3 = pointArray[2].Y;
                    double x12 = x1 - x2;
                    double y12 = y1 - y2;
                    double x13 = x1 - x3;
                    double y13 = y1 - y3;
                    double pq = (x1 * x1 - x2 * x2 + (y1 * y1 - y2 * y2)) / 2;
                    double pr = (x1 * x1 - x3 * x3 + (y1 * y1 - y3 * y3)) / 2;
                    x0 = x1;
                    y0 = y1;
                    double b = y12 * x13 - x12 * y13;
                    if (Math.Abs(b) > 0.001)
                    {
                        x0 = -(y13 * pq - y12 * pr) / b;
                        y0 = -(x12 * pr - x13 * pq) / b;
                        radius = Math.Round(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) * 2, 10);
                    }
                    p.StartCap = LineCap.ArrowAnchor;
                    p.EndCap = LineCap.Round;

                    rectangle.X = (float)(x0 - radius / 2);
                    rectangle.Y = (float)(y0 - radius / 2);
                    rectangle.Width = (float)radius;
                    rectangle.Height = (float)radius;
                    string tempSize = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString() + unit + "²" + "\r\n"
                         + Math.Round(radius / 2 * unitLength, decimalPlaces).ToString() + unit + "\r\n"
                         + Math.Round(radius * unitLength, decimalPlaces).ToString() + unit + "\r\n";


                    SizeF size = g.MeasureString(tempSize, font);
                    RectangleF textRect = new RectangleF();
                    textRect.Width = size.Width;
                    textRect.Height = size.Height;


                    if (jangle == 0)
                    {
                        g.DrawEllipse(pen, rectangle);
                    }
                    else
                    {
                        Matrix mat = g.Transform;
                        Matrix matrix = g.Transform;
                        matrix.RotateAt((float)(jangle), new PointF(float.Parse(x0.ToString()), float.Parse(y0.ToString())));
                        g.Transform = matrix;
                        g.DrawEllipse(pen, rectangle);
                        g.Transform = mat;
                        matrix.Dispose();
                    }
                    g.DrawLine(pen, pointArray[3].X, pointArray[3].Y, pointArray[4].X, pointArray[4].Y);
                    
                }
                // Six points: the full measurement. mat holds the incoming transform for restoring
                // after the labels; matrix is a second copy of that transform, which receives the
                // label rotation.
                if (HandleCount - 1 == 6)
                {
                    Matrix mat = g.Transform;
                    Matrix matrix = g.Transform;
                    SizeF size;
                    int fontHeight, lineWidth, deviationX;
                    PointF p1, p2, p3;
                    // Turn 0 fits points 0–2 into (x0, y0) and turn 1 fits points 3–5 into (x01,
                    // y01). xx0 and yy0 hold the current turn's center for drawing. radius is
                    // overwritten on each solvable turn, so afterwards it normally belongs to the
                    // second circle.
                    for (int turn = 0; turn < 2; turn++)
                    {
                        if (drawingPropertiesList == null)
                        {
                            drawingPropertiesList = drawingPropertiesListClone;
                            configurationFile = true;
                        }
                        float x1, y1, x2, y2, x3, y3;
                        if (turn== 0)
                        {
                             x1 = pointArray[0].X;
                             y1 = pointArray[0].Y;
                             x2 = pointArray[1].X;
                             y2 = pointArray[1].Y;
                             x3 = pointArray[2].X;
                             y3 = pointArray[2].Y;
                        }
                        else
                        {
                             x1 = pointArray[3].X;
                             y1 = pointArray[3].Y;
                             x2 = pointArray[4].X;
                             y2 = pointArray[4].Y;
                             x3 = pointArray[5].X;
                             y3 = pointArray[5].Y;
                        }
                        
                        double x12 = x1 - x2;
                        double y12 = y1 - y2;
                        double x13 = x1 - x3;
                        double y13 = y1 - y3;
                        double pq = (x1 * x1 - x2 * x2 + (y1 * y1 - y2 * y2)) / 2;
                        double pr = (x1 * x1 - x3 * x3 + (y1 * y1 - y3 * y3)) / 2;
                        double xx0 = x1;
                        double yy0 = y1;
                        // Seeds the stored center with the turn's first point so a collinear set
                        // still leaves a usable center for that circle.
                        if (turn == 0)
                        {
                            x0 = x1;
                            y0 = y1;
                        }
                        else
                        {
                            x01 = x1;
                            y01 = y1;
                        }
                    double b = y12 * x13 - x12 * y13;
                    if (Math.Abs(b) > 0.001)
                    {
                            
                         if (turn == 0)
                        {
                            x0 = -(y13 * pq - y12 * pr) / b;
                            y0 = -(x12 * pr - x13 * pq) / b;
                        }
                        else
                        {
                            x01 = -(y13 * pq - y12 * pr) / b;
                            y01 = -(x12 * pr - x13 * pq) / b;
                        } 
                        xx0 = -(y13 * pq - y12 * pr) / b;
                        yy0 = -(x12 * pr - x13 * pq) / b;
                        radius = Math.Round(Math.Sqrt((x1 - xx0) * (x1 - xx0) + (y1 - yy0) * (y1 - yy0)) * 2, 10);
                    }

                    p.StartCap = LineCap.ArrowAnchor;
                    p.EndCap = LineCap.Round;

                    // After the loop, rectangle holds the bounding square of the last circle
                    // drawn.
                    rectangle.X = (float)(xx0 - radius / 2);
                    rectangle.Y = (float)(yy0 - radius / 2);
                    rectangle.Width = (float)radius;
                    rectangle.Height = (float)radius;
                    string tempSize = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString() + unit + "²" + "\r\n"
                         + Math.Round(radius / 2 * unitLength, decimalPlaces).ToString() + unit + "\r\n"
                         + Math.Round(radius * unitLength, decimalPlaces).ToString() + unit + "\r\n";


                    SizeF size1 = g.MeasureString(tempSize, font);
                    RectangleF textRect = new RectangleF();
                    textRect.Width = size1.Width;
                    textRect.Height = size1.Height;
                    if (jangle == 0)
                    {
                        g.DrawEllipse(pen, rectangle);
                    }
                    else
                    {
                        Matrix mat1 = g.Transform;
                        Matrix matrix1 = g.Transform;
                        matrix1.RotateAt((float)(jangle), new PointF(float.Parse(xx0.ToString()), float.Parse(yy0.ToString())));
                        g.Transform = matrix1;
                        g.DrawEllipse(pen, rectangle);
                        g.Transform = mat1;
                        matrix1.Dispose();
                    }
                }
            
                    size = new SizeF();                  
                    // The third point (x0, y01) shares its x with the first center and its y with
                    // the second, forming a right-angle corner with them.
                    angle = BasicCalculationHelper.Angle(new PointF((float)x0, (float)y0), new PointF((float)x01, (float)y01), new PointF((float)x0, (float)y01));
                    // Centers are rounded to whole pixels before the distance is taken, so length
                    // can differ slightly from the exact distance; this is the value shown as
                    // pixel and physical distance.
                    length = BasicCalculationHelper.GetDistance(new Point(Convert.ToInt32(x0), Convert.ToInt32(y0)),
                       new Point(Convert.ToInt32(x01), Convert.ToInt32(y01)), 10);
                    // Line spacing is 1.5 × font size in integer math: fontSize 10 gives 15,
                    // fontSize 9 gives 13. lineWidth here is two thirds of the style width,
                    // truncated: width 3 gives 2, width 1 gives 0.
                    fontHeight = measureCenterCenterSize.fontSize + measureCenterCenterSize.fontSize / 2;
                    lineWidth = measureCenterCenterSize.lineWidth * 2 / 3;
                    deviationX = lineWidth;
                    // First pass only counts enabled labels. deviationX ends as lineWidth plus one
                    // fontHeight per enabled property. For example, three labels with fontSize 10
                    // and width 3 give 2 + 3·15 = 47.
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDistance.ToString()))
                        {
                          
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDistance.ToString()))
                        {

                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                          
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
                         
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                         
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                       
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                         
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                          
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                        
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                         
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                         
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                           
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                           
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                          
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                          
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                           
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            deviationX += fontHeight;
                        }
                    }
                        // p1 and p2 come from GetAnglePoint. Each call gets a point shifted right
                        // of a center by deviationX + lineWidth, that center, and angle − 90 when
                        // angle is under 90, or angle + 90 otherwise.
                        if (angle < 90)
                        p1 = BasicCalculationHelper.GetAnglePoint(new Point((int)x0 + deviationX + lineWidth, (int)y0), new PointF((float)x0, (float)y0), angle - 90);
                    else
                        p1 = BasicCalculationHelper.GetAnglePoint(new Point((int)x0 + deviationX + lineWidth, (int)y0), new PointF((float)x0, (float)y0), angle + 90);

                    if (angle < 90)
                        p2 = BasicCalculationHelper.GetAnglePoint(new Point((int)x01 + deviationX + lineWidth, (int)y01), new PointF((float)x01, (float)y01), angle - 90);
                    else
                        p2 = BasicCalculationHelper.GetAnglePoint(new Point((int)x01 + deviationX + lineWidth, (int)y01), new PointF((float)x01, (float)y01), angle + 90);

                    // p3 lies midway between p1 and p2.
                    p3 = new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
                // linePosition picks the label pivot: 0 gives p1, 1 their midpoint p3, 2 p2, 3 the
                // first center, 4 the midpoint of the centers, and 5 the second center.
                if (measureCenterCenterSize.linePosition == 0)
                    rotationPoint = p1;
                else if (measureCenterCenterSize.linePosition == 1)
                    rotationPoint = p3;
                else if (measureCenterCenterSize.linePosition == 2)
                    rotationPoint = p2;
                else if (measureCenterCenterSize.linePosition == 3)
                    rotationPoint = new PointF((float)x0, (float)y0);
                else if (measureCenterCenterSize.linePosition == 4)
                    rotationPoint = new PointF(((float)x0+(float)x01)/2, ((float)y0 + (float)y01) / 2);
                else if (measureCenterCenterSize.linePosition == 5)
                    rotationPoint = new PointF((float)x01, (float)y01);

                // For angles of 90 or more the angle is recomputed with the centers' roles swapped
                // before rotating. The stored angle is the one HitTest and label drags use, so it
                // has to stay equal to the rotation applied here.
                if (angle < 90)
                    {
                        matrix.RotateAt((float)angle, new PointF(rotationPoint.X, rotationPoint.Y));
                        g.Transform = matrix;
                    }
                    else
                    {
                        angle = BasicCalculationHelper.Angle(new PointF((float)x01, (float)y01), new PointF((float)x0, (float)y0), new PointF((float)x01, (float)y0));
                        matrix.RotateAt((float)angle, new PointF(rotationPoint.X, rotationPoint.Y));
                        g.Transform = matrix;
                    }
                   
                // Label layout pass, run only when a trigger is set: the initial pointChange, the
                // saved one-shot flag, a handle drag or an attribute change. Otherwise the
                // rectangles keep their earlier or user-dragged locations.
                if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                {
                    fontHeight = measureCenterCenterSize.fontSize + measureCenterCenterSize.fontSize / 2;
                    lineWidth = measureCenterCenterSize.lineWidth * 2 / 3;
                    deviationX = lineWidth;
                    // Handle 9 is reset to the pivot whenever the layout runs.
                    pointL = new Point((int)(rotationPoint.X), (int)rotationPoint.Y);
                    // Each enabled label is centered horizontally on pivot.X + lineWidth and
                    // stacked downward from pivot.Y + lineWidth, one fontHeight per label. The
                    // fixed order is distance, radius, diameter, circumference, area, centers,
                    // method, then units. Locations are in the rotated frame set above.
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDistance.ToString()))
                        {
                            size = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", font);
                            // The size is measured here only to center the label; width and height
                            // are assigned in the drawing pass further down.
                            rectangleF16.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDistance.ToString()))
                        {
 
                            // Padded the same way as in GetData, so the width used for centering
                            // matches the text that is drawn.
                            string s= Math.Round(length * unitLength, decimalPlaces).ToString();
                            if (s.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        s += ".";
                                    s += "0";
                                }

                            }
                            else
                            {
                                int len = s.Length - (s.IndexOf(".") + 1);
                                if (len < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - len; i++)
                                    {
                                        s += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(s + unit, font);
                            rectangleF17.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                            size = g.MeasureString(Math.Round(radius / 2, decimalPlaces).ToString() + "px", font);
                            rectangleF12.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
  
                            string s = Math.Round(radius / 2 * unitLength, decimalPlaces).ToString();
                            if (s.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        s += ".";
                                    s += "0";
                                }

                            }
                            else
                            {
                                int len = s.Length - (s.IndexOf(".") + 1);
                                if (len < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - len; i++)
                                    {
                                        s += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(s + unit, font);
                            rectangleF13.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                            size = g.MeasureString(Math.Round(radius, decimalPlaces).ToString() + "px", font);
                            rectangleF14.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                           
                            string s = Math.Round(radius * unitLength, decimalPlaces).ToString();
                            if (s.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        s += ".";
                                    s += "0";
                                }

                            }
                            else
                            {
                                int len = s.Length - (s.IndexOf(".") + 1);
                                if (len < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - len; i++)
                                    {
                                        s += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(s + unit, font);
                            rectangleF15.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            size = g.MeasureString(Math.Round(Math.PI * radius, decimalPlaces).ToString() + "px", font);
                            rectangleF6.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                      
                            string s = Math.Round(Math.PI * radius * unitLength, decimalPlaces).ToString();
                            if (s.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        s += ".";
                                    s += "0";
                                }

                            }
                            else
                            {
                                int len = s.Length - (s.IndexOf(".") + 1);
                                if (len < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - len; i++)
                                    {
                                        s += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(s + unit, font);
                            rectangleF7.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            size = g.MeasureString(Math.Round(Math.PI * (radius / 2) * (radius / 2), decimalPlaces).ToString() + "px²", font);
                            rectangleF4.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                      
                            string s = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString();
                            if (s.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        s += ".";
                                    s += "0";
                                }

                            }
                            else
                            {
                                int len = s.Length - (s.IndexOf(".") + 1);
                                if (len < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - len; i++)
                                    {
                                        s += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(s + unit + "²", font);
                            rectangleF5.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                            // Center coordinate labels carry no unit suffix.
                            size = g.MeasureString(Math.Round(x0, decimalPlaces).ToString() + "", font);
                            rectangleF8.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                            size = g.MeasureString(Math.Round(y0, decimalPlaces).ToString() + "", font);
                            rectangleF9.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                            size = g.MeasureString(Math.Round(x0 * unitLength, decimalPlaces).ToString() + "", font);
                            rectangleF10.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                            size = g.MeasureString(Math.Round(y0 * unitLength, decimalPlaces).ToString() + "", font);
                            rectangleF11.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.RegistrationMeasurement.Text") + "", font);
                            rectangleF1.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            size = g.MeasureString(unitString + "", font);
                            rectangleF2.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            size = g.MeasureString(unit + "", font);
                            rectangleF3.Location = new Point((int)rotationPoint.X + lineWidth - (int)size.Width / 2, (int)rotationPoint.Y + deviationX);
                            deviationX += fontHeight;
                        }
                       
                    }
                }

                // Drawing pass, run on every six-point Draw. Each enabled label gets its measured
                // size and is drawn at its stored location under the label rotation. Each disabled
                // label's rectangle is reset to an empty one at the origin, losing its location.
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.RegistrationMeasurement.Text") + "", font);
                        rectangleF1.Width= size.Width;
                        rectangleF1.Height= size.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.RegistrationMeasurement.Text") + "", font, brush, rectangleF1);
                    }
                    else
                        rectangleF1 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        size = g.MeasureString(unitString + "", font);
                        rectangleF2.Width = size.Width;
                        rectangleF2.Height = size.Height;
                        g.DrawString(unitString + "", font, brush, rectangleF2);
                    }
                    else
                        rectangleF2 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        size = g.MeasureString(unit + "", font);
                        rectangleF3.Width = size.Width;
                        rectangleF3.Height = size.Height;
                        g.DrawString(unit + "", font, brush, rectangleF3);
                    }
                    else
                        rectangleF3 = new RectangleF();
                    // Pixel area uses π·(radius/2)² because radius holds the diameter.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                    {
                        size = g.MeasureString(Math.Round(Math.PI * (radius / 2) * (radius / 2), decimalPlaces).ToString() + "px²", font);
                        rectangleF4.Width = size.Width;
                        rectangleF4.Height = size.Height;
                        g.DrawString(Math.Round(Math.PI * (radius / 2) * (radius / 2), decimalPlaces).ToString() + "px²", font, brush, rectangleF4);
                    }
                    else
                        rectangleF4 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                    {
                        
                        
                        // Padded like GetData: 6.2 with decimalPlaces 3 becomes "6.200" before the
                        // unit and "²" are appended.
                        string s = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString();
                        if (s.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    s += ".";
                                s += "0";
                            }

                        }
                        else
                        {
                            int len = s.Length - (s.IndexOf(".") + 1);
                            if (len < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - len; i++)
                                {
                                    s += "0";
                                }
                            }
                        }
                        size = g.MeasureString(s + unit + "²", font);
                        rectangleF5.Width = size.Width;
                        rectangleF5.Height = size.Height;
                        g.DrawString(s + unit + "²", font, brush, rectangleF5);
                    }
                    else
                        rectangleF5 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                    {
                        size = g.MeasureString(Math.Round(Math.PI * radius, decimalPlaces).ToString() + "px", font);
                        rectangleF6.Width = size.Width;
                        rectangleF6.Height = size.Height;
                        g.DrawString(Math.Round(Math.PI * radius, decimalPlaces).ToString() + "px", font, brush, rectangleF6);
                    }
                    else
                        rectangleF6 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                    {
                       string s = Math.Round(Math.PI * radius * unitLength, decimalPlaces).ToString();
                        if (s.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    s += ".";
                                s += "0";
                            }

                        }
                        else
                        {
                            int len = s.Length - (s.IndexOf(".") + 1);
                            if (len < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - len; i++)
                                {
                                    s += "0";
                                }
                            }
                        }
                        size = g.MeasureString(s + unit, font);
                        rectangleF7.Width = size.Width;
                        rectangleF7.Height = size.Height;
                        g.DrawString(s + unit, font, brush, rectangleF7);
                    }
                    else
                        rectangleF7 = new RectangleF();

                    // Pixel center labels show the first circle's x0 and y0 only.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                    {
                        size = g.MeasureString(Math.Round(x0, decimalPlaces).ToString() + "", font);
                        rectangleF8.Width = size.Width;
                        rectangleF8.Height = size.Height;
                        g.DrawString(Math.Round(x0, decimalPlaces).ToString() + "", font, brush, rectangleF8);
                    }
                    else
                        rectangleF8 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                    {
                        size = g.MeasureString(Math.Round(y0, decimalPlaces).ToString() + "", font);
                        rectangleF9.Width = size.Width;
                        rectangleF9.Height = size.Height;
                        g.DrawString(Math.Round(y0, decimalPlaces).ToString() + "", font, brush, rectangleF9);
                    }
                    else
                        rectangleF9 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                    {
                        size = g.MeasureString(Math.Round(x0 * unitLength, decimalPlaces).ToString() + "", font);
                        rectangleF10.Width = size.Width;
                        rectangleF10.Height = size.Height;
                        g.DrawString(Math.Round(x0 * unitLength, decimalPlaces).ToString() + "", font, brush, rectangleF10);
                    }
                    else
                        rectangleF10 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                    {
                        size = g.MeasureString(Math.Round(y0 * unitLength, decimalPlaces).ToString() + "", font);
                        rectangleF11.Width = size.Width;
                        rectangleF11.Height = size.Height;
                        g.DrawString(Math.Round(y0 * unitLength, decimalPlaces).ToString() + "", font, brush, rectangleF11);
                    }
                    else
                        rectangleF11 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                    {
                        size = g.MeasureString(Math.Round(radius / 2, decimalPlaces).ToString() + "px", font);
                        rectangleF12.Width = size.Width;
                        rectangleF12.Height = size.Height;
                        g.DrawString(Math.Round(radius / 2, decimalPlaces).ToString() + "px", font, brush, rectangleF12);
                    }
                    else
                        rectangleF12 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                    {

                        string s = Math.Round(radius / 2 * unitLength, decimalPlaces).ToString();
                        if (s.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    s += ".";
                                s += "0";
                            }

                        }
                        else
                        {
                            int len = s.Length - (s.IndexOf(".") + 1);
                            if (len < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - len; i++)
                                {
                                    s += "0";
                                }
                            }
                        }
                        size = g.MeasureString(s + unit, font);
                        rectangleF13.Width = size.Width;
                        rectangleF13.Height = size.Height;
                        g.DrawString(s + unit, font, brush, rectangleF13);
                    }
                    else
                        rectangleF13 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                    {
                        size = g.MeasureString(Math.Round(radius, decimalPlaces).ToString() + "px", font);
                        rectangleF14.Width = size.Width;
                        rectangleF14.Height = size.Height;
                        g.DrawString(Math.Round(radius, decimalPlaces).ToString() + "px", font, brush, rectangleF14);
                    }
                    else
                        rectangleF14 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                    {

                        string s = Math.Round(radius * unitLength, decimalPlaces).ToString();
                        if (s.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    s += ".";
                                s += "0";
                            }

                        }
                        else
                        {
                            int len = s.Length - (s.IndexOf(".") + 1);
                            if (len < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - len; i++)
                                {
                                    s += "0";
                                }
                            }
                        }
                        size = g.MeasureString(s + unit, font);
                        rectangleF15.Width = size.Width;
                        rectangleF15.Height = size.Height;
                        g.DrawString(s + unit, font, brush, rectangleF15);
                    }
                    else
                        rectangleF15 = new RectangleF();

                    // Distance labels read length, set earlier in this same call from the rounded
                    // centers.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelDistance.ToString()))
                    {
                        size = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", font);
                        rectangleF16.Width = size.Width;
                        rectangleF16.Height = size.Height;
                        g.DrawString(Math.Round(length, decimalPlaces).ToString() + "px", font, brush, rectangleF16);
                    }
                    else
                        rectangleF16 = new RectangleF();

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDistance.ToString()))
                    {

                        string s = Math.Round(length * unitLength, decimalPlaces).ToString();
                        if (s.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    s += ".";
                                s += "0";
                            }

                        }
                        else
                        {
                            int len = s.Length - (s.IndexOf(".") + 1);
                            if (len < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - len; i++)
                                {
                                    s += "0";
                                }
                            }
                        }
                        size = g.MeasureString(s + unit, font);
                        rectangleF17.Width = size.Width;
                        rectangleF17.Height = size.Height;
                        g.DrawString(s + unit, font, brush, rectangleF17);
                    }
                    else
                        rectangleF17 = new RectangleF();
                }

                    // The caller's transform is restored before the center line so that line is
                    // drawn in image coordinates, not in the rotated label frame.
                    g.Transform = mat;
                    matrix.Dispose();
                    // The measured line joining the two fitted centers.
                    g.DrawLine(pen, new PointF((float)x0, (float)y0), new PointF((float)x01, (float)y01));
                }
                    
                    pen.Dispose();
                    // Ends the initial layout for loaded objects; it runs for every point count,
                    // though only the six-point case reads pointChange.
                    if (configurationFile)
                        pointChange = false;
                    // The attribute-change and saved-change triggers are consumed here, so each
                    // one causes a single relayout.
                    mouseUpAttribute = false;
                    pointChangeObject.Remove(drawToolType);
          

        }
        #endregion
        #region//解算图形界限 Calculates the bounding box of the DrawObject

        /// <summary>
        /// Appends a point; Point converts implicitly to PointF, and the new count selects Draw's
        /// rendering case.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }
        #endregion

        #region//Mouse
        public override void MouseUp(bool up)
        {
            // Stores the flag Draw checks before relaying labels; MoveHandleTo also raises it
            // directly during drags.
            this.mouseUpPointChange = up;
        }

        #endregion

        #region  //获取句柄数量 Get the number of handles in a handle list
        //
        // 摘要:
        //     获取句柄数量
        //
        // 返回结果:
        //     Integer类型的句柄数量
        public override int HandleCount
        {
            get
            {
                // One more than the point count; Draw subtracts 1 to branch on the number of
                // points. GetHandle serves up to 9 handle numbers regardless of this value.
                return pointArray.Count + 1;
            }
        }
        #endregion

        #region  //获取句柄位置 Gets the handle at a specified index
        //
        // 摘要:
        //     获取坐标点
        //
        // 参数:
        //   handleNumber:
        //      1、2、3x,y坐标点
        //
        // 返回结果:
        //     坐标点
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1–3 and 5–7 are stored points, 4 and 8 the fitted centers rounded to whole
            // pixels, and 9 the label anchor pointL; any other number yields (0,0). Point handles
            // throw if the list is too short for the index.
            float x = 0, y = 0;
            switch (handleNumber)
            {
                case 1:
                    x = pointArray[0].X;
                    y = pointArray[0].Y;
                    break;
                case 2:
                    x = pointArray[1].X;
                    y = pointArray[1].Y;
                    break;
                case 3:
                    x = pointArray[2].X;
                    y = pointArray[2].Y;
                    break;
                case 4:
                    // Center handles come from Draw's last fit, so after points move they stay put
                    // until the next Draw.
                    x =Convert.ToInt32(x0);
                    y = Convert.ToInt32(y0);
                    break;
                case 5:
                    x = pointArray[3].X;
                    y = pointArray[3].Y;
                    break;
                case 6:
                    x = pointArray[4].X;
                    y = pointArray[4].Y;
                    break;
                case 7:
                    x = pointArray[5].X;
                    y = pointArray[5].Y;
                    break;
                case 8:
                    x = Convert.ToInt32(x01);
                    y = Convert.ToInt32(y01);
                    break;
                case 9:
                    x = pointL.X;
                    y = pointL.Y;
                    break;
            }
            return new PointF(x,y);
        }
        #endregion

        #region //判断是否选中此图形 Tests whether the specified point is contained within the DrawObject

        public override int HitTest(Point point)
        {
          

            // Only a selected object exposes handles. Point and center handles 1–8 are tested
            // first, then the label rectangles in numeric order. A label hit records its number in
            // moveKb, sets pointL in the rotated frame and returns 9.
            if (Selected == true)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (this.GetHandleRectangle(i).Contains(point))
                        return i;
                }
                if (GetRectanglePosition(rectangleF1, point, rotationPoint, angle))
                {
                    // The mouse point is mapped with the same pivot and angle used for drawing, so
                    // the drag starts from the matching position in the label frame.
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 1;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF2, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 2;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF3, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 3;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF4, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 4;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF5, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 5;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF6, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 6;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF7, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 7;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF8, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 8;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF9, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 9;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF10, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 10;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF11, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 11;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF12, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 12;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF13, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 13;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF14, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 14;
                    return 9;
                } 
                else if (GetRectanglePosition(rectangleF15, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 15;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF16, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 16;
                    return 9;
                }
                else if (GetRectanglePosition(rectangleF17, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 17;
                    return 9;
                }
            }
            // The body test applies whether selected or not: 0 for a hit inside the cached point
            // region, −1 for a miss.
            if (PointInObject(point))
                return 0;
         
            return -1;
            
        }
        //
        // 摘要:
        //     判断某点是否在图形内
        //
        // 参数:
        //   point:
        //     鼠标x,y的坐标
        //
        // 返回结果:
        //    True或False
        protected override bool PointInObject(Point point)
        {
            // Rebuilds the cached region only if Invalidate has cleared it.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }
        //
        // 摘要:
        //     判断rectangle属否与此图形相交
        //
        // 参数:
        //   rectangle:
        //     鼠标拖动的矩形
        //
        // 返回结果:
        //     True或False
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // A drag rectangle matches when any part of it overlaps the region built from the
            // point bounds.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }
        protected virtual void CreateObjects()
        {
            // Lazy: the existing path and region are reused until Invalidate sets them to null, so
            // every geometry change has to call Invalidate.
            if (AreaPath != null) return;
           
            AreaPath = new GraphicsPath();
            
            // The hit area is the axis-aligned box around the stored points, as returned by
            // GetBoundingBox.
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();
            AreaRegion = new Region(AreaPath);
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
        #endregion

        #region  //获取句柄鼠标样式 Gets the cursor for the specified handle
        //
        // 摘要:
        //     获取鼠标样式
        //
        // 参数:
        //   handleNumber:
        //     坐标点
        //
        // 返回结果:
        //     鼠标样式
        public override System.Windows.Forms.Cursor GetHandleCursor(int handleNumber)
        {
            // The same base cursor is returned for every handle number.
            return handleCursor;
        }
        #endregion

        #region //移动图形句柄 Moves the specified handle to the specified point

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Handle numbers run 1–9. Handles 1–3 move a first-circle point, 5–7 a second-circle
            // point at list index handle−2, 4 and 8 translate a whole circle, and 9 drags one
            // label. Point and center moves raise mouseUpPointChange so the next Draw relays the
            // labels.
            if (handleNumber < 4)
            {
                mouseUpPointChange = true;
                if (handleNumber == 1)
                {
                    // Dragging the first point shifts every label rectangle by the same delta; the
                    // delta is taken before the point is replaced, so it is measured from the old
                    // position.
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
                    rectangleF12.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF13.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF14.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF15.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF16.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF17.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                }
                pointArray[handleNumber - 1] = point;
            }
            else if(handleNumber > 4 && handleNumber < 8)
            {
                mouseUpPointChange = true;
                pointArray[handleNumber - 2] = point;
            }
            else if (handleNumber ==9)
            {
                // The new mouse point is mapped into the label frame. The label chosen by moveKb
                // moves by its difference from pointL, and pointL then advances to it.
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
                else if (moveKb == 12)
                    rectangleF12.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 13)
                    rectangleF13.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 14)
                    rectangleF14.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 15)
                    rectangleF15.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 16)
                    rectangleF16.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 17)
                    rectangleF17.Offset(point.X - pointL.X, point.Y - pointL.Y);
                pointL = point;
            }
            else if (handleNumber == 4)
            {
                mouseUpPointChange = true;
                // A center drag translates its three defining points by the distance from the
                // current fitted center. For example, center (100, 50) dragged to (110, 45) shifts
                // points 0–2 by (+10, −5); the center itself is refitted on the next Draw.
                for (int i = 0; i < 3; i++)
                {
                    PointF point1 = pointArray[i];
                    point1.X += point.X - (float)x0;
                    point1.Y += point.Y - (float)y0;
                    pointArray[i] = point1;
                }
            }
            else if (handleNumber == 8)
            {
                mouseUpPointChange = true;
                // The same translation for the second circle's points 3–5, measured from (x01,
                // y01).
                for (int i = 3; i < 6; i++)
                {
                    PointF point1 = pointArray[i];
                    point1.X += point.X - (float)x01;
                    point1.Y += point.Y - (float)y01;
                    pointArray[i] = point1;
                }
            }
            // Drops the cached hit region so it is rebuilt from the moved points.
            Invalidate();
            
        }

        #endregion

        #region   //图形拖动 Moves the DrawObject the specified distance
        //
        // 摘要:
        //     图形拖动
        //
        // 参数:
        //   deltaX:
        //
        //   deltaY:
        public override void Move(int deltaX, int deltaY)
        {
            // Screen deltas are converted to image units through the surface's UnscaleScalar. The
            // loop indexes six points, so a whole-object move needs a complete measurement.
            int unscaleDeltaX = this.ISurfaceBox.UnscaleScalar(deltaX);
            int unscaleDeltaY = this.ISurfaceBox.UnscaleScalar(deltaY);
            for (int i = 0; i < 6; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
            }
            // Points, the handle-9 anchor and every label rectangle shift together, so labels keep
            // their place relative to the circles.
            startPoint = pointArray[0];
            pointL.X += unscaleDeltaX;
            pointL.Y += unscaleDeltaY;
            rectangleF1.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF2.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF3.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF4.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF5.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF6.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF7.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF8.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF9.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF10.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF11.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF12.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF13.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF14.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF15.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF16.Offset(unscaleDeltaX, unscaleDeltaY);
            rectangleF17.Offset(unscaleDeltaX, unscaleDeltaY);
            Invalidate();
        }

        protected void Invalidate()
        {
            // Disposes and clears each cached GDI+ object; the null checks make repeated calls
            // harmless.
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
        #endregion

        #region  //Normalize
        //
        // 摘要:
        //     使点的位置变得规范化
        public override void Normalize()
        {
            // Clears isPress and normalizes the base rectangle, which Draw last set to a circle's
            // bounding square.
            isPress = false;
            rectangle = DrawObject.GetNormalizedRectangle(rectangle);
        }
        #endregion

        #region//获取图形界限值  Gets the bounding box of the DrawObject
        //
        // 摘要:
        //     获取图形界限值
        //
        // 返回结果:
        //     Rectangle类型的矩阵
        public override RectangleF  GetBoundingBox()
        {
            Rectangle rectangle;
            // Integer min and max over the stored points, truncating coordinates; an empty list
            // gives an empty rectangle at the origin. For example, (10.7, 5), (3, 20), (8, 1) give
            // x 3–10 and y 1–20, which is (3, 1, 7, 19).
            int xMin = 0;
            int xMax = 0;
            int yMin = 0;
            int yMax = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                // The first point seeds all four bounds, so no sentinel start values are needed.
                if (i == 0) 
                {
                    xMin=xMax=(int)pointArray[i].X;
                    yMin=yMax=(int)pointArray[i].Y;
                    continue;
                }
                if(pointArray[i].X>xMax)
                    xMax=(int)pointArray[i].X;
                if(pointArray[i].X<xMin)
                    xMin=(int)pointArray[i].X;
                if(pointArray[i].Y>yMax)
                    yMax=(int)pointArray[i].Y;
                if(pointArray[i].Y<yMin)
                    yMin=(int)pointArray[i].Y; 
            }
            rectangle = new Rectangle(xMin, yMin, xMax - xMin, yMax - yMin);
            return rectangle;
        }

        internal void setNextPoint( Point p)
        {
            // Internal route to AddPoint.
            AddPoint( p);
        }
        #endregion

        #region //绘出追踪对象 Renders the DrawObject's tracker interface into a Graphics object
        //
        // 摘要:
        //     绘出追踪对象
        //
        // 参数:
        //   g:
        //     Graphics类型的对象
        public override void DrawTracker( Graphics g)
        {
            // The tracker appears only for a selected object with at least six points, so no
            // handles show while points are still being added.
            if (!Selected)
                return;

            if(! (pointArray.Count < 6))
            {
                SolidBrush s = new SolidBrush(Color.Black);
                // Handles 1–8 are colored by role: the first point of each circle green, the
                // second blue, the third yellow, and the centers 4 and 8 black.
                for (int i = 1; i <= 8; i++)
                {
                    if (i == 1)
                        s = new SolidBrush(Color.Green);
                    else if (i == 2)
                        s = new SolidBrush(Color.Blue);
                    else if (i == 3)
                        s = new SolidBrush(Color.Yellow);
                    else if (i == 5)
                        s = new SolidBrush(Color.Green);
                    else if (i == 6)
                        s = new SolidBrush(Color.Blue);
                    else if (i == 7)
                        s = new SolidBrush(Color.Yellow);
                    else if (i == 9)
                        s = new SolidBrush(Color.Transparent);
                    else
                        s = new SolidBrush(Color.Black);
                    g.FillRectangle(s, this.GetHandleRectangle(i));
                }
                s.Dispose();
                RectangleF rectangle = GetBoundingBox();
            }
            
        }
        #endregion

        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy; Clone(ISurfaceBox) relies on the loading
            // constructor to deep-copy it.
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            // Returns the style record Draw reads, which is the same instance that clones made
            // through Clone(ISurfaceBox) hold.
            return measureCenterCenterSize;
        }
    }
}
