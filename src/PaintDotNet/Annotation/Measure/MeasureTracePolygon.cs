/*
 * Measures a polygon traced on the image surface and draws it with labels for the selected
 * measurements. Vertices are collected in pointArray, and Draw renders them in one of two ways.
 * With two vertices it draws a segment with a length label. With three or more it draws a closed
 * polygon, computes perimeter and area, and lays out up to twelve label rectangles below the first
 * vertex, rotated by the angle of the first edge. HitTest records which label was grabbed in
 * moveKb and where in pointL, and MoveHandleTo then drags that rectangle in the same rotated
 * frame. Move shifts vertices and labels together. GetData exports the values from the last Draw
 * in pixel and physical units, and hit-testing uses a cached bounding-box region that Invalidate
 * drops after every change.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Base.SettingModel.AnnotationStyleModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PaintDotNet.Base.CommTool;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Vertices are kept in image pixel coordinates. The twelve label rectangles live in the
    /// coordinate frame rotated about the first vertex, so both drawing and hit-testing must apply
    /// the same angle.
    /// </summary>
    public class MeasureTracePolygon : MeasureDrawObject
    {
        /// <summary>
        /// Live vertex list in click order. GetPoints hands out this same list object, so any
        /// caller that edits it reshapes the polygon directly.
        /// </summary>
        public List<PointF> pointArray;
        private const string entryLength = "Length";
        private const string entryPoint = "Point";
        /// <summary>
        /// Which label rectangle (1 to 12) the last HitTest grabbed. 0 means none, and MoveHandleTo
        /// then moves no label.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Pending point-change flag for this tool, read from pointChangeObject on each Draw. When
        /// it is set, the default label layout is forced.
        /// </summary>
        private bool SavePointChange = false;
        /// <summary>
        /// Attribute names chosen for display for this tool type. Each name matches
        /// MeasureAttributes.X.ToString(), and a label is laid out and drawn only when its name is
        /// in this array.
        /// </summary>
        private string[] drawingPropertiesList = null;
        /// <summary>
        /// Label selection handed over by Clone. Draw falls back to it when drawingProperties has
        /// no entry for this tool.
        /// </summary>
        private string[] drawingPropertiesListClone = null;
        /// <summary>
        /// True only for objects made by the click constructor with clone true, that is, a polygon
        /// the user is still tracing.
        /// </summary>
        private bool drawing = false;
        /// <summary>
        /// Rotation in degrees applied about the first vertex when labels are drawn. HitTest and
        /// MoveHandleTo reuse it to map mouse points into the label frame.
        /// </summary>
        private double angle = 0;
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureTracePolygon measureStyleModel;
        public PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureTracePolygon MeasureStyleModel { set { measureStyleModel = value; } }
        /// <summary>
        /// Hit-test cache built by CreateObjects and released by Invalidate. The pen is only ever
        /// disposed here, never created.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;

        /// <summary>
        /// Perimeter in pixels from the last Draw with three or more vertices, or the segment
        /// length when there are two.
        /// </summary>
        private double length = 0;
        /// <summary>
        /// Area in pixels from the last Draw with three or more vertices. The two-vertex branch
        /// leaves it unchanged.
        /// </summary>
        private double area = 0;
        /// <summary>
        /// Label rectangles by index: 1 method, 2 unitString, 3 unit, 4 and 5 pixel start X and Y,
        /// 6 and 7 physical start X and Y, 8 pixel length, 9 physical length, 10 edge count, 11
        /// pixel area, 12 physical area. moveKb uses the same numbers.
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
        /// <summary>
        /// Anchor of the label handle. Layout resets it to the first vertex, HitTest sets it to the
        /// grab point in the rotated frame, and each drag step advances it so the next offset is
        /// incremental.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// 記錄畫物件過程中 point change進原本
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// When true, Draw clears pointChange after each pass, so the default label layout runs
        /// once and dragged labels then keep their place.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Gate for Draw: while false, Draw renders nothing and leaves its flags untouched.
        /// </summary>
        public bool moved = false;
        public bool mouseUpPointChange = false;
        /// <summary>
        /// Starts a polygon at (x1, y1). With clone true the first click is stored as a vertex and
        /// the object is marked as still being drawn. With clone false the point list stays empty,
        /// so the caller must add every vertex itself. Clone() relies on this so the first vertex
        /// is not added twice.
        /// </summary>
        public MeasureTracePolygon(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            // Both constructors set the same class and tool type. Draw uses drawToolType as the
            // key into drawingProperties and pointChangeObject.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureTracePolygon;

            // Takes the polygon style that is current on the surface. Later changes to the surface
            // style affect this object only if they modify the same instance.
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureTracePolygon;

            pointArray = new List<PointF>();

            // The start point is stored even when the first vertex is not added, so Clone can pass
            // pointArray[0] here before copying the vertices.
            startPoint.X = x1;
            startPoint.Y = y1;

            if (clone)
            {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
            }
            // Enum.Parse throws if the unit name is not a MeasurementUnit member. If the unit is
            // missing from the measure info, TryGetValue leaves unitLength at 0, and every
            // physical value then comes out as 0.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            // Index 1 of the unit info becomes the MeasureUnitCN text, and index 2 becomes the
            // MeasureUnitEN text that is also appended to the drawn values.
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);

            Initialize();
        }
        /// <summary>
        /// Rebuilds a polygon from stored points, for loading or for cloning into another document.
        /// points must hold at least one element, because points[0] becomes the start point. The
        /// list is deep-copied, so later edits to the caller's list do not move this shape.
        /// </summary>
        public MeasureTracePolygon(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureTracePolygon;

            // This constructor does not pass the surface to a base constructor, so it assigns
            // ISurfaceBox directly before anything else uses it.
            this.ISurfaceBox = surfaceBox;

            // The cast throws if the style model passed in is of another measure type.
            // Clone(ISurfaceBox) passes this object's own model, so that path always matches.
            measureStyleModel = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureTracePolygon)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);

            // The start point copies the first stored vertex, including any fractional part.
            startPoint = points[0];

            // Unit lookup repeats the click constructor, using the target surface's current unit,
            // so a cross-document clone is measured in the destination's calibration.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Marking the object as loaded and moved lets Draw run at once. After that first
            // layout pass the label positions are kept, not recomputed.
            configurationFile = true;
            moved = true;
        }

        /// <summary>
        /// Writes or overwrites every attribute, so repeated calls refresh the same dictionary
        /// rather than adding duplicate keys. Length and area come from the last Draw, so they are
        /// 0 until the polygon has been drawn with three or more vertices.
        /// </summary>
        public override Dictionary<System.Enum, Object> GetData()
        {
            // The method text comes from resources at call time, so it follows the current UI
            // language rather than the language in which the shape was drawn.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod)) data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"); else data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN)) data[MeasureAttributes.MeasureUnitCN] = unitString; else data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN)) data[MeasureAttributes.MeasureUnitEN] = unit; else data.Add(MeasureAttributes.MeasureUnitEN, unit);
            // startPoint holds the first vertex after Move or MoveHandleTo. While tracing,
            // setNextPoint may have set it to the previous endPoint.
            if (data.ContainsKey(MeasureAttributes.PixelStartX)) data[MeasureAttributes.PixelStartX] = startPoint.X; else data.Add(MeasureAttributes.PixelStartX, startPoint.X);
            if (data.ContainsKey(MeasureAttributes.PixelStartY)) data[MeasureAttributes.PixelStartY] = startPoint.Y; else data.Add(MeasureAttributes.PixelStartY, startPoint.Y);
            // Physical coordinate is pixel coordinate times unitLength, rounded. Example: X 100
            // with unitLength 0.5 and decimalPlaces 2 gives 50, stored as a number and not padded
            // like the length and area strings.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX)) data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, decimalPlaces); else data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY)) data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, decimalPlaces); else data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));
            // Pixel length is stored as a rounded number. Only the physical length and area are
            // turned into padded strings.
            if (data.ContainsKey(MeasureAttributes.PixelLength)) data[MeasureAttributes.PixelLength] = Math.Round(length, decimalPlaces); else data.Add(MeasureAttributes.PixelLength, Math.Round(length, decimalPlaces));
            // Pads the rounded physical perimeter to exactly decimalPlaces digits. With
            // decimalPlaces 2: "3" becomes "3.00" and "3.5" becomes "3.50". Values that already
            // have enough digits are left as they are.
            String m = Math.Round(length * unitLength, decimalPlaces).ToString();
            if (m.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        m += ".";
                    m += "0";
                }
            }
            else
            {
                // count2 is the number of digits after the point. For "3.5" the point is at index
                // 1, so 3 - 1 - 1 = 1 and one zero is appended when decimalPlaces is 2.
                int count2 = m.Length - m.IndexOf(".") - 1;
                if (count2 < decimalPlaces)
                {
                    for (int j = 0; j < decimalPlaces - count2; j++)
                    {
                        m += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalLength)) data[MeasureAttributes.PhysicalLength] = m; else data.Add(MeasureAttributes.PhysicalLength, m);
            // The edge count is the vertex count, which matches for a closed polygon: four clicks
            // give four edges.
            if (data.ContainsKey(MeasureAttributes.NumberOfEdges)) data[MeasureAttributes.NumberOfEdges] = pointArray.Count; else data.Add(MeasureAttributes.NumberOfEdges, pointArray.Count);
            if (data.ContainsKey(MeasureAttributes.PixelArea)) data[MeasureAttributes.PixelArea] = Math.Round(area, decimalPlaces); else data.Add(MeasureAttributes.PixelArea, Math.Round(area, decimalPlaces));
            // Physical area is area times the square of unitLength, the length of one pixel, and
            // is padded the same way as the perimeter.
            m = Math.Round(area * unitLength * unitLength, decimalPlaces).ToString();
            if (m.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        m += ".";
                    m += "0";
                }
            }
            else
            {
                int count2 = m.Length - m.IndexOf(".") - 1;
                if (count2 < decimalPlaces)
                {
                    for (int j = 0; j < decimalPlaces - count2; j++)
                    {
                        m += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalArea)) data[MeasureAttributes.PhysicalArea] = m; else data.Add(MeasureAttributes.PhysicalArea, m);
            // Returns the shared data dictionary itself, so values a caller reads can change on
            // the next GetData call.
            return data;
        }

        /// <summary>
        /// Clone within the same document
        /// </summary>
        /// <returns></returns>
        public override DrawObject Clone()
        {
            // Passing false keeps the new list empty so the loop below adds every vertex exactly
            // once. The start point takes the first vertex truncated to whole pixels, while the
            // copied vertices keep their fractions.
            MeasureTracePolygon polygon = new MeasureTracePolygon(ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            polygon.ISurfaceBox = ISurfaceBox;
            // Copies PointF values into a separate list, so moving the clone's vertices later
            // leaves this object's list alone.
            foreach (PointF p in pointArray)
            {
                polygon.pointArray.Add(p);
            }
            // The clone gets a reference to the same string array, not a copy. Draw reads it only
            // when no per-tool setting exists.
            if (drawingPropertiesList != null) polygon.drawingPropertiesListClone = drawingPropertiesList;
            polygon.moved = true;
            FillDrawObjectFields(polygon);
            return polygon;
        }
        /// <summary>
        /// A cross-document Clone Operation, which clone an polygon from a document to another document.
        /// </summary>
        /// <param name="surfaceBox">ISurfaceBox which holds callbacks to the document</param>
        /// <returns>
        /// </returns>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The constructor deep-copies the list returned by GetPoints, so the two documents
            // never share vertices. The style model instance itself is shared, so editing it
            // restyles both.
            MeasureTracePolygon value = new MeasureTracePolygon(surfaceBox, GetPoints(), measureStyleModel, null);
            if (drawingPropertiesList != null) value.drawingPropertiesListClone = drawingPropertiesList;
            // Set here again even though the constructor already sets it, so the clone draws on
            // the first paint.
            value.moved = true;

            FillDrawObjectFields(value);
            return value;
        }

        /// <summary>
        /// Nothing is drawn until moved is set. The constructor taking a style model sets it, as do
        /// both Clone overloads. For objects made by the click constructor, the caller must set it.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (moved)
            {
                // TryGetValue sets the list to null when this tool has no entry. In that case the
                // fallback below applies.
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                // When no per-tool label setting exists, the list handed over by a clone is used.
                // A finished (not drawing) object is then treated like a loaded one, so its label
                // positions are frozen after this pass.
                if (drawingPropertiesList == null)
                {
                    drawingPropertiesList = drawingPropertiesListClone;
                    if (!drawing) configurationFile = true;
                }
                // SavePointChange becomes false when no pending change exists for this tool.
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Font, brush and pen are rebuilt from the style on every pass, so style edits
                // show on the next repaint.
                Font drawFont = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                Brush drawBrush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                Pen drawPen = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth);
                drawPen.DashStyle = (DashStyle)measureStyleModel.lineStyle;
                // Each read of Graphics.Transform returns a new Matrix copy. g2 keeps the incoming
                // transform for restoring, and tmp can be rotated without changing it.
                Matrix g2 = g.Transform;
                Matrix tmp = g.Transform;
                //畫兩點直線
                if (HandleCount - 1 == 2)
                {
                    // Two vertices give a plain segment with a length label at the first vertex.
                    // None of the twelve label rectangles are laid out or drawn in this case.
                    g.DrawLine(drawPen, pointArray[0], pointArray[1]);
                    length = BasicCalculationHelper.GetDistance(pointArray[0], pointArray[1], 10);
                    // This label is not padded to decimalPlaces, unlike the polygon labels. The
                    // text is shown unrotated, since tmp has not been applied yet.
                    g.DrawString(Math.Round(length * unitLength, decimalPlaces) + unit, drawFont, drawBrush, pointArray[0]);
                }
                else if (HandleCount - 1 >= 3)
                { //畫多邊形
                    SizeF sf;
                    sf = new SizeF();
                    // DrawPolygon closes the outline from the last vertex back to the first,
                    // matching the closed perimeter used for the length.
                    g.DrawPolygon(drawPen, pointArray.ToArray());
                    length = BasicCalculationHelper.GetPolygonPerimeter(pointArray.ToArray(), 10);
                    // Area is computed only in this branch, so a polygon that drops back to two
                    // vertices keeps its last area for GetData.
                    area = BasicCalculationHelper.GetPolygonArea(pointArray.ToList());
                    //計算第一點到第二點與水平線的角度
                    angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));
                    //區分正角度負角度
                    if (angle < 90)
                    {
                        tmp.RotateAt((float)angle, new PointF(pointArray[0].X, pointArray[0].Y));
                        // From here until the restore below, every label position and DrawString
                        // is in the rotated frame, so labels line up with the first edge.
                        g.Transform = tmp;
                    }
                    else //區分Y軸
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                        tmp.RotateAt((float)angle, new PointF(pointArray[0].X, pointArray[0].Y));
                        g.Transform = tmp;
                    }
                    // Default label positions are laid out only while points are changing, on a
                    // pending point change, or on mouse-up. Otherwise rectangles the user dragged
                    // keep their place.
                    if (pointChange || SavePointChange || mouseUpAttribute)
                    {
                        // Each label sits 1.5 font sizes below the previous one. With fontSize 12,
                        // fontMove is 18. moveWidth uses integer division, so lineWidth 3 gives 2
                        // and lineWidth 1 gives 0. Each label is centred horizontally on the first
                        // vertex, shifted by moveWidth.
                        int fontMove = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                        int moveWidth = measureStyleModel.lineWidth * 2 / 3;
                        // The first label is offset by moveWidth below the vertex. With lineWidth
                        // 3 and fontSize 12, the first row is at y0 + 2 and the second at y0 + 20.
                        int moveHeight = moveWidth;
                        // The label handle is reset to the first vertex, truncated to whole
                        // pixels, so a new drag starts from the fresh layout.
                        pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        // The stacking order, top to bottom, is: pixel area, physical area, edges,
                        // pixel length, physical length, method, units, then start coordinates.
                        // Only selected attributes take a row, so unselected ones leave no gap.
                        if (drawingPropertiesList != null)
                        {
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                // Only the location is set in this pass. Width and height are
                                // filled in the drawing pass below from the same text.
                                sf = g.MeasureString(Math.Round(area, decimalPlaces) + "px²", drawFont);
                                // X is centred by integer halving after truncation. With first
                                // vertex X 100, moveWidth 2 and text width 41.7, it becomes 100 +
                                // 2 - 41 / 2 = 82.
                                rectangleF11.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                // The text is padded here only so the measured width matches the
                                // padded physical area string from GetData.
                                string m = Math.Round(area * unitLength * unitLength, decimalPlaces).ToString();
                                if (m.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            m += ".";
                                        m += "0";
                                    }
                                }
                                else
                                {
                                    int count2 = m.Length - m.IndexOf(".") - 1;
                                    if (count2 < decimalPlaces)
                                    {
                                        for (int j = 0; j < decimalPlaces - count2; j++)
                                        {
                                            m += "0";
                                        }
                                    }
                                }
                                sf = g.MeasureString(m + unit + "²", drawFont);
                                rectangleF12.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.NumberOfEdges.ToString()))
                            {
                                // The edge count text is the vertex count, as in GetData.
                                sf = g.MeasureString(pointArray.Count.ToString(), drawFont);
                                rectangleF10.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                            {
                                sf = g.MeasureString(Math.Round(length, decimalPlaces) + "px", drawFont);
                                rectangleF8.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                            {
                                // Padded like the GetData value, so the label is centred on the
                                // same text that gets drawn.
                                string m = Math.Round(length * unitLength, decimalPlaces).ToString();
                                if (m.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            m += ".";
                                        m += "0";
                                    }
                                }
                                else
                                {
                                    int count2 = m.Length - m.IndexOf(".") - 1;
                                    if (count2 < decimalPlaces)
                                    {
                                        for (int j = 0; j < decimalPlaces - count2; j++)
                                        {
                                            m += "0";
                                        }
                                    }
                                }
                                sf = g.MeasureString(m + unit, drawFont);
                                rectangleF9.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                sf = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"), drawFont);
                                rectangleF1.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                sf = g.MeasureString(unitString, drawFont);
                                rectangleF2.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                sf = g.MeasureString(unit, drawFont);
                                rectangleF3.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                            {
                                // The start coordinates are measured as raw ToString text, with no
                                // rounding for the pixel values.
                                sf = g.MeasureString(startPoint.X.ToString(), drawFont);
                                rectangleF4.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                            {
                                sf = g.MeasureString(startPoint.Y.ToString(), drawFont);
                                rectangleF5.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                            {
                                sf = g.MeasureString(Math.Round(startPoint.X * unitLength, decimalPlaces).ToString(), drawFont);
                                rectangleF6.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                            {
                                sf = g.MeasureString(Math.Round(startPoint.Y * unitLength, decimalPlaces).ToString(), drawFont);
                                rectangleF7.Location = new Point((int)pointArray[0].X + moveWidth - (int)sf.Width / 2, (int)pointArray[0].Y + moveHeight);
                                moveHeight = moveHeight + fontMove;
                            }
                        }
                    }
                    // Sizes each label rectangle to its current text and draws it. An unselected
                    // attribute gets an empty rectangle, so HitTest cannot grab it and Move
                    // offsets it harmlessly.
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            // This second pass always runs when a selection exists, whether or not
                            // the layout pass ran, so label text refreshes while dragged positions
                            // stay.
                            sf = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"), drawFont);
                            // Width and height are taken from the measured text, so DrawString
                            // into this rectangle fits on one line and HitTest covers exactly the
                            // visible text.
                            rectangleF1.Width = sf.Width;
                            rectangleF1.Height = sf.Height;
                            g.DrawString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"), drawFont, drawBrush, rectangleF1);
                        }
                        else
                        {
                            rectangleF1 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sf = g.MeasureString(unitString, drawFont);
                            rectangleF2.Width = sf.Width;
                            rectangleF2.Height = sf.Height;
                            g.DrawString(unitString, drawFont, drawBrush, rectangleF2);
                        }
                        else
                        {
                            rectangleF2 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sf = g.MeasureString(unit, drawFont);
                            rectangleF3.Width = sf.Width;
                            rectangleF3.Height = sf.Height;
                            g.DrawString(unit, drawFont, drawBrush, rectangleF3);
                        }
                        else
                        {
                            rectangleF3 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            sf = g.MeasureString(startPoint.X.ToString(), drawFont);
                            rectangleF4.Width = sf.Width;
                            rectangleF4.Height = sf.Height;
                            g.DrawString(startPoint.X.ToString(), drawFont, drawBrush, rectangleF4);
                        }
                        else
                        {
                            rectangleF4 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            sf = g.MeasureString(startPoint.Y.ToString(), drawFont);
                            rectangleF5.Width = sf.Width;
                            rectangleF5.Height = sf.Height;
                            g.DrawString(startPoint.Y.ToString(), drawFont, drawBrush, rectangleF5);
                        }
                        else
                        {
                            rectangleF5 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            sf = g.MeasureString(Math.Round(startPoint.X * unitLength, decimalPlaces).ToString(), drawFont);
                            rectangleF6.Width = sf.Width;
                            rectangleF6.Height = sf.Height;
                            g.DrawString(Math.Round(startPoint.X * unitLength, decimalPlaces).ToString(), drawFont, drawBrush, rectangleF6);
                        }
                        else
                        {
                            rectangleF6 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            sf = g.MeasureString(Math.Round(startPoint.Y * unitLength, decimalPlaces).ToString(), drawFont);
                            rectangleF7.Width = sf.Width;
                            rectangleF7.Height = sf.Height;
                            g.DrawString(Math.Round(startPoint.Y * unitLength, decimalPlaces).ToString(), drawFont, drawBrush, rectangleF7);
                        }
                        else
                        {
                            rectangleF7 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                        {
                            sf = g.MeasureString(Math.Round(length, decimalPlaces) + "px", drawFont);
                            rectangleF8.Width = sf.Width;
                            rectangleF8.Height = sf.Height;
                            g.DrawString(Math.Round(length, decimalPlaces) + "px", drawFont, drawBrush, rectangleF8);
                        }
                        else
                        {
                            rectangleF8 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                        {
                            string m = Math.Round(length * unitLength, decimalPlaces).ToString();
                            if (m.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        m += ".";
                                    m += "0";
                                }
                            }
                            else
                            {
                                int count2 = m.Length - m.IndexOf(".") - 1;
                                if (count2 < decimalPlaces)
                                {
                                    for (int j = 0; j < decimalPlaces - count2; j++)
                                    {
                                        m += "0";
                                    }
                                }
                            }
                            sf = g.MeasureString(m + unit, drawFont);
                            rectangleF9.Width = sf.Width;
                            rectangleF9.Height = sf.Height;
                            g.DrawString(m + unit, drawFont, drawBrush, rectangleF9);
                        }
                        else
                        {
                            rectangleF9 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.NumberOfEdges.ToString()))
                        {
                            sf = g.MeasureString(pointArray.Count.ToString(), drawFont);
                            rectangleF10.Width = sf.Width;
                            rectangleF10.Height = sf.Height;
                            g.DrawString(pointArray.Count.ToString(), drawFont, drawBrush, rectangleF10);
                        }
                        else
                        {
                            rectangleF10 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            sf = g.MeasureString(Math.Round(area, decimalPlaces) + "px²", drawFont);
                            rectangleF11.Width = sf.Width;
                            rectangleF11.Height = sf.Height;
                            g.DrawString(Math.Round(area, decimalPlaces) + "px²", drawFont, drawBrush, rectangleF11);
                        }
                        else
                        {
                            rectangleF11 = default(RectangleF);
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            // The rectangle is sized from the padded value, and the drawn text on
                            // the following lines is built from the rounded area.
                            string m = Math.Round(area * unitLength * unitLength, decimalPlaces).ToString();
                            if (m.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        m += ".";
                                    m += "0";
                                }
                            }
                            else
                            {
                                int count2 = m.Length - m.IndexOf(".") - 1;
                                if (count2 < decimalPlaces)
                                {
                                    for (int j = 0; j < decimalPlaces - count2; j++)
                                    {
                                        m += "0";
                                    }
                                }
                            }
                            sf = g.MeasureString(m + unit + "²", drawFont);
                            rectangleF12.Width = sf.Width;
                            rectangleF12.Height = sf.Height;
                            g.DrawString(Math.Round(area * unitLength * unitLength, decimalPlaces) + unit + "²", drawFont, drawBrush, rectangleF12);                            
                        }
                        else
                        {
                            rectangleF12 = default(RectangleF);
                        }

                    }
                    // Restores the untransformed matrix so later drawing on the same Graphics is
                    // not rotated.
                    g.Transform = g2;
                }
                // tmp is disposed after g.Transform has been restored, so the Graphics no longer
                // depends on it.
                tmp.Dispose();
                drawPen.Dispose();
                // For loaded or cloned objects, label layout happens only on the first draw. The
                // pending change flag for this tool is consumed so it triggers a relayout once.
                if (configurationFile) pointChange = false;
                // The mouse-up request is consumed here, so it triggers exactly one relayout.
                mouseUpAttribute = false;
                // Removes only this tool's entry, leaving pending changes for other tools in
                // place.
                pointChangeObject.Remove(drawToolType);
            }
        }

        /// <summary>
        /// 傳入游標座標，轉換成標點物件加入point陣列
        /// </summary>
        /// <param name="point">游標座標</param>
        public void AddPoint(Point point)
        {
            // Point converts to PointF implicitly. This call does not change startPoint or the
            // cached hit region. setNextPoint wraps it and also advances start and end points.
            pointArray.Add(point);
        }

        /// <summary>
        /// One handle per vertex plus a final handle that stands for the label being dragged.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                // Draw uses HandleCount - 1 as the vertex count when choosing between the segment
                // and the polygon.
                return pointArray.Count + 1;
            }
        }
        /// <summary>
        /// 傳入個數取得標點x,y
        /// </summary>
        /// <param name="handleNumber">個數</param>
        /// <returns></returns>
        public override PointF GetHandle(int handleNumber)
        {
            // Out-of-range numbers are clamped, not rejected. With four vertices, 0 returns vertex
            // 1, 5 returns pointL, and 7 returns vertex 4.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != (pointArray.Count + 1))
                handleNumber = pointArray.Count;
            // With an empty list, any number clamps to 1, which equals Count + 1, so pointL is
            // returned instead of indexing the list.
            if (handleNumber == (pointArray.Count + 1))
                return pointL;
            return pointArray[handleNumber - 1];
        }
        /// <summary>
        /// 游標
        /// </summary>
        /// <param name="handleNumber">座標個數</param>
        /// <returns></returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle, vertices and label alike, shows the same cursor.
            return handleCursor;
        }

        /// <summary>
        /// 顯示移動文字
        /// </summary>
        /// <param name="point">游標座標</param>
        /// <param name="handleNumber">座標個數</param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Only the label handle moves anything here. For a vertex handle number the vertices
            // stay where they are, and only startPoint and the hit cache are refreshed.
            if (handleNumber == (pointArray.Count + 1))
            {//文字框
                // The mouse point is mapped with the same pivot and angle that HitTest used for
                // pointL, so the difference below is measured in the rotated label frame.
                point = SetOffsetAfterRotation(point, pointArray[0], angle);

                // Offsets only the rectangle picked by the last HitTest. Example: pointL (50,60)
                // and a mapped point (55,58) shift it by (5,-2).
                if (moveKb == 1) rectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 2) rectangleF2.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 3) rectangleF3.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 4) rectangleF4.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 5) rectangleF5.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 6) rectangleF6.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 7) rectangleF7.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 8) rectangleF8.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 9) rectangleF9.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 10) rectangleF10.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 11) rectangleF11.Offset(point.X - pointL.X, point.Y - pointL.Y); else if (moveKb == 12) rectangleF12.Offset(point.X - pointL.X, point.Y - pointL.Y);

                // Storing the new position makes the next call apply only the further movement,
                // not the total drag again.
                pointL = point;
            }
            // pointArray[0] throws if the list is empty, so this method expects at least one
            // vertex.
            startPoint = pointArray[0];
            Invalidate();
        }
        /// <summary>
        /// 游標移動功能
        /// </summary>
        /// <param name="deltaX">X點</param>
        /// <param name="deltaY">Y點</param>
        public override void Move(int deltaX, int deltaY)
        {
            // Every vertex is shifted by the delta converted from screen to image units through
            // UnscaleScalar.
            int i = pointArray.Count;
            PointF tmp;

            for (int j = 0; j < i; j++)
            {
                tmp = new PointF(pointArray[j].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[j].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[j] = tmp;
            }
            // Keeps the start point on the first vertex after the shift.
            startPoint = pointArray[0];

            int x, y;
            // The same unscaled delta is applied to the label anchor and all twelve rectangles, so
            // labels keep their place relative to the polygon whether selected or not.
            x = ISurfaceBox.UnscaleScalar(deltaX);
            y = ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X = pointL.X + x;
            pointL.Y = pointL.Y + y;
            rectangleF1.Offset(x, y);
            rectangleF2.Offset(x, y);
            rectangleF3.Offset(x, y);
            rectangleF4.Offset(x, y);
            rectangleF5.Offset(x, y);
            rectangleF6.Offset(x, y);
            rectangleF7.Offset(x, y);
            rectangleF8.Offset(x, y);
            rectangleF9.Offset(x, y);
            rectangleF10.Offset(x, y);
            rectangleF11.Offset(x, y);
            rectangleF12.Offset(x, y);
            // Dropping the cached region makes the next hit test use the moved bounding box.
            Invalidate();
        }
        /// <summary>
        /// Builds the hit-test region lazily from the axis-aligned bounding box, not from the
        /// polygon outline. A click inside the box but outside the polygon still counts as a hit.
        /// </summary>
        protected virtual void CreateObjects()
        {
            // The cached path is reused until Invalidate clears it, so repeated hit tests between
            // changes do not rebuild the region.
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            // Uses vertices only. Labels lying outside the polygon's box are not part of this
            // region, so they are reached only through HitTest's label checks.
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();
            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// Drops the cached path, pen and region so the next hit test rebuilds them from the
        /// current vertices. This must be called after any vertex change, or hits use the old box.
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
        /// <summary>
        /// 游標框占位
        /// </summary>
        /// <param name="g">gop</param>
        public override void DrawTracker(Graphics g)
        {
            // The tracker is drawn only for a selected object.
            if (!Selected)
                return;
            SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Black);
            for (int i = 1; i <= HandleCount; i++)
            {
                // Of all handles, only the last one, the label handle, is filled, and with a
                // transparent brush, so no visible marker appears.
                if (i == HandleCount)
                {
                    drawBrush = new SolidBrush(System.Drawing.Color.Transparent);
                    g.FillRectangle(drawBrush, GetHandleRectangle(i));
                }
            }
            drawBrush.Dispose();
            RectangleF trackerRectangle = GetBoundingBox();
        }

        /// <summary>
        /// 判斷游標是否按在標記上
        /// </summary>
        /// <param name="point">游標座標</param>
        /// <returns></returns>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                // Handle rectangles are tested first, so a click on a vertex handle wins over a
                // label lying beneath it.
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }

                // Labels are tested in index order and the first match wins. Each check gets the
                // first vertex and angle, the same pivot and rotation Draw used.
                if (GetRectanglePosition(rectangleF1, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 1;
                    // Every label reports the single label handle number. moveKb tells
                    // MoveHandleTo which rectangle to drag.
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF2, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 2;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF3, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 3;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF4, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 4;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF5, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 5;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF6, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 6;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF7, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 7;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF8, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 8;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF9, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 9;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF10, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 10;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF11, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 11;
                    return pointArray.Count + 1;
                }
                else if (GetRectanglePosition(rectangleF12, point, pointArray[0], angle))
                {
                    ///計算移動後的偏移量
                    pointL = SetOffsetAfterRotation(point, pointArray[0], angle);
                    moveKb = 12;
                    return pointArray.Count + 1;
                }
            }
            // When no handle or label matches, or the object is not selected, the bounding-box
            // region decides: 0 for the body, -1 for a miss.
            if (PointInObject(point))
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// 判斷該座標是否為游標範圍
        /// </summary>
        /// <param name="point">游標座標</param>
        /// <returns></returns>
        protected override bool PointInObject(Point point)
        {
            // Rebuilds the region if Invalidate dropped it, so the test always reflects the
            // current vertices.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// 判斷是否與範圍相交
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            // Region.IsVisible with a rectangle is true when any part of the rectangle overlaps
            // the region, so partial overlap counts as intersecting.
            return AreaRegion.IsVisible(rectangle);
        }
        /// <summary>
        /// 取得外框範圍
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            RectangleF boundingBox;
            // With an empty list the loop never runs and the box is the zero rectangle at the
            // origin.
            float frameMinX = 0, frameMaxX = 0, frameMinY = 0, frameMaxY = 0;

            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    frameMinX = frameMaxX = pointArray[i].X;
                    frameMinY = frameMaxY = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > frameMaxX)
                        frameMaxX = pointArray[i].X;
                    if (pointArray[i].X < frameMinX)
                        frameMinX = pointArray[i].X;
                    if (pointArray[i].Y > frameMaxY)
                        frameMaxY = pointArray[i].Y;
                    if (pointArray[i].Y < frameMinY)
                        frameMinY = pointArray[i].Y;
                }
            }
            // Example: vertices (10,40), (30,20) and (25,50) give X 10 to 30 and Y 20 to 50, so
            // the box is (10, 20, 20, 30). Vertices on one vertical line give zero width.
            boundingBox = new RectangleF(frameMinX, frameMinY, frameMaxX - frameMinX, frameMaxY - frameMinY);
            return boundingBox;
        }

        /// <summary>
        /// 加入下一個標點
        /// </summary>
        internal void setNextPoint(Point p)
        {
            // Adds the vertex and shifts the start and end pair forward, so startPoint becomes the
            // previous end point rather than the first vertex.
            AddPoint(p);
            startPoint = endPoint;
            endPoint = p;
        }

        /// <summary>
        /// 取得終點座標
        /// </summary>
        /// <param name="p">滑鼠左鍵放開的座標</param>
        internal void setEndPoint(Point p)
        {
            // Records the release point only. The vertex list is unchanged, so this point is not
            // measured unless it is also added.
            endPoint = p;
        }
        /// <summary>
        /// 取得標點陣列
        /// </summary>
        /// <returns></returns>
        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy. Clone(ISurfaceBox) depends on its constructor to
            // make the copy.
            return pointArray;
        }
        public override ParentStyleModel GetStyle()
        {
            // Returns the same style instance this object draws with, so edits through it show on
            // the next Draw.
            return measureStyleModel;
        }
    }
}
