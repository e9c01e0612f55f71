/*
 * Implements a circle measurement annotation defined by the two ends of a diameter held in
 * pointArray. Draw derives the radius and a rounded centre from those ends, paints the circle and
 * an arrowed diameter line, and lays out and paints up to fifteen optional text labels whose boxes
 * are kept in rectangleF1 to rectangleF15. GetData reports the figures from the radius and centre
 * that Draw last stored. HitTest picks the handle or label under a press, and MoveHandleTo then
 * moves an end, drags a label or rotates the points about the centre. Move translates everything,
 * and Invalidate discards the cached hit geometry that CreateObjects rebuilds.
 */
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

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Measurement object for a circle given by a diameter: pointArray[0] and pointArray[1] are its
    /// ends, and most other fields are values that Draw or the drag methods refresh.
    /// </summary>
    public class MeasureDiameterCircle : MeasureDrawObject 
    {
        #region 私有字段

        /// <summary>
        /// The diameter end points. Index 0 is the first end, which also anchors the label stack,
        /// and index 1 is the second. Draw needs at least two entries and reads only the first two.
        /// GetPoints hands out this same list.
        /// </summary>
        public List<PointF> pointArray;

        /// <summary>
        /// Half the distance between the two ends, in pixels, stored by Draw. GetData reads it
        /// without recomputing, so it stays 0 until the first Draw.
        /// </summary>
        private double radius = 0d;

        /// <summary>
        /// Rotation step from the latest rotating MoveHandleTo call; that call applies it to every
        /// point and to messagePoint.
        /// </summary>
        private double angle = 0d;

        /// <summary>
        /// Rotation accumulated over the current rotation drag and reset to 0 when a new drag
        /// starts. Draw passes it to Matrix.RotateAt, which takes degrees, and any non-zero value
        /// switches Draw to its rotated branch.
        /// </summary>
        private double jangle = 0d;

        /// <summary>
        /// Style settings (line colour, width and dash style, font, font size and text colour) that
        /// Draw uses. The second and third constructors set it, and Clone(ISurfaceBox) shares the
        /// same instance with the copy.
        /// </summary>
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureDiameterCircle measureDiameterCircle;

        /// <summary>
        /// While true and jangle is 0, Draw recomputes messagePoint as the midpoint between the
        /// first end and the centre.
        /// </summary>
        public bool arrowPosition = true;

        /// <summary>
        /// Marks that a rotation drag has started. The first rotating MoveHandleTo call sets it to
        /// capture lastPoint and reset jangle, and Normalize clears it.
        /// </summary>
        public bool isPress = false;

        /// <summary>
        /// Anchor point for the summary text. Move shifts it with the figure, and MoveHandleTo
        /// rotates it with the points.
        /// </summary>
        private Point messagePoint;

        /// <summary>
        /// Pointer position from the previous rotating MoveHandleTo call, so each call rotates only
        /// by the step swept since then.
        /// </summary>
        private PointF lastPoint;

        /// <summary>
        /// Centre X in pixels, rounded to a whole number by Draw. It is the rotation centre and the
        /// reported centre.
        /// </summary>
        private double x0;

        /// <summary>
        /// Centre Y, rounded the same way as x0.
        /// </summary>
        private double y0;

        /// <summary>
        /// Which label box HitTest last matched, 1 to 15 for rectangleF1 to rectangleF15.
        /// MoveHandleTo with handle 8 offsets that box.
        /// </summary>
        private int moveKb;

        /// <summary>
        /// 区域路径
        /// </summary>
        private GraphicsPath areaPath = null;

        private Pen areaPen = null;

        /// <summary>
        /// Region built from AreaPath by CreateObjects and tested by IntersectsWith; Invalidate
        /// disposes and clears it.
        /// </summary>
        private Region areaRegion = null;

        /// <summary>
        /// When true, Draw recomputes the label positions below the first end. After a draw it is
        /// cleared only if configurationFile is set, so user-dragged label positions then survive
        /// later draws.
        /// </summary>
        public bool pointChange = true;

        /// <summary>
        /// Copy of this tool's entry in the shared pointChangeObject dictionary, read at the start
        /// of each Draw. Draw removes the entry afterward, so the request lasts for one draw.
        /// </summary>
        private bool SavePointChange;

        /// <summary>
        /// Names of the MeasureAttributes to display, looked up from drawingProperties by tool type
        /// on every Draw. A label is shown only if its attribute name is in this array.
        /// </summary>
        private string[] drawingPropertiesList;

        /// <summary>
        /// Draw falls back to this list when the shared lookup yields null. Clone stores the
        /// source's array reference here.
        /// </summary>
        private string[] drawingPropertiesListClone; //克隆的属性列表（其他图元克隆用）

        /// <summary>
        /// Once true, Draw clears pointChange after painting. The loading constructor sets it, and
        /// so does Draw when it falls back to the cloned list on an object not created with the
        /// clone flag.
        /// </summary>
        public bool configurationFile = false;

        /// <summary>
        /// Draw paints nothing while this is false. The loading constructor and both Clone methods
        /// set it.
        /// </summary>
        public bool moved = false;

        /// <summary>
        /// There is one label box per attribute. 1 is the method name, 2 and 3 are the two unit
        /// strings, 4 and 5 are pixel and physical area, and 6 and 7 are circumference. 8 to 11 are
        /// pixel and physical centre X and Y, 12 and 13 are radius, and 14 and 15 are diameter.
        /// Draw sets their sizes and, on a re-layout, their locations. An absent label becomes an
        /// empty box that HitTest cannot match.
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

        /// <summary>
        /// Last pointer position on a grabbed label, which is also where handle 8 sits. Draw resets
        /// it to the first end when it re-lays out labels. MoveHandleTo advances it so each label
        /// drag step uses only the new movement.
        /// </summary>
        private Point pointL = new Point();

        /// <summary>
        /// True only when the second constructor ran with clone set, which seeds two points. It
        /// stops Draw from marking such an object as configuration-loaded.
        /// </summary>
        private bool drawing;

        #endregion

        /// <summary>
        /// 拖动前新起点
        /// </summary>
        public bool mouseUpPointChange = false;

        #region 构造函数

        /// <summary>
        /// Initializes a new instance of the MeasureDiameterCircle class.
        /// </summary>
        public MeasureDiameterCircle(ISurfaceBox surfaceBox)
            : base(surfaceBox)
        {
            // This constructor sets neither the style model nor the unit fields, and it leaves the
            // point list empty.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureDiameterCircle;
            pointArray = new List<PointF>();
            this.Initialize();
        }

        public MeasureDiameterCircle(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureDiameterCircle;
            // Style comes from the surface box's current measurement style model.
            measureDiameterCircle = this.ISurfaceBox.GetMeasureStyleModel().measureDiameterCircle;
            pointArray = new List<PointF>();
            // With clone set, two points one pixel apart diagonally are seeded, for example (5,5)
            // and (6,6), so Draw has the two points it needs from the start. Without it the list
            // stays empty for the caller to fill, as Clone does.
            if (clone)
            {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
                pointArray.Add(new Point(x1 + 1, y1 + 1));
            }

            // Uses the first three entries of GetPxPerUnit. Entry 0 is parsed as a MeasurementUnit
            // member name, and Enum.Parse throws if it is not one. Entry 1 goes to unitString, and
            // entry 2 goes to unit, the suffix appended to physical values.
            measurementUnit =
                (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength converts pixels to the unit: length is pixels × unitLength and area is
            // pixels × unitLength². If the unit has no entry, TryGetValue leaves it 0 and every
            // physical figure becomes 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            this.Initialize();
        }

        /// <summary>
        /// Rebuilds a circle from stored points and a style model. points must hold at least one
        /// entry because points[0] is read.
        /// </summary>
        public MeasureDiameterCircle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel,
           object content)
            : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureDiameterCircle;
            this.ISurfaceBox = surfaceBox;
            this.measureDiameterCircle = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureDiameterCircle)parentStyleModel;
            // DeepCopyListByReflect gives this object its own list, so later edits do not reach
            // the caller's list.
            this.pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            // startPoint records the first end, and Move keeps it in step.
            this.startPoint = points[0];
            measurementUnit =
                (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Setting configurationFile and moved lets Draw paint at once and stop re-laying
            // labels after the first draw.
            this.configurationFile = true;
            this.moved = true;
        }

        #endregion

        #region 重写方法

        /// <summary>
        /// Builds a copy through the clone-flag constructor with clone false, so no seed points are
        /// added and the source's points are appended unchanged. pointArray must be non-empty
        /// because index 0 is read.
        /// </summary>
        public override DrawObject Clone()
        {
            MeasureDiameterCircle newDrawObject = new MeasureDiameterCircle(this.ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            newDrawObject.objectType = DrawClass.Measure;
            newDrawObject.drawToolType = DrawToolType.MeasureDiameterCircle;
            newDrawObject.ISurfaceBox = this.ISurfaceBox;
            foreach (var point in pointArray)
            {
                // PointF is a struct, so each appended point is an independent value in the copy's
                // own list.
                newDrawObject.pointArray.Add(point);
            }
            // The copy shares this object's attribute list, so it shows the same labels even when
            // the shared lookup has no entry.
            if (drawingPropertiesList != null)
                newDrawObject.drawingPropertiesListClone = drawingPropertiesList;
            newDrawObject.moved = true;
            FillDrawObjectFields(newDrawObject);
            return newDrawObject;
        }

        /// <summary>
        /// Copies onto another surface through the loading constructor, which deep copies the
        /// points. The style model instance is shared with this object.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureDiameterCircle newDrawObject = new MeasureDiameterCircle(surfaceBox, GetPoints(),
                measureDiameterCircle, null);

            if (drawingPropertiesList != null)
                newDrawObject.drawingPropertiesListClone = drawingPropertiesList;
            newDrawObject.moved = true;
            FillDrawObjectFields(newDrawObject);
            return newDrawObject;
        }

        /// <summary>
        /// Writes the current figures into the inherited data dictionary, adding or overwriting
        /// each key. Values come from radius, x0 and y0 as the last Draw left them. Pixel figures
        /// are stored as rounded doubles. Physical area, circumference, radius and diameter are
        /// stored as strings padded to decimalPlaces digits, while physical centre X and Y stay
        /// doubles.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            // The method name is the localized resource string also drawn as the method label.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod)) data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"); else data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN)) data[MeasureAttributes.MeasureUnitCN] = unitString; else data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN)) data[MeasureAttributes.MeasureUnitEN] = unit; else data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // Example: radius 25 gives pixel area π × 625 ≈ 1963.4954, which becomes 1963.5 with
            // two places. As a double it keeps no trailing zero, unlike the padded physical
            // strings.
            if (data.ContainsKey(MeasureAttributes.PixelArea)) data[MeasureAttributes.PixelArea] = Math.Round(Math.PI * radius * radius, decimalPlaces); else data.Add(MeasureAttributes.PixelArea, Math.Round(Math.PI * radius * radius, decimalPlaces));

            // Physical area scales by unitLength squared. Radius 25 with unitLength 0.5 gives π ×
            // 625 × 0.25 ≈ 490.87.
            string pixelAreastr = ((double)Math.Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces)).ToString();
            // Pads the text to decimalPlaces fraction digits when it has fewer. With two places, 3
            // becomes 3.00 and 3.1 becomes 3.10. With zero places and no point, nothing is added,
            // and longer fractions are left as they are.
            if (pixelAreastr.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        pixelAreastr += ".";
                    pixelAreastr += "0";
                }
            }
            else
            {
                // num counts the digits after the point, for example 2 for 490.87.
                int num = pixelAreastr.Length - (pixelAreastr.IndexOf(".")) - 1;
                if (num < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - num); i++)
                    {
                        pixelAreastr += "0";
                    }
                }
            }

            // Stored as text so the padded zeros survive.
            if (data.ContainsKey(MeasureAttributes.PhysicalArea)) data[MeasureAttributes.PhysicalArea] = pixelAreastr; else data.Add(MeasureAttributes.PhysicalArea, pixelAreastr);

            // Pixel circumference is 2πr, which is 157.08 for radius 25 with two places.
            if (data.ContainsKey(MeasureAttributes.PixelCircumference)) data[MeasureAttributes.PixelCircumference] = Math.Round(Math.PI * radius * 2, decimalPlaces); else data.Add(MeasureAttributes.PixelCircumference, Math.Round(Math.PI * radius * 2, decimalPlaces));

             // The same string variable is reused for the physical circumference, 2πr ×
             // unitLength.
             pixelAreastr = ((double)Math.Round(Math.PI * radius * 2 * unitLength, decimalPlaces)).ToString();
            if (pixelAreastr.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        pixelAreastr += ".";
                    pixelAreastr += "0";
                }
            }
            else
            {
                int num = pixelAreastr.Length - (pixelAreastr.IndexOf(".")) - 1;
                if (num < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - num); i++)
                    {
                        pixelAreastr += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference)) data[MeasureAttributes.PhysicalCircumference] = pixelAreastr; else data.Add(MeasureAttributes.PhysicalCircumference, pixelAreastr);
            // Centre values are the whole numbers Draw produced, so rounding to decimalPlaces
            // leaves them unchanged.
            if (data.ContainsKey(MeasureAttributes.PixelCenterX)) data[MeasureAttributes.PixelCenterX] = Math.Round(x0, decimalPlaces); else data.Add(MeasureAttributes.PixelCenterX, Math.Round(x0, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PixelCenterY)) data[MeasureAttributes.PixelCenterY] = Math.Round(y0, decimalPlaces); else data.Add(MeasureAttributes.PixelCenterY, Math.Round(y0, decimalPlaces));

            // Physical centre values are plain rounded doubles, not padded like the other physical
            // figures.
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterX)) data[MeasureAttributes.PhysicalCenterX] = Math.Round(x0 * unitLength, decimalPlaces); else data.Add(MeasureAttributes.PhysicalCenterX, Math.Round(x0 * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterY)) data[MeasureAttributes.PhysicalCenterY] = Math.Round(y0 * unitLength, decimalPlaces); else data.Add(MeasureAttributes.PhysicalCenterY, Math.Round(y0 * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PixelRadius)) data[MeasureAttributes.PixelRadius] = Math.Round(radius, decimalPlaces); else data.Add(MeasureAttributes.PixelRadius, Math.Round(radius, decimalPlaces));
            // Physical radius is radius × unitLength. Radius 25 with unitLength 0.5 gives 12.5,
            // padded to 12.50 with two places.
            pixelAreastr = ((double)Math.Round(radius * unitLength, decimalPlaces)).ToString();
            if (pixelAreastr.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        pixelAreastr += ".";
                    pixelAreastr += "0";
                }
            }
            else
            {
                int num = pixelAreastr.Length - (pixelAreastr.IndexOf(".")) - 1;
                if (num < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - num); i++)
                    {
                        pixelAreastr += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalRadius)) data[MeasureAttributes.PhysicalRadius] = pixelAreastr; else data.Add(MeasureAttributes.PhysicalRadius, pixelAreastr);
            // The diameter is twice the radius, which equals the distance between the two ends.
            if (data.ContainsKey(MeasureAttributes.PixelDiameter)) data[MeasureAttributes.PixelDiameter] = Math.Round((radius * 2), decimalPlaces); else data.Add(MeasureAttributes.PixelDiameter, Math.Round((radius * 2), decimalPlaces));
             pixelAreastr = ((double)Math.Round(radius * 2 * unitLength, decimalPlaces)).ToString();
            if (pixelAreastr.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        pixelAreastr += ".";
                    pixelAreastr += "0";
                }
            }
            else
            {
                int num = pixelAreastr.Length - (pixelAreastr.IndexOf(".")) - 1;
                if (num < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - num); i++)
                    {
                        pixelAreastr += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalDiameter)) data[MeasureAttributes.PhysicalDiameter] = pixelAreastr; else data.Add(MeasureAttributes.PhysicalDiameter, pixelAreastr);
            // Returns the inherited dictionary itself rather than a copy.
            return data;
        }

        /// <summary>
        /// Repaints the circle and its labels when moved is set and at least two points exist. It
        /// recomputes radius, centre and the bounding rectangle from the first two points and draws
        /// the shapes. It then re-lays out the label boxes under the first end if a layout was
        /// requested, and finally sizes and paints each selected label. HitTest, GetHandle,
        /// PointInObject and GetData rely on the values stored here.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (moved)
            {
                // Both lookups use this tool type as key. When no entry exists, TryGetValue leaves
                // drawingPropertiesList null and SavePointChange false.
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                // With fewer than two points nothing is drawn, and only the two lookups above have
                // taken effect.
                if (pointArray.Count > 1)
                {
                    // Without a shared list the cloned list is used. For an object not built with
                    // the clone flag, this also marks it configuration-loaded, so labels stop
                    // being re-laid out after this draw.
                    if (drawingPropertiesList == null)
                    {
                        drawingPropertiesList = drawingPropertiesListClone;
                        if (!drawing)
                            configurationFile = true;
                    }
                    SizeF size = new SizeF();
                    Color color = Color.FromArgb(measureDiameterCircle.lineColor);
                    // plineColor draws the circle and pen draws the diameter with arrow heads at
                    // both ends. Both use the style's colour, width and dash style.
                    Pen plineColor = new Pen(color, PenWidth);

                    int lineWidth = measureDiameterCircle.lineWidth;
                    plineColor.DashStyle = (DashStyle)measureDiameterCircle.lineStyle;
                    plineColor.Width = lineWidth;
                    Font drawFont = new Font(measureDiameterCircle.font, measureDiameterCircle.fontSize);
                    Brush drawBrush = new SolidBrush(Color.FromArgb(measureDiameterCircle.textColor));
                    Pen pen = new Pen(Color.FromArgb(measureDiameterCircle.lineColor), measureDiameterCircle.lineWidth);
                    pen.DashStyle = (DashStyle)measureDiameterCircle.lineStyle;
                    pen.StartCap = LineCap.ArrowAnchor;
                    pen.EndCap = LineCap.ArrowAnchor;
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    // Example: ends (10,20) and (40,60) give lengths 30 and 40, a distance of 50,
                    // and radius 25.
                    float XLen = Math.Abs(pointArray[1].X - pointArray[0].X);
                    float YLen = Math.Abs(pointArray[1].Y - pointArray[0].Y);
                    radius = Math.Sqrt((XLen * XLen) + (YLen * YLen)) / 2;

                    // Convert.ToInt32 rounds the midpoint to the nearest integer with ties to
                    // even, so 11.5 becomes 12 and 10.5 becomes 10. With the example ends, the
                    // centre is (25,40).
                    x0 = Convert.ToInt32((pointArray[0].X + pointArray[1].X) / 2);
                    y0 = Convert.ToInt32((pointArray[0].Y + pointArray[1].Y) / 2);

                    // This is the circle's bounding square, at (0,15) with side 50 for the
                    // example. GetHandle, PointInObject and Normalize use it.
                    rectangle.X = Convert.ToInt32(x0 - radius);
                    rectangle.Y = Convert.ToInt32(y0 - radius);
                    rectangle.Width = Convert.ToInt32(radius * 2);
                    rectangle.Height = Convert.ToInt32(radius * 2);

                    string message1 =
                  Math.Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces) + unit + "²" + "\r\n" +
                  Math.Round(radius * unitLength, decimalPlaces) + unit + "\r\n" +
                  Math.Round(radius * 2 * unitLength, decimalPlaces) + unit + "\r\n";
                    SizeF sizeF = g.MeasureString(message1, drawFont);
                    RectangleF messageBox = new RectangleF();
                    messageBox.Width = sizeF.Width;
                    messageBox.Height = sizeF.Height;
                    // With no accumulated rotation, everything is drawn directly. messagePoint is
                    // refreshed only when arrowPosition is set.
                    if (jangle == 0)
                    {
                        if (arrowPosition)
                        {
                            // Example: first end (10,20) and centre (25,40) give 17.5, rounded to
                            // 18, and 30, so messagePoint is (18,30).
                            messagePoint = new Point(Convert.ToInt32((pointArray[0].X + x0) / 2), Convert.ToInt32((pointArray[0].Y + y0) / 2));
                        }
                        messageBox.X = messagePoint.X;
                        messageBox.Y = messagePoint.Y;
                        // The ellipse inscribed in the bounding square is the circle, and the line
                        // joins the two ends.
                        g.DrawEllipse(plineColor, rectangle);
                        g.DrawLine(pen, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
                    }
                    else
                    {
                        messageBox.X = messagePoint.X;
                        messageBox.Y = messagePoint.Y;

                        // Graphics.Transform returns a copy, so matrix keeps the original while
                        // matrixNew is rotated by jangle degrees about the centre and later
                        // replaced by the original.
                        Matrix matrix = g.Transform;
                        Matrix matrixNew = g.Transform;
                        matrixNew.RotateAt((float)jangle, new PointF(float.Parse(x0.ToString()), float.Parse(y0.ToString())));
                        g.Transform = matrixNew;

                        g.DrawEllipse(plineColor, rectangle);

                        g.Transform = matrix;
                        // Only the rotated copy is disposed. The restored transform stays on g.
                        matrixNew.Dispose();

                        // The diameter line is drawn untransformed because MoveHandleTo already
                        // rotated the stored ends.
                        g.DrawLine(pen, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
                    }

                    // Label positions are recomputed only when one of these flags requests a
                    // layout. Otherwise the stored locations, including any the user dragged, are
                    // kept, and only their sizes are refreshed below.
                    if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                    {
                        //底部文字坐标
                        int lineHeight = measureDiameterCircle.fontSize + measureDiameterCircle.fontSize / 2;

                        // heightSum1 shifts every label right, and heightSum2 starts the stack
                        // below the first end. lineWidth 3 gives 2 for both, so with fontSize 12
                        // the rows sit at y + 2, y + 20, y + 38 and so on.
                        int heightSum1 = measureDiameterCircle.lineWidth * 2 / 3;
                        int heightSum2 = heightSum1;
                        // Handle 8 goes back to the first end with each re-layout.
                        pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        //pxRadius
                        if (drawingPropertiesList != null)
                        {
                            // Each present attribute takes the next row in a fixed order: radius,
                            // diameter, circumference, area, centre, method, then units. Each box
                            // is centred horizontally on the first end's X plus heightSum1 by
                            // subtracting half its measured width. Only Location is set here;
                            // Width and Height are set when painting below.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                            {
                                size = g.MeasureString(Math.Round(radius, decimalPlaces) + "px", drawFont);
                                rectangleF12.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //lengthRadius
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                            {
                                // Physical text is padded the same way as in GetData, so the
                                // measured width matches the string painted later.
                                string measureFlatnessResults =
                                    ((double)Math.Round(radius * unitLength, decimalPlaces)).ToString();
                                if (measureFlatnessResults.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            measureFlatnessResults += ".";
                                        measureFlatnessResults += "0";
                                    }
                                }
                                else
                                {
                                    int num = measureFlatnessResults.Length -
                                              (measureFlatnessResults.IndexOf(".")) - 1;
                                    if (num < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - num); i++)
                                        {
                                            measureFlatnessResults += "0";
                                        }
                                    }
                                }
                                size = g.MeasureString(measureFlatnessResults + unit, drawFont);
                                rectangleF13.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //pxDiameter
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                            {
                                size = g.MeasureString(Math.Round(radius * 2, decimalPlaces) + "px", drawFont);
                                rectangleF14.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //lengthDiameter
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                            {
                                string str = (Math.Round(radius * 2 * unitLength, decimalPlaces)).ToString();
                                if (str.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            str += ".";
                                        str += "0";
                                    }
                                }
                                else
                                {
                                    int num = str.Length - (str.IndexOf(".")) - 1;
                                    if (num < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - num); i++)
                                        {
                                            str += "0";
                                        }
                                    }
                                }
                                size = g.MeasureString(str + unit, drawFont);
                                rectangleF15.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //pxCircumference
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {
                                size = g.MeasureString(Math.Round(Math.PI * radius * 2, decimalPlaces) + "px", drawFont);
                                rectangleF6.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //lengthCircumference
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                            {
                                string str = (Math.Round(Math.PI * radius * 2 * unitLength, decimalPlaces)).ToString();
                                if (str.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            str += ".";
                                        str += "0";
                                    }
                                }
                                else
                                {
                                    int num = str.Length - (str.IndexOf(".")) - 1;
                                    if (num < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - num); i++)
                                        {
                                            str += "0";
                                        }
                                    }
                                }
                                size = g.MeasureString(str + unit, drawFont);
                                rectangleF7.Location = new Point(
                                    (int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //PxArea
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                size = g.MeasureString(Math.Round(Math.PI * radius * radius, decimalPlaces) + "px²",
                                    drawFont);
                                rectangleF4.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //LengthArea
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                string measureFlatnessResults = (Math.Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces)).ToString();
                                if (measureFlatnessResults.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            measureFlatnessResults += ".";
                                        measureFlatnessResults += "0";
                                    }
                                }
                                else
                                {
                                    int num = measureFlatnessResults.Length - (measureFlatnessResults.IndexOf(".")) - 1;
                                    if (num < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - num); i++)
                                        {
                                            measureFlatnessResults += "0";
                                        }
                                    }
                                }
                                size = g.MeasureString(measureFlatnessResults + unit + "²", drawFont);
                                rectangleF5.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //PxCenterX
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                            {
                                // The "centre" labels show x0/y0, the same values GetData reports.
                                size = g.MeasureString((Math.Round(x0, decimalPlaces)).ToString() ?? "",
                                    drawFont);
                                rectangleF8.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //PxCenterY
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                            {
                                size = g.MeasureString((Math.Round(y0, decimalPlaces)).ToString() ?? "",
                                    drawFont);
                                rectangleF9.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //LengthCenterX
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                            {
                                size = g.MeasureString((Math.Round(x0 * unitLength, decimalPlaces)).ToString() ?? "",
                                    drawFont);
                                rectangleF10.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //LengthCenterY
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                            {
                                size = g.MeasureString((Math.Round(y0 * unitLength, decimalPlaces)).ToString() ?? "",
                                    drawFont);
                                rectangleF11.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //MeasureMethod
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                // Method and unit labels come last in the stack even though they
                                // are painted first below.
                                size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", drawFont);
                                rectangleF1.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //unitCN
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                size = g.MeasureString(unitString ?? "", drawFont);
                                rectangleF2.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2,
                                    (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                            //unitEN
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                size = g.MeasureString(unit ?? "", drawFont); rectangleF3.Location = new Point((int)pointArray[0].X + heightSum1 - (int)size.Width / 2, (int)pointArray[0].Y + heightSum2); heightSum2 += lineHeight;
                            }
                        }
                    }
                    //绘制结果
                    if (drawingPropertiesList != null)
                    {
                        // Paint order here does not affect layout, because the locations were
                        // fixed above.
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", drawFont);

                            rectangleF1.Width = size.Width;
                            rectangleF1.Height = size.Height;
                            // The string is drawn into the box, so it uses the box's current
                            // location, whether set by layout, a label drag or Move.
                            g.DrawString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", drawFont, drawBrush, rectangleF1);
                        }
                        else
                        {
                            rectangleF1 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            size = g.MeasureString(unitString ?? "", drawFont);
                            rectangleF2.Width = size.Width;
                            rectangleF2.Height = size.Height;
                            g.DrawString(unitString ?? "", drawFont, drawBrush, rectangleF2);
                        }
                        else
                        {
                            rectangleF2 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            size = g.MeasureString(unit ?? "", drawFont);
                            rectangleF3.Width = size.Width;
                            rectangleF3.Height = size.Height;
                            g.DrawString(unit ?? "", drawFont, drawBrush, rectangleF3);
                        }
                        else
                        {
                            rectangleF3 = new RectangleF();
                        }
                        //PxArea
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            // Pixel values are plain doubles, so trailing zeros are not shown, for
                            // example 1963.5px² rather than 1963.50px².
                            size = g.MeasureString((Math.Round(Math.PI * radius * radius, decimalPlaces)).ToString() + "px²",
                                drawFont);
                            rectangleF4.Width = size.Width;
                            rectangleF4.Height = size.Height;
                            g.DrawString((Math.Round(Math.PI * radius * radius, decimalPlaces)).ToString() + "px²",
                                drawFont, drawBrush,
                                rectangleF4);
                        }
                        else
                        {
                            rectangleF4 = new RectangleF();
                        }
                        //LengthArea
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            string measureFlatnessResults =
                                (Math.Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces)).ToString();
                            if (measureFlatnessResults.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        measureFlatnessResults += ".";
                                    measureFlatnessResults += "0";
                                }
                            }
                            else
                            {
                                int num = measureFlatnessResults.Length - (measureFlatnessResults.IndexOf(".")) - 1;
                                if (num < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - num); i++)
                                    {
                                        measureFlatnessResults += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(measureFlatnessResults + unit + "²", drawFont);
                            rectangleF5.Width = size.Width;
                            rectangleF5.Height = size.Height;
                            g.DrawString(measureFlatnessResults + unit + "²", drawFont, drawBrush,
                                rectangleF5);
                        }
                        else
                        {
                            rectangleF5 = new RectangleF();
                        }
                        //PxCircumference
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            size = g.MeasureString(
                                (Math.Round(Math.PI * radius * 2, decimalPlaces)).ToString() + "px",
                                drawFont);
                            rectangleF6.Width = size.Width;
                            rectangleF6.Height = size.Height;
                            g.DrawString(
                                (Math.Round(Math.PI * radius * 2, decimalPlaces)).ToString() + "px", drawFont,
                                drawBrush,
                                rectangleF6);
                        }
                        else
                        {
                            rectangleF6 = new RectangleF();
                        }
                        //LengthCircumference
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            string measureFlatnessResults =
                                (Math.Round(Math.PI * radius * 2 * unitLength, decimalPlaces)).ToString();
                            if (measureFlatnessResults.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        measureFlatnessResults += ".";
                                    measureFlatnessResults += "0";
                                }
                            }
                            else
                            {
                                int num = measureFlatnessResults.Length - (measureFlatnessResults.IndexOf(".")) - 1;
                                if (num < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - num); i++)
                                    {
                                        measureFlatnessResults += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(measureFlatnessResults + unit, drawFont);
                            rectangleF7.Width = size.Width;
                            rectangleF7.Height = size.Height;
                            g.DrawString(measureFlatnessResults + unit, drawFont, drawBrush, rectangleF7);
                        }
                        else
                        {
                            rectangleF7 = new RectangleF();
                        }

                        //PxCenterX
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                            size = g.MeasureString((Math.Round(x0, decimalPlaces)).ToString() ?? "",
                                drawFont);
                            rectangleF8.Width = size.Width;
                            rectangleF8.Height = size.Height;
                            g.DrawString((Math.Round(x0, decimalPlaces)).ToString() ?? "", drawFont,
                                drawBrush,
                                rectangleF8);
                        }
                        else
                        {
                            rectangleF8 = new RectangleF();
                        }

                        //PxCenterY
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                            size = g.MeasureString((Math.Round(y0, decimalPlaces)).ToString() ?? "",
                                drawFont);
                            rectangleF9.Width = size.Width;
                            rectangleF9.Height = size.Height;
                            g.DrawString((Math.Round(y0, decimalPlaces)).ToString() ?? "", drawFont, drawBrush,
                                rectangleF9);
                        }
                        else
                        {
                            rectangleF9 = new RectangleF();
                        }
                        //LengthCenterX
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                            size = g.MeasureString(
                                (Math.Round(x0 * unitLength, decimalPlaces)).ToString() ?? "", drawFont);
                            rectangleF10.Width = size.Width;
                            rectangleF10.Height = size.Height;
                            g.DrawString((Math.Round(x0 * unitLength, decimalPlaces)).ToString() ?? "",
                                drawFont, drawBrush,
                                rectangleF10);
                        }
                        else
                        {
                            rectangleF10 = new RectangleF();
                        }
                        //LengthCenterY
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                            size = g.MeasureString(
                                (Math.Round(y0 * unitLength, decimalPlaces)).ToString() ?? "", drawFont);
                            rectangleF11.Width = size.Width;
                            rectangleF11.Height = size.Height;
                            g.DrawString((Math.Round(y0 * unitLength, decimalPlaces)).ToString() ?? "",
                                drawFont, drawBrush,
                                rectangleF11);
                        }
                        else
                        {
                            rectangleF11 = new RectangleF();
                        }
                        //PxRadius
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                            size = g.MeasureString((Math.Round(radius, decimalPlaces)).ToString() + "px", drawFont);
                            rectangleF12.Width = size.Width;
                            rectangleF12.Height = size.Height;
                            g.DrawString((Math.Round(radius, decimalPlaces)).ToString() + "px", drawFont, drawBrush,
                                rectangleF12);
                        }
                        else
                        {
                            rectangleF12 = new RectangleF();
                        }
                        //LengthRadius
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
                            string measureFlatnessResults =
                                (Math.Round(radius * unitLength, decimalPlaces)).ToString();
                            if (measureFlatnessResults.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        measureFlatnessResults += ".";
                                    measureFlatnessResults += "0";
                                }
                            }
                            else
                            {
                                int num = measureFlatnessResults.Length - (measureFlatnessResults.IndexOf(".")) - 1;
                                if (num < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - num); i++)
                                    {
                                        measureFlatnessResults += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(measureFlatnessResults + unit, drawFont);
                            rectangleF13.Width = size.Width;
                            rectangleF13.Height = size.Height;
                            g.DrawString(measureFlatnessResults + unit, drawFont, drawBrush, rectangleF13);
                        }
                        else
                        {
                            rectangleF13 = new RectangleF();
                        }
                        //PxDiameter
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                            size = g.MeasureString((Math.Round((radius * 2), decimalPlaces)).ToString() + "px", drawFont);
                            rectangleF14.Width = size.Width;
                            rectangleF14.Height = size.Height;
                            g.DrawString((Math.Round((radius * 2), decimalPlaces)).ToString() + "px", drawFont, drawBrush,
                                rectangleF14);
                        }
                        else
                        {
                            rectangleF14 = new RectangleF();
                        }
                        //LengthDiameter
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                            string measureFlatnessResults =
                                (Math.Round(radius * 2 * unitLength, decimalPlaces)).ToString();
                            if (measureFlatnessResults.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        measureFlatnessResults += ".";
                                    measureFlatnessResults += "0";
                                }
                            }
                            else
                            {
                                int num = measureFlatnessResults.Length -
                                          (measureFlatnessResults.IndexOf(".")) - 1;
                                if (num < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - num); i++)
                                    {
                                        measureFlatnessResults += "0";
                                    }
                                }
                            }
                            size = g.MeasureString(measureFlatnessResults + unit, drawFont);
                            rectangleF15.Width = size.Width;
                            rectangleF15.Height = size.Height;
                            g.DrawString(measureFlatnessResults + unit, drawFont, drawBrush, rectangleF15);
                        }
                        else
                        {
                            rectangleF15 = new RectangleF();
                        }
                    }

                    plineColor.Dispose();
                    pen.Dispose();
                    // For configuration-marked objects the layout request is consumed, so later
                    // draws keep label positions until another flag asks for a layout again.
                    if (configurationFile)
                        pointChange = false;

                    // mouseUpAttribute and this tool's shared point-change entry are cleared, so
                    // each of those requests causes one re-layout. mouseUpPointChange is left as
                    // it is and keeps forcing re-layout until MouseUp resets it.
                    mouseUpAttribute = false;
                    pointChangeObject.Remove(drawToolType);
                }
            }
        }

        /// <summary>
        /// Stores the flag that Draw checks to re-lay out labels. MoveHandleTo sets it to true for
        /// end-point, centre and rotation drags.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }

        /// <summary>
        /// Appends without limit. Only the first two points shape the circle, but GetBoundingBox,
        /// Move and rotation use all of them.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }

        /// <summary>
        /// 指定自定义画笔类型的手柄数，用于调试
        /// </summary>
        public override int HandleCount
        {
            get
            {
                // Returns 3 for the usual two points.
                return pointArray.Count + 1;
            }
        }

        /// <summary>
        /// 指定可调整大小的矩形的手柄编号
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1 and 2 are the ends, 3 to 6 are the corners of the bounding square
            // clockwise from top-left, 7 is the rounded centre, and 8 is the label grab point. Any
            // other number gives (0,0). The corners come from the rectangle that Draw last
            // computed.
            float X = 0.0f;
            float Y = 0.0f;
            switch (handleNumber)
            {
                case 1:
                    X = pointArray[0].X;
                    Y = pointArray[0].Y;
                    break;
                case 2:
                    X = pointArray[1].X;
                    Y = pointArray[1].Y;
                    break;
                case 3:
                    X = rectangle.X;
                    Y = rectangle.Y;
                    break;
                case 4:
                    X = (rectangle.Right);
                    Y = rectangle.Y;
                    break;
                case 5:
                    X = (rectangle.Right);
                    Y = (rectangle.Bottom);
                    break;
                case 6:
                    X = (rectangle.X);
                    Y = (rectangle.Bottom);
                    break;
                case 7:
                    X = Convert.ToInt32(x0);
                    Y = Convert.ToInt32(y0);
                    break;
                case 8:
                    X = pointL.X;
                    Y = pointL.Y;
                    break;
            }
            return new PointF((float)X, (float)Y);
        }

        /// <summary>
        /// 测试矩形是否被点击
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override int HitTest(Point point)
        {
            // Returns a handle number from 1 to 8 for the point, with 8 also meaning a label box.
            // It returns 0 inside the circle's bounding square and -1 elsewhere. Handle rectangles
            // are checked first, so a press on handle 8 returns 8 without changing which label is
            // grabbed.
            if (Selected)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // Label boxes are tested in order 1 to 15, and the first match wins. A hit records
                // the grab point and the label index for MoveHandleTo.
                if (rectangleF1.Contains(point))
                {
                    pointL = point;
                    moveKb = 1;
                    return 8;
                }
                else if (rectangleF2.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return 8;
                }
                else if (rectangleF3.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return 8;
                }
                else if (rectangleF4.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return 8;
                }
                else if (rectangleF5.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return 8;
                }
                else if (rectangleF6.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return 8;
                }
                else if (rectangleF7.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return 8;
                }
                else if (rectangleF8.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return 8;
                }
                else if (rectangleF9.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return 8;
                }
                else if (rectangleF10.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return 8;
                }
                else if (rectangleF11.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return 8;
                }
                else if (rectangleF12.Contains(point))
                {
                    pointL = point;
                    moveKb = 12;
                    return 8;
                }
                else if (rectangleF13.Contains(point))
                {
                    pointL = point;
                    moveKb = 13;
                    return 8;
                }
                else if (rectangleF14.Contains(point))
                {
                    pointL = point;
                    moveKb = 14;
                    return 8;
                }
                else if (rectangleF15.Contains(point))
                {
                    pointL = point;
                    moveKb = 15;
                    return 8;
                }
            }
            // Reached when the object is not selected or when no handle or label matched.
            if (PointInObject(point))
                return 0;

            return -1;
        }

        /// <summary>
        /// 确定指定的点是否在该矩形内
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected override bool PointInObject(Point point)
        {
            // CreateObjects refreshes the cached path, but the test uses the bounding square Draw
            // stored, so the square's corners outside the circle still count as inside.
            CreateObjects();
            return rectangle.Contains(point);
        }

        /// <summary>
        /// 测试该矩形是否与指定的矩形相交
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Tests against the cached region that CreateObjects builds. Region.IsVisible is true
            // when any part of the rectangle overlaps it.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// 创建自定义画笔类型
        /// </summary>
        protected virtual void CreateObjects()
        {
            // Builds the path and region only when none is cached; Invalidate clears them after
            // every change.
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            RectangleF ends = GetBoundingBox();
            // The square's side equals the diagonal of the points' bounding box, and it is centred
            // on that box. Ends (0,0) and (30,40) give r = 25 and the square (-10,-5,50,50). For
            // two points this is the circle's bounding square, built from truncated coordinates
            // without Draw's centre rounding.
            float r = (float)Math.Sqrt(ends.Width * ends.Width + ends.Height * ends.Height) / 2;
            AreaPath.AddRectangle(new RectangleF(ends.X + ends.Width / 2 - r, ends.Y + ends.Height / 2 - r, r * 2, r * 2));
            AreaPath.CloseFigure();
            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// 静态处理之后路径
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
        /// 非静态处理之后路径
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

        /// <summary>
        /// 画笔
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
        /// 指定自定义画笔类型的手柄编号
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle uses the same inherited cursor.
            return handleCursor;
        }

        /// <summary>
        /// 指定与图元关联的所有手柄
        /// </summary>
        /// <param name="point"></param>
        /// <param name="handleNumber"></param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Dispatches on the handle number HitTest returned. Handle 2 moves the second end, 7
            // only requests a label re-layout, and 8 drags the grabbed label. Any other number
            // rotates the points about the centre. It ends with Invalidate so the cached hit
            // geometry is rebuilt.
            if (handleNumber == 2)
            {
                mouseUpPointChange = true;
                pointArray[handleNumber - 1] = point;
                // messagePoint is placed halfway between the first end and the centre from the
                // last Draw, which still reflects the old second end.
                messagePoint = new Point(Convert.ToInt32((pointArray[0].X + x0) / 2), Convert.ToInt32((pointArray[0].Y + y0) / 2));
            }
            else if (handleNumber == 7)
            {
                // The centre handle does not move the circle here.
                mouseUpPointChange = true;
            }
            else if (handleNumber == 8)
            {
                // Offsets only the grabbed label by the movement since the previous call. For
                // example, pointL (100,50) and point (104,47) shift it by (4,-3). An index outside
                // 1 to 15 moves nothing but still advances pointL.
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
                // Advancing pointL makes the next call apply only the new increment.
                pointL = point;
            }
            else
            {
                // In the rotation branch, the handle's position seeds lastPoint on the first call
                // of a drag.
                mouseUpPointChange = true;
                float X = 0;
                float Y = 0;
                switch (handleNumber)
                {
                    case 1:
                        // Dragging the first end first shifts every label box by the pointer's
                        // offset from that end. The end itself is then rotated with the other
                        // points rather than moved to the pointer.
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
                        X = pointArray[0].X;
                        Y = pointArray[0].Y;
                        break;
                    // Corner handles supply their corner of the last drawn square. Other numbers
                    // leave X and Y at 0.
                    case 3:
                        X = rectangle.X;
                        Y = rectangle.Y;
                        break;
                    case 4:
                        X = (rectangle.Right);
                        Y = rectangle.Y;
                        break;
                    case 5:
                        X = (rectangle.Right);
                        Y = (rectangle.Bottom);
                        break;
                    case 6:
                        X = (rectangle.X);
                        Y = (rectangle.Bottom);
                        break;
                }
                // On the first call of a drag, tracking starts from the handle position and the
                // accumulated angle restarts. Later calls continue the same drag until Normalize
                // clears isPress.
                if (!isPress)
                {
                    isPress = true;
                    lastPoint = new PointF(X, Y);
                    jangle = 0;
                }
                // The step comes from the centre and the previous and current pointer positions.
                // It is added to jangle, which Draw uses for RotateAt.
                angle = BasicCalculationHelper.CalculateAngle(x0, y0, lastPoint.X, lastPoint.Y, point.X, point.Y);
                jangle += angle;
                lastPoint = point;
                // Every point, not only the first two, is rotated by the same step about the
                // integer centre, and so is messagePoint.
                for (int i = 0; i < pointArray.Count; i++)
                {
                    pointArray[i] = BasicCalculationHelper.GetAnglePoint(pointArray[i], new Point(Convert.ToInt32(x0), Convert.ToInt32(y0)), angle);
                }
                messagePoint = BasicCalculationHelper.GetAnglePoint(messagePoint, new Point(Convert.ToInt32(x0), Convert.ToInt32(y0)), angle);
            }
            Invalidate();
        }

        /// <summary>
        /// 将矩形移动指定的增量
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        public override void Move(int deltaX, int deltaY)
        {
            // Translates the points, the message anchor, the label grab point and all fifteen
            // label boxes by the same deltas after UnscaleScalar, then drops the cached geometry.
            // startPoint follows the first end.
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] =
                   new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX),
                              pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
            }
            messagePoint.X += ISurfaceBox.UnscaleScalar(deltaX);
            messagePoint.Y += ISurfaceBox.UnscaleScalar(deltaY);
            startPoint = pointArray[0];
            // Label boxes and pointL use the same converted deltas as the points, so dragged
            // labels keep their offset from the circle.
            int deltaX0 = ISurfaceBox.UnscaleScalar(deltaX);
            int deltaY0 = ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += deltaX0;
            pointL.Y += deltaY0;
            rectangleF1.Offset(deltaX0, deltaY0);
            rectangleF2.Offset(deltaX0, deltaY0);
            rectangleF3.Offset(deltaX0, deltaY0);
            rectangleF4.Offset(deltaX0, deltaY0);
            rectangleF5.Offset(deltaX0, deltaY0);
            rectangleF6.Offset(deltaX0, deltaY0);
            rectangleF7.Offset(deltaX0, deltaY0);
            rectangleF8.Offset(deltaX0, deltaY0);
            rectangleF9.Offset(deltaX0, deltaY0);
            rectangleF10.Offset(deltaX0, deltaY0);
            rectangleF11.Offset(deltaX0, deltaY0);
            rectangleF12.Offset(deltaX0, deltaY0);
            rectangleF13.Offset(deltaX0, deltaY0);
            rectangleF14.Offset(deltaX0, deltaY0);
            rectangleF15.Offset(deltaX0, deltaY0);
            Invalidate();
        }

        /// <summary>
        /// Disposes and nulls the cached path, pen and region. The next PointInObject or
        /// IntersectsWith rebuilds them through CreateObjects, so call this after any change to
        /// pointArray.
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
        /// Ends rotation tracking so the next rotating MoveHandleTo starts a new drag, and replaces
        /// the stored rectangle with its normalized form.
        /// </summary>
        public override void Normalize()
        {
            isPress = false;
            rectangle = GetNormalizedRectangle(rectangle);
        }

        /// <summary>
        /// Returns the box around all points, with coordinates truncated toward zero. An empty list
        /// yields (0,0,0,0). For example, (10.7,20.2) and (40.9,60.5) give (10,20,30,40).
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            int minX = 0;
            int maxX = 0;
            int minY = 0;
            int maxY = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    minX = maxX = (int)pointArray[i].X;
                    minY = maxY = (int)pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > maxX)
                        maxX = (int)pointArray[i].X;
                    if (pointArray[i].X < minX)
                        minX = (int)pointArray[i].X;
                    if (pointArray[i].Y > maxY)
                        maxY = (int)pointArray[i].Y;
                    if (pointArray[i].Y < minY)
                        minY = (int)pointArray[i].Y;
                }
            }
            Rectangle rectangle = new Rectangle(minX, minY, (maxX - minX), (maxY - minY));
            return rectangle;
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        /// <param name="p"></param>
        internal void setNextPoint(Point p)
        {
            // Same effect as AddPoint.
            AddPoint(p);
        }

        /// <summary>
        /// 绘制手柄
        /// </summary>
        /// <param name="g"></param>
        public override void DrawTracker(Graphics g)
        {
            // For a selected object with two or more points, paints handles 1 to 7: the first end
            // green, the second blue, the centre yellow and the four corners black. Handle 8 is
            // not painted.
            if (!Selected)
                return;

            if (pointArray.Count < 2)
            {
            }
            else
            {
                SolidBrush brush = new SolidBrush(Color.Black);
                for (int i = 1; i <= 7; i++)
                {
                    if (i == 1)
                        brush = new SolidBrush(Color.Green);
                    else if (i == 2)
                        brush = new SolidBrush(Color.Blue);
                    else if (i == 7)
                        brush = new SolidBrush(Color.Yellow);
                    else if (i == 8)
                        brush = new SolidBrush(Color.Transparent);
                    else
                        brush = new SolidBrush(Color.Black);
                    g.FillRectangle(brush, GetHandleRectangle(i));
                }
                brush.Dispose();
                RectangleF rect = GetBoundingBox();
            }
        }

        public override List<PointF> GetPoints()
        {
            // Returns the live list, so changes made by the caller alter this object.
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            // Returns the style model instance itself.
            return measureDiameterCircle;
        }

        #endregion
    }
}
