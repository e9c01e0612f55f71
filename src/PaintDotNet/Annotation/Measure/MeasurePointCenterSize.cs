/*
 * Fits a circle through three clicked points and measures from its center to a fourth point,
 * painting the circle, a center line and a set of text labels. Draw computes the center, a value
 * twice the center-to-first-point distance (kept in radius) and the fourth-point distance. It lays
 * out and paints up to seventeen labels chosen by a per-tool attribute list. GetData reads those
 * same fields, so it reports whatever the last Draw computed. HitTest records which handle or
 * label was grabbed, and MoveHandleTo and Move shift points and label boxes together. Cached hit
 * geometry is rebuilt lazily by CreateObjects after Invalidate clears it.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Measure;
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
    /// Handles 1 to 4 are the clicked points, handle 5 is the computed center and handle 6 is the
    /// drag anchor for a text label. HandleCount is one more than the number of points, so each
    /// HandleCount - 1 test in Draw compares the point count.
    /// </summary>
    public class MeasurePointCenterSize : MeasureDrawObject
    {
        //*****测量圆心半径*****// 
        public List<PointF> pointArray = null;
        /// <summary>
        /// Despite its name, holds twice the distance from the center to the first point, that is
        /// the diameter, rounded to two places. Radius and area halve it, while diameter and
        /// circumference (PI times it) use it as it is. It keeps its previous value, initially 0,
        /// when the three points are collinear.
        /// </summary>
        private double radius = 0;
        //*****获取长度值*****//
        private double length = 0;
        /// <summary>
        /// Style settings read by Draw: line color, width and dash style, font, font size and text
        /// color. Draw reads it without a null check, so it must be set before the first paint; the
        /// single-surface constructor leaves it null.
        /// </summary>
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasurePointCenterSize measurePointCenterSize = null;
        /// <summary>
        /// Circle center in image pixels, set by Draw from the first three points; when they are
        /// collinear it is set to the first point instead.
        /// </summary>
        private double x0;
        private double y0;
        /// <summary>
        /// Cached rectangle path around the clicked points, built by CreateObjects and disposed by
        /// Invalidate; null means it must be rebuilt.
        /// </summary>
        private GraphicsPath areaPath = null;

        private Pen areaPen = null;
        /// <summary>
        /// Region built from areaPath and used by IntersectsWith; it is cached and cleared together
        /// with the path.
        /// </summary>
        private Region areaRegion = null;

        /// <summary>
        /// Draw recomputes every label position below the first point when this flag,
        /// SavePointChange, mouseUpPointChange or the inherited mouseUpAttribute is set. Otherwise
        /// labels keep their stored, possibly dragged, positions. It starts true so the first paint
        /// lays the labels out.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set for objects built from stored points, or whose attribute list came from a clone. At
        /// the end of each Draw it clears pointChange, so later paints keep label positions.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Set by MouseUp and by dragging handles 1 to 4; while true, every Draw lays the labels
        /// out again.
        /// </summary>
        public bool mouseUpPointChange = false;

        //*****绘制数据对象位置*****// 
        RectangleF pointArrayF1RectangleF = new RectangleF();
        /// <summary>
        /// Label boxes, one per attribute: F1 method name, F2 and F3 unit strings, F4/F5 area,
        /// F6/F7 circumference, F8 to F11 pixel and physical center X and Y, F12/F13 radius,
        /// F14/F15 diameter, F16/F17 distance to the fourth point. Draw sets their location and
        /// size, HitTest tests them, and Move and MoveHandleTo offset them. An empty box has zero
        /// width, so RectangleF.Contains never reports a hit on it.
        /// </summary>
        RectangleF pointArrayF2RectangleF = new RectangleF();
        RectangleF pointArrayF3RectangleF = new RectangleF();
        RectangleF pointArrayF4RectangleF = new RectangleF();
        RectangleF pointArrayF5RectangleF = new RectangleF();
        RectangleF pointArrayF6RectangleF = new RectangleF();
        RectangleF pointArrayF7RectangleF = new RectangleF();
        RectangleF pointArrayF8RectangleF = new RectangleF();
        RectangleF pointArrayF9RectangleF = new RectangleF();
        RectangleF pointArrayF10RectangleF = new RectangleF();
        RectangleF pointArrayF11RectangleF = new RectangleF();
        RectangleF pointArrayF12RectangleF = new RectangleF();
        RectangleF pointArrayF13RectangleF = new RectangleF();
        RectangleF pointArrayF14RectangleF = new RectangleF();
        RectangleF pointArrayF15RectangleF = new RectangleF();
        RectangleF pointArrayF16RectangleF = new RectangleF();
        RectangleF pointArrayF17RectangleF = new RectangleF();
        /// <summary>
        /// Drag anchor for labels. HitTest stores the grab point here, MoveHandleTo treats it as
        /// the previous mouse position, and GetHandle returns it as handle 6. Each label layout in
        /// Draw resets it to the first point.
        /// </summary>
        Point pointL = new Point();
        /// <summary>
        /// Which label HitTest last grabbed, 1 to 17 matching the F-number of the box; MoveHandleTo
        /// offsets only that box.
        /// </summary>
        int moveKb;
        /// <summary>
        /// Per-tool flag read from pointChangeObject at the start of each Draw. The entry is
        /// removed at the end of Draw, so one setting forces at most one relayout.
        /// </summary>
        bool SavePointChange;
        /// <summary>
        /// Attribute names to display, looked up in drawingProperties by tool type on every Draw.
        /// It is null when the tool has no entry, and then no labels are laid out or drawn unless
        /// the clone list fills it.
        /// </summary>
        string[] drawingPropertiesList;
        /// <summary>
        /// Attribute list handed over by Clone; Draw uses it when the lookup for the tool finds
        /// nothing.
        /// </summary>
        string[] drawingPropertiesListClone;
        /// <summary>
        /// Creates an empty annotation with no style model and no unit data; points are added
        /// afterwards through AddPoint or setNextPoint.
        /// </summary>
        public MeasurePointCenterSize(ISurfaceBox surfaceBox) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasurePointCenterSize;
            pointArray = new List<PointF>();
            Initialize();
        }

        /// <summary>
        /// Creates an annotation for interactive drawing, with the style taken from the surface's
        /// measure style model. When clone is true, the given coordinates become the first point.
        /// GetPxPerUnit supplies, in order, the MeasurementUnit name, the string stored as
        /// MeasureUnitCN and the string stored as MeasureUnitEN. unitLength is the factor that
        /// turns pixel values into physical ones and is left at its default value if getMeasureInfo
        /// has no entry for the unit.
        /// </summary>
        public MeasurePointCenterSize(ISurfaceBox surfaceBox, int x1, int y1, bool clone) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasurePointCenterSize;
            measurePointCenterSize = this.ISurfaceBox.GetMeasureStyleModel().measurePointCenterSize;
            pointArray = new List<PointF>();
            if (clone)
                pointArray.Add(new Point(x1, y1));
            // Enum.Parse throws if the first entry is not a MeasurementUnit member name.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// Rebuilds an annotation from stored points and a style model; Clone(ISurfaceBox) uses
        /// this path. The points pass through DrawRulerHelper.DeepCopyListByReflect rather than
        /// being stored as given. startPoint is the first point, so an empty list throws here.
        /// configurationFile is set, so label positions stop changing after the first Draw.
        /// </summary>
        public MeasurePointCenterSize(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasurePointCenterSize;
            //*****标注对象绑定画板对象*****// 
            this.ISurfaceBox = surfaceBox;
            // The cast throws InvalidCastException if a style model of another type is passed.
            measurePointCenterSize = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasurePointCenterSize)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            startPoint = points[0];
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            configurationFile = true;
        }

        /// <summary>
        /// Makes a copy on the same surface. The constructor is called with clone false, so its
        /// point list starts empty and every point is then appended in order. The first point must
        /// exist because its coordinates are passed in. The attribute list is handed over by
        /// reference through drawingPropertiesListClone, and FillDrawObjectFields is then applied
        /// to the copy.
        /// </summary>
        public override DrawObject Clone()
        {

            MeasurePointCenterSize newOb = new MeasurePointCenterSize(this.ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            newOb.objectType = DrawClass.Measure;
            newOb.drawToolType = DrawToolType.MeasurePointCenterSize;
            newOb.ISurfaceBox = this.ISurfaceBox;
            foreach (PointF p in this.pointArray)
            {
                newOb.pointArray.Add(p);
            }
            if (this.drawingPropertiesList != null)
                newOb.drawingPropertiesListClone = this.drawingPropertiesList;
            FillDrawObjectFields(newOb);
            return newOb;
        }

        /// <summary>
        /// Copies through the stored-points constructor, so unit data and units are read from the
        /// target surface and the copy gets configurationFile set. The attribute list travels
        /// through drawingPropertiesListClone as in the other overload.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {

            MeasurePointCenterSize newOb = new MeasurePointCenterSize(surfaceBox, this.GetPoints(), this.measurePointCenterSize, false);
            if (this.drawingPropertiesList != null)
                newOb.drawingPropertiesListClone = this.drawingPropertiesList;
            FillDrawObjectFields(newOb);
            return newOb;
        }

        /// <summary>
        /// Updates every measurement in the inherited data dictionary and returns it. Values come
        /// from fields last set by Draw (radius, length, x0, y0), so before a four-point Draw they
        /// are zeros or the previous numbers. Pixel values are stored as rounded doubles. Physical
        /// radius, diameter, circumference, area and distance are strings padded to decimalPlaces
        /// digits, while physical center coordinates stay rounded doubles.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            // Each key is replaced if present and added otherwise, so repeated calls never add a
            // duplicate key.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
            {
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text");
            }
            else
            {
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"));
            }
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
            {
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            }
            else
            {
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            }
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
            {
                data[MeasureAttributes.MeasureUnitEN] = unit;
            }
            else
            {
                data.Add(MeasureAttributes.MeasureUnitEN, unit);
            }
            if (data.ContainsKey(MeasureAttributes.PixelDistance))
            {
                // The pixel distance is the center-to-fourth-point length computed in Draw.
                data[MeasureAttributes.PixelDistance] = Math.Round(length, decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelDistance, Math.Round(length, decimalPlaces));
            }
            // Physical values are pixel values times unitLength, rounded and then padded with
            // trailing zeros. With decimalPlaces 2, 3 becomes "3.00", 3.5 becomes "3.50" and 3.25
            // stays "3.25"; with decimalPlaces 0 nothing is appended.
            string physicalDistance = Math.Round(length * unitLength, decimalPlaces).ToString();
            // No separator found: append "." and then decimalPlaces zeros.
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
                // Counts the digits after the separator, for example 1 for "12.5", and pads the
                // rest; this local hides the length field only inside this block.
                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                if (length < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - length); i++)
                    {
                        physicalDistance += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalDistance))
            {
                data[MeasureAttributes.PhysicalDistance] = physicalDistance;
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalDistance, physicalDistance);
            }
            if (data.ContainsKey(MeasureAttributes.PixelArea))
            {
                // Area treats the stored value as a diameter: PI * (d/2)^2. With 2.83 that is PI *
                // 1.415 * 1.415, about 6.29.
                data[MeasureAttributes.PixelArea] = Math.Round(Math.PI * (radius / 2) * (radius / 2), decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelArea, Math.Round(Math.PI * (radius / 2) * (radius / 2), decimalPlaces));
            }
            // The string is reused for each physical value. For area the factor is unitLength
            // squared, because area scales with the square of length.
            physicalDistance = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString();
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
                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                if (length < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - length); i++)
                    {
                        physicalDistance += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalArea))
            {
                data[MeasureAttributes.PhysicalArea] = physicalDistance;
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalArea, physicalDistance);
            }
            if (data.ContainsKey(MeasureAttributes.PixelCircumference))
            {
                // Circumference is PI times the stored diameter; for 2.83 this is about 8.89.
                data[MeasureAttributes.PixelCircumference] = Math.Round(Math.PI * (radius), decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelCircumference, Math.Round(Math.PI * (radius), decimalPlaces));
            }
            physicalDistance = Math.Round(Math.PI * (radius) * unitLength, decimalPlaces).ToString();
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
                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                if (length < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - length); i++)
                    {
                        physicalDistance += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference))
            {
                data[MeasureAttributes.PhysicalCircumference] = physicalDistance;
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalCircumference, physicalDistance);
            }
            if (data.ContainsKey(MeasureAttributes.PixelCenterX))
            {
                // Center coordinates are rounded but not padded, in pixels and in physical units
                // alike.
                data[MeasureAttributes.PixelCenterX] = Math.Round(x0, decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelCenterX, Math.Round(x0, decimalPlaces));
            }
            if (data.ContainsKey(MeasureAttributes.PixelCenterY))
            {
                data[MeasureAttributes.PixelCenterY] = Math.Round(y0, decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelCenterY, Math.Round(y0, decimalPlaces));
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterX))
            {
                data[MeasureAttributes.PhysicalCenterX] = Math.Round(x0 * unitLength, decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalCenterX, Math.Round(x0 * unitLength, decimalPlaces));
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterY))
            {
                data[MeasureAttributes.PhysicalCenterY] = Math.Round(y0 * unitLength, decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalCenterY, Math.Round(y0 * unitLength, decimalPlaces));
            }
            if (data.ContainsKey(MeasureAttributes.PixelRadius))
            {
                // Half the stored value gives the radius; 2.83 gives 1.415 before rounding.
                data[MeasureAttributes.PixelRadius] = Math.Round(radius / 2, decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelRadius, Math.Round(radius / 2, decimalPlaces));
            }
            physicalDistance = Math.Round(radius / 2 * unitLength, decimalPlaces).ToString();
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
                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                if (length < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - length); i++)
                    {
                        physicalDistance += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalRadius))
            {
                data[MeasureAttributes.PhysicalRadius] = physicalDistance;
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalRadius, physicalDistance);
            }
            if (data.ContainsKey(MeasureAttributes.PixelDiameter))
            {
                // The diameter is the stored value itself, unhalved.
                data[MeasureAttributes.PixelDiameter] = Math.Round(radius , decimalPlaces);
            }
            else
            {
                data.Add(MeasureAttributes.PixelDiameter, Math.Round(radius , decimalPlaces));
            }
            physicalDistance = Math.Round(radius  * unitLength, decimalPlaces).ToString();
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
                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                if (length < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - length); i++)
                    {
                        physicalDistance += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalDiameter))
            {
                data[MeasureAttributes.PhysicalDiameter] = physicalDistance;
            }
            else
            {
                data.Add(MeasureAttributes.PhysicalDiameter, physicalDistance);
            }
            return data;
        }

        /// <summary>
        /// Paints according to the point count. Two points give a straight segment, three or more
        /// give the circle through the first three, and exactly four add a line from the fourth
        /// point to the center plus the labels. Labels are positioned in one pass, run only when a
        /// layout flag is set. A second pass then sizes and paints them, and empties the boxes of
        /// attributes that are not listed. Afterwards the one-shot flags are cleared.
        /// </summary>
        public override void Draw(Graphics g)
        {
            // Both lookups run on every paint; TryGetValue leaves the out fields null or false
            // when the tool has no entry.
            drawingProperties.TryGetValue(this.drawToolType, out drawingPropertiesList);
            pointChangeObject.TryGetValue(this.drawToolType, out SavePointChange);
            Color c = System.Drawing.Color.FromArgb(measurePointCenterSize.lineColor);
            // pen outlines the circle and pmy draws the straight lines. Both take color, dash
            // style and width from the style model; assigning Width afterwards replaces the
            // PenWidth given to the constructor.
            Pen pen = new Pen(c, PenWidth);
            int nLineWidth = measurePointCenterSize.lineWidth;
            pen.DashStyle = (DashStyle)this.measurePointCenterSize.lineStyle;
            pen.Width = nLineWidth;
            Font font = new System.Drawing.Font(this.measurePointCenterSize.font, this.measurePointCenterSize.fontSize);
            Brush myBrush = new SolidBrush(Color.FromArgb(measurePointCenterSize.textColor));
            //画线
            Pen pmy = new Pen(Color.FromArgb(this.measurePointCenterSize.lineColor), this.measurePointCenterSize.lineWidth);
            pmy.DashStyle = (DashStyle)this.measurePointCenterSize.lineStyle;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            SizeF sizeF = new SizeF();




            // The point count is 2 here: a preview segment from the first point to the second.
            if (HandleCount - 1 == 2)
            {
                g.DrawLine(pmy, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
            }
            if (HandleCount - 1 > 2)
            {
                // Circumcenter: subtracting the circle equation at point 1 from those at points 2
                // and 3 gives the linear system A*x + B*y = E and C*x + D*y = F, solved below by
                // Cramer's rule.
                float x1 = pointArray[0].X;
                float y1 = pointArray[0].Y;
                float x2 = pointArray[1].X;
                float y2 = pointArray[1].Y;
                float x3 = pointArray[2].X;
                float y3 = pointArray[2].Y;

                double A = x1 - x2;
                double B = y1 - y2;
                double C = x1 - x3;
                double D = y1 - y3;

                // The squares are computed in float precision, since the coordinates are floats,
                // before the results widen to double.
                double E = (x1 * x1 - x2 * x2 + (y1 * y1 - y2 * y2)) / 2.0f;
                double F = (x1 * x1 - x3 * x3 + (y1 * y1 - y3 * y3)) / 2.0f;

                // Defaults kept when the points are nearly collinear: the center sits on the first
                // point and radius keeps its previous value.
                x0 = x1;
                y0 = y1;
                // Worked example: (0,0), (2,0) and (0,2) give A=-2, B=0, C=0, D=-2, E=F=-2 and
                // DET=-4, so the center is (1,1) and radius = 2*sqrt(2), about 2.83.
                double DET = B * C - A * D;
                // Below 0.001 the three points count as collinear and no new circle is computed.
                if (Math.Abs(DET) > 0.001)
                {
                    x0 = -(D * E - B * F) / DET;
                    y0 = -(A * F - C * E) / DET;
                    // Twice the distance to the first point, rounded to two places; this field
                    // stores the diameter.
                    radius = Math.Round(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) * 2, 2);
                }

                // The inherited rectangle becomes the circle's bounding square, and
                // Convert.ToInt32 rounds halves to even. With center (1,1) and 2.83, X and Y
                // become round(-0.415) = 0 and width and height become 3. PointInObject hit-tests
                // against this square.
                rectangle.X = Convert.ToInt32(x0 - radius / 2f);// 计算矩形的X坐标 
                rectangle.Y = Convert.ToInt32(y0 - radius / 2f); // 计算矩形的Y坐标 
                rectangle.Width = Convert.ToInt32(radius);
                rectangle.Height = Convert.ToInt32(radius);
                g.DrawEllipse(pen, rectangle);

                // Exactly four points: the fourth is the distance point, and labels are shown.
                if (HandleCount - 1 == 4)
                {
                    // Falls back to the list handed over by Clone and marks the object as
                    // configuration-loaded, so its label positions freeze after this paint.
                    if (this.drawingPropertiesList == null)
                    {
                        this.drawingPropertiesList = this.drawingPropertiesListClone;
                        configurationFile = true;
                    }

                    // The distance runs from the center rounded to whole pixels to the fourth
                    // point, while the drawn line ends at the unrounded center.
                    double distance = PaintDotNet.Base.CommTool.BasicCalculationHelper.GetDistance(new PointF(Convert.ToInt32(x0), Convert.ToInt32(y0)), new PointF(pointArray[3].X, pointArray[3].Y), 2);
                    g.DrawLine(pmy, pointArray[3].X, pointArray[3].Y, float.Parse(x0.ToString()), float.Parse(y0.ToString()));

                    // Stored so that GetData and the distance labels can use it.
                    length = distance;

                    // Same as pointChange || SavePointChange || mouseUpPointChange ||
                    // mouseUpAttribute. Layout runs only when one of these is set; otherwise
                    // dragged labels stay where they are.
                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                    {
                        // Line height is 1.5 times the font size in integer math: size 10 gives
                        // 15, size 9 gives 13. The first row starts lineWidth*2/3 pixels below the
                        // first point, so width 3 gives 2.
                        int myFontLine = measurePointCenterSize.fontSize + measurePointCenterSize.fontSize / 2;
                        int pointArrayYAfter = measurePointCenterSize.lineWidth * 2 / 3;
                        int h = pointArrayYAfter;
                        // Handle 6 is reset to the first point on each relayout.
                        pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        if (drawingPropertiesList != null)
                        {
                            // Each listed attribute takes the next row: its box is centered on the
                            // first point's X plus the same offset, and h moves down one line.
                            // Only Location is set here; width and height are filled in by the
                            // drawing pass. Row order is distance, radius, diameter,
                            // circumference, area, center coordinates, method name and then the
                            // two unit strings, with pixel before physical.
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelDistance.ToString()))
                            {
                                // The text is measured exactly as it is drawn later, so centering
                                // matches: a string 40 pixels wide, with the first point's X at
                                // 100 and offset 2, starts at X 82.
                                sizeF = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", font);
                                this.pointArrayF16RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalDistance.ToString()))
                            {
                                // Same value and padding as GetData, so the measured width equals
                                // that of the drawn text.
                                string physicalDistance = Math.Round(length*unitLength, decimalPlaces).ToString();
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
                                    int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                    if (length < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - length); i++)
                                        {
                                            physicalDistance += "0";
                                        }
                                    }
                                }
                                sizeF =  g.MeasureString(physicalDistance+unit, font);
                                this.pointArrayF17RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                            {

                                sizeF = g.MeasureString( Math.Round(radius / 2, decimalPlaces).ToString() + "px", font);
                                this.pointArrayF12RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                            {
                                string physicalDistance = Math.Round(radius / 2 * unitLength, decimalPlaces).ToString();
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
                                    int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                    if (length < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - length); i++)
                                        {
                                            physicalDistance += "0";
                                        }
                                    }
                                }
                                sizeF = g.MeasureString(physicalDistance + unit, font);
                                this.pointArrayF13RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                            {

                                sizeF = g.MeasureString( Math.Round(radius, decimalPlaces).ToString() + "px", font);
                                this.pointArrayF14RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                            {
                                string physicalDistance = Math.Round(radius * unitLength, decimalPlaces).ToString();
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
                                    int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                    if (length < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - length); i++)
                                        {
                                            physicalDistance += "0";
                                        }
                                    }
                                }
                                sizeF = g.MeasureString(physicalDistance + unit, font);
                                this.pointArrayF15RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }

                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {

                                sizeF = g.MeasureString(Math.Round(Math.PI * radius, decimalPlaces).ToString() + "px", font);
                                this.pointArrayF6RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                            {
                                string physicalDistance = Math.Round(Math.PI * radius * unitLength, decimalPlaces).ToString();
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
                                    int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                    if (length < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - length); i++)
                                        {
                                            physicalDistance += "0";
                                        }
                                    }
                                }
                                sizeF = g.MeasureString(physicalDistance + unit, font);
                                this.pointArrayF7RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {

                                // Pixel area carries the suffix px², and physical area carries the
                                // unit followed by ².
                                sizeF = g.MeasureString(Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces).ToString() + "px²", font);
                                this.pointArrayF4RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                string physicalDistance = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString();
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
                                    int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                    if (length < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - length); i++)
                                        {
                                            physicalDistance += "0";
                                        }
                                    }
                                }
                                sizeF = g.MeasureString(physicalDistance+ unit + "²", font);
                                this.pointArrayF5RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                            {

                                sizeF = g.MeasureString(Math.Round(x0, decimalPlaces).ToString() ?? "", font);
                                this.pointArrayF8RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                            {
                                sizeF = g.MeasureString(Math.Round(y0, decimalPlaces).ToString() ?? "", font);
                                this.pointArrayF9RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                            {

                                sizeF = g.MeasureString(Math.Round(x0 * unitLength, decimalPlaces).ToString() ?? "", font);
                                this.pointArrayF10RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                            {
                                sizeF = g.MeasureString(Math.Round(y0 * unitLength, decimalPlaces).ToString() ?? "", font);
                                this.pointArrayF11RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }

                            // The method name is the localized circular-measurement resource
                            // string.
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font);
                                this.pointArrayF1RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                sizeF = g.MeasureString(unitString ?? "", font);
                                this.pointArrayF2RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }
                            if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                sizeF = g.MeasureString(unit ?? "", font);
                                this.pointArrayF3RectangleF.Location = new Point((int)pointArray[0].X + pointArrayYAfter - (int)sizeF.Width / 2, (int)pointArray[0].Y + h);
                                h += myFontLine;
                            }

                        }
                    }
                    // Drawing pass: runs on every paint when a list exists, whether or not layout
                    // ran. Each listed attribute gets its box sized to the measured text and is
                    // drawn at the stored location. Unlisted attributes have their box reset to
                    // empty, so HitTest can no longer grab them.
                    if (drawingPropertiesList != null)
                    {
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font);
                            // DrawString lays the text out inside this rectangle, so the rectangle
                            // is sized to the measured text first.
                            this.pointArrayF1RectangleF.Width = sizeF.Width;
                            this.pointArrayF1RectangleF.Height = sizeF.Height;
                            g.DrawString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font, myBrush, this.pointArrayF1RectangleF);
                        }
                        else
                        {
                            this.pointArrayF1RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString(unitString ?? "", font);
                            this.pointArrayF2RectangleF.Width = sizeF.Width;
                            this.pointArrayF2RectangleF.Height = sizeF.Height;
                            g.DrawString(unitString ?? "", font, myBrush, this.pointArrayF2RectangleF);
                        }
                        else
                        {
                            this.pointArrayF2RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString(unit ?? "", font);
                            this.pointArrayF3RectangleF.Width = sizeF.Width;
                            this.pointArrayF3RectangleF.Height = sizeF.Height;
                            g.DrawString(unit ?? "", font, myBrush, this.pointArrayF3RectangleF);
                        }
                        else
                        {
                            this.pointArrayF3RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces).ToString() + "px²", font);
                            this.pointArrayF4RectangleF.Width = sizeF.Width;
                            this.pointArrayF4RectangleF.Height = sizeF.Height;
                            g.DrawString(Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces).ToString() + "px²", font, myBrush, this.pointArrayF4RectangleF);
                        }
                        else
                        {
                            this.pointArrayF4RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            // Value and padding repeat the layout pass, so the box size matches
                            // the width measured there.
                            string physicalDistance = Math.Round(Math.PI * (radius / 2) * (radius / 2) * unitLength * unitLength, decimalPlaces).ToString();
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
                                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                if (length < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - length); i++)
                                    {
                                        physicalDistance += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(physicalDistance + unit + "²", font);
                            this.pointArrayF5RectangleF.Width = sizeF.Width;
                            this.pointArrayF5RectangleF.Height = sizeF.Height;
                            g.DrawString(physicalDistance + unit + "²", font, myBrush, this.pointArrayF5RectangleF);
                        }
                        else
                        {
                            this.pointArrayF5RectangleF = new RectangleF();
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(Math.PI * (radius), decimalPlaces).ToString() + "px", font);
                            this.pointArrayF6RectangleF.Width = sizeF.Width;
                            this.pointArrayF6RectangleF.Height = sizeF.Height;
                            g.DrawString(Math.Round(Math.PI * (radius), decimalPlaces).ToString() + "px", font, myBrush, this.pointArrayF6RectangleF);
                        }
                        else
                        {
                            this.pointArrayF6RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            string physicalDistance = Math.Round(Math.PI * (radius) * unitLength, decimalPlaces).ToString();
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
                                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                if (length < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - length); i++)
                                    {
                                        physicalDistance += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(physicalDistance + unit, font);
                            this.pointArrayF7RectangleF.Width = sizeF.Width;
                            this.pointArrayF7RectangleF.Height = sizeF.Height;
                            g.DrawString(physicalDistance + unit, font, myBrush, this.pointArrayF7RectangleF);
                        }
                        else
                        {
                            this.pointArrayF7RectangleF = new RectangleF();
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(x0, decimalPlaces).ToString() ?? "", font);
                            this.pointArrayF8RectangleF.Width = sizeF.Width;
                            this.pointArrayF8RectangleF.Height = sizeF.Height;
                            g.DrawString(Math.Round(x0, decimalPlaces).ToString() ?? "", font, myBrush, this.pointArrayF8RectangleF);
                        }
                        else
                        {
                            this.pointArrayF8RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(y0, decimalPlaces).ToString()) ?? "", font);
                            this.pointArrayF9RectangleF.Width = sizeF.Width;
                            this.pointArrayF9RectangleF.Height = sizeF.Height;
                            g.DrawString((Math.Round(y0, decimalPlaces).ToString()) ?? "", font, myBrush, this.pointArrayF9RectangleF);
                        }
                        else
                        {
                            this.pointArrayF9RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(x0 * unitLength, decimalPlaces).ToString()) ?? "", font);
                            this.pointArrayF10RectangleF.Width = sizeF.Width;
                            this.pointArrayF10RectangleF.Height = sizeF.Height;
                            g.DrawString((Math.Round(x0 * unitLength, decimalPlaces).ToString()) ?? "", font, myBrush, this.pointArrayF10RectangleF);
                        }
                        else
                        {
                            this.pointArrayF10RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(y0 * unitLength, decimalPlaces).ToString()) ?? "", font);
                            this.pointArrayF11RectangleF.Width = sizeF.Width;
                            this.pointArrayF11RectangleF.Height = sizeF.Height;
                            g.DrawString((Math.Round(y0 * unitLength, decimalPlaces).ToString()) ?? "", font, myBrush, this.pointArrayF11RectangleF);
                        }
                        else
                        {
                            this.pointArrayF11RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(radius / 2, decimalPlaces).ToString() + "px", font);
                            this.pointArrayF12RectangleF.Width = sizeF.Width;
                            this.pointArrayF12RectangleF.Height = sizeF.Height;
                            g.DrawString(Math.Round(radius / 2, decimalPlaces).ToString() + "px", font, myBrush, this.pointArrayF12RectangleF);
                        }
                        else
                        {
                            this.pointArrayF12RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
                            string physicalDistance = Math.Round(radius / 2 * unitLength, decimalPlaces).ToString();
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
                                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                if (length < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - length); i++)
                                    {
                                        physicalDistance += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(physicalDistance + unit, font);
                            this.pointArrayF13RectangleF.Width = sizeF.Width;
                            this.pointArrayF13RectangleF.Height = sizeF.Height;
                            g.DrawString(physicalDistance + unit, font, myBrush, this.pointArrayF13RectangleF);
                        }
                        else
                        {
                            this.pointArrayF13RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(radius , decimalPlaces).ToString() + "px", font);
                            this.pointArrayF14RectangleF.Width = sizeF.Width;
                            this.pointArrayF14RectangleF.Height = sizeF.Height;
                            g.DrawString(Math.Round(radius , decimalPlaces).ToString() + "px", font, myBrush, this.pointArrayF14RectangleF);
                        }
                        else
                        {
                            this.pointArrayF14RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                            string physicalDistance = Math.Round(radius * unitLength, decimalPlaces).ToString();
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
                                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                if (length < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - length); i++)
                                    {
                                        physicalDistance += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(physicalDistance + unit, font);
                            this.pointArrayF15RectangleF.Width = sizeF.Width;
                            this.pointArrayF15RectangleF.Height = sizeF.Height;
                            g.DrawString(physicalDistance + unit, font, myBrush, this.pointArrayF15RectangleF);
                        }
                        else
                        {
                            this.pointArrayF15RectangleF = new RectangleF();
                        }
                        // Distance rows are drawn last here although they are laid out first; draw
                        // order has no effect on position.
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelDistance.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", font);
                            this.pointArrayF16RectangleF.Width = sizeF.Width;
                            this.pointArrayF16RectangleF.Height = sizeF.Height;
                            g.DrawString(Math.Round(length, decimalPlaces).ToString() + "px", font, myBrush, this.pointArrayF16RectangleF);
                        }
                        else
                        {
                            this.pointArrayF16RectangleF = new RectangleF();
                        }
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalDistance.ToString()))
                        {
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
                                int length = physicalDistance.Length - physicalDistance.IndexOf(".") - 1;
                                if (length < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - length); i++)
                                    {
                                        physicalDistance += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(physicalDistance + unit, font);
                            this.pointArrayF17RectangleF.Width = sizeF.Width;
                            this.pointArrayF17RectangleF.Height = sizeF.Height;
                            g.DrawString(physicalDistance + unit, font, myBrush, this.pointArrayF17RectangleF);
                        }
                        else
                        {
                            this.pointArrayF17RectangleF = new RectangleF();
                        }
                    }
                }
            }

            // Both pens are created again on every paint and released here.
            pen.Dispose();
            pmy.Dispose();

            // Configuration-loaded objects stop being laid out again after their first paint,
            // which keeps dragged labels in place.
            if (configurationFile)
                pointChange = false;
            // Clears the one-shot triggers, so the next paint keeps label positions unless a flag
            // is set again.
            mouseUpAttribute = false;
            pointChangeObject.Remove(this.drawToolType);
        }

        /// <summary>
        /// Records the mouse-up state; while it is true, each Draw lays the labels out again.
        /// </summary>
        public override void MouseUp(bool up)
        {
            this.mouseUpPointChange = up;
        }


        /// <summary>
        /// Appends a clicked point. Order matters: the first three define the circle and the fourth
        /// is the distance point, and Draw reads only those four.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }

        /// <summary>
        /// One more than the number of points, so HandleCount - 1 in Draw is the point count.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return pointArray.Count + 1;
            }
        }

        /// <summary>
        /// Handles 1 to 4 read pointArray[0] to pointArray[3], so they need that many points.
        /// Handle 5 is the center rounded to whole pixels, handle 6 the label drag anchor, and any
        /// other number returns (0,0).
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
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
                    x = pointArray[3].X;
                    y = pointArray[3].Y;
                    break;
                case 5:
                    x = Convert.ToInt32(x0);
                    y = Convert.ToInt32(y0);
                    break;
                case 6:
                    x = pointL.X;
                    y = pointL.Y;
                    break;
            }

            return new PointF(x, y);
        }




        /// <summary>
        /// When selected, handles 1 to 5 are tried before labels, so a handle that overlaps a label
        /// wins. Labels are then tested from F1 to F17; a hit records the grab point and label
        /// index and returns 6. Otherwise 0 means inside the circle's bounding square and -1 means
        /// a miss.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= 5; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // Overlapping labels resolve to the lowest F-number.
                if (pointArrayF1RectangleF.Contains(point))
                {
                    // The grab point becomes the start of the incremental drag in MoveHandleTo.
                    pointL = point;
                    moveKb = 1;
                    return 6;
                }
                if (pointArrayF2RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return 6;
                }
                if (pointArrayF3RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return 6;
                }
                if (pointArrayF4RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return 6;
                }
                if (pointArrayF5RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return 6;
                }
                if (pointArrayF6RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return 6;
                }
                if (pointArrayF7RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return 6;
                }
                if (pointArrayF8RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return 6;
                }
                if (pointArrayF9RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return 6;
                }
                if (pointArrayF10RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return 6;
                }
                if (pointArrayF11RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return 6;
                }
                if (pointArrayF12RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 12;
                    return 6;
                }
                if (pointArrayF13RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 13;
                    return 6;
                }
                if (pointArrayF14RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 14;
                    return 6;
                }
                if (pointArrayF15RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 15;
                    return 6;
                }
                if (pointArrayF16RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 16;
                    return 6;
                }
                if (pointArrayF17RectangleF.Contains(point))
                {
                    pointL = point;
                    moveKb = 17;
                    return 6;
                }
            }
            if (PointInObject(point))
                return 0;
            return -1;
        }
        /// <summary>
        /// Builds the cached geometry but tests against the circle's bounding square set by Draw,
        /// not against the cached path.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            return rectangle.Contains(point);
        }

        /// <summary>
        /// Uses the region made from the clicked points' bounding box, so it tests the extent of
        /// the points rather than the drawn circle.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Returns at once while a cached path exists; Invalidate clears it whenever points or
        /// labels move.
        /// </summary>
        protected virtual void CreateObjects()
        {
            if (AreaPath != null)
                return;

            AreaPath = new GraphicsPath();
            // The box comes from GetBoundingBox, with coordinates truncated to whole pixels.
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



        /// <summary>
        /// Every handle uses the same inherited cursor.
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }
        /// <summary>
        /// Handles 1 to 4 replace a point and force a relayout; dragging handle 1 also shifts every
        /// label box by the first point's move. Handle 6 shifts only the grabbed label by the mouse
        /// step since the last call and then stores the new position, so steps add up. A move from
        /// (100,50) to (104,47) shifts the label by (4,-3). Handle 5 only clears the cache.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            #region
            if (handleNumber < 5)
            {
                this.mouseUpPointChange = true;
                if (handleNumber == 1)
                {
                    // The offset uses the old first point, so the shift must happen before the
                    // point is overwritten below; otherwise the delta would be zero.
                    this.pointArrayF1RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF2RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF3RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF4RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF5RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF6RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF7RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF8RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF9RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF10RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF11RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF12RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF13RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF14RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF15RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF16RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    this.pointArrayF17RectangleF.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                }
                // Handle numbers 1 to 4 map to list indexes 0 to 3.
                pointArray[handleNumber - 1] = point;
            }
            else if(handleNumber==6)
            {
                if (moveKb == 1)
                    this.pointArrayF1RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 2)
                    this.pointArrayF2RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 3)
                    this.pointArrayF3RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 4)
                    this.pointArrayF4RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 5)
                    this.pointArrayF5RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 6)
                    this.pointArrayF6RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 7)
                    this.pointArrayF7RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 8)
                    this.pointArrayF8RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 9)
                    this.pointArrayF9RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 10)
                    this.pointArrayF10RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 11)
                    this.pointArrayF11RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 12)
                    this.pointArrayF12RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 13)
                    this.pointArrayF13RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 14)
                    this.pointArrayF14RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 15)
                    this.pointArrayF15RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 16)
                    this.pointArrayF16RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 17)
                    this.pointArrayF17RectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                pointL = point;
            }
            // Drops the cached hit geometry so that the next query rebuilds it from the new
            // points.
            Invalidate();
            #endregion
        }

        /// <summary>
        /// Moves the whole annotation. Deltas arrive in screen units and are unscaled to image
        /// units. They are then added to every point, each label box and the drag anchor, so labels
        /// keep their place relative to the circle; the center follows on the next Draw.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
            }
            // startPoint is kept equal to the first point.
            startPoint = pointArray[0];

            // The same unscaled deltas, held as integers, shift the drag anchor and the label
            // boxes.
            int Zhi1 = this.ISurfaceBox.UnscaleScalar(deltaX);
            int Zhi2 = this.ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += Zhi1;
            pointL.Y += Zhi2;
            this.pointArrayF1RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF2RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF3RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF4RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF5RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF6RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF7RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF8RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF9RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF10RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF11RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF12RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF13RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF14RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF15RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF16RectangleF.Offset(Zhi1, Zhi2);
            this.pointArrayF17RectangleF.Offset(Zhi1, Zhi2);
            Invalidate();
        }

        /// <summary>
        /// Disposes and nulls the cached path, pen and region; CreateObjects rebuilds the path and
        /// region on the next hit test.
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
        /// Normalizes only the inherited rectangle; the points themselves stay unchanged.
        /// </summary>
        public override void Normalize()
        {
            rectangle = DrawObject.GetNormalizedRectangle(rectangle);
        }

        /// <summary>
        /// Axis-aligned box around all points, with coordinates truncated to int. For example,
        /// (1.7,5) and (4.2,2) give X 1, Y 2, width 3 and height 3. An empty list gives a zero-size
        /// rectangle at the origin. The box covers the clicked points, not necessarily the whole
        /// circle.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            Rectangle rectangle;
            int xMin = 0;
            int xMax = 0;
            int yMin = 0;
            int yMax = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    xMin = xMax = (int)pointArray[i].X;
                    yMin = yMax = (int)pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > xMax) xMax = (int)pointArray[i].X;
                    if (pointArray[i].X < xMin) xMin = (int)pointArray[i].X;
                    if (pointArray[i].Y > yMax) yMax = (int)pointArray[i].Y;
                    if (pointArray[i].Y < yMin) yMin = (int)pointArray[i].Y;
                }
            }
            rectangle = new Rectangle(xMin, yMin, (xMax - xMin), (yMax - yMin));
            return rectangle;
        }

        /// <summary>
        /// Internal alias of AddPoint.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            AddPoint(p);
        }

        /// <summary>
        /// Paints handle squares 1 to 5, but only when the object is selected and all four points
        /// exist. The first point is green, the second blue, the third yellow, and the fourth point
        /// and the center are black; label handle 6 is not painted.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;
            if (pointArray.Count < 4)
                return;


            SolidBrush solidBrush = new SolidBrush(Color.Black);
            for (int i = 1; i <= 5; i++)
            {
                if (i == 1)
                    solidBrush = new SolidBrush(Color.Green);
                else if (i == 2)
                    solidBrush = new SolidBrush(Color.Blue);
                else if (i == 3)
                    solidBrush = new SolidBrush(Color.Yellow);
                else if (i == 6)
                    solidBrush = new SolidBrush(Color.Transparent);
                else
                    solidBrush = new SolidBrush(Color.Black);
                g.FillRectangle(solidBrush, GetHandleRectangle(i));
            }
            solidBrush.Dispose();
            RectangleF a = GetBoundingBox();
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by a caller alter this annotation;
        /// Clone(ISurfaceBox) passes it to the stored-points constructor.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return this.pointArray;
        }

        /// <summary>
        /// The style model that Draw reads; null for objects made with the single-surface
        /// constructor.
        /// </summary>
        public override ParentStyleModel GetStyle()
        {
            return this.measurePointCenterSize;
        }
    }
}
