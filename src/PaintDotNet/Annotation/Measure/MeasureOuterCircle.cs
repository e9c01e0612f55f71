/*
 * Draws and edits a circle measurement on an image surface: pointArray[0] is the center and
 * pointArray[1] a point on the rim. Draw derives the radius from these two points, then draws the
 * circle, the radius line and a stack of text labels for whichever measurements the per-tool
 * property list selects. GetData reports the same radius, diameter, circumference, area and center
 * values, in pixels and scaled by unitLength. It reads the radius that Draw last stored, so a Draw
 * has to run first. HitTest, MoveHandleTo and Move share the label rectangles, pointL and moveKb:
 * HitTest picks a handle or a label, and MoveHandleTo then moves the center or rim, drags that
 * label, or rotates the points about the center. Flags such as pointChange, mouseUpPointChange and
 * configurationFile decide whether Draw lays the labels out afresh or leaves them where the user
 * dragged them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Measure;
using PaintDotNet.Base.SettingModel;
using System.Drawing.Drawing2D;
using System.Text;
using MeasureStyleModel = PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureOuterCircle;

namespace PaintDotNet.Annotation.Measure
{
    public class MeasureOuterCircle : MeasureDrawObject
    {
        /// <summary>
        /// Distance from the center to the rim point in pixels. Only Draw writes it and GetData
        /// reads it, so every size GetData reports is 0 until the first Draw.
        /// </summary>
        private double radius = 0;

        /// <summary>
        /// Rotation step returned by the last CalculateAngle call in MoveHandleTo. Every point and
        /// messagePoint is turned by this increment, not by the running total.
        /// </summary>
        private double angle = 0;
        /// <summary>
        /// Sum of the rotation steps since the current corner-handle press began. Draw rotates the
        /// ellipse by it about the center. While it is 0, Draw also recenters messagePoint on the
        /// radius line.
        /// </summary>
        private double jangle = 0;
        /// <summary>
        /// True while a corner-handle rotation drag is in progress. MoveHandleTo sets it on the
        /// first step, which seeds lastPoint and clears jangle, and Normalize clears it.
        /// </summary>
        public bool isPress = false;
        /// <summary>
        /// Cached hit-test path, pen and region. CreateObjects builds the path and region on
        /// demand, and Invalidate disposes and nulls all three.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        /// <summary>
        /// Index 0 is the circle center and index 1 a point on the rim. Draw needs at least two
        /// entries and reads only those two, while Move, rotation and GetBoundingBox walk every
        /// entry.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// Screen boxes of the fifteen labels, one per measure attribute: 1 method, 2 and 3 the two
        /// unit strings, 4 and 5 area, 6 and 7 circumference, 8 to 11 center X and Y, 12 and 13
        /// radius, 14 and 15 diameter. Draw sets their location and size, HitTest tests them, and
        /// Move and MoveHandleTo offset them.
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
        /// Style settings for this tool, all read by Draw: line color, width and dash style, font,
        /// font size and text color.
        /// </summary>
        private MeasureStyleModel measureOuterCircle;
        /// <summary>
        /// Midpoint of the radius line. It positions messageRect in Draw, is shifted by Move and is
        /// turned with the points during rotation.
        /// </summary>
        private Point messagePoint;
        /// <summary>
        /// Handle 7 position. Draw's label layout resets it to the center, and HitTest sets it to
        /// the pointer when a label is hit. Each label drag step in MoveHandleTo measures its
        /// offset from this point.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// Previous pointer position of a rotation drag. The first step seeds it with the grabbed
        /// corner of rectangle, so the first angle is measured from that corner.
        /// </summary>
        private PointF lastPoint;

        /// <summary>
        /// Number, 1 to 15, of the label rectangle that HitTest last hit. MoveHandleTo with handle
        /// 7 offsets only that rectangle.
        /// </summary>
        private int moveKb;

        //配置文件打开图元
        public bool pointChange = true;

        //导入配置文件时判断是否可以拖动
        public bool configurationFile = false;

        //判断文件是否被修改
        public bool moved = false;

        //发生变化图元
        private bool SavePointChange;

        //鼠标抬起和按下时发生图元移动
        public bool mouseUpPointChange = false;
        /// <summary>
        /// Names of the measure attributes to show, looked up by tool type in drawingProperties on
        /// each Draw. A label is laid out and drawn only when its attribute's ToString value is in
        /// this array.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// Fallback list copied in by Clone. Draw uses it when drawingProperties has no entry for
        /// this tool type.
        /// </summary>
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// Set by the constructor that starts a new drawing. It stops Draw from turning on
        /// configurationFile when Draw has to fall back to drawingPropertiesListClone.
        /// </summary>
        private bool drawing;


        /// <summary>
        /// Leaves pointArray empty and sets neither the style model nor the unit fields.
        /// </summary>
        public MeasureOuterCircle(ISurfaceBox surfaceBox) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureOuterCircle;
            pointArray = new List<PointF>();
            Initialize();
        }

        /// <summary>
        /// Starts a circle at (x1, y1) using the style and pixel-per-unit settings current on the
        /// surface box. GetPxPerUnit entry 0 must be the name of a MeasurementUnit member, or
        /// Enum.Parse throws; entry 1 becomes unitString and entry 2 becomes unit.
        /// </summary>
        public MeasureOuterCircle(ISurfaceBox surfaceBox, int x1, int y1, bool clone) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureOuterCircle;
            measureOuterCircle = ISurfaceBox.GetMeasureStyleModel().measureOuterCircle;
            pointArray = new List<PointF>();
            // With clone true, a rim point one pixel off diagonally gives two points at once. Draw
            // can then render right away, with radius about 1.41 (the square root of 2), until the
            // rim is moved. Clone passes false so it can append the source points into an empty
            // list.
            if (clone)
            {
                this.drawing = true;
                pointArray.Add(new Point(x1, y1));
                pointArray.Add(new Point(x1 + 1, y1 + 1));
            }

            // startPoint begins at the press position, and Move keeps it equal to the center
            // afterwards.
            startPoint = new PointF(x1, y1);
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // If the unit has no entry, TryGetValue leaves unitLength at its default, so every
            // physical value becomes 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// Rebuilds a saved or copied circle. points must hold at least one entry because points[0]
        /// becomes startPoint, and parentStyleModel must be this tool's style type or the cast
        /// throws. content is not read here.
        /// </summary>
        public MeasureOuterCircle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel,
            object content)
            : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureOuterCircle;
            ISurfaceBox = surfaceBox;
            measureOuterCircle = (MeasureStyleModel)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            startPoint = points[0];
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Unlike the other constructors, this one calls no Initialize and marks the object as
            // loaded and drawable. moved lets Draw run, and configurationFile makes the first Draw
            // clear pointChange, so labels keep their positions on later draws until a flag asks
            // for a new layout.
            configurationFile = true;
            moved = true;
        }

        /// <summary>
        /// Copies the points into a fresh object made with clone false, so the copy's list starts
        /// empty and ends with the same entries as this one. This method does not copy the label
        /// rectangles, jangle or messagePoint.
        /// </summary>
        public override DrawObject Clone()
        {
            MeasureOuterCircle clone =
                new MeasureOuterCircle(ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            clone.ISurfaceBox = ISurfaceBox;
            foreach (PointF point in pointArray)
            {
                clone.pointArray.Add(point);
            }

            // The clone shares this same array object and falls back to it in Draw when
            // drawingProperties has no entry for the tool type. Setting moved lets the clone draw.
            if (drawingPropertiesList != null)
                clone.drawingPropertiesListClone = drawingPropertiesList;
            clone.moved = true;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// Rebuilds the circle for another surface box through the loading constructor. The unit
        /// fields come from that surface box, while the style object is the same one this circle
        /// uses.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureOuterCircle clone = new MeasureOuterCircle(surfaceBox, GetPoints(), measureOuterCircle,
                null);
            if (drawingPropertiesList != null)
                clone.drawingPropertiesListClone = drawingPropertiesList;
            clone.moved = true;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// Refreshes the shared data dictionary in place and returns it, overwriting each key if
        /// present and adding it otherwise. Pixel values are stored as rounded doubles. Physical
        /// radius, diameter, circumference and area are stored as strings padded to decimalPlaces,
        /// and physical center X and Y as unpadded doubles.
        /// </summary>
        public override Dictionary<System.Enum, Object> GetData()
        {
            // The method entry is the localized resource text, the same string Draw shows for the
            // method label.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] =
                    PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod,
                    PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);
            // Uses the radius from the last Draw. Pixel area is π r², so radius 10 with 2 places
            // stores 314.16.
            if (data.ContainsKey(MeasureAttributes.PixelArea))
                data[MeasureAttributes.PixelArea] = Math.Round(Math.PI * radius * radius, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelArea, Math.Round(Math.PI * radius * radius, decimalPlaces));

            // Example: radius 10, unitLength 0.5 and 2 places give 78.54.
            string text = Math.Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces).ToString();
            // Pads the rounded text to exactly decimalPlaces digits after a dot, because
            // Math.Round drops trailing zeros. With 2 places, 78.5 becomes 78.50 and 79 becomes
            // 79.00; with 0 places, text without a dot stays as it is.
            if (text.IndexOf(".") == -1)
            {
                for (int k = 0; k < decimalPlaces; k++)
                {
                    if (k == 0)
                        text += ".";

                    text += "0";
                }
            }
            else
            {
                // Counts the digits already after the dot: for 78.5 that is 4 - 2 - 1 = 1, so one
                // zero is added.
                int end = text.Length - text.IndexOf(".") - 1;
                if (end < decimalPlaces)
                {
                    for (int k = 0; k < decimalPlaces - end; k++)
                    {
                        text += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalArea))
                data[MeasureAttributes.PhysicalArea] = text;
            else
                data.Add(MeasureAttributes.PhysicalArea, text);

            // Circumference is 2πr, so radius 10 with 2 places gives 62.83 pixels.
            if (data.ContainsKey(MeasureAttributes.PixelCircumference))
                data[MeasureAttributes.PixelCircumference] =
                    Math.Round(Math.PI * radius * 2, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCircumference,
                    Math.Round(Math.PI * radius * 2, decimalPlaces));

            // Physical circumference scales by unitLength once: radius 10 and unitLength 0.5 give
            // 31.42 before padding.
            text = Math.Round(Math.PI * radius * 2 * unitLength, decimalPlaces).ToString();
            if (text.IndexOf(".") == -1)
            {
                for (int k = 0; k < decimalPlaces; k++)
                {
                    if (k == 0)
                        text += ".";

                    text += "0";
                }
            }
            else
            {
                int end = text.Length - text.IndexOf(".") - 1;
                if (end < decimalPlaces)
                {
                    for (int k = 0; k < decimalPlaces - end; k++)
                    {
                        text += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference))
                data[MeasureAttributes.PhysicalCircumference] = text;
            else
                data.Add(MeasureAttributes.PhysicalCircumference, text);
            // The center is pointArray[0] in image pixels. Its physical versions below are only
            // scaled by unitLength and are not padded.
            if (data.ContainsKey(MeasureAttributes.PixelCenterX))
                data[MeasureAttributes.PixelCenterX] = Math.Round(pointArray[0].X, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCenterX, Math.Round(pointArray[0].X, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PixelCenterY))
                data[MeasureAttributes.PixelCenterY] = Math.Round(pointArray[0].Y, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCenterY, Math.Round(pointArray[0].Y, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalCenterX))
                data[MeasureAttributes.PhysicalCenterX] =
                    Math.Round(pointArray[0].X * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalCenterX,
                    Math.Round(pointArray[0].X * unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalCenterY))
                data[MeasureAttributes.PhysicalCenterY] =
                    Math.Round(pointArray[0].Y * unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalCenterY,
                    Math.Round(pointArray[0].Y * unitLength, decimalPlaces));

            // Pixel radius is the rounded double: center (100,100) and rim (103,104) give 5.
            if (data.ContainsKey(MeasureAttributes.PixelRadius))
                data[MeasureAttributes.PixelRadius] = Math.Round(radius, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelRadius, Math.Round(radius, decimalPlaces));
            // Physical radius is padded like the area above: radius 5 with unitLength 0.5 and 2
            // places gives 2.50.
            text = Math.Round(radius * unitLength, decimalPlaces).ToString();
            if (text.IndexOf(".") == -1)
            {
                for (int k = 0; k < decimalPlaces; k++)
                {
                    if (k == 0)
                        text += ".";

                    text += "0";
                }
            }
            else
            {
                int end = text.Length - text.IndexOf(".") - 1;
                if (end < decimalPlaces)
                {
                    for (int k = 0; k < decimalPlaces - end; k++)
                    {
                        text += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalRadius))
                data[MeasureAttributes.PhysicalRadius] = text;
            else
                data.Add(MeasureAttributes.PhysicalRadius, text);
            if (data.ContainsKey(MeasureAttributes.PixelDiameter))
                data[MeasureAttributes.PixelDiameter] = Math.Round(radius * 2, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelDiameter, Math.Round(radius * 2, decimalPlaces));

            // Diameter is 2r, so the same circle gives 10 pixels and 5.00 physical units after
            // padding.
            text = Math.Round(radius * 2 * unitLength, decimalPlaces).ToString();
            if (text.IndexOf(".") == -1)
            {
                for (int k = 0; k < decimalPlaces; k++)
                {
                    if (k == 0)
                        text += ".";

                    text += "0";
                }
            }
            else
            {
                int end = text.Length - text.IndexOf(".") - 1;
                if (end < decimalPlaces)
                {
                    for (int k = 0; k < decimalPlaces - end; k++)
                    {
                        text += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalDiameter))
                data[MeasureAttributes.PhysicalDiameter] = text;
            else
                data.Add(MeasureAttributes.PhysicalDiameter, text);

            return data;
        }

        /// <summary>
        /// Renders only when moved is true and at least two points exist. It recomputes radius and
        /// rectangle from the first two points and draws the circle and radius line. If a layout
        /// flag is set, it then places each selected label below the center, and finally it sizes
        /// and draws each selected label at its stored box. Unselected labels get an empty box so
        /// HitTest ignores them.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (moved)
            {
                // Both lookups run on every Draw. A missing entry leaves drawingPropertiesList
                // null and SavePointChange false.
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                // With fewer than two points nothing is drawn, but the flag cleanup after this
                // block still runs.
                if (pointArray.Count > 1)
                {
                    // Falling back to the cloned list marks the object as loaded unless it is a
                    // fresh drawing, which makes pointChange clear after this draw.
                    if (drawingPropertiesList == null)
                    {
                        drawingPropertiesList = drawingPropertiesListClone;
                        if (!drawing)
                            configurationFile = true;
                    }

                    SizeF textSize = new SizeF();
                    Color color = Color.FromArgb(measureOuterCircle.lineColor);
                    // PenWidth is only the starting width; the style's lineWidth replaces it
                    // below.
                    Pen myPen = new Pen(color, this.PenWidth);

                    int width = measureOuterCircle.lineWidth;

                    // 样式
                    myPen.DashStyle = (DashStyle)(measureOuterCircle.lineStyle);
                    // 宽度
                    myPen.Width = width;
                    // The font and brush come from the style and are shared by every label below.
                    Font fon = new Font(measureOuterCircle.font, measureOuterCircle.fontSize);
                    Brush textBrush = new SolidBrush(Color.FromArgb(measureOuterCircle.textColor));

                    //测量信息框边框
                    Pen rec = new Pen(Color.FromArgb(measureOuterCircle.lineColor),
                        measureOuterCircle.lineWidth)
                    {
                        DashStyle = (DashStyle)(measureOuterCircle.lineStyle)
                    };

                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // Radius is the Euclidean distance between the two points: center (100,100)
                    // and rim (103,104) give wid 3, hei 4 and radius 5.
                    float wid = Math.Abs(pointArray[1].X - pointArray[0].X);
                    float hei = Math.Abs(pointArray[1].Y - pointArray[0].Y);
                    radius = Math.Sqrt(wid * wid + hei * hei);

                    // rectangle is the circle's bounding square, with Convert.ToInt32 rounding
                    // halves to even; radius 5 around (100,100) gives X 95, Y 95 and a 10 by 10
                    // square. GetHandle and MoveHandleTo read its corners for handles 3 to 6, and
                    // PointInObject tests against it.
                    rectangle.X = Convert.ToInt32(pointArray[0].X - radius);
                    rectangle.Y = Convert.ToInt32(pointArray[0].Y - radius);
                    rectangle.Width = Convert.ToInt32(radius * 2);
                    rectangle.Height = Convert.ToInt32(radius * 2);

                    string text = Math.Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces) + unit + "²" +
                                  "\r\n" +
                                  Math.Round(radius * unitLength, decimalPlaces) + unit + "\r\n" +
                                  Math.Round(radius * 2 * unitLength, decimalPlaces) + unit + "\r\n";

                    SizeF textSize1 = g.MeasureString(text, fon);

                    RectangleF messageRect = new RectangleF();

                    messageRect.Width = textSize1.Width;
                    messageRect.Height = textSize1.Height;
                    // If no rotation has happened since the last corner press, messagePoint is
                    // recomputed as the midpoint of the radius line. Otherwise the stored, rotated
                    // messagePoint is kept.
                    if (jangle == 0)
                    {
                        messagePoint = new Point(Convert.ToInt32((pointArray[0].X + pointArray[1].X) / 2),
                            Convert.ToInt32((pointArray[0].Y + pointArray[1].Y) / 2));
                        messageRect.X = messagePoint.X;
                        messageRect.Y = messagePoint.Y;
                        g.DrawEllipse(myPen, this.rectangle);
                        g.DrawLine(rec, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
                    }
                    else
                    {
                        messageRect.X = messagePoint.X;
                        messageRect.Y = messagePoint.Y;

                        // Graphics.Transform returns a copy, so rotateMatrix can be changed and
                        // assigned without affecting oldMatrix, which restores the transform after
                        // the ellipse is drawn. RotateAt takes degrees and turns about the center
                        // point.
                        Matrix oldMatrix = g.Transform;
                        Matrix rotateMatrix = g.Transform;
                        rotateMatrix.RotateAt((float)jangle,
                            new PointF(float.Parse(pointArray[0].X.ToString()),
                                float.Parse(pointArray[0].Y.ToString())));

                        g.Transform = rotateMatrix;
                        g.DrawEllipse(myPen, this.rectangle);
                        g.Transform = oldMatrix;
                        // Update the matrix
                        rotateMatrix.Dispose();
                        // The radius line is drawn without the transform because MoveHandleTo has
                        // already rotated the points themselves.
                        g.DrawLine(rec, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
                    }

                    // New label positions are computed only when one of these flags is set.
                    // Otherwise the boxes stay where the last layout or a user drag left them.
                    if ((pointChange || SavePointChange || mouseUpPointChange) || mouseUpAttribute)
                    {
                        // Vertical step between labels, 1.5 times the font size in integer math:
                        // size 12 gives 18 and size 9 gives 13.
                        int lineHeight = measureOuterCircle.fontSize + measureOuterCircle.fontSize / 2;
                        // Two thirds of the line width, rounded down: width 3 gives 2 and width 1
                        // gives 0. It shifts the label column right of the center and is also the
                        // first label's distance below it.
                        int width1 = (measureOuterCircle.lineWidth * 2 / 3);
                        int intvel3 = width1;
                        // Handle 7 goes back to the center whenever the labels are laid out again.
                        this.pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        if (drawingPropertiesList != null)
                        {
                            // Labels stack downward in this order, each centered horizontally on
                            // center X plus width1 and placed intvel3 below the center; only shown
                            // labels advance intvel3. With center (200,150), line width 3 and font
                            // size 12, the first label's top is at 152 and the next at 170.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                            {
                                textSize = g.MeasureString(Math.Round(radius, decimalPlaces).ToString() +
                                                           "px", fon);
                                this.rectangleF12.Location = new Point((int)pointArray[0].X + width1 -
                                                                       (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            // The text measured here is the padded physical radius plus unit, the
                            // same string drawn later, so the box is centered on what actually
                            // appears.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                            {
                                string str = Math.Round(radius * unitLength, decimalPlaces).ToString();
                                if (str.IndexOf(".") == -1)
                                {
                                    for (int k = 0; k < decimalPlaces; k++)
                                    {
                                        if (k == 0)
                                            str += ".";

                                        str += "0";
                                    }
                                }
                                else
                                {
                                    int end = str.Length - str.IndexOf(".") - 1;
                                    if (end < decimalPlaces)
                                    {
                                        for (int k = 0; k < decimalPlaces - end; k++)
                                        {
                                            str += "0";
                                        }
                                    }
                                }

                                textSize = g.MeasureString(str + unit, fon);
                                this.rectangleF13.Location = new Point((int)pointArray[0].X + width1 -
                                                                       (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            // Diameter labels follow the radius labels and are measured from the
                            // same 2r strings that are drawn later.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                            {
                                textSize = g.MeasureString(Math.Round(radius * 2, decimalPlaces).ToString() +
                                                           "px", fon);
                                this.rectangleF14.Location = new Point((int)pointArray[0].X + width1 -
                                                                       (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                            {
                                string str = Math.Round(radius * 2 * unitLength, decimalPlaces).ToString();
                                if (str.IndexOf(".") == -1)
                                {
                                    for (int k = 0; k < decimalPlaces; k++)
                                    {
                                        if (k == 0)
                                            str += ".";

                                        str += "0";
                                    }
                                }
                                else
                                {
                                    int end = str.Length - str.IndexOf(".") - 1;
                                    if (end < decimalPlaces)
                                    {
                                        for (int k = 0; k < decimalPlaces - end; k++)
                                        {
                                            str += "0";
                                        }
                                    }
                                }

                                textSize = g.MeasureString(str + unit, fon);
                                this.rectangleF15.Location = new Point((int)pointArray[0].X + width1 -
                                                                       (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {
                                // Math.PI, as in GetData, so these labels agree with its values.
                                textSize = g.MeasureString(
                                    Math.Round(Math.PI * radius * 2, decimalPlaces).ToString() + "px",
                                    fon);
                                this.rectangleF6.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString())
                            )
                            {
                                string str = Math.Round(Math.PI * radius * 2 * unitLength,
                                    decimalPlaces).ToString();
                                if (str.IndexOf(".") == -1)
                                {
                                    for (int k = 0; k < decimalPlaces; k++)
                                    {
                                        if (k == 0)
                                            str += ".";

                                        str += "0";
                                    }
                                }
                                else
                                {
                                    int end = str.Length - str.IndexOf(".") - 1;
                                    if (end < decimalPlaces)
                                    {
                                        for (int k = 0; k < decimalPlaces - end; k++)
                                        {
                                            str += "0";
                                        }
                                    }
                                }

                                textSize = g.MeasureString(str + unit, fon);
                                this.rectangleF7.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            // Pixel area takes the px² suffix and physical area the unit plus ²,
                            // matching the drawn text.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                textSize = g.MeasureString(
                                    Math.Round(Math.PI * radius * radius, decimalPlaces).ToString() +
                                    "px²", fon);
                                this.rectangleF4.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                string str = Math
                                    .Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces)
                                    .ToString();
                                if (str.IndexOf(".") == -1)
                                {
                                    for (int k = 0; k < decimalPlaces; k++)
                                    {
                                        if (k == 0)
                                            str += ".";

                                        str += "0";
                                    }
                                }
                                else
                                {
                                    int end = str.Length - str.IndexOf(".") - 1;
                                    if (end < decimalPlaces)
                                    {
                                        for (int k = 0; k < decimalPlaces - end; k++)
                                        {
                                            str += "0";
                                        }
                                    }
                                }

                                textSize = g.MeasureString(str + unit + "²", fon);
                                this.rectangleF5.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            // Center coordinates are measured without any unit suffix, exactly as
                            // they are drawn.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                            {
                                textSize = g.MeasureString(
                                    (Math.Round(pointArray[0].X, decimalPlaces)).ToString(), fon);
                                this.rectangleF8.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                            {
                                textSize = g.MeasureString(
                                    (Math.Round(pointArray[0].Y, decimalPlaces)).ToString(), fon);
                                this.rectangleF9.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            // Physical center labels multiply by unitLength and are not padded,
                            // matching GetData.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                            {
                                textSize = g.MeasureString(
                                    Math.Round(pointArray[0].X * unitLength, decimalPlaces).ToString(), fon);
                                this.rectangleF10.Location = new Point((int)pointArray[0].X + width1 -
                                                                       (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                            {
                                textSize = g.MeasureString(
                                    Math.Round(pointArray[0].Y * unitLength, decimalPlaces).ToString(), fon);
                                this.rectangleF11.Location = new Point((int)pointArray[0].X + width1 -
                                                                       (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            // The method and unit labels come last in the stack, after all numeric
                            // ones.
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                textSize = g.MeasureString(
                                    PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"), fon);
                                this.rectangleF1.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                textSize = g.MeasureString(unitString, fon);
                                this.rectangleF2.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                textSize = g.MeasureString(unit, fon);
                                this.rectangleF3.Location = new Point((int)pointArray[0].X + width1 -
                                                                      (int)textSize.Width / 2,
                                    (int)pointArray[0].Y + intvel3);
                                intvel3 += lineHeight;
                            }
                        }
                    }

                    #region 绘制测量信息

                    // Draws every selected label at the location stored in its box. Each box is
                    // first sized to its text so that HitTest covers the whole label.
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            textSize = g.MeasureString(
                                PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"), fon);
                            this.rectangleF1.Width = textSize.Width;
                            this.rectangleF1.Height = textSize.Height;
                            g.DrawString(
                                PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"), fon,
                                textBrush, rectangleF1);
                        }
                        else
                        {
                            // An empty RectangleF contains no point, so a hidden label cannot be
                            // hit or dragged.
                            rectangleF1 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            textSize = g.MeasureString(unitString, fon);
                            this.rectangleF2.Width = textSize.Width;
                            this.rectangleF2.Height = textSize.Height;
                            g.DrawString(unitString, fon, textBrush, rectangleF2);
                        }
                        else
                        {
                            rectangleF2 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            textSize = g.MeasureString(unit, fon);
                            this.rectangleF3.Width = textSize.Width;
                            this.rectangleF3.Height = textSize.Height;
                            g.DrawString(unit, fon, textBrush, rectangleF3);
                        }
                        else
                        {
                            rectangleF3 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            textSize = g.MeasureString(
                                Math.Round(Math.PI * radius * radius, decimalPlaces).ToString() + "px²",
                                fon);
                            this.rectangleF4.Width = textSize.Width;
                            this.rectangleF4.Height = textSize.Height;
                            g.DrawString(
                                Math.Round(Math.PI * radius * radius, decimalPlaces).ToString() + "px²",
                                fon, textBrush, rectangleF4);
                        }
                        else
                        {
                            rectangleF4 = new RectangleF();
                        }

                        // Physical area is padded with the same rule as in GetData, so the label
                        // and the data value agree.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            string str = Math
                                .Round(Math.PI * radius * radius * unitLength * unitLength, decimalPlaces)
                                .ToString();
                            if (str.IndexOf(".") == -1)
                            {
                                for (int k = 0; k < decimalPlaces; k++)
                                {
                                    if (k == 0)
                                        str += ".";

                                    str += "0";
                                }
                            }
                            else
                            {
                                int end = str.Length - str.IndexOf(".") - 1;
                                if (end < decimalPlaces)
                                {
                                    for (int k = 0; k < decimalPlaces - end; k++)
                                    {
                                        str += "0";
                                    }
                                }
                            }

                            textSize = g.MeasureString(str + unit + "²", fon);
                            this.rectangleF5.Width = textSize.Width;
                            this.rectangleF5.Height = textSize.Height;
                            g.DrawString(str + unit + "²", fon, textBrush, rectangleF5);
                        }
                        else
                        {
                            rectangleF5 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            textSize = g.MeasureString(
                                Math.Round(Math.PI * radius * 2, decimalPlaces).ToString() + "px",
                                fon);
                            this.rectangleF6.Width = textSize.Width;
                            this.rectangleF6.Height = textSize.Height;
                            g.DrawString(
                                Math.Round(Math.PI * radius * 2, decimalPlaces).ToString() + "px", fon,
                                textBrush, rectangleF6);
                        }
                        else
                        {
                            rectangleF6 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString())
                        )
                        {
                            string str = Math.Round(Math.PI * radius * 2 * unitLength, decimalPlaces)
                                .ToString();
                            if (str.IndexOf(".") == -1)
                            {
                                for (int k = 0; k < decimalPlaces; k++)
                                {
                                    if (k == 0)
                                        str += ".";

                                    str += "0";
                                }
                            }
                            else
                            {
                                int end = str.Length - str.IndexOf(".") - 1;
                                if (end < decimalPlaces)
                                {
                                    for (int k = 0; k < decimalPlaces - end; k++)
                                    {
                                        str += "0";
                                    }
                                }
                            }

                            textSize = g.MeasureString(str + unit, fon);
                            this.rectangleF7.Width = textSize.Width;
                            this.rectangleF7.Height = textSize.Height;
                            g.DrawString(str + unit, fon, textBrush, rectangleF7);
                        }
                        else
                        {
                            rectangleF7 = new RectangleF();
                        }

                        // Center labels show pointArray[0] rounded, with no padding and no unit.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                            textSize = g.MeasureString(
                                (Math.Round(pointArray[0].X, decimalPlaces)).ToString(), fon);
                            this.rectangleF8.Width = textSize.Width;
                            this.rectangleF8.Height = textSize.Height;
                            g.DrawString((Math.Round(pointArray[0].X, decimalPlaces)).ToString(), fon,
                                textBrush, rectangleF8);
                        }
                        else
                        {
                            rectangleF8 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                            textSize = g.MeasureString(
                                (Math.Round(pointArray[0].Y, decimalPlaces)).ToString(), fon);
                            this.rectangleF9.Width = textSize.Width;
                            this.rectangleF9.Height = textSize.Height;
                            g.DrawString((Math.Round(pointArray[0].Y, decimalPlaces)).ToString(), fon,
                                textBrush, rectangleF9);
                        }
                        else
                        {
                            rectangleF9 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                            textSize = g.MeasureString(
                                Math.Round(pointArray[0].X * unitLength, decimalPlaces).ToString(), fon);
                            this.rectangleF10.Width = textSize.Width;
                            this.rectangleF10.Height = textSize.Height;
                            g.DrawString(
                                Math.Round(pointArray[0].X * unitLength, decimalPlaces).ToString(), fon,
                                textBrush, rectangleF10);
                        }
                        else
                        {
                            rectangleF10 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                            textSize = g.MeasureString(
                                Math.Round(pointArray[0].Y * unitLength, decimalPlaces).ToString(), fon);
                            this.rectangleF11.Width = textSize.Width;
                            this.rectangleF11.Height = textSize.Height;
                            g.DrawString(
                                Math.Round(pointArray[0].Y * unitLength, decimalPlaces).ToString(), fon,
                                textBrush, rectangleF11);
                        }
                        else
                        {
                            rectangleF11 = new RectangleF();
                        }

                        // Pixel radius and diameter labels are not padded, so a radius of 5 shows
                        // as 5px while the physical label shows 2.50 with the unit.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                            textSize = g.MeasureString(Math.Round(radius, decimalPlaces) + "px", fon);
                            this.rectangleF12.Width = textSize.Width;
                            this.rectangleF12.Height = textSize.Height;
                            g.DrawString(Math.Round(radius, decimalPlaces) + "px", fon, textBrush,
                                rectangleF12);
                        }
                        else
                        {
                            rectangleF12 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
                            string str = Math.Round(radius * unitLength, decimalPlaces).ToString();
                            if (str.IndexOf(".") == -1)
                            {
                                for (int k = 0; k < decimalPlaces; k++)
                                {
                                    if (k == 0)
                                        str += ".";

                                    str += "0";
                                }
                            }
                            else
                            {
                                int end = str.Length - str.IndexOf(".") - 1;
                                if (end < decimalPlaces)
                                {
                                    for (int k = 0; k < decimalPlaces - end; k++)
                                    {
                                        str += "0";
                                    }
                                }
                            }

                            textSize = g.MeasureString(str + unit, fon);
                            this.rectangleF13.Width = textSize.Width;
                            this.rectangleF13.Height = textSize.Height;
                            g.DrawString(str + unit, fon, textBrush, rectangleF13);
                        }
                        else
                        {
                            rectangleF13 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                            textSize = g.MeasureString(Math.Round(radius * 2, decimalPlaces) + "px", fon);
                            this.rectangleF14.Width = textSize.Width;
                            this.rectangleF14.Height = textSize.Height;
                            g.DrawString(Math.Round(radius * 2, decimalPlaces) + "px", fon, textBrush,
                                rectangleF14);
                        }
                        else
                        {
                            rectangleF14 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                            string str = Math.Round(radius * 2 * unitLength, decimalPlaces).ToString();
                            if (str.IndexOf(".") == -1)
                            {
                                for (int k = 0; k < decimalPlaces; k++)
                                {
                                    if (k == 0)
                                        str += ".";

                                    str += "0";
                                }
                            }
                            else
                            {
                                int end = str.Length - str.IndexOf(".") - 1;
                                if (end < decimalPlaces)
                                {
                                    for (int k = 0; k < decimalPlaces - end; k++)
                                    {
                                        str += "0";
                                    }
                                }
                            }

                            textSize = g.MeasureString(str + unit, fon);
                            this.rectangleF15.Width = textSize.Width;
                            this.rectangleF15.Height = textSize.Height;
                            g.DrawString(str + unit, fon, textBrush, rectangleF15);
                        }
                        else
                        {
                            rectangleF15 = new RectangleF();
                        }
                    }

                    #endregion

                    //最后释放画笔资源
                    myPen.Dispose();
                }

                // A loaded circle clears pointChange after its layout, so later redraws keep
                // dragged label positions.
                if (configurationFile)
                    pointChange = false;
                // mouseUpAttribute and the saved point-change entry are one-shot and are cleared
                // here, even when too few points prevented drawing.
                mouseUpAttribute = false;
                pointChangeObject.Remove(drawToolType);
            }
        }

        //发生变化图元
        public override void MouseUp(bool up)
        {
            // Draw keeps laying the labels out again while this is true. Draw never clears it, so
            // it stays set until MouseUp(false); MoveHandleTo also sets it.
            mouseUpPointChange = up;
        }

        public void AddPoint(Point point)
        {
            // Appends without limit. Draw reads only the first two entries, but Move, rotation and
            // GetBoundingBox use all of them.
            pointArray.Add(point);
        }

        public override int HandleCount
        {
            get
            {
                // Reports the point count, normally 2, although GetHandle answers for numbers 1 to
                // 7.
                return pointArray.Count;
            }
        }

        //定义点控制柄
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1 and 2 are the center and rim points, 3 to 6 the corners of rectangle going
            // clockwise from top left, and 7 the label anchor pointL. Any other number gives
            // (0,0).
            float distanceX = 0f;
            float distanceY = 0f;

            //根据点的数量确认图元控制点位置
            switch (handleNumber)
            {
                case 1:
                    distanceX = pointArray[0].X;
                    distanceY = pointArray[0].Y;
                    break;
                case 2:
                    distanceX = pointArray[1].X;
                    distanceY = pointArray[1].Y;
                    break;
                case 3:
                    distanceX = rectangle.X;
                    distanceY = rectangle.Y;
                    break;
                case 4:
                    distanceX = rectangle.Right;
                    distanceY = rectangle.Y;
                    break;
                case 5:
                    distanceX = rectangle.Right;
                    distanceY = rectangle.Bottom;
                    break;
                case 6:
                    distanceX = rectangle.X;
                    distanceY = rectangle.Bottom;
                    break;
                case 7:
                    distanceX = pointL.X;
                    distanceY = pointL.Y;
                    break;
            }

            return new PointF(distanceX, distanceY);
        }

        //检查并允许用户单击和拖动图形句柄
        public override int HitTest(Point point)
        {
            //如果是选中，就执行以下方法
            if (Selected)
            {
                // Only a selected circle offers handles and labels. The six point and corner
                // handles win over labels, and labels are tried from box 1 to box 15, with the
                // first hit chosen.
                for (int i = 1; i <= 6; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }

                // A hit label returns handle 7, records which box was hit in moveKb and anchors
                // the drag at the pointer in pointL.
                if (rectangleF1.Contains(point))
                {
                    pointL = point;
                    moveKb = 1;
                    return 7;
                }

                if (rectangleF2.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return 7;
                }

                if (rectangleF3.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return 7;
                }

                if (rectangleF4.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return 7;
                }

                if (rectangleF5.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return 7;
                }

                if (rectangleF6.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return 7;
                }

                if (rectangleF7.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return 7;
                }

                if (rectangleF8.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return 7;
                }

                if (rectangleF9.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return 7;
                }

                if (rectangleF10.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return 7;
                }

                if (rectangleF11.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return 7;
                }

                if (rectangleF12.Contains(point))
                {
                    pointL = point;
                    moveKb = 12;
                    return 7;
                }

                if (rectangleF13.Contains(point))
                {
                    pointL = point;
                    moveKb = 13;
                    return 7;
                }

                if (rectangleF14.Contains(point))
                {
                    pointL = point;
                    moveKb = 14;
                    return 7;
                }

                if (rectangleF15.Contains(point))
                {
                    pointL = point;
                    moveKb = 15;
                    return 7;
                }
            }

            // Otherwise 0 means the point is inside the circle's bounding square and -1 means a
            // miss.
            return (PointInObject(point)) ? 0 : -1;
        }

        /// <param name="point">The point.</param>
        protected override bool PointInObject(Point point)
        {
            // Builds the cached path and region first, then tests the point against rectangle from
            // the last Draw.
            CreateObjects();
            return rectangle.Contains(point);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            // The rectangle here is the parameter, which hides the field of the same name. The
            // region comes from GetBoundingBox, the box around the points rather than the circle:
            // center (100,100) and rim (103,104) give a 3 by 4 region at (100,100).
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Lazily caches the path and region. They stay stale until Invalidate drops them, which
        /// Move and MoveHandleTo do.
        /// </summary>
        protected virtual void CreateObjects()
        {
            // The path is a single closed rectangle from GetBoundingBox. A non-null path means
            // both cached objects are current.
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();

            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        ///     Gets or sets the area path.
        /// </summary>
        /// <value>The area path.</value>
        protected GraphicsPath AreaPath
        {
            get { return areaPath; }
            set { areaPath = value; }
        }

        /// <summary>
        ///     Gets or sets the area region.
        /// </summary>
        /// <value>The last region.</value>
        protected Region AreaRegion
        {
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        /// <summary>
        ///     Gets or sets the pen.
        /// </summary>
        /// <value>The pen.</value>
        protected Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }


        // 获取控制句柄的指针
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle number gets the same cursor.
            return handleCursor;
        }

        //修改图形
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Handles 1 and 2 move the center or rim point, and 7 drags the label picked by
            // HitTest. Any other number, in practice 3 to 6, rotates all points about the center.
            // The cached hit objects are always dropped at the end.
            if (handleNumber < 3)
            {
                // Makes the following Draws lay out the labels around the current center.
                mouseUpPointChange = true;
                if (handleNumber == 1)
                {
                    // Moving the center carries every label box by the same delta, computed before
                    // pointArray[0] is overwritten below. Moving the rim leaves the labels in
                    // place.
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
                }

                // Handle 1 writes index 0 and handle 2 writes index 1. The radius changes only at
                // the next Draw.
                pointArray[handleNumber - 1] = point;
                // messagePoint follows the new midpoint of the radius line.
                messagePoint = new Point(Convert.ToInt32((pointArray[0].X + pointArray[1].X) / 2),
                    Convert.ToInt32((pointArray[0].Y + pointArray[1].Y) / 2));
            }
            else if (handleNumber == 7)
            {
                // Each step moves only the chosen box by the pointer's movement since the last
                // step, and pointL then becomes the new anchor. With moveKb outside 1 to 15,
                // nothing moves.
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
                pointL = point;
            }
            else
            {
                // Corner handles rotate the shape about the center. Each step turns the points by
                // the angle between the previous and the current pointer positions.
                mouseUpPointChange = true;

                float distanceX = 0f;
                float distanceY = 0f;
                switch (handleNumber)
                {
                    case 3:
                        distanceX = rectangle.X;
                        distanceY = rectangle.Y;
                        break;
                    case 4:
                        distanceX = rectangle.Right;
                        distanceY = rectangle.Y;
                        break;
                    case 5:
                        distanceX = rectangle.Right;
                        distanceY = rectangle.Bottom;
                        break;
                    case 6:
                        distanceX = rectangle.X;
                        distanceY = rectangle.Bottom;
                        break;
                }

                // The first step of a press starts from the grabbed corner and clears the total
                // angle. Later steps skip this until Normalize clears isPress.
                if (!isPress)
                {
                    isPress = true;
                    lastPoint = new PointF(distanceX, distanceY);
                    jangle = 0;
                }

                // CalculateAngle receives the center, the previous position and the current
                // pointer. Its result is added to jangle, which Draw passes to RotateAt as
                // degrees.
                angle = BasicCalculationHelper.CalculateAngle(pointArray[0].X, pointArray[0].Y, lastPoint.X,
                    lastPoint.Y, point.X, point.Y);

                jangle += angle;
                lastPoint = point;

                // The pivot is read from pointArray[0] on each pass, after index 0 itself has gone
                // through GetAnglePoint.
                for (int i = 0; i < pointArray.Count; i++)
                {
                    pointArray[i] = BasicCalculationHelper.GetAnglePoint(pointArray[i],
                        new Point(Convert.ToInt32(pointArray[0].X), Convert.ToInt32(pointArray[0].Y)), angle);
                }

                // messagePoint is turned by the same angle about the same center point as the
                // shape's points.
                messagePoint = BasicCalculationHelper.GetAnglePoint(messagePoint,
                    new Point(Convert.ToInt32(pointArray[0].X), Convert.ToInt32(pointArray[0].Y)), angle);
            }
            Invalidate();
        }

        public override void Move(int deltaX, int deltaY)
        {
            // The pointer deltas are passed through ISurfaceBox.UnscaleScalar first. The points,
            // messagePoint, pointL and every label box then all shift by that amount, so the
            // layout moves as one piece.
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX),
                    pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
            }

            messagePoint.X += ISurfaceBox.UnscaleScalar(deltaX);
            messagePoint.Y += ISurfaceBox.UnscaleScalar(deltaY);

            // startPoint tracks the center.
            startPoint = pointArray[0];

            // These are the same converted deltas used for the points, kept as ints for pointL and
            // the label offsets.
            int width = ISurfaceBox.UnscaleScalar(deltaX);
            int height = ISurfaceBox.UnscaleScalar(deltaY);

            pointL.X += width;
            pointL.Y += height;

            rectangleF1.Offset(width, height);
            rectangleF2.Offset(width, height);
            rectangleF3.Offset(width, height);
            rectangleF4.Offset(width, height);
            rectangleF5.Offset(width, height);
            rectangleF6.Offset(width, height);
            rectangleF7.Offset(width, height);
            rectangleF8.Offset(width, height);
            rectangleF9.Offset(width, height);
            rectangleF10.Offset(width, height);
            rectangleF11.Offset(width, height);
            rectangleF12.Offset(width, height);
            rectangleF13.Offset(width, height);
            rectangleF14.Offset(width, height);
            rectangleF15.Offset(width, height);

            Invalidate();
        }

        /// <summary>
        /// Disposes and clears the cached path, pen and region so that the next CreateObjects
        /// rebuilds them from the current points. Null entries are skipped, so repeated calls do
        /// nothing more.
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
        /// Ends any rotation gesture, so the next corner drag seeds lastPoint and clears jangle
        /// again.
        /// </summary>
        public override void Normalize()
        {
            //设置矩形结构以表示具有正高度和宽度的规范化矩形。  
            // Make sure the rectangle has a positive width and height.  
            isPress = false;
            this.rectangle = DrawObject.GetNormalizedRectangle(rectangle);
        }

        #region 获取边框

        ///   <summary>
        ///   返回围绕图元的边界框。
        ///   Returns a bounding box around the painting object.
        ///   </summary>
        ///   <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            Rectangle rect;
            int left = 0, right = 0, top = 0, bottom = 0;
            // Walks every point: the first sets all four edges and later ones widen them.
            // Coordinates are truncated to int, and an empty list yields an empty rectangle at
            // (0,0).
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    left = right = (int)pointArray[i].X;
                    top = bottom = (int)pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > right)
                        right = (int)pointArray[i].X;
                    if (pointArray[i].X < left)
                        left = (int)pointArray[i].X;
                    if (pointArray[i].Y > bottom)
                        bottom = (int)pointArray[i].Y;
                    if (pointArray[i].Y < top)
                        top = (int)pointArray[i].Y;
                }
            }

            //用一个矩形框包围图元的所有点
            rect = new Rectangle(left, top, right - left, bottom - top);

            return rect;
        }

        #endregion

        //产生图形添加点
        internal void setNextPoint(Point p)
        {
            // Appends the point exactly as AddPoint does.
            AddPoint(p);
        }

        //选中后，绘制图元形态
        public override void DrawTracker(Graphics g)
        {
            // Draws nothing unless the circle is selected and has at least two points. Handle 1 is
            // then filled blue, handle 2 green and the four corner handles black, each in its
            // GetHandleRectangle box.
            if (!Selected)
                return;

            // Windows TrackRectangle Style
            if (pointArray.Count >= 2)
            {
                SolidBrush brush = new SolidBrush(Color.Black);
                for (int i = 1; i <= 6; i++)
                {
                    if (i == 1)
                        brush = new SolidBrush(Color.Blue);
                    else if (i == 2)
                        brush = new SolidBrush(Color.Green);
                    else if (i == 7)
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
            // Returns the live list, not a copy, so changes made by the caller alter this circle.
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            // Returns the same style object Draw reads, so changes to it show on the next Draw.
            return measureOuterCircle;
        }
    }
}
