/*
 * Draws and measures a circle annotation defined by two points: pointArray[1] is the center and
 * pointArray[0] lies on the rim, so the radius is their distance. Draw recomputes the radius and
 * the bounding square in the inherited rectangle field, paints the circle and the radius line,
 * then lays out and paints up to fifteen optional text labels chosen by a per-tool list of
 * attribute names. GetData reads the radius that Draw last stored, so its radius-based values stay
 * zero until the object has been drawn. HitTest, MoveHandleTo and Move share the label boxes, the
 * grab point pointL and the moveKb selector, so a label must be hit before a handle-7 drag moves
 * it. Dragging a corner handle rotates the points around the center and adds to jangle until
 * Normalize ends the gesture.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Takes from its base classes the rectangle, startPoint, unit fields, decimalPlaces, the data
    /// dictionary and the shared drawingProperties and pointChangeObject dictionaries that Draw and
    /// GetData consult.
    /// </summary>
    public class MeasureInnerCircle : MeasureDrawObject
    {
        /// <summary>
        /// The two defining points: index 0 is the rim point and index 1 the center. GetData,
        /// GetHandle and MoveHandleTo index both directly, so they need at least two entries.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// Style settings (line color, width and dash style, font, font size, text color) that Draw
        /// reads; Clone(ISurfaceBox) hands this same instance to the copy and GetStyle returns it.
        /// </summary>
        PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureInnerCircle measureInnerCircle;
        /// <summary>
        /// Label anchor at the midpoint between rim and center. Draw resets it while jangle is 0,
        /// MoveHandleTo resets it on point drags and rotates it on corner drags, and Move shifts
        /// it.
        /// </summary>
        Point messagePoint;
        /// <summary>
        /// Previous pointer position during a corner-handle rotation, used as the starting vector
        /// for the next angle increment.
        /// </summary>
        PointF lastPoint;
        /// <summary>
        /// Which of rectangleF1 to rectangleF15 a handle-7 drag moves; HitTest sets it when a label
        /// box is hit.
        /// </summary>
        int moveKb;
        /// <summary>
        /// One-shot flag read from pointChangeObject on each Draw; when true it forces label
        /// positions to be recomputed, and Draw removes the dictionary entry afterwards.
        /// </summary>
        bool SavePointChange;
        /// <summary>
        /// Attribute names enabled for this tool, read from drawingProperties on each Draw; a label
        /// is shown only if its MeasureAttributes name is in this array.
        /// </summary>
        string[] drawingPropertiesList = null;
        /// <summary>
        /// Fallback list handed over by Clone; Draw uses it when drawingProperties has no entry for
        /// this tool type.
        /// </summary>
        string[] drawingPropertiesListClone = null;
        /// <summary>
        /// True only for objects built by the clone-style constructor with clone set; it stops Draw
        /// from switching on configurationFile when it falls back to the cloned list.
        /// </summary>
        bool drawing = false;
        /// <summary>
        /// Distance in pixels from center to rim point, recomputed at the start of each rendering
        /// Draw; GetData reports whatever value the last Draw left here.
        /// </summary>
        double radius = 0;
        /// <summary>
        /// Angle increment of the latest corner-drag step, as returned by
        /// BasicCalculationHelper.CalculateAngle.
        /// </summary>
        double angle = 0;
        /// <summary>
        /// Sum of the angle increments since the current corner drag began, in degrees as
        /// Matrix.RotateAt consumes it; nonzero makes Draw rotate the ellipse about the center and
        /// keep messagePoint instead of resetting it.
        /// </summary>
        double jangle = 0;
        /// <summary>
        /// Marks a corner drag in progress: MoveHandleTo sets it on the first step and Normalize
        /// clears it, so the next drag restarts jangle from 0.
        /// </summary>
        public bool isPress = false;


        /// <summary>
        /// Cached hit-test geometry built by CreateObjects and dropped by Invalidate; a non-null
        /// path means the cache is current.
        /// </summary>
        GraphicsPath areaPath = null;
        Pen areaPen = null;
        /// <summary>
        /// Region built from areaPath and tested by IntersectsWith.
        /// </summary>
        Region areaRegion = null;

        /// <summary>
        /// Label boxes, one per attribute: 1 method name, 2 unitString, 3 unit, 4 and 5 pixel and
        /// physical area, 6 and 7 circumference, 8 to 11 center X and Y in pixels then physical
        /// units, 12 and 13 radius, 14 and 15 diameter. Draw sets their location and size, HitTest
        /// tests them, and MoveHandleTo and Move offset them.
        /// </summary>
        RectangleF rectangleF1 = new RectangleF();
        RectangleF rectangleF2 = new RectangleF();
        RectangleF rectangleF3 = new RectangleF();
        RectangleF rectangleF4 = new RectangleF();
        RectangleF rectangleF5 = new RectangleF();
        RectangleF rectangleF6 = new RectangleF();
        RectangleF rectangleF7 = new RectangleF();
        RectangleF rectangleF8 = new RectangleF();
        RectangleF rectangleF9 = new RectangleF();
        RectangleF rectangleF10 = new RectangleF();
        RectangleF rectangleF11 = new RectangleF();
        RectangleF rectangleF12 = new RectangleF();
        RectangleF rectangleF13 = new RectangleF();
        RectangleF rectangleF14 = new RectangleF();
        RectangleF rectangleF15 = new RectangleF();
        /// <summary>
        /// Grab point for label drags: set to the rim point during label layout, to the mouse
        /// position by HitTest on a label hit, and advanced by each handle-7 step so offsets stay
        /// incremental; GetHandle(7) returns it.
        /// </summary>
        Point pointL = new Point();

        /// <summary>
        /// Flag to determine if the point changes
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Based on the flag of the configuration file
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// For flags that are displayed through the configuration file
        /// </summary>
        public bool moved = false;
        /// <summary>
        /// For completion points in annotation tools
        /// </summary>
        public bool mouseUpPointChange = false;
        /// <summary>
        /// Initialization of ISurfaceBox
        /// </summary>
        /// <param name="surfaceBox"></param>
        public MeasureInnerCircle(ISurfaceBox surfaceBox)
            : base(surfaceBox)
        {
            // Fixes the object and tool type and starts with an empty point list, so points must
            // be added through AddPoint or setNextPoint before GetData, GetHandle or MoveHandleTo
            // can index them.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureInnerCircle;
            pointArray = new List<PointF>();
            Initialize();
        }

        /// <summary>
        /// Called during Clone
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="clone"></param>
        public MeasureInnerCircle(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureInnerCircle;
            // Style is taken from the surface box's current measure style model, so a new object
            // picks up the active settings.
            measureInnerCircle = this.ISurfaceBox.GetMeasureStyleModel().measureInnerCircle;
            pointArray = new List<PointF>();
            // With clone set, index 0 at (x1, y1) becomes the rim and index 1 at (x1+1, y1+1) the
            // center, giving an initial radius of about 1.41 until a point is moved.
            if (clone)
            {
                drawing = true;
                // These are Point values converted implicitly to PointF on insertion.
                pointArray.Add(new Point(x1, y1));
                pointArray.Add(new Point(x1 + 1, y1 + 1));
            }
            startPoint = new PointF(x1, y1);
            // GetPxPerUnit supplies three strings: element 0 must name a MeasurementUnit member
            // (Enum.Parse throws otherwise), element 1 becomes unitString and element 2 becomes
            // unit, both used as label text.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // Looks up the factor that turns pixel measures into physical ones (physical = pixel ×
            // unitLength); if the unit has no entry, TryGetValue leaves unitLength at its default,
            // so every physical value computes as 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// Save the configuration file and call it
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="points"></param>
        /// <param name="parentStyleModel"></param>
        /// <param name="content"></param>
        public MeasureInnerCircle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureInnerCircle;
            this.ISurfaceBox = surfaceBox;
            // The style model is cast to this tool's style type; passing another ParentStyleModel
            // subtype throws InvalidCastException.
            measureInnerCircle = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureInnerCircle)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            // points must hold at least one entry; an empty list throws here.
            startPoint = points[0];
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // configurationFile makes Draw clear pointChange after the first rendering, so labels
            // are laid out once and then keep their positions unless another change flag is
            // raised; moved lets Draw render at all.
            configurationFile = true;
            moved = true;
        }

        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns></returns>
        public override DrawObject Clone()
        {
            // Builds the copy with clone set to false so no seed points are added, then appends
            // this object's points in order, so the copy has the same rim and center.
            MeasureInnerCircle measureInnerCircle = new MeasureInnerCircle(ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            measureInnerCircle.ISurfaceBox = ISurfaceBox;
            foreach (var p in pointArray)
            {
                measureInnerCircle.pointArray.Add(p);
            }
            // The copy gets this object's enabled attribute list as its fallback; both refer to
            // the same array instance.
            if (this.drawingPropertiesList != null) measureInnerCircle.drawingPropertiesListClone = this.drawingPropertiesList;
            // Setting moved lets the copy render; FillDrawObjectFields is then applied to it
            // before it is returned.
            measureInnerCircle.moved = true;
            FillDrawObjectFields(measureInnerCircle);

            return measureInnerCircle;
        }

        /// <summary>
        /// Use global
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <returns></returns>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Rebuilds through the configuration-file constructor against the given surface box,
            // so units and unitLength are re-read from that box while style and points come from
            // this object; configurationFile is therefore true on the copy.
            MeasureInnerCircle measureInnerCircle = new MeasureInnerCircle(surfaceBox, GetPoints(), this.measureInnerCircle, null);
            if (this.drawingPropertiesList != null) measureInnerCircle.drawingPropertiesListClone = this.drawingPropertiesList;
            measureInnerCircle.moved = true;
            FillDrawObjectFields(measureInnerCircle);

            return measureInnerCircle;
        }

        /// <summary>
        /// Job information and content for obtaining tools
        /// </summary>
        public override Dictionary<System.Enum, Object> GetData()
        {
            // Refreshes every measurement entry in the inherited data dictionary, overwriting keys
            // that exist and adding missing ones. Pixel values and physical center coordinates are
            // rounded doubles; physical area, circumference, radius and diameter are strings
            // padded to decimalPlaces digits.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"));

            // Unit names are the values read from GetPxPerUnit at construction; they are not
            // re-read here.
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);

            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // Area of the round
            if (data.ContainsKey(MeasureAttributes.PixelArea))
                data[MeasureAttributes.PixelArea] = Math.Round(Math.PI * this.radius * this.radius, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelArea, Math.Round(Math.PI * this.radius * this.radius, decimalPlaces));

            // Physical area scales by unitLength twice because area is two-dimensional: r = 10 px
            // and unitLength 0.5 give π·100·0.25 ≈ 78.54.
            string a = Math.Round(((Math.PI * this.radius * this.radius) * this.unitLength * this.unitLength), decimalPlaces).ToString();
            // Pads the text with trailing zeros, since formatting a rounded double drops them:
            // with decimalPlaces 2, 3 becomes "3.00" and 3.1 becomes "3.10"; with decimalPlaces 0
            // no separator is added.
            if (a.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        a += ".";
                    a += "0";
                }
            }
            else
            {
                // b counts digits after the separator: "3.1" has length 3 and separator index 1,
                // so b = 1 and one zero is added when decimalPlaces is 2.
                int b = a.Length - a.IndexOf(".") - 1;
                if (b < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - b; i++)
                    {
                        a += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalArea))
                data[MeasureAttributes.PhysicalArea] = a;
            else
                data.Add(MeasureAttributes.PhysicalArea, a);


            // Circumference
            if (data.ContainsKey(MeasureAttributes.PixelCircumference))
                data[MeasureAttributes.PixelCircumference] = Math.Round(Math.PI * this.radius * 2, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCircumference, Math.Round(Math.PI * this.radius * 2, decimalPlaces));


            // Circumference scales linearly: 2πr·unitLength, so r = 10 px and unitLength 0.5 give
            // 31.42 at two decimals.
            a = Math.Round((Math.PI * this.radius * 2 * this.unitLength), decimalPlaces).ToString();
            if (a.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        a += ".";
                    a += "0";
                }
            }
            else
            {
                int b = a.Length - a.IndexOf(".") - 1;
                if (b < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - b; i++)
                    {
                        a += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference))
                data[MeasureAttributes.PhysicalCircumference] = a;
            else
                data.Add(MeasureAttributes.PhysicalCircumference, a);

            // Center point
            if (data.ContainsKey(MeasureAttributes.PixelCenterX))
                data[MeasureAttributes.PixelCenterX] = Math.Round(pointArray[1].X, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCenterX, Math.Round(pointArray[1].X, decimalPlaces));

            // Center values come from pointArray[1], the center point, not from the bounding
            // square.
            if (data.ContainsKey(MeasureAttributes.PixelCenterY))
                data[MeasureAttributes.PixelCenterY] = Math.Round(pointArray[1].Y, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCenterY, Math.Round(pointArray[1].Y, decimalPlaces));

            // Physical center coordinates are pixel coordinates times unitLength, measured from
            // the same origin as the pixels, and are rounded but not zero-padded.
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterX))
                data[MeasureAttributes.PhysicalCenterX] = Math.Round(pointArray[1].X * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalCenterX, Math.Round(pointArray[1].X * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalCenterY))
                data[MeasureAttributes.PhysicalCenterY] = Math.Round(pointArray[1].Y * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalCenterY, Math.Round(pointArray[1].Y * unitLength, decimalPlaces));

            // semi diameter
            if (data.ContainsKey(MeasureAttributes.PixelRadius))
                data[MeasureAttributes.PixelRadius] = Math.Round(this.radius, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelRadius, Math.Round(this.radius, decimalPlaces));

            // With radius still 0 because Draw has not run, this yields "0" padded to "0.00" at
            // two decimals.
            a = Math.Round((this.radius * unitLength), decimalPlaces).ToString();
            if (a.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        a += ".";
                    a += "0";
                }
            }
            else
            {
                int b = a.Length - a.IndexOf(".") - 1;
                if (b < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - b; i++)
                    {
                        a += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalRadius))
                data[MeasureAttributes.PhysicalRadius] = a;
            else
                data.Add(MeasureAttributes.PhysicalRadius, a);

            // Diameter
            if (data.ContainsKey(MeasureAttributes.PixelDiameter))
                data[MeasureAttributes.PixelDiameter] = Math.Round(this.radius * 2, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelDiameter, Math.Round(this.radius * 2, decimalPlaces));

            // Diameter is derived as 2 × radius × unitLength and rounded only at the end, so it
            // can differ from twice the rounded physical radius: r·u = 1.004 shows as 1.00 while
            // the diameter 2.008 shows as 2.01.
            a = Math.Round((this.radius * 2 * unitLength), decimalPlaces).ToString();
            if (a.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        a += ".";
                    a += "0";
                }
            }
            else
            {
                int b = a.Length - a.IndexOf(".") - 1;
                if (b < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - b; i++)
                    {
                        a += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalDiameter))
                data[MeasureAttributes.PhysicalDiameter] = a;
            else
                data.Add(MeasureAttributes.PhysicalDiameter, a);

            // The returned dictionary is the inherited data instance itself, not a copy, so
            // callers see later refreshes too.
            return data;
        }

        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            // Renders only when moved is true and at least two points exist. It pulls this tool's
            // enabled attribute list and one-shot point-change flag from the shared dictionaries,
            // recomputes radius and bounds, draws the circle and radius line, repositions labels
            // when a change flag is up, then measures and paints every enabled label.
            if (moved)
            {
                // TryGetValue sets drawingPropertiesList to null when the tool has no entry, which
                // the fallback below checks.
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                // The flag is consumed: the entry is removed at the end of this block, even when
                // fewer than two points exist, so it triggers at most one label layout.
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                if (pointArray.Count > 1)
                {
                    // Without a shared list the list handed over by Clone is used; unless drawing
                    // is set this also switches on configurationFile, which limits later automatic
                    // layout.
                    if (drawingPropertiesList == null)
                    {
                        drawingPropertiesList = drawingPropertiesListClone;
                        if (!drawing) configurationFile = true;
                    }

                    SizeF messageSize = new SizeF();

                    Color color = Color.FromArgb(measureInnerCircle.lineColor);
                    Pen pen = new Pen(color, PenWidth);
                    var lineWidth = measureInnerCircle.lineWidth;

                    // pen is created with PenWidth but then takes the style's dash style and
                    // lineWidth; pen1 draws the radius line with the same color, width and dash
                    // style.
                    pen.DashStyle = (DashStyle)measureInnerCircle.lineStyle;
                    pen.Width = lineWidth;
                    var font = new Font(measureInnerCircle.font, measureInnerCircle.fontSize);
                    Brush br = new SolidBrush(Color.FromArgb(measureInnerCircle.textColor));

                    Pen pen1 = new Pen(Color.FromArgb(measureInnerCircle.lineColor), measureInnerCircle.lineWidth);
                    pen1.DashStyle = (DashStyle)measureInnerCircle.lineStyle;

                    // Anti-aliasing is set on the caller's Graphics and stays set after Draw
                    // returns.
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // Radius is the Euclidean distance from rim to center: rim (106, 58) and
                    // center (100, 50) give x = 6, y = 8, radius = 10.
                    float x = Math.Abs(pointArray[0].X - pointArray[1].X);
                    float y = Math.Abs(pointArray[0].Y - pointArray[1].Y);
                    radius = Math.Sqrt(x * x + y * y);
                    // The inherited rectangle becomes the circle's bounding square rounded to
                    // integers, (90, 40, 20, 20) for that example; PointInObject, GetHandle and
                    // the corner handles of MoveHandleTo all read it.
                    rectangle.X = Convert.ToInt32(pointArray[1].X - radius);
                    rectangle.Y = Convert.ToInt32(pointArray[1].Y - radius);
                    rectangle.Width = Convert.ToInt32(radius * 2);
                    rectangle.Height = Convert.ToInt32(radius * 2);

                    string mesage = Math.Round(((Math.PI * this.radius * this.radius) * this.unitLength * this.unitLength), decimalPlaces).ToString() + this.unit + "²" + "\r\n" + Math.Round(this.radius * this.unitLength, decimalPlaces).ToString() + this.unit + "\r\n" + Math.Round(this.radius * 2 * unitLength, decimalPlaces).ToString() + this.unit + "\r\n";
                    messageSize = g.MeasureString(mesage, font);
                    RectangleF rectangle1 = new RectangleF();
                    rectangle1.Width = messageSize.Width;
                    rectangle1.Height = messageSize.Height;

                    // While no rotation has accumulated, the label anchor messagePoint is reset to
                    // the midpoint of rim and center: (100, 50) and (106, 58) give (103, 54).
                    if (jangle == 0)
                    {
                        messagePoint = new Point(Convert.ToInt32((pointArray[1].X + pointArray[0].X) / 2), Convert.ToInt32((pointArray[1].Y + pointArray[0].Y) / 2));
                        rectangle1.X = messagePoint.X;
                        rectangle1.Y = messagePoint.Y;
                        //绘制圆
                        g.DrawEllipse(pen, rectangle);
                        //绘制直线
                        g.DrawLine(pen1, pointArray[1].X, pointArray[1].Y, pointArray[0].X, pointArray[0].Y);
                    }
                    else
                    {
                        // After a corner drag the ellipse is drawn through a rotated copy of the
                        // current transform, turned by jangle degrees about the center;
                        // Graphics.Transform returns a copy, so newMatrix keeps the original and
                        // is put back before the radius line, which uses the already-rotated
                        // points.
                        rectangle1.X = messagePoint.X;
                        rectangle1.Y = messagePoint.Y;
                        //创建临时的对象
                        Matrix newMatrix = g.Transform;
                        //创建临时对象
                        Matrix newMatrix2 = g.Transform;
                        newMatrix2.RotateAt(((float)jangle), new PointF(float.Parse(pointArray[1].X.ToString()), float.Parse(pointArray[1].Y.ToString())));
                        //矩阵赋值
                        g.Transform = newMatrix2;
                        //绘制圆
                        g.DrawEllipse(pen, rectangle);
                        //将之前保存的矩阵赋值回来
                        g.Transform = newMatrix;
                        newMatrix2.Dispose();
                        //画直线
                        g.DrawLine(pen1, pointArray[1].X, pointArray[1].Y, pointArray[0].X, pointArray[0].Y);
                    }
                    // Label positions are recomputed only when one of these flags is up:
                    // pointChange (starts true and is cleared only in configuration-file mode, so
                    // outside that mode labels are re-laid out on each Draw), the shared one-shot
                    // flag, mouseUpPointChange (set by MouseUp and by point and corner drags) or
                    // the inherited mouseUpAttribute, cleared at the end. Otherwise labels keep
                    // the locations left by earlier layout or dragging.
                    if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                    {
                        // Labels stack downward below the rim point, each shown label advancing bw
                        // by one and a half font sizes. With fontSize 12 and lineWidth 3,
                        // increasingFont = 18 and aw = 2 by integer division, so labels start at
                        // rim Y + 2, then + 20, then + 38.
                        int increasingFont = measureInnerCircle.fontSize + measureInnerCircle.fontSize / 2;
                        int aw = measureInnerCircle.lineWidth * 2 / 3;
                        int bw = aw;
                        // pointL is reset to the rim point here, which GetHandle(7) reports until
                        // a label is hit.
                        pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);

                        // The order of these checks (radius, diameter, circumference, area, center
                        // coordinates, method name, units) fixes the top-to-bottom stacking,
                        // independent of the rectangleF numbering.
                        if (drawingPropertiesList != null)
                        {
                            #region 计算 输出文字
                            // Semidiameter// Pixel
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                            {
                                // Each label is centered horizontally on rim X + aw by subtracting
                                // half its measured width; only Location is set here, and the size
                                // is filled in by the painting pass below.
                                messageSize = g.MeasureString((Math.Round(this.radius, decimalPlaces)).ToString() + "px", font);
                                rectangleF12.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                // bw grows only for labels that are shown, so hidden attributes
                                // leave no gaps in the stack.
                                bw += increasingFont;
                            }

                            // Semi-diameter // Physical unit 
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                            {
                                //根据公共设置小数点位数进行填充或裁剪显示；
                                string b = Math.Round(this.radius * this.unitLength, decimalPlaces).ToString();
                                // Uses the same trailing-zero padding as GetData, so the width is
                                // measured on the final padded text.
                                if (b.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            b += ".";
                                        b += "0";
                                    }
                                }
                                else
                                {
                                    int x2 = b.Length - b.IndexOf(".") - 1;
                                    if (x2 < decimalPlaces)
                                    {
                                        for (int i = 0; i < decimalPlaces - x2; i++)
                                        {
                                            b += "0";
                                        }
                                    }
                                }

                                messageSize = g.MeasureString((b + unit), font);
                                rectangleF13.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Diameter // pixel
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                            {
                                messageSize = g.MeasureString((Math.Round(this.radius * 2, decimalPlaces)).ToString() + "px", font);
                                rectangleF14.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // diameter // physical unit 
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                            {
                                //根据公共设置小数点位数进行填充或裁剪显示；
                                string b = Math.Round(this.radius * 2 * this.unitLength, decimalPlaces).ToString();
                                if (b.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            b += ".";
                                        b += "0";
                                    }
                                }
                                else
                                {
                                    int x2 = b.Length - b.IndexOf(".") - 1;
                                    if (x2 < decimalPlaces)
                                    {
                                        for (int i = 0; i < decimalPlaces - x2; i++)
                                        {
                                            b += "0";
                                        }
                                    }
                                }

                                messageSize = g.MeasureString((b + unit), font);
                                rectangleF15.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }
                            // circumference // pixel
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {
                                messageSize = g.MeasureString((Math.Round(Math.PI * this.radius * 2, decimalPlaces)).ToString() + "px", font);
                                rectangleF6.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Perimeter // Physical units
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                            {
                                //根据公共设置小数点位数进行填充或裁剪显示；
                                string b = Math.Round(Math.PI * this.radius * 2 * this.unitLength, decimalPlaces).ToString();
                                if (b.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            b += ".";
                                        b += "0";
                                    }
                                }
                                else
                                {
                                    int x2 = b.Length - b.IndexOf(".") - 1;
                                    if (x2 < decimalPlaces)
                                    {
                                        for (int i = 0; i < decimalPlaces - x2; i++)
                                        {
                                            b += "0";
                                        }
                                    }
                                }

                                messageSize = g.MeasureString(b + unit, font);
                                rectangleF7.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Area // pixel
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                // Pixel area labels end in "px²" and pixel lengths in "px", while
                                // the center coordinate labels carry no suffix.
                                messageSize = g.MeasureString((Math.Round(Math.PI * this.radius * this.radius, decimalPlaces)).ToString() + "px²", font);
                                rectangleF4.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Area // physical units
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                //根据公共设置小数点位数进行填充或裁剪显示；
                                string b = Math.Round(((Math.PI * this.radius * this.radius) * this.unitLength * this.unitLength), decimalPlaces).ToString();
                                if (b.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            b += ".";
                                        b += "0";
                                    }
                                }
                                else
                                {
                                    int x2 = b.Length - b.IndexOf(".") - 1;
                                    if (x2 < decimalPlaces)
                                    {
                                        for (int i = 0; i < decimalPlaces - x2; i++)
                                        {
                                            b += "0";
                                        }
                                    }
                                }
                                messageSize = g.MeasureString(b + unit + "²", font);
                                rectangleF5.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Coordinates of the center point / Pixel transverse coordinates
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                            {
                                messageSize = g.MeasureString(Math.Round(pointArray[1].X, decimalPlaces).ToString() ?? "", font);
                                rectangleF8.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Coordinates of the center point / Pixel ordinate
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                            {
                                messageSize = g.MeasureString(Math.Round(pointArray[1].Y, decimalPlaces).ToString() ?? "", font);
                                rectangleF9.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Coordinates of the center point / Cross coordinates in physical units 
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                            {
                                messageSize = g.MeasureString(Math.Round(pointArray[1].X * unitLength, decimalPlaces).ToString() ?? "", font);
                                rectangleF10.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Coordinates of the center point / Y-coordinate in physical units 
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                            {
                                messageSize = g.MeasureString(Math.Round(pointArray[1].Y * unitLength, decimalPlaces).ToString() ?? "", font);
                                rectangleF11.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Calculation method
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                // The method name comes from the same resource string as GetData's
                                // MeasureMethod entry.
                                messageSize = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font);
                                rectangleF1.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Calibration unit (area)
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                // unitString and unit each get their own label when enabled; a
                                // null value is shown as empty text.
                                messageSize = g.MeasureString(unitString ?? "", font);
                                rectangleF2.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }

                            // Calibration unit (Semidiameter)
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                messageSize = g.MeasureString(unit ?? "", font);
                                rectangleF3.Location = new Point((int)pointArray[0].X + aw - (int)messageSize.Width / 2, (int)pointArray[0].Y + bw);
                                bw += increasingFont;
                            }
                            #endregion
                        }
                    }

                    #region 绘制 文字
                    // Descriptive text
                    if (drawingPropertiesList != null)
                    {
                        // The painting pass runs on every rendering Draw whatever the layout
                        // flags: each enabled label takes its size from the measured text and is
                        // drawn at its stored location, and each disabled label is reset to an
                        // empty box so HitTest cannot hit it and no stale area remains.
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            //绘制描述文字
                            messageSize = g.MeasureString((PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? ""), font);
                            rectangleF1.Width = messageSize.Width;
                            rectangleF1.Height = messageSize.Height;
                            g.DrawString((PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? ""), font, br, rectangleF1);
                        }
                        else
                        {
                            rectangleF1 = new RectangleF();
                        }
                        //绘制画布单位（面积）

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            messageSize = g.MeasureString((unitString ?? ""), font);
                            rectangleF2.Width = messageSize.Width;
                            rectangleF2.Height = messageSize.Height;
                            g.DrawString((unitString ?? ""), font, br, rectangleF2);
                        }
                        else
                        {
                            rectangleF2 = new RectangleF();
                        }
                        //绘制画布单位（半径）
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            messageSize = g.MeasureString((unit ?? ""), font);
                            rectangleF3.Width = messageSize.Width;
                            rectangleF3.Height = messageSize.Height;
                            g.DrawString((unit ?? ""), font, br, rectangleF3);
                        }
                        else
                        {
                            rectangleF3 = new RectangleF();
                        }
                        // 圆的面积（像素）
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            // Text is re-measured here from the current values, so the box fits
                            // the text even when layout was skipped and the value has changed
                            // since.
                            messageSize = g.MeasureString((Math.Round(Math.PI * this.radius * this.radius, decimalPlaces)) + "px²", font);
                            rectangleF4.Width = messageSize.Width;
                            rectangleF4.Height = messageSize.Height;
                            g.DrawString((Math.Round(Math.PI * this.radius * this.radius, decimalPlaces)) + "px²", font, br, rectangleF4);
                        }
                        else
                        {
                            rectangleF4 = new RectangleF();
                        }
                        // 圆的面积（物理单位）
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            //根据公共设置小数点位数进行填充或裁剪显示；
                            string b = Math.Round(((Math.PI * this.radius * this.radius) * this.unitLength * this.unitLength), decimalPlaces).ToString();
                            if (b.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        b += ".";
                                    b += "0";
                                }
                            }
                            else
                            {
                                int x2 = b.Length - b.IndexOf(".") - 1;
                                if (x2 < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - x2; i++)
                                    {
                                        b += "0";
                                    }
                                }
                            }

                            // The physical area label appends "²" to the unit string, matching the
                            // squared scaling of the value.
                            messageSize = g.MeasureString((b + unit + "²"), font);
                            rectangleF5.Width = messageSize.Width;
                            rectangleF5.Height = messageSize.Height;
                            g.DrawString((b + unit + "²"), font, br, rectangleF5);
                        }
                        else
                        {
                            rectangleF5 = new RectangleF();
                        }
                        // 圆的周长（像素）
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            messageSize = g.MeasureString((Math.Round(Math.PI * this.radius * 2, decimalPlaces)) + "px", font);
                            rectangleF6.Width = messageSize.Width;
                            rectangleF6.Height = messageSize.Height;
                            g.DrawString((Math.Round(Math.PI * this.radius * 2, decimalPlaces)) + "px", font, br, rectangleF6);
                        }
                        else
                        {
                            rectangleF6 = new RectangleF();
                        }
                        // 圆的周长（物理单位）
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            //根据公共设置小数点位数进行填充或裁剪显示；
                            string b = Math.Round((Math.PI * this.radius * 2 * this.unitLength), decimalPlaces).ToString();
                            if (b.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        b += ".";
                                    b += "0";
                                }
                            }
                            else
                            {
                                int x2 = b.Length - b.IndexOf(".") - 1;
                                if (x2 < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - x2; i++)
                                    {
                                        b += "0";
                                    }
                                }
                            }

                            messageSize = g.MeasureString((b + unit), font);
                            rectangleF7.Width = messageSize.Width;
                            rectangleF7.Height = messageSize.Height;
                            g.DrawString((b + unit), font, br, rectangleF7);
                        }
                        else
                        {
                            rectangleF7 = new RectangleF();
                        }
                        // 圆心坐标 像素横坐标
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                            messageSize = g.MeasureString(Math.Round(pointArray[1].X, decimalPlaces).ToString() ?? "", font);
                            rectangleF8.Width = messageSize.Width;
                            rectangleF8.Height = messageSize.Height;
                            g.DrawString(Math.Round(pointArray[1].X, decimalPlaces).ToString() ?? "", font, br, rectangleF8);
                        }
                        else
                        {
                            rectangleF8 = new RectangleF();
                        }

                        // 圆心坐标 像素纵坐标
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                            messageSize = g.MeasureString(Math.Round(pointArray[1].Y, decimalPlaces).ToString() ?? "", font);
                            rectangleF9.Width = messageSize.Width;
                            rectangleF9.Height = messageSize.Height;
                            g.DrawString(Math.Round(pointArray[1].Y, decimalPlaces).ToString() ?? "", font, br, rectangleF9);
                        }
                        else
                        {
                            rectangleF9 = new RectangleF();
                        }

                        // 圆心坐标  物理单位的横坐标
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                            messageSize = g.MeasureString(Math.Round(pointArray[1].X * unitLength, decimalPlaces).ToString() ?? "", font);
                            rectangleF10.Width = messageSize.Width;
                            rectangleF10.Height = messageSize.Height;
                            g.DrawString(Math.Round(pointArray[1].X * unitLength, decimalPlaces).ToString() ?? "", font, br, rectangleF10);
                        }
                        else
                        {
                            rectangleF10 = new RectangleF();
                        }

                        // 圆心坐标 物理单位的纵坐标
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                            messageSize = g.MeasureString(Math.Round(pointArray[1].Y * unitLength, decimalPlaces).ToString() ?? "", font);
                            rectangleF11.Width = messageSize.Width;
                            rectangleF11.Height = messageSize.Height;
                            g.DrawString(Math.Round(pointArray[1].Y * unitLength, decimalPlaces).ToString() ?? "", font, br, rectangleF11);
                        }
                        else
                        {
                            rectangleF11 = new RectangleF();
                        }

                        //半径（像素）
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                            messageSize = g.MeasureString((Math.Round(this.radius, decimalPlaces)) + "px", font);
                            rectangleF12.Width = messageSize.Width;
                            rectangleF12.Height = messageSize.Height;
                            g.DrawString((Math.Round(this.radius, decimalPlaces)) + "px", font, br, rectangleF12);
                        }
                        else
                        {
                            rectangleF12 = new RectangleF();
                        }

                        //半径（物理单位）
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
                            //根据公共设置小数点位数进行填充或裁剪显示；
                            string b = Math.Round((this.radius * this.unitLength), decimalPlaces).ToString();
                            if (b.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        b += ".";
                                    b += "0";
                                }
                            }
                            else
                            {
                                int x2 = b.Length - b.IndexOf(".") - 1;
                                if (x2 < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - x2; i++)
                                    {
                                        b += "0";
                                    }
                                }
                            }

                            messageSize = g.MeasureString((b + unit), font);
                            rectangleF13.Width = messageSize.Width;
                            rectangleF13.Height = messageSize.Height;
                            g.DrawString((b + unit), font, br, rectangleF13);
                        }
                        else
                        {
                            rectangleF13 = new RectangleF();
                        }

                        //直径 像素
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                            messageSize = g.MeasureString((Math.Round(radius * 2, decimalPlaces)) + "px", font);
                            rectangleF14.Width = messageSize.Width;
                            rectangleF14.Height = messageSize.Height;
                            g.DrawString((Math.Round(radius * 2, decimalPlaces)) + "px", font, br, rectangleF14);
                        }
                        else
                        {
                            rectangleF14 = new RectangleF();
                        }

                        //直径 物理单位
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                            //根据公共设置小数点位数进行填充或裁剪显示；
                            string b = Math.Round((radius * 2 * this.unitLength), decimalPlaces).ToString();
                            if (b.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        b += ".";
                                    b += "0";
                                }
                            }
                            else
                            {
                                int x2 = b.Length - b.IndexOf(".") - 1;
                                if (x2 < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - x2; i++)
                                    {
                                        b += "0";
                                    }
                                }
                            }
                            messageSize = g.MeasureString(b + unit, font);
                            rectangleF15.Width = messageSize.Width;
                            rectangleF15.Height = messageSize.Height;
                            g.DrawString(b + unit, font, br, rectangleF15);
                        }
                        else
                        {
                            rectangleF15 = new RectangleF();
                        }
                    }
                    #endregion
                    //释放资源
                    pen.Dispose();
                }
                // Resetting these makes the attribute trigger and the shared flag one-shot;
                // mouseUpPointChange is left alone and keeps forcing layout until MouseUp(false).
                if (configurationFile) pointChange = false;
                mouseUpAttribute = false;
                pointChangeObject.Remove(drawToolType);
            }
        }

        /// <summary>
        /// Mouse  Up
        /// </summary>
        /// <param name="up"></param>
        public override void MouseUp(bool up)
        {
            // Stores the caller's flag in mouseUpPointChange; while it is true every rendering
            // Draw re-lays the labels out below the rim point, and passing false stops that.
            mouseUpPointChange = up;
        }

        /// <summary>
        /// Appends without any limit; a third point would be counted by HandleCount and included in
        /// GetBoundingBox and Move, while Draw and GetData read only the first two.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }
        //number of handle
        public override int HandleCount
        {
            get
            {
                // With two points this reports 3, while GetHandle answers numbers 1 to 7 and
                // HitTest and DrawTracker work with numbers 1 to 6 directly.
                return pointArray.Count + 1;
            }
        }
        /// <summary>
        /// Handle map: 1 rim point, 2 center, 3 to 6 the corners of the bounding square from
        /// top-left going right then down (top-left, top-right, bottom-right, bottom-left), 7 the
        /// label grab point pointL; any other number yields (0, 0).
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            float x = 0;
            float y = 0;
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
                    x = rectangle.X;
                    y = rectangle.Y;
                    break;
                case 4:
                    x = rectangle.Right;
                    y = rectangle.Y;
                    break;
                case 5:
                    x = rectangle.Right;
                    y = rectangle.Bottom;
                    break;
                case 6:
                    x = rectangle.X;
                    y = rectangle.Bottom;
                    break;
                case 7:
                    x = pointL.X;
                    y = pointL.Y;
                    break;
                default:
                    break;


            }
            return new PointF(x, y);
        }
        /// <summary>
        /// Priority: handle squares 1 to 6 first, then label boxes 1 to 15 in order, then the
        /// circle's bounding square; 0 means the body and -1 a miss. Handles and labels are tested
        /// only while selected.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= 6; i++)
                {
                    if (GetHandleRectangle(i).Contains(point)) return i;
                }

                // A label hit stores the click as pointL and the label index in moveKb, then
                // returns the shared code 7 so MoveHandleTo drags that label.
                if (rectangleF1.Contains(point))
                {
                    pointL = point;
                    moveKb = 1;
                    return 7;
                }
                else if (rectangleF2.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return 7;
                }
                else if (rectangleF3.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return 7;
                }
                else if (rectangleF4.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return 7;
                }
                else if (rectangleF5.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return 7;
                }
                else if (rectangleF6.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return 7;
                }
                else if (rectangleF7.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return 7;
                }
                else if (rectangleF8.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return 7;
                }
                else if (rectangleF9.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return 7;
                }
                else if (rectangleF10.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return 7;
                }
                else if (rectangleF11.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return 7;
                }
                else if (rectangleF12.Contains(point))
                {
                    pointL = point;
                    moveKb = 12;
                    return 7;
                }
                else if (rectangleF13.Contains(point))
                {
                    pointL = point;
                    moveKb = 13;
                    return 7;
                }
                else if (rectangleF14.Contains(point))
                {
                    pointL = point;
                    moveKb = 14;
                    return 7;
                }
                else if (rectangleF15.Contains(point))
                {
                    pointL = point;
                    moveKb = 15;
                    return 7;
                }
            }
            // The body test uses the square around the circle, so its corners outside the circle
            // also count as hits.
            if (PointInObject(point))
                return 0;

            return -1;
        }



        /// <summary>
        /// Calls CreateObjects for its cache side effect, but the test itself uses the bounding
        /// square from the last Draw.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            return rectangle.Contains(point);
        }



        /// <summary>
        /// Tests against the cached region, whose box spans only the two stored points (center and
        /// rim), not the whole circle; the parameter hides the inherited rectangle field inside
        /// this method.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }


        /// <summary>
        /// Builds the path and region once from GetBoundingBox; the non-null check keeps the cache
        /// until Invalidate disposes it, so code that moves points has to call Invalidate or
        /// IntersectsWith uses stale bounds.
        /// </summary>
        protected virtual void CreateObjects()
        {
            // Evite de recalculer les rayons
            if (AreaPath != null) return;
            AreaPath = new GraphicsPath();
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();
            // The closed rectangle path is turned into the region that IntersectsWith tests.
            AreaRegion = new Region(AreaPath);

        }

        protected GraphicsPath AreaPath
        { set { areaPath = value; } get { return areaPath; } }
        protected Region AreaRegion
        { set { areaRegion = value; } get { return areaRegion; } }
        protected Pen AreaPen
        { set { areaPen = value; } get { return areaPen; } }




        //Access handlecursor
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle number, including the label and rotation handles, shows the same shared
            // cursor.
            return MeasureDrawObject.handleCursor;
        }

        /// <summary>
        /// modification of the position of a point
        /// </summary>
        /// <param name="point"></param>
        /// <param name="handleNumber"></param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Handles 1 and 2 move the rim or the center; 7 drags the label chosen by HitTest; 3
            // to 6 rotate the figure about the center. Every branch ends with Invalidate so the
            // cached hit region is rebuilt.
            if (handleNumber < 3)
            {
                mouseUpPointChange = true;
                // Dragging the center shifts every label box by the same delta before the point is
                // replaced, so labels keep their place relative to the center, while dragging the
                // rim leaves them in place; center (100, 50) dragged to (110, 55) shifts each box
                // by (10, 5).
                if (handleNumber == 2)
                {
                    rectangleF1.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF2.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF3.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF4.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF5.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF6.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF7.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF8.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF9.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF10.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF11.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF12.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF13.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF14.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                    rectangleF15.Offset(point.X - pointArray[1].X, point.Y - pointArray[1].Y);
                }
                //移动点的操作
                pointArray[handleNumber - 1] = point;
                // The anchor is reset to the new midpoint after either point moves.
                messagePoint = new Point(Convert.ToInt32((pointArray[1].X + pointArray[0].X) / 2), Convert.ToInt32((pointArray[1].Y + pointArray[0].Y) / 2));
            }
            else if (handleNumber == 7)
            {
                // Offsets only the label recorded in moveKb by the distance since pointL, then
                // advances pointL, so repeated calls move it step by step: pointL (200, 80) and
                // pointer (205, 83) shift it by (5, 3).
                if (moveKb == 1) rectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 2) rectangleF2.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 3) rectangleF3.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 4) rectangleF4.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 5) rectangleF5.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 6) rectangleF6.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 7) rectangleF7.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 8) rectangleF8.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 9) rectangleF9.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 10) rectangleF10.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 11) rectangleF11.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 12) rectangleF12.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 13) rectangleF13.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 14) rectangleF14.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 15) rectangleF15.Offset(point.X - pointL.X, point.Y - pointL.Y);

                pointL = point;
            }
            else
            {
                // For corner handles, x and y become the grabbed corner of the bounding square as
                // last computed by Draw.
                mouseUpPointChange = true;
                float x = 0;
                float y = 0;
                switch (handleNumber)
                {
                    case 3:
                        x = rectangle.X;
                        y = rectangle.Y;
                        break;
                    case 4:
                        x = rectangle.Right;
                        y = rectangle.Y;
                        break;
                    case 5:
                        x = rectangle.Right;
                        y = rectangle.Bottom;
                        break;
                    case 6:
                        x = rectangle.X;
                        y = rectangle.Bottom;
                        break;
                    default:
                        break;
                }
                // The first step of a drag seeds lastPoint with that corner and restarts jangle at
                // 0; later steps skip this until Normalize clears isPress.
                if (!isPress)
                {
                    isPress = true;
                    lastPoint = new PointF(x, y);
                    jangle = 0;
                }
                //上次点和这次的角度
                angle = BasicCalculationHelper.CalculateAngle(pointArray[1].X, pointArray[1].Y, lastPoint.X, lastPoint.Y, point.X, point.Y);

                // angle is the turn from the previous to the current pointer position as seen from
                // the center; it is added to jangle for Draw's ellipse rotation, while the points
                // themselves are turned by just this increment.
                jangle += angle;
                //替换点
                lastPoint = point;
                //修改顶点
                for (int i = 0; i < pointArray.Count; i++)
                {
                    // Turns every point by the increment about the center, taken as pointArray[1]
                    // rounded to a whole-pixel Point and re-read on each iteration.
                    pointArray[i] = BasicCalculationHelper.GetAnglePoint(pointArray[i], new Point(Convert.ToInt32(pointArray[1].X), Convert.ToInt32(pointArray[1].Y)), angle);
                }
                // The label anchor turns with the points so it keeps the same place relative to
                // them.
                messagePoint = BasicCalculationHelper.GetAnglePoint(messagePoint, new Point(Convert.ToInt32(pointArray[1].X), Convert.ToInt32(pointArray[1].Y)), angle);
            }
            Invalidate();
        }

        /// <summary>
        /// Translates everything by a delta converted through ISurfaceBox.UnscaleScalar: both
        /// points, the label anchor, the label grab point and all fifteen label boxes, then keeps
        /// startPoint on the rim and clears the hit cache.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            // Offset all currently tracked points by the specified amount
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
            }
            messagePoint.X += this.ISurfaceBox.UnscaleScalar(deltaX);
            messagePoint.Y += this.ISurfaceBox.UnscaleScalar(deltaY);
            // startPoint tracks pointArray[0], the rim point.
            startPoint = pointArray[0];
            int a = this.ISurfaceBox.UnscaleScalar(deltaX);
            int b = this.ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X = pointL.X + a;
            pointL.Y = pointL.Y + b;
            // Label boxes move with the figure so their placement relative to it survives a body
            // drag.
            rectangleF1.Offset(a, b);
            rectangleF2.Offset(a, b);
            rectangleF3.Offset(a, b);
            rectangleF4.Offset(a, b);
            rectangleF5.Offset(a, b);
            rectangleF6.Offset(a, b);
            rectangleF7.Offset(a, b);
            rectangleF8.Offset(a, b);
            rectangleF9.Offset(a, b);
            rectangleF10.Offset(a, b);
            rectangleF11.Offset(a, b);
            rectangleF12.Offset(a, b);
            rectangleF13.Offset(a, b);
            rectangleF14.Offset(a, b);
            rectangleF15.Offset(a, b);

            // Invalidates location, hit region, and handles 
            Invalidate();
        }
        /// <summary>
        /// Disposes and nulls the cached path, pen and region; the null path is what makes the next
        /// CreateObjects rebuild.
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
        /// calibration of REctangle values 
        /// </summary>
        public override void Normalize()
        {
            // Ends a corner-rotation gesture so the next corner drag reseeds lastPoint and jangle;
            // jangle keeps its value, so Draw keeps rotating the ellipse and keeps messagePoint
            // until a new corner drag resets it.
            isPress = false;
            // The base helper normalizes the bounding square; Draw overwrites rectangle on its
            // next rendering pass.
            rectangle = DrawObject.GetNormalizedRectangle(rectangle);
        }

        /// <summary>
        /// GetBoundingBox : it's necessary to know where to put the handle
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            // Axis-aligned box around the stored points, truncated to integers; it covers center
            // and rim only, not the full circle. Center (100, 50) and rim (106, 58) give (100, 50,
            // 6, 8), and an empty list gives (0, 0, 0, 0).
            Rectangle rect;
            int maxX = 0, minX = 0, maxY = 0, minY = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    maxX = minX = (int)pointArray[i].X;
                    maxY = minY = (int)pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > maxX) maxX = (int)pointArray[i].X;
                    if (pointArray[i].X < minX) minX = (int)pointArray[i].X;
                    if (pointArray[i].Y > maxY) maxY = (int)pointArray[i].Y;
                    if (pointArray[i].Y < minY) minY = (int)pointArray[i].Y;
                }
            }
            rect = new Rectangle(minX, minY, maxX - minX, maxY - minY);
            return rect;
        }

        /// <summary>
        /// Same as AddPoint, reachable from within the same assembly.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            AddPoint(p);
        }


        /// <summary>
        /// draw the rectangle (all black)
        /// </summary>
        /// <param name="g"></param>
        public override void DrawTracker(Graphics g)
        {
            // Draws nothing unless selected and both points exist; then fills handle squares 1 to
            // 6 from GetHandleRectangle, green for the rim, blue for the center and black for the
            // corners.
            if (!Selected) return;
            if (pointArray.Count < 2) return;

            SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);
            for (int i = 1; i <=6; i++)
            {
                if (i == 1)
                    brush = new SolidBrush(System.Drawing.Color.Green);
                else if (i == 2)
                    brush = new SolidBrush(System.Drawing.Color.Blue);
                else if (i == 7)
                    brush = new SolidBrush(System.Drawing.Color.Transparent);
                else
                    brush = new SolidBrush(System.Drawing.Color.Black);

                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();
            RectangleF rectangleF = GetBoundingBox();
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes by the caller alter this object;
        /// Clone(ISurfaceBox) passes it to the configuration-file constructor.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        /// <summary>
        /// Returns the style instance Draw reads, so edits to it show on the next Draw.
        /// </summary>
        public override ParentStyleModel GetStyle()
        {
            return measureInnerCircle;
        }
    }
}
