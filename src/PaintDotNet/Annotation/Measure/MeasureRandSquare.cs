/*
 * Implements a square measurement annotation. The user places two opposite corners, the other two
 * corners are derived from them, and the shape can be dragged, rotated about its centre and
 * labelled with perimeter, area, unit and start-point values. Dragging handle 2 builds the shape:
 * the point list grows from two to four corners, then CalcOtherRectangle refreshes the
 * axis-aligned box and CalcCenter takes its centre, which later serves as the pivot when
 * box-corner handles 3 to 6 rotate every corner. Draw outlines the square, computes perimeter and
 * area in pixels, rotates the label frame about the leftmost corner and stacks the chosen labels
 * there; GetData reports the values from the most recent Draw. Draw, HitTest and MoveHandleTo
 * share the eleven label rectangles, so a label hit in HitTest can be dragged through handle 7,
 * while flags such as pointChange and mouseUpPointChange decide when Draw recomputes label
 * positions instead of keeping dragged ones.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Rotatable square measurement
    /// </summary>
    public class MeasureRandSquare : MeasureDrawObject
    {
        /// <summary>
        /// Annotation Style
        /// </summary>
        public MeasureStyleModel.MeasureRandSquare measureRandSquare;
        /// <summary>
        /// Corners in outline order: [0] and [1] are the diagonal ends the user places (start and
        /// end), [2] and [3] the derived corners, and Draw outlines 0→2→1→3→0. While the shape is
        /// first being created the list holds only two entries, yet most geometry code here indexes
        /// all four.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// Derived corner kept in step with pointArray[2]; MoveHandleTo computes it from the
        /// diagonal.
        /// </summary>
        private PointF linePoint;
        /// <summary>
        /// Derived corner kept in step with pointArray[3].
        /// </summary>
        private PointF linePoint1;
        /// <summary>
        /// Centre of the axis-aligned box, set by CalcCenter; the box-corner handles rotate every
        /// point about it.
        /// </summary>
        private PointF centerPoint;
        /// <summary>
        /// Previous mouse position during a rotation drag, so each MoveHandleTo call rotates only
        /// by the angle swept since the last call.
        /// </summary>
        private PointF lastPoint;
        /// <summary>
        /// Bounding box with a 10-unit margin, refreshed by the restoring constructor and by
        /// DrawTracker; it places handles 3 to 6 and backs PointInObject and IntersectsWith, so
        /// between tracker paints it can trail the shape.
        /// </summary>
        private RectangleF largerRect;
        /// <summary>
        /// Number of the label being dragged through handle 7, matching the rectangleF field with
        /// the same number (1 to 11); HitTest sets it.
        /// </summary>
        private int moveKb;
        /// <summary>
        /// Per-tool flag Draw reads from pointChangeObject; when set it forces a label relayout,
        /// and Draw removes the entry afterwards so it applies to one paint.
        /// </summary>
        private bool SavePointChange;
        /// <summary>
        /// Names of the MeasureAttributes values to show as labels, read in Draw from
        /// drawingProperties for this tool type; while it is null no labels are drawn.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// Label list handed over by Clone when the source had one; Draw falls back to it when
        /// drawingProperties has no entry for this tool.
        /// </summary>
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// True only for objects built by the first constructor with clone set; it stops Draw from
        /// turning on configurationFile when it falls back to the cloned label list.
        /// </summary>
        private bool drawing;

        /// <summary>
        /// Marks that a rotation drag has started: MoveHandleTo sets it on the first rotation step
        /// and from then on only moves lastPoint. It is public and is not cleared in this class.
        /// </summary>
        public bool isPress = false;
        /// <summary>
        /// Perimeter in pixels, 2 × (a + b), as of the last Draw with four corners; GetData reads
        /// it, so it is 0 until then.
        /// </summary>
        private double length = 0;
        /// <summary>
        /// Area in pixels, a × b, as of the last Draw; physical area multiplies it by unitLength
        /// twice.
        /// </summary>
        private double area = 0;
        /// <summary>
        /// Rotation in degrees applied to the label frame about the PointF pivot; HitTest and label
        /// dragging reuse it so mouse points are handled in the same rotated frame.
        /// </summary>
        private double angle;
        /// <summary>
        /// Label boxes in the rotated label frame: 1 method name, 2 unitString, 3 unit, 4 and 5
        /// pixel start X and Y, 6 and 7 physical start X and Y, 8 pixel area, 9 physical area, 10
        /// pixel perimeter, 11 physical perimeter. Draw sets their location on relayout, sets their
        /// size on every paint, and resets hidden ones to empty.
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
        /// Last mouse position used while dragging a label, and the position of handle 7; each
        /// relayout in Draw resets it to corner 0.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// When true, the next Draw recomputes label positions; once configurationFile is set, Draw
        /// clears it after painting.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set for objects restored from saved points or falling back to a cloned label list; it
        /// lets Draw clear pointChange so later paints keep labels where they are.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Pivot corner for the label frame, chosen in Draw as the leftmost corner.
        /// </summary>
        private PointF PointF = new PointF();
        /// <summary>
        /// Draw does nothing until this is true; the restoring constructor and both Clone methods
        /// set it.
        /// </summary>
        public bool moved = false;
        /// <summary>
        /// Set by MouseUp and by handle drags; while true, every Draw relays out the labels.
        /// </summary>
        public bool mouseUpPointChange = false;



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x1">Antecedent x</param>
        /// <param name="y1">previous y</param>
        /// <param name="x2">Second x</param>
        /// <param name="y2">Post-y</param>
        /// <param name="clone">Whether cloning</param>
        public MeasureRandSquare(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2, bool clone)
        {
            // Starts a new shape from two points. With clone set, both points go into pointArray
            // and the shape is drawn once handle 2 appends the derived corners; otherwise the list
            // stays empty for the caller to fill, as Clone does.
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureRandSquare;
            this.pointArray = new List<PointF>();
            this.measureRandSquare = surfaceBox.GetMeasureStyleModel().measureRandSquare;
            this.startPoint.X = x1;
            this.startPoint.Y = y1;
            this.endPoint.X = x2;
            this.endPoint.Y = y2;
            if (clone)
            {
                this.drawing = true;
                this.pointArray.Add(this.startPoint);
                this.pointArray.Add(this.endPoint);
            }
            //Get a property of the unit of measure
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            // GetPxPerUnit supplies three strings: entry [0], parsed above as a MeasurementUnit
            // name (Enum.Parse throws if it is not one), then [1] for unitString and [2] for unit.
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength converts pixels to the physical unit by multiplication; if the unit has
            // no entry in getMeasureInfo, TryGetValue leaves it 0 and every physical value comes
            // out 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out this.unitLength);
        }


        /// <summary>
        /// acquisitionparameters
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            // Refreshes each entry of the data dictionary, replacing keys that exist and adding
            // missing ones, so repeated calls never hit duplicate keys. Area and perimeter come
            // from the last Draw, so they read 0 until the shape has been drawn with four corners.
            // The method entry uses the polygon measurement resource string.
            if (this.data.ContainsKey(MeasureAttributes.MeasureMethod)) this.data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"); else this.data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"));
            if (this.data.ContainsKey(MeasureAttributes.MeasureUnitCN)) this.data[MeasureAttributes.MeasureUnitCN] = this.unitString; else this.data.Add(MeasureAttributes.MeasureUnitCN, this.unitString);
            if (this.data.ContainsKey(MeasureAttributes.MeasureUnitEN)) this.data[MeasureAttributes.MeasureUnitEN] = this.unit; else this.data.Add(MeasureAttributes.MeasureUnitEN, this.unit);
            if (this.data.ContainsKey(MeasureAttributes.PixelStartX)) this.data[MeasureAttributes.PixelStartX] = this.startPoint.X; else this.data.Add(MeasureAttributes.PixelStartX, this.startPoint.X);
            if (this.data.ContainsKey(MeasureAttributes.PixelStartY)) this.data[MeasureAttributes.PixelStartY] = this.startPoint.Y; else this.data.Add(MeasureAttributes.PixelStartY, this.startPoint.Y);
            // Physical coordinates are pixel values times unitLength, rounded to decimalPlaces.
            if (this.data.ContainsKey(MeasureAttributes.PhysicalStartX)) this.data[MeasureAttributes.PhysicalStartX] = Math.Round(this.startPoint.X * this.unitLength, MeasureDrawObject.decimalPlaces); else this.data.Add(MeasureAttributes.PhysicalStartX, Math.Round(this.startPoint.X * this.unitLength, MeasureDrawObject.decimalPlaces));
            if (this.data.ContainsKey(MeasureAttributes.PhysicalStartY)) this.data[MeasureAttributes.PhysicalStartY] = Math.Round(this.startPoint.Y * this.unitLength, MeasureDrawObject.decimalPlaces); else this.data.Add(MeasureAttributes.PhysicalStartY, Math.Round(this.startPoint.Y * this.unitLength, MeasureDrawObject.decimalPlaces));
            if (this.data.ContainsKey(MeasureAttributes.PixelArea)) this.data[MeasureAttributes.PixelArea] = Math.Round(area, MeasureDrawObject.decimalPlaces); else this.data.Add(MeasureAttributes.PixelArea, Math.Round(area, MeasureDrawObject.decimalPlaces));
            // Physical area scales by unitLength squared because both sides are converted; the
            // string is then padded to exactly decimalPlaces digits after the point.
            string areaString = Math.Round(area * this.unitLength * this.unitLength, MeasureDrawObject.decimalPlaces).ToString();
            // Example with decimalPlaces 2: "12" has no point, so it becomes "12.00"; "3.5" gives
            // ri = 3 − 1 − 1 = 1, so one zero is added for "3.50". A value that already has enough
            // digits is left alone.
            if (areaString.IndexOf(".") == -1)
            {
                for (var i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                {
                    // The point is added only on the first pass, so with decimalPlaces 0 nothing
                    // at all is appended.
                    if (i == 0) areaString = areaString + ".";
                    areaString = areaString + "0";
                }
            }
            else
            {
                var ri = areaString.Length - areaString.IndexOf(".") - 1;
                if (ri < MeasureDrawObject.decimalPlaces)
                {
                    for (var i = 0; i < MeasureDrawObject.decimalPlaces - ri; i++)
                    {
                        areaString = areaString + "0";
                    }
                }
            }
            if (this.data.ContainsKey(MeasureAttributes.PhysicalArea)) this.data[MeasureAttributes.PhysicalArea] = areaString; else this.data.Add(MeasureAttributes.PhysicalArea, areaString);
            if (this.data.ContainsKey(MeasureAttributes.PixelCircumference)) this.data[MeasureAttributes.PixelCircumference] = Math.Round(length, MeasureDrawObject.decimalPlaces); else this.data.Add(MeasureAttributes.PixelCircumference, Math.Round(length, MeasureDrawObject.decimalPlaces));
            // The same padding is applied to the physical perimeter, reusing areaString as the
            // buffer.
            areaString = Math.Round(length * this.unitLength, MeasureDrawObject.decimalPlaces).ToString();
            if (areaString.IndexOf(".") == -1)
            {
                for (var i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                {
                    if (i == 0) areaString = areaString + ".";
                    areaString = areaString + "0";
                }
            }
            else
            {
                var ri = areaString.Length - areaString.IndexOf(".") - 1;
                if (ri < MeasureDrawObject.decimalPlaces)
                {
                    for (var i = 0; i < MeasureDrawObject.decimalPlaces - ri; i++)
                    {
                        areaString = areaString + "0";
                    }
                }
            }
            if (this.data.ContainsKey(MeasureAttributes.PhysicalCircumference)) this.data[MeasureAttributes.PhysicalCircumference] = areaString; else this.data.Add(MeasureAttributes.PhysicalCircumference, areaString);
            return this.data;
        }



        /// <summary>
        /// Rebuilds a finished shape from saved corners in pointArray order; points must hold at
        /// least four entries or the indexing below throws. Both the list and the mirrored corner
        /// fields are filled from it.
        /// </summary>
        public MeasureRandSquare(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureRandSquare;
            this.ISurfaceBox = surfaceBox;
            this.measureRandSquare = (MeasureStyleModel.MeasureRandSquare)parentStyleModel;
            this.pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            // Indexes 0 and 1 are the diagonal ends and 2 and 3 the derived corners, the same
            // order Draw and MoveHandleTo use.
            this.startPoint.X = points[0].X;
            this.startPoint.Y = points[0].Y;
            this.endPoint.X = points[1].X;
            this.endPoint.Y = points[1].Y;
            this.linePoint.X = points[2].X;
            this.linePoint.Y = points[2].Y;
            this.linePoint1.X = points[3].X;
            this.linePoint1.Y = points[3].Y;
            // The box must be computed before CalcCenter, which reads it, and before
            // GetBoundingBox builds largerRect from it.
            this.CalcOtherRectangle();
            this.CalcCenter();
            this.largerRect = this.GetBoundingBox();
            //Get a property of the unit of measure
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out this.unitLength);
            // configurationFile lets the first Draw clear pointChange, so labels are laid out once
            // and then keep their positions; moved enables drawing right away.
            this.configurationFile = true;
            moved = true;
        }


        /// <summary>
        /// Copies the shape onto the same surface. The first constructor is called with clone false
        /// so pointArray starts empty, then receives the source corners one by one; the mirrored
        /// corner fields are copied as well so later handle drags start from the same geometry.
        /// </summary>
        public override DrawObject Clone()
        {
            MeasureRandSquare clone = new MeasureRandSquare(this.ISurfaceBox, 0, 0, 0, 1, false);
            clone.objectType = DrawClass.Measure;
            clone.drawToolType = DrawToolType.MeasureRandSquare;
            clone.ISurfaceBox = this.ISurfaceBox;
            foreach (PointF pointS in this.pointArray)
            {
                clone.pointArray.Add(pointS);
            }
            clone.startPoint = this.startPoint;
            clone.endPoint = this.endPoint;
            clone.linePoint = this.linePoint;
            clone.linePoint1 = this.linePoint1;
            // The label list becomes the fallback Draw uses when drawingProperties has no entry;
            // the clone holds the same array instance, not a copy.
            if (this.drawingPropertiesList != null) clone.drawingPropertiesListClone = this.drawingPropertiesList;
            clone.moved = true;
            base.FillDrawObjectFields(clone);
            return clone;
        }


        /// <summary>
        /// Copies the shape onto another surface through the restoring constructor, so units are
        /// read from the target surface and box, centre and largerRect are computed; the source
        /// must already have four corners.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureRandSquare clone = new MeasureRandSquare(surfaceBox, this.GetPoints(), measureRandSquare, null);
            if (this.drawingPropertiesList != null) clone.drawingPropertiesListClone = this.drawingPropertiesList;
            clone.moved = true;
            base.FillDrawObjectFields(clone);
            return clone;
        }


        /// <summary>
        /// Paints the outline and labels and refreshes length and area; nothing happens until moved
        /// is set. Labels are drawn in a frame rotated about the leftmost corner, and their
        /// positions are recomputed only when a change flag is set; otherwise the stored rectangles
        /// are reused so dragged labels stay put.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (moved)
            {
                // TryGetValue sets the list to null when this tool has no entry, which triggers
                // the fallback below.
                this.drawingProperties.TryGetValue(this.drawToolType, out this.drawingPropertiesList);
                if (this.drawingPropertiesList == null)
                {
                    this.drawingPropertiesList = this.drawingPropertiesListClone;
                    if (!this.drawing) this.configurationFile = true;
                }
                // SavePointChange is false when there is no entry; the entry is removed at the end
                // of Draw.
                this.pointChangeObject.TryGetValue(this.drawToolType, out this.SavePointChange);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Font font = new Font(measureRandSquare.font, measureRandSquare.fontSize);//color size
                // Colours are stored as ARGB integers and lineStyle as a DashStyle value.
                Brush brush = new SolidBrush(Color.FromArgb(this.measureRandSquare.textColor));
                Color colorp = Color.FromArgb(this.measureRandSquare.lineColor);//Figure Line Color
                System.Drawing.Pen pen = new Pen(colorp, this.measureRandSquare.lineWidth);
                pen.DashStyle = (DashStyle)this.measureRandSquare.lineStyle;
                // Each read of Graphics.Transform returns a separate Matrix, so matrix1 keeps the
                // untouched transform for restoring while matrix2 is rotated.
                Matrix matrix1 = g.Transform;
                Matrix matrix2 = g.Transform;
                // Only a shape with four corners is painted or measured; during creation with two
                // points nothing is drawn and length and area keep their old values.
                if (this.pointArray.Count > 3)
                {
                    SizeF size = new SizeF();
                    // Corners 0 and 1 are opposite, so the outline runs 0→2→1→3→0.
                    g.DrawLine(pen, pointArray[0].X, pointArray[0].Y, pointArray[2].X, pointArray[2].Y);
                    g.DrawLine(pen, pointArray[2].X, pointArray[2].Y, pointArray[1].X, pointArray[1].Y);
                    g.DrawLine(pen, pointArray[1].X, pointArray[1].Y, pointArray[3].X, pointArray[3].Y);
                    g.DrawLine(pen, pointArray[3].X, pointArray[3].Y, pointArray[0].X, pointArray[0].Y);

                    // a and b are the two sides meeting at corner 0. Example: pointArray (0,0),
                    // (2,2), (2,0), (0,2) gives a = b = 2, length 8 and area 4.
                    double a = BasicCalculationHelper.GetDistance(pointArray[0], pointArray[2], 10);
                    double b = BasicCalculationHelper.GetDistance(pointArray[0], pointArray[3], 10);
                    length = (a + b) * 2;

                    area = a * b;
                    // The leftmost corner becomes the pivot for the labels, and the text frame is
                    // rotated to follow the edge leaving that corner. Each test uses a strict "<",
                    // so when two corners share the smallest X no branch runs. Then the first
                    // leftmost corner is the pivot, angle is zero and the transform is left
                    // unrotated.
                    PointF = pointArray.OrderBy(p => p.X).First();
                    angle = 0;
                    // The pivot is paired with the next corner in outline order (0 with 2, 1 with
                    // 3, 2 with 1, 3 with 0). The third argument shares one coordinate with each
                    // of the two corners, giving Angle an axis-aligned reference; a result of 90
                    // or more is measured again from the other end of that edge before rotating
                    // about the pivot.
                    if (pointArray[0].X < pointArray[1].X && pointArray[0].X < pointArray[2].X && pointArray[0].X < pointArray[3].X)
                    {
                        PointF = pointArray[0];
                        angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[2], new PointF(pointArray[0].X, pointArray[2].Y));
                        if (angle < 90)
                        {
                            matrix2.RotateAt((float)angle, new PointF(pointArray[0].X, pointArray[0].Y));
                            g.Transform = matrix2;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[2], pointArray[0], new PointF(pointArray[2].X, pointArray[0].Y));
                            matrix2.RotateAt((float)angle, new PointF(pointArray[0].X, pointArray[0].Y));
                            g.Transform = matrix2;
                        }
                    }
                    else if (pointArray[1].X < pointArray[0].X && pointArray[1].X < pointArray[2].X && pointArray[1].X < pointArray[3].X)
                    {
                        PointF = pointArray[1];
                        angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[3], new PointF(pointArray[1].X, pointArray[3].Y));
                        if (angle < 90)
                        {
                            matrix2.RotateAt((float)angle, new PointF(pointArray[1].X, pointArray[1].Y));
                            g.Transform = matrix2;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[3], pointArray[1], new PointF(pointArray[3].X, pointArray[1].Y));
                            matrix2.RotateAt((float)angle, new PointF(pointArray[1].X, pointArray[1].Y));
                            g.Transform = matrix2;
                        }
                    }
                    else if (pointArray[2].X < pointArray[0].X && pointArray[2].X < pointArray[1].X && pointArray[2].X < pointArray[3].X)
                    {
                        PointF = pointArray[2];
                        angle = BasicCalculationHelper.Angle(pointArray[2], pointArray[1], new PointF(pointArray[2].X, pointArray[1].Y));
                        if (angle < 90)
                        {
                            matrix2.RotateAt((float)angle, new PointF(pointArray[2].X, pointArray[2].Y));
                            g.Transform = matrix2;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[2], new PointF(pointArray[1].X, pointArray[2].Y));
                            matrix2.RotateAt((float)angle, new PointF(pointArray[2].X, pointArray[2].Y));
                            g.Transform = matrix2;
                        }
                    }
                    else if (pointArray[3].X < pointArray[0].X && pointArray[3].X < pointArray[1].X && pointArray[3].X < pointArray[2].X)
                    {
                        PointF = pointArray[3];
                        angle = BasicCalculationHelper.Angle(pointArray[3], pointArray[0], new PointF(pointArray[3].X, pointArray[0].Y));
                        if (angle < 90)
                        {
                            matrix2.RotateAt((float)angle, new PointF(pointArray[3].X, pointArray[3].Y));
                            g.Transform = matrix2;
                        }
                        else
                        {
                            angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[3], new PointF(pointArray[0].X, pointArray[3].Y));
                            matrix2.RotateAt((float)angle, new PointF(pointArray[3].X, pointArray[3].Y));
                            g.Transform = matrix2;
                        }
                    }
                    // Relayout runs when any of pointChange, SavePointChange, mouseUpPointChange
                    // or mouseUpAttribute is true; otherwise label rectangles keep their earlier
                    // locations, including those the user dragged.
                    if (!(!this.pointChange && !this.SavePointChange && !this.mouseUpPointChange) || this.mouseUpAttribute)
                    {
                        // The line step is 1.5 × fontSize in integer maths, so 10 gives 15 and 9
                        // gives 13. Pc = lineWidth × 2 / 3, so 3 gives 2 and 1 gives 0. test is
                        // the running offset below the pivot and starts at Pc.
                        int fontHeight = this.measureRandSquare.fontSize + this.measureRandSquare.fontSize / 2;
                        int Pc = this.measureRandSquare.lineWidth * 2 / 3;
                        int test = Pc;
                        // Handle 7 is parked on corner 0 until a label is grabbed.
                        this.pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        if (this.drawingPropertiesList != null)
                        {
                            // Each shown label is centred on pivot.X + Pc and placed at pivot.Y +
                            // test, then test grows by one line. Example: pivot (100,200), Pc 2,
                            // step 15 and a label 40 wide gives (82,202), and the next shown label
                            // sits at y 217. These coordinates are in the rotated frame, so the
                            // stack follows the rotated edge.
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {
                                size = g.MeasureString(Math.Round(length, MeasureDrawObject.decimalPlaces).ToString() + "px", font);
                                this.rectangleF10.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                            {
                                // Padded as in GetData, so the measured width matches the string
                                // drawn later.
                                string firstfour = Math.Round(length * this.unitLength, MeasureDrawObject.decimalPlaces).ToString();
                                if (firstfour.IndexOf(".") == -1)
                                {
                                    for (var i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                                    {
                                        if (i == 0) firstfour = firstfour + ".";
                                        firstfour = firstfour + "0";
                                    }
                                }
                                else
                                {
                                    var ri = firstfour.Length - firstfour.IndexOf(".") - 1;
                                    if (ri < MeasureDrawObject.decimalPlaces)
                                    {
                                        for (var i = 0; i < MeasureDrawObject.decimalPlaces - ri; i++)
                                        {
                                            firstfour = firstfour + "0";
                                        }
                                    }
                                }
                                size = g.MeasureString(firstfour + this.unit, font);
                                this.rectangleF11.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            // The stack order is fixed by the order of these checks (perimeters,
                            // areas, method, units, then start coordinates), whatever order
                            // drawingPropertiesList lists them in.
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                size = g.MeasureString(Math.Round(area, MeasureDrawObject.decimalPlaces).ToString() + "px²", font);
                                this.rectangleF8.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                string firstfour = Math.Round(area * this.unitLength * this.unitLength, MeasureDrawObject.decimalPlaces).ToString();
                                if (firstfour.IndexOf(".") == -1)
                                {
                                    for (var i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                                    {
                                        if (i == 0) firstfour = firstfour + ".";
                                        firstfour = firstfour + "0";
                                    }
                                }
                                else
                                {
                                    var ri = firstfour.Length - firstfour.IndexOf(".") - 1;
                                    if (ri < MeasureDrawObject.decimalPlaces)
                                    {
                                        for (var i = 0; i < MeasureDrawObject.decimalPlaces - ri; i++)
                                        {
                                            firstfour = firstfour + "0";
                                        }
                                    }
                                }
                                size = g.MeasureString(firstfour + this.unit + "²", font);
                                this.rectangleF9.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "", font);
                                this.rectangleF1.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                size = g.MeasureString(this.unitString ?? "", font);
                                this.rectangleF2.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                size = g.MeasureString(this.unit ?? "", font);
                                this.rectangleF3.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                            {
                                // Start-point labels show startPoint, which is corner 0, not the
                                // pivot corner.
                                size = g.MeasureString(this.startPoint.X.ToString() ?? "", font);
                                this.rectangleF4.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                            {
                                size = g.MeasureString(this.startPoint.Y.ToString() ?? "", font);
                                this.rectangleF5.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                            {
                                size = g.MeasureString((Math.Round(this.startPoint.X * this.unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font);
                                this.rectangleF6.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                            {
                                size = g.MeasureString((Math.Round(this.startPoint.Y * this.unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font);
                                this.rectangleF7.Location = new Point((int)this.PointF.X + Pc - (int)size.Width / 2, (int)this.PointF.Y + test);
                                test = test + fontHeight;
                            }
                        }
                    }
                    // Drawing pass: every paint re-measures each shown label so its width and
                    // height follow the current text, while its location comes from the last
                    // relayout or drag. A label not in the list is reset to an empty rectangle at
                    // the origin so its old box is not kept.
                    if (this.drawingPropertiesList != null)
                    {
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "", font);
                            this.rectangleF1.Width = size.Width;
                            this.rectangleF1.Height = size.Height;
                            g.DrawString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "", font, brush, this.rectangleF1);
                        }
                        else
                        {
                            this.rectangleF1 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            size = g.MeasureString(this.unitString ?? "", font);
                            this.rectangleF2.Width = size.Width;
                            this.rectangleF2.Height = size.Height;
                            g.DrawString(this.unitString ?? "", font, brush, this.rectangleF2);
                        }
                        else
                        {
                            this.rectangleF2 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            size = g.MeasureString(this.unit ?? "", font);
                            this.rectangleF3.Width = size.Width;
                            this.rectangleF3.Height = size.Height;
                            g.DrawString(this.unit ?? "", font, brush, this.rectangleF3);
                        }
                        else
                        {
                            this.rectangleF3 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            size = g.MeasureString(this.startPoint.X.ToString() ?? "", font);
                            this.rectangleF4.Width = size.Width;
                            this.rectangleF4.Height = size.Height;
                            g.DrawString(this.startPoint.X.ToString() ?? "", font, brush, this.rectangleF4);
                        }
                        else
                        {
                            this.rectangleF4 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            size = g.MeasureString(this.startPoint.Y.ToString() ?? "", font);
                            this.rectangleF5.Width = size.Width;
                            this.rectangleF5.Height = size.Height;
                            g.DrawString(this.startPoint.Y.ToString() ?? "", font, brush, this.rectangleF5);
                        }
                        else
                        {
                            this.rectangleF5 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            size = g.MeasureString((Math.Round(this.startPoint.X * this.unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font);
                            this.rectangleF6.Width = size.Width;
                            this.rectangleF6.Height = size.Height;
                            g.DrawString((Math.Round(this.startPoint.X * this.unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font, brush, this.rectangleF6);
                        }
                        else
                        {
                            this.rectangleF6 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            size = g.MeasureString((Math.Round(this.startPoint.Y * this.unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font);
                            this.rectangleF7.Width = size.Width;
                            this.rectangleF7.Height = size.Height;
                            g.DrawString((Math.Round(this.startPoint.Y * this.unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font, brush, this.rectangleF7);
                        }
                        else
                        {
                            this.rectangleF7 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            size = g.MeasureString(Math.Round(area, MeasureDrawObject.decimalPlaces).ToString() + "px²", font);
                            this.rectangleF8.Width = size.Width;
                            this.rectangleF8.Height = size.Height;
                            g.DrawString(Math.Round(area, MeasureDrawObject.decimalPlaces).ToString() + "px²", font, brush, this.rectangleF8);
                        }
                        else
                        {
                            this.rectangleF8 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            // Same padding as in GetData; the padded string is both measured and
                            // drawn.
                            string firstfour = Math.Round(area * this.unitLength * this.unitLength, MeasureDrawObject.decimalPlaces).ToString();
                            if (firstfour.IndexOf(".") == -1)
                            {
                                for (var i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                                {
                                    if (i == 0) firstfour = firstfour + ".";
                                    firstfour = firstfour + "0";
                                }
                            }
                            else
                            {
                                var ri = firstfour.Length - firstfour.IndexOf(".") - 1;
                                if (ri < MeasureDrawObject.decimalPlaces)
                                {
                                    for (var i = 0; i < MeasureDrawObject.decimalPlaces - ri; i++)
                                    {
                                        firstfour = firstfour + "0";
                                    }
                                }
                            }
                            size = g.MeasureString(firstfour + this.unit + "²", font);
                            this.rectangleF9.Width = size.Width;
                            this.rectangleF9.Height = size.Height;
                            g.DrawString(firstfour + this.unit + "²", font, brush, this.rectangleF9);
                        }
                        else
                        {
                            this.rectangleF9 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            size = g.MeasureString(Math.Round(length, MeasureDrawObject.decimalPlaces).ToString() + "px", font);
                            this.rectangleF10.Width = size.Width;
                            this.rectangleF10.Height = size.Height;
                            g.DrawString(Math.Round(length, MeasureDrawObject.decimalPlaces).ToString() + "px", font, brush, this.rectangleF10);
                        }
                        else
                        {
                            this.rectangleF10 = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            string firstfour = Math.Round(length * this.unitLength, MeasureDrawObject.decimalPlaces).ToString();
                            if (firstfour.IndexOf(".") == -1)
                            {
                                for (var i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                                {
                                    if (i == 0) firstfour = firstfour + ".";
                                    firstfour = firstfour + "0";
                                }
                            }
                            else
                            {
                                var ri = firstfour.Length - firstfour.IndexOf(".") - 1;
                                if (ri < MeasureDrawObject.decimalPlaces)
                                {
                                    for (var i = 0; i < MeasureDrawObject.decimalPlaces - ri; i++)
                                    {
                                        firstfour = firstfour + "0";
                                    }
                                }
                            }
                            size = g.MeasureString(firstfour + this.unit, font);
                            this.rectangleF11.Width = size.Width;
                            this.rectangleF11.Height = size.Height;
                            g.DrawString(firstfour + this.unit, font, brush, this.rectangleF11);
                        }
                        else
                        {
                            this.rectangleF11 = new RectangleF();
                        }
                        g.Transform = matrix1;
                    }
                }
                // Restored again outside the label block so the transform is reset even with fewer
                // than four corners or no label list.
                g.Transform = matrix1;
                matrix2.Dispose();
                // Once configurationFile is set, pointChange is dropped after one paint, so later
                // paints reuse label positions until a drag or mouse-up flag asks again. Removing
                // the per-tool entry makes SavePointChange apply to this one paint only.
                if (this.configurationFile) this.pointChange = false;
                this.mouseUpAttribute = false;
                this.pointChangeObject.Remove(this.drawToolType);
            }
        }


        /// <summary>
        /// Records the mouse-up state; a true value makes each following Draw relay out the labels
        /// until it is set false.
        /// </summary>
        public override void MouseUp(bool up)
        {
            this.mouseUpPointChange = up;
        }


        /// <summary>
        /// Calculate the midpoint coordinates
        /// </summary>
        public void CalcCenter()
        {
            // Uses rectangle, the integer box from CalcOtherRectangle, so it must run after that
            // method. Example: X 10, Y 20, width 30, height 40 gives (25, 40).
            this.centerPoint = new PointF(this.rectangle.X + this.rectangle.Width / 2f, this.rectangle.Y + this.rectangle.Height / 2f);
        }


        /// <summary>
        /// Seven handles: 1 and 2 are the diagonal corners, 3 to 6 the corners of largerRect used
        /// for rotation, and 7 the label drag point.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return 7;
            }
        }


        /// <param name="handleNumber">controlling</param>
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1 and 2 truncate the corner to whole pixels; 3 to 6 run top-left, top-right,
            // bottom-right, bottom-left around largerRect; 7 is pointL. Any other number yields
            // (0,0).
            float x = 0;
            float y = 0;
            switch (handleNumber)
            {
                case 1:
                    x = (int)pointArray[0].X;
                    y = (int)pointArray[0].Y;
                    break;
                case 2:
                    x = (int)pointArray[1].X;
                    y = (int)pointArray[1].Y;
                    break;
                case 3:
                    x = this.largerRect.X;
                    y = this.largerRect.Y;
                    break;
                case 4:
                    x = this.largerRect.Right;
                    y = this.largerRect.Y;
                    break;
                case 5:
                    x = this.largerRect.Right;
                    y = this.largerRect.Bottom;
                    break;
                case 6:
                    x = this.largerRect.X;
                    y = this.largerRect.Bottom;
                    break;
                case 7:
                    x = pointL.X;
                    y = pointL.Y;
                    break;
            }
            return new PointF(x, y);
        }


        /// <param name="point">Mouse current position</param>
        public override int HitTest(Point point)
        {
            // While selected, handle boxes are tested first, then labels 1 to 11 in field order. A
            // hit label stores its number in moveKb and the mouse point, passed through
            // SetOffsetAfterRotation with the pivot and angle used in Draw, in pointL, and returns
            // 7 so MoveHandleTo drags it. Otherwise 0 means inside largerRect and -1 a miss.
            if (this.Selected)
            {
                for (int i = 1; i <= this.HandleCount; i++)
                {
                    if (this.GetHandleRectangle(i).Contains(point)) return i;
                }
                if (this.GetRectanglePosition(rectangleF1, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 1;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF2, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 2;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF3, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 3;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF4, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 4;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF5, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 5;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF6, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 6;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF7, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 7;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF8, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 8;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF9, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 9;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF10, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 10;
                    return 7;
                }
                else if (this.GetRectanglePosition(rectangleF11, point, PointF, angle))
                {
                    this.pointL = SetOffsetAfterRotation(point, PointF, angle);
                    moveKb = 11;
                    return 7;
                }
            }
            if (this.PointInObject(point)) return 0;
            return -1;
        }


        protected override bool PointInObject(Point point)
        {
            // The hit area is the enlarged axis-aligned box, not the rotated square, so points
            // within the 10-unit margin or beside a rotated square's edges also count.
            return largerRect.Contains(point);
        }


        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Selection rectangles are tested against the same enlarged box.
            return this.largerRect.IntersectsWith(rectangle);
        }


        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle shows the shared measurement cursor.
            return MeasureDrawObject.handleCursor;
        }


        /// <summary>
        /// Handles 1 and 2 reshape the square from its diagonal, 3 to 6 rotate it about
        /// centerPoint, and 7 drags one label. Handle 1 needs all four corners to exist, while
        /// handle 2 also completes a shape that has only its two start points.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 3)
            {
                this.mouseUpPointChange = true;
                switch (handleNumber)
                {
                    case 1:
                        // Labels shift by the same delta as corner 0, computed before corner 0 is
                        // overwritten below, so they follow the dragged corner.
                        rectangleF1.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF2.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF3.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF4.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF5.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF6.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF7.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF8.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF9.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF10.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        rectangleF11.Offset(point.X - this.pointArray[0].X, point.Y - this.pointArray[0].Y);
                        startPoint = point;
                        pointArray[0] = startPoint;
                        // The other two corners come from the diagonal S–E: its midpoint plus or
                        // minus half the diagonal turned 90 degrees. Example: S (0,0), E (2,2)
                        // gives linePoint (2,0) and linePoint1 (0,2); S (0,0), E (2,0) gives
                        // (1,−1) and (1,1).
                        linePoint.X = (startPoint.X - startPoint.Y + this.endPoint.X + this.endPoint.Y) / 2;
                        linePoint.Y = (startPoint.X + startPoint.Y - this.endPoint.X + this.endPoint.Y) / 2;
                        pointArray[2] = linePoint;
                        linePoint1.X = (startPoint.X + startPoint.Y + this.endPoint.X - this.endPoint.Y) / 2;
                        linePoint1.Y = (-startPoint.X + startPoint.Y + this.endPoint.X + this.endPoint.Y) / 2;
                        pointArray[3] = linePoint1;
                        break;
                    case 2:
                        // Dragging the end corner leaves labels in place; mouseUpPointChange, set
                        // above, makes the next Draw relay them out.
                        this.endPoint = point;
                        this.pointArray[1] = endPoint;
                        linePoint.X = (startPoint.X - startPoint.Y + endPoint.X + endPoint.Y) / 2;
                        linePoint.Y = (startPoint.X + startPoint.Y - endPoint.X + endPoint.Y) / 2;
                        // During creation the list holds two entries, so the derived corners are
                        // appended in order, first [2] then [3]; afterwards they are replaced in
                        // place.
                        if (this.pointArray.Count == 2)
                        {
                            this.pointArray.Add(this.linePoint);
                        }
                        else
                        {
                            this.pointArray[2] = linePoint;
                        }
                        linePoint1.X = (startPoint.X + startPoint.Y + endPoint.X - endPoint.Y) / 2;
                        linePoint1.Y = (-startPoint.X + startPoint.Y + endPoint.X + endPoint.Y) / 2;
                        if (this.pointArray.Count == 3)
                        {
                            this.pointArray.Add(this.linePoint1);
                        }
                        else
                        {
                            this.pointArray[3] = linePoint1;
                        }
                        break;
                }
                // The box and centre need four corners; largerRect is left for DrawTracker to
                // refresh.
                if (this.pointArray.Count == 4)
                {
                    this.CalcOtherRectangle();
                    this.CalcCenter();
                }
            }
            else
            {
                float x = 0;
                float y = 0;
                switch (handleNumber)
                {
                    // Each box-corner handle records its corner as the starting point of a
                    // rotation drag.
                    case 3:
                        this.mouseUpPointChange = true;
                        x = this.largerRect.X;
                        y = this.largerRect.Y;
                        break;
                    case 4:
                        this.mouseUpPointChange = true;
                        x = this.largerRect.Right;
                        y = this.largerRect.Y;
                        break;
                    case 5:
                        this.mouseUpPointChange = true;
                        x = this.largerRect.Right;
                        y = this.largerRect.Bottom;
                        break;
                    case 6:
                        this.mouseUpPointChange = true;
                        x = this.largerRect.X;
                        y = this.largerRect.Bottom;
                        break;
                    case 7:
                        // The mouse point goes through SetOffsetAfterRotation with the label pivot
                        // and angle, as in HitTest, and the chosen label moves by the difference
                        // from the previous point.
                        point = SetOffsetAfterRotation(point, PointF, angle);
                        if (moveKb == 1) rectangleF1.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 2) rectangleF2.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 3) rectangleF3.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 4) rectangleF4.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 5) rectangleF5.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 6) rectangleF6.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 7) rectangleF7.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 8) rectangleF8.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 9) rectangleF9.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 10) rectangleF10.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        else if (moveKb == 11) rectangleF11.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                        this.pointL = point;
                        break;
                }
                // Rotation: the first step starts from the grabbed box corner, and each step
                // rotates by the angle CalculateAngle gives between lastPoint and the current
                // point around centerPoint; lastPoint then moves on so the same sweep is not
                // applied twice.
                if (handleNumber != 7)
                {
                    this.mouseUpPointChange = true;
                    if (!isPress)
                    {
                        isPress = true;
                        this.lastPoint = new PointF(x, y);
                    }
                    // This local angle shadows the field; the label angle is left for Draw to
                    // recompute.
                    double angle = BasicCalculationHelper.CalculateAngle(this.centerPoint.X, this.centerPoint.Y, this.lastPoint.X, this.lastPoint.Y, point.X, point.Y);

                    this.lastPoint = point;
                    // pointArray and the mirrored corner fields are rotated by the same angle so
                    // they stay in step; centerPoint is not recomputed, so the pivot stays fixed
                    // through the drag.
                    for (int i = 0; i < pointArray.Count; i++)
                    {
                        pointArray[i] = BasicCalculationHelper.GetAnglePoint(pointArray[i], centerPoint, angle);
                    }
                    this.startPoint = BasicCalculationHelper.GetAnglePoint(this.startPoint, centerPoint, angle);
                    this.endPoint = BasicCalculationHelper.GetAnglePoint(this.endPoint, centerPoint, angle);
                    this.linePoint = BasicCalculationHelper.GetAnglePoint(this.linePoint, centerPoint, angle);
                    this.linePoint1 = BasicCalculationHelper.GetAnglePoint(this.linePoint1, centerPoint, angle);
                    // Only the box is refreshed; for a square its centre stays on the pivot, apart
                    // from whole-pixel truncation.
                    CalcOtherRectangle();
                }
            }
        }


        /// <summary>
        /// Stores the axis-aligned box of the four corners in rectangle, truncating each part to an
        /// integer separately. Example: X values 1.7 and 5.2 give X 1 and width (int)3.5 = 3. All
        /// four corners must exist.
        /// </summary>
        private void CalcOtherRectangle()
        {
            float[] arrayX = { pointArray[0].X, pointArray[1].X, pointArray[2].X, pointArray[3].X };
            this.rectangle.X = (int)arrayX.Min();
            float[] arrayY = { pointArray[0].Y, pointArray[1].Y, pointArray[2].Y, pointArray[3].Y };
            this.rectangle.Y = (int)arrayY.Min();
            this.rectangle.Width = (int)Math.Abs(arrayX.Max() - arrayX.Min());
            this.rectangle.Height = (int)Math.Abs(arrayY.Max() - arrayY.Min());
        }
        /// <summary>
        /// Both the horizontal and vertical directions move 
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            // Deltas arrive in screen units and are converted with UnscaleScalar; dedY carries the
            // X delta and dedX the Y delta. Every stored point, pointL and all label boxes move
            // together, then startPoint is re-read from corner 0. The box and centre are
            // recomputed, while largerRect waits for DrawTracker.
            int dedY = this.ISurfaceBox.UnscaleScalar(deltaX), dedX = this.ISurfaceBox.UnscaleScalar(deltaY);
            this.startPoint.X += dedY;
            this.startPoint.Y += dedX;
            this.endPoint.X += dedY;
            this.endPoint.Y += dedX;
            this.linePoint.X += dedY;
            this.linePoint.Y += dedX;
            this.linePoint1.X += dedY;
            this.linePoint1.Y += dedX;
            for (int i = 0; i < pointArray.Count; i++)
            {
                this.pointArray[i] = new PointF(this.pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), this.pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
            }
            this.startPoint = this.pointArray[0];
            this.pointL.X += dedY;
            this.pointL.Y += dedX;
            rectangleF1.Offset(dedY, dedX);
            rectangleF2.Offset(dedY, dedX);
            rectangleF3.Offset(dedY, dedX);
            rectangleF4.Offset(dedY, dedX);
            rectangleF5.Offset(dedY, dedX);
            rectangleF6.Offset(dedY, dedX);
            rectangleF7.Offset(dedY, dedX);
            rectangleF8.Offset(dedY, dedX);
            rectangleF9.Offset(dedY, dedX);
            rectangleF10.Offset(dedY, dedX);
            rectangleF11.Offset(dedY, dedX);
            this.CalcOtherRectangle();
            this.CalcCenter();
        }


        /// <summary>
        /// Maximum selection box
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            // Adds a 10-unit margin on every side of rectangle. Example: (50,60,30,30) gives
            // (40,50,50,50).
            return new RectangleF()
            {
                X = this.rectangle.X - 10,
                Y = this.rectangle.Y - 10,
                Width = this.rectangle.Width + 20,
                Height = this.rectangle.Height + 20
            };
        }


        /// <summary>
        /// Draws handles only for a selected, complete shape, refreshing largerRect first so
        /// handles 3 to 6 sit on the current box. Handles 1 and 2 are black, 3 to 6 red and 7
        /// transparent, so the label handle is invisible but still has a handle rectangle for
        /// HitTest.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!this.Selected) return;
            if (this.pointArray.Count < 4) return;
            SolidBrush brush = new SolidBrush(Color.Black);
            largerRect = GetBoundingBox();
            for (int handleNumber = 1; handleNumber <= HandleCount; handleNumber++)
            {
                if (handleNumber < 3)
                {
                    g.FillRectangle(brush, GetHandleRectangle(handleNumber));
                }
                else
                {
                    brush = new SolidBrush(Color.Red);
                    if (handleNumber == HandleCount) brush = new SolidBrush(Color.Transparent);
                    g.FillRectangle(brush, GetHandleRectangle(handleNumber));
                }
            }
            brush.Dispose();
        }


        /// <summary>
        /// Returns the live list, not a copy, so a caller that edits it changes this shape.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return this.pointArray;
        }


        /// <summary>
        /// Returns the style model the shape was built with; Clone(surfaceBox) passes it back to
        /// the restoring constructor, which casts it to this style type.
        /// </summary>
        public override ParentStyleModel GetStyle()
        {
            return this.measureRandSquare;
        }
    }
}
