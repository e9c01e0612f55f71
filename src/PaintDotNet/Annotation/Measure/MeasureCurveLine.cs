/*
 * Draws a curve-length measurement: a smooth curve through a list of points, its length from
 * BasicCalculationHelper.curveLength, and up to nine text labels chosen by a drawing-properties
 * list. Draw lays the labels out in a column under the first or last point and rotates them to the
 * angle of the first or last segment, then restores the transform and draws the curve. Each label
 * keeps its own rectangle, so HitTest, MoveHandleTo and Move can drag labels apart from the
 * points. HitTest records the hit label in moveKb and returns the extra handle number Count+1, and
 * MoveHandleTo then shifts only that label. The hit-test region is built on demand and dropped by
 * Invalidate whenever the geometry changes.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using PaintDotNet.Resources;
using Math = System.Math;
using MeasureCurveLineStyleModel = PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureCurveLine;

#endregion

namespace PaintDotNet.Annotation.Measure
{
    public class MeasureCurveLine : MeasureDrawObject
    {
        /// <summary>
        /// Vertices of the curve in image pixels. MoveHandleTo and Move copy element 0 into
        /// startPoint after editing. GetPoints hands out this same list, so outside edits change
        /// the drawing directly.
        /// </summary>
        public List<PointF> pointArray;

        /// <summary>
        /// Cached hit-test geometry built by CreateObjects; null means it must be rebuilt on the
        /// next PointInObject or IntersectsWith.
        /// </summary>
        protected GraphicsPath AreaPath
        {
            get { return areaPath; }
            set { areaPath = value; }
        }

        /// <summary>
        /// Pen used only to widen the polyline in CreateObjects; it is disposed with the path in
        /// Invalidate.
        /// </summary>
        protected Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }

        protected Region AreaRegion
        {
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;

        /// <summary>
        /// Curve length in pixels, recomputed by each Draw that has two or more points. GetData
        /// reads whatever the last Draw left, so it is 0 before the first draw.
        /// </summary>
        private double length = 0;
        /// <summary>
        /// Pivot of the label rotation: the first point when linePosition is 0, the last when it is
        /// 1. Labels are laid out relative to it.
        /// </summary>
        private PointF rotationPoint;

        /// <summary>
        /// Which of the nine label rectangles (1 to 9) the last HitTest on a label picked;
        /// MoveHandleTo shifts only that one, and 0 shifts none.
        /// </summary>
        private int moveKb;

        /// <summary>
        /// Copy of the pointChangeObject entry for this tool type, read at the start of each Draw;
        /// true forces the labels to be laid out again.
        /// </summary>
        private bool SavePointChange;
        /// <summary>
        /// One rectangle per label: 1 method name, 2 and 3 unit strings, 4 and 5 pixel start X/Y, 6
        /// and 7 physical start X/Y, 8 pixel length, 9 physical length. They hold positions in the
        /// rotated label space, and a label not in the properties list gets an empty rectangle.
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
        /// <summary>
        /// Anchor for dragging labels. Draw sets it to the rotation point during layout, HitTest
        /// sets it to the hit position passed through SetOffsetAfterRotation, and MoveHandleTo
        /// moves the chosen label by the distance from it. GetHandle returns it as the last handle.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// While true, Draw recomputes label positions. It is cleared after a draw only when
        /// configurationFile is set; otherwise every draw resets the label locations.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set by the loading constructor and by Draw when it falls back to
        /// drawingPropertiesListClone; it is what lets Draw clear pointChange.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// drawingPropertiesList is fetched from drawingProperties by tool type on every Draw;
        /// drawingPropertiesListClone holds the list handed over by Clone and is used when that
        /// lookup finds nothing.
        /// </summary>
        private string[] drawingPropertiesList, drawingPropertiesListClone;
        /// <summary>
        /// Set by MouseUp and by dragging a point handle; while true, Draw lays the labels out
        /// again. In this class only MouseUp(false) clears it.
        /// </summary>
        public bool mouseUpPointChange = false;
        /// <summary>
        /// Label rotation in degrees as passed to RotateAt, computed in Draw and reused by HitTest
        /// and MoveHandleTo together with rotationPoint.
        /// </summary>
        private double angle;

        private MeasureCurveLineStyleModel measureStyleModel;
        /// <summary>
        /// Write-only; Draw and CreateObjects read the backing field, and GetStyle returns it.
        /// </summary>
        public MeasureCurveLineStyleModel MeasureStyleModel
        {
            set { measureStyleModel = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="clone"></param>
        public MeasureCurveLine(ISurfaceBox surfaceBox, int x1, int y1, bool clone) :
            base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCurveLine;

            // GetPxPerUnit must return at least three strings: [0] is parsed as a MeasurementUnit
            // name, and Enum.Parse throws on an unknown one; [1] becomes unitString and [2]
            // becomes unit.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];

            this.measureStyleModel = surfaceBox.GetMeasureStyleModel().measureCurveLine;
            pointArray = new List<PointF>();
            startPoint.X = x1;
            startPoint.Y = y1;
            // Clone passes false and then copies every point itself, so the first point is not
            // added twice.
            if (clone) pointArray.Add(new Point(x1, y1));
            // unitLength is the factor from pixels to the current unit. If the unit has no entry,
            // TryGetValue leaves it 0 and every physical value comes out as 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// Rebuilds a curve from saved points and a style model without calling base(surfaceBox) or
        /// Initialize. The list is deep-copied, so the caller's points stay independent, and an
        /// empty list throws at points[0]. configurationFile is set so that the first Draw clears
        /// pointChange once the labels are laid out.
        /// </summary>
        public MeasureCurveLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCurveLine;
            this.ISurfaceBox = surfaceBox;
            this.measureStyleModel = (MeasureCurveLineStyleModel)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            this.startPoint = points[0];

            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            configurationFile = true;
        }


        /// <summary>
        /// Goes through the first constructor with clone false, so the new list starts empty and
        /// receives every point here. The constructor's startPoint uses the first point truncated
        /// to int. The clone gets the current properties list as its fallback; this is the same
        /// array, not a copy.
        /// </summary>
        public override DrawObject Clone()
        {
            MeasureCurveLine cl = new MeasureCurveLine(this.ISurfaceBox, (int)pointArray[0].X, (int)pointArray[0].Y, false);
            cl.ISurfaceBox = this.ISurfaceBox;
            if (drawingPropertiesList != null)
                cl.drawingPropertiesListClone = drawingPropertiesList;
            foreach (var _var in pointArray)
            {
                cl.pointArray.Add(_var);
            }
            FillDrawObjectFields(cl);
            return cl;
        }

        /// <summary>
        /// Targets another surface box through the loading constructor, which deep-copies the
        /// points and sets configurationFile. Units and unitLength come from the new box.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureCurveLine cl = new MeasureCurveLine(surfaceBox, GetPoints(), this.measureStyleModel, null);
            if (drawingPropertiesList != null)
                cl.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(cl);
            return cl;
        }

        /// <summary>
        /// Refreshes the shared data dictionary in place, overwriting or adding each key, and
        /// returns that same dictionary. Both lengths use the length field left by the last Draw.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            if (data.ContainsKey(MeasureAttributes.MeasureMethod)) data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.CurveLength.Text");
            else data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.CurveLength.Text"));
            
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN)) data[MeasureAttributes.MeasureUnitCN] = this.unitString;
            else data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN)) data[MeasureAttributes.MeasureUnitEN] = this.unit;
            else data.Add(MeasureAttributes.MeasureUnitEN, unit);
            
            if (data.ContainsKey(MeasureAttributes.PixelStartX)) data[MeasureAttributes.PixelStartX] = this.startPoint.X;
            else data.Add(MeasureAttributes.PixelStartX, this.startPoint.X);
           
            if (data.ContainsKey(MeasureAttributes.PixelStartY)) data[MeasureAttributes.PixelStartY] = this.startPoint.Y;
            else data.Add(MeasureAttributes.PixelStartY, this.startPoint.Y);


            // Physical coordinates are pixel values times unitLength, rounded to decimalPlaces.
            // They are stored as numbers, while the physical length below is stored as a padded
            // string.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX)) data[MeasureAttributes.PhysicalStartX] = Math.Round(this.startPoint.X * this.unitLength, decimalPlaces);
            else data.Add(MeasureAttributes.PhysicalStartX, Math.Round(this.startPoint.X * this.unitLength, decimalPlaces));
           
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY)) data[MeasureAttributes.PhysicalStartY] = Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces);
            else data.Add(MeasureAttributes.PhysicalStartY, Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces));
            
            if (data.ContainsKey(MeasureAttributes.PixelLength)) data[MeasureAttributes.PixelLength] = Math.Round(this.length, decimalPlaces);
            else data.Add(MeasureAttributes.PixelLength, Math.Round(this.length, decimalPlaces));
            // Pads the physical length to decimalPlaces digits after the '.'. With decimalPlaces
            // 2, 3 becomes "3.00" and 3.5 becomes "3.50"; a value that already has enough digits
            // is left alone, and with decimalPlaces 0 nothing is added.
            string s = Math.Round(this.length * this.unitLength, decimalPlaces).ToString();
            if (s.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0) s += ".";
                    s += "0";
                }
            }
            else
            {
                // x counts the digits after the point: for "3.5", 3 - 1 - 1 = 1, so one zero is
                // appended when two places are needed.
                int x = s.Length - s.IndexOf(".") - 1;
                if (x < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - x; i++)
                    {
                        s += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalLength)) data[MeasureAttributes.PhysicalLength] = s;
            else data.Add(MeasureAttributes.PhysicalLength, s);
           

           
            return data;
        }

        /// <summary>
        /// Draws nothing until the curve has two points. Labels are drawn under a rotated copy of
        /// the transform, which is then restored before the curve is drawn, so only the text is
        /// rotated. Label locations are recomputed only when a change flag is set; otherwise the
        /// rectangles keep their dragged locations and only their sizes are refreshed.
        /// </summary>
        public override void Draw(Graphics g)
        {
            // Both lookups are keyed by tool type; a missing key leaves drawingPropertiesList null
            // and SavePointChange false.
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);

            if (pointArray.Count >= 2)
            {
                // Falls back to the list handed over by Clone when the shared table has none for
                // this tool, and sets configurationFile so pointChange is cleared after this draw.
                if (drawingPropertiesList == null)
                {
                    drawingPropertiesList = drawingPropertiesListClone;
                    configurationFile = true;
                }
                // Graphics.Transform returns a copy, so lastMatrix keeps the original for
                // restoring while matrix is rotated.
                Matrix lastMatrix = g.Transform;
                Matrix matrix = g.Transform;

                // The third point of each Angle call takes the first point's X and the second's Y,
                // forming the right-angle corner of a triangle with the segment. linePosition 0
                // uses the first segment and 1 the last; any other value keeps angle and
                // rotationPoint from the previous draw.
                if (measureStyleModel.linePosition == 0)
                {
                    angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));
                    rotationPoint = pointArray[0];
                }
                else if (measureStyleModel.linePosition == 1)
                {
                    angle = BasicCalculationHelper.Angle(pointArray[pointArray.Count - 2], pointArray[pointArray.Count - 1], new PointF(pointArray[pointArray.Count - 2].X, pointArray[pointArray.Count - 1].Y));
                    rotationPoint = pointArray[pointArray.Count - 1];
                }

                // For 90 or more, the angle is taken again with the segment ends swapped. The
                // rotation still pivots on the rotationPoint chosen above.
                if (angle < 90)
                {
                    matrix.RotateAt(((float)angle), new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = matrix;
                }
                else 
                {
                    if (measureStyleModel.linePosition == 0)
                    { 
                        angle = BasicCalculationHelper.Angle(pointArray[1],pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    }
                    else if (measureStyleModel.linePosition == 1)
                    {
                        angle = BasicCalculationHelper.Angle(pointArray[pointArray.Count - 1], pointArray[pointArray.Count - 2], new PointF(pointArray[pointArray.Count - 1].X, pointArray[pointArray.Count - 2].Y));
                    }
                    matrix.RotateAt(((float)angle), new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = matrix;
                }

                SizeF sizeF = new SizeF();
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Font font = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                Brush brush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                // The pen's DashStyle is the style model's integer lineStyle cast to the enum.
                Pen pen = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth);//线宽
                pen.DashStyle = (DashStyle)measureStyleModel.lineStyle;//线的形状

                if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute)
                {
                    // Layout stacks the chosen labels downward from the pivot in a fixed order:
                    // pixel length, physical length, method, units, then start coordinates, each
                    // centred on the pivot's X. With fontSize 12 and lineWidth 3, fullHeight is 18
                    // and space is 2, so two labels land 2 and 20 pixels below the pivot.
                    int fullHeight = measureStyleModel.fontSize + measureStyleModel.fontSize / 2; //行高
                    int space = measureStyleModel.lineWidth * 2 / 3;  //距离线间距
                    int frontSpace = space; //当前间距
                    // Resetting pointL here puts the label handle at the pivot after each layout.
                    pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                    if (drawingPropertiesList != null)
                    {
                        // Only Location is set during layout; width and height are filled in when
                        // the labels are drawn below.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(this.length, decimalPlaces).ToString() + "px", font);
                            rectangleF8.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                        {
                            // Uses the same padding as GetData, so the measured text matches the
                            // drawn text.
                            string s = Math.Round(this.length * this.unitLength, decimalPlaces).ToString();
                            if (s.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0) s += ".";
                                    s += "0";
                                }
                            }
                            else
                            {
                                int x = s.Length - s.IndexOf(".") - 1;
                                if (x < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - x; i++)
                                    {
                                        s += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString( s + unit, font);
                            rectangleF9.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CurveLength.Text") ?? "", font);
                            rectangleF1.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString(unitString ?? "", font);
                            rectangleF2.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString(unit ?? "", font);
                            rectangleF3.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            sizeF = g.MeasureString(startPoint.X.ToString() ?? "", font);
                            rectangleF4.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            sizeF = g.MeasureString(startPoint.Y.ToString() ?? "", font);
                            rectangleF5.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(this.startPoint.X * this.unitLength, decimalPlaces).ToString() ?? "", font);
                            rectangleF6.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces).ToString() ?? "", font);
                            rectangleF7.Location = new Point(((int)rotationPoint.X - ((int)sizeF.Width) / 2), ((int)rotationPoint.Y + frontSpace));
                            frontSpace += fullHeight;
                        }
                    }
                }

                // Length is computed after the layout above, so the text widths used for centring
                // come from the previous draw's length, which is 0 on the first draw.
                length = BasicCalculationHelper.curveLength(pointArray.ToArray());//距离计算

                // Each listed label is measured again and drawn into its rectangle. A label
                // missing from the list gets an empty rectangle, which also discards its dragged
                // position.
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CurveLength.Text") ?? "", font);
                        rectangleF1.Width = sizeF.Width;
                        rectangleF1.Height = sizeF.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.CurveLength.Text") ?? "", font, brush, rectangleF1);
                    }
                    else
                    {
                        rectangleF1 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        sizeF = g.MeasureString(unitString ?? "", font);
                        rectangleF2.Width = sizeF.Width;
                        rectangleF2.Height = sizeF.Height;
                        g.DrawString(unitString ?? "", font, brush, rectangleF2);
                    }
                    else
                    {
                        rectangleF2 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        sizeF = g.MeasureString(unit ?? "", font);
                        rectangleF3.Width = sizeF.Width;
                        rectangleF3.Height = sizeF.Height;
                        g.DrawString(unit ?? "", font, brush, rectangleF3);
                    }
                    else
                    {
                        rectangleF3 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                    {
                        sizeF = g.MeasureString(startPoint.X.ToString() ?? "", font);
                        rectangleF4.Width = sizeF.Width;
                        rectangleF4.Height = sizeF.Height;
                        g.DrawString(startPoint.X.ToString() ?? "", font, brush, rectangleF4);
                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                    {
                        sizeF = g.MeasureString(startPoint.Y.ToString() ?? "", font);
                        rectangleF5.Width = sizeF.Width;
                        rectangleF5.Height = sizeF.Height;
                        g.DrawString(startPoint.Y.ToString() ?? "", font, brush, rectangleF5);
                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(this.startPoint.X * this.unitLength, decimalPlaces).ToString() ?? "", font);
                        rectangleF6.Width = sizeF.Width;
                        rectangleF6.Height = sizeF.Height;
                        g.DrawString(Math.Round(this.startPoint.X * this.unitLength, decimalPlaces).ToString() ?? "", font, brush, rectangleF6);
                    }
                    else
                    {
                        rectangleF6 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces).ToString() ?? "", font);
                        rectangleF7.Width = sizeF.Width;
                        rectangleF7.Height = sizeF.Height;
                        g.DrawString(Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces).ToString() ?? "", font, brush, rectangleF7);
                    }
                    else
                    {
                        rectangleF7 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(this.length, decimalPlaces).ToString() + "px", font);
                        rectangleF8.Width = sizeF.Width;
                        rectangleF8.Height = sizeF.Height;
                        g.DrawString(Math.Round(this.length, decimalPlaces).ToString() + "px", font, brush, rectangleF8);
                    }
                    else
                    {
                        rectangleF8 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                    {
                        string s = Math.Round(this.length * this.unitLength, decimalPlaces).ToString();
                        if (s.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0) s += ".";
                                s += "0";
                            }
                        }
                        else
                        {
                            int x = s.Length - s.IndexOf(".") - 1;
                            if (x < decimalPlaces)
                            {
                                for (int i = 0; i < decimalPlaces - x; i++)
                                {
                                    s += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(s + unit, font);
                        rectangleF9.Width = sizeF.Width;
                        rectangleF9.Height = sizeF.Height;
                        g.DrawString(s + unit, font, brush, rectangleF9);
                    }
                    else
                    {
                        rectangleF9 = new RectangleF();
                    }
                }

                // Restores the unrotated transform so the curve is drawn in image coordinates;
                // DrawCurve draws a cardinal spline through every point.
                g.Transform = lastMatrix;
                g.DrawCurve(pen, pointArray.ToArray());
                pen.Dispose();
                matrix.Dispose();
                // pointChange is cleared only for configured objects. The mouseUpAttribute flag
                // and this tool's pointChangeObject entry are consumed by every draw that has two
                // or more points.
                if (configurationFile)
                    pointChange = false;
                mouseUpAttribute = false;
                pointChangeObject.Remove(drawToolType);
            }

        }

        /// <summary>
        /// Records the button state; while it is true, every Draw lays the labels out again.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }

        /// <summary>
        /// 添加新的坐标点
        /// </summary>
        /// <param name="point"></param>
        public void AddPoint(Point point)
        {
            // Neither invalidates the cached hit region nor recomputes length; Draw recomputes
            // length on its next call.
            pointArray.Add(point);
        }

        /// <summary>
        /// One handle per point, plus a last handle for dragging labels that GetHandle places at
        /// pointL.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return (pointArray.Count + 1);
            }
        }

        /// <summary>
        /// Out-of-range numbers are clamped. With four points, 0 gives point 1, 7 gives point 4,
        /// and 5 gives pointL.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > (pointArray.Count) && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
                return pointL;

            return pointArray[handleNumber - 1];
        }

        /// <summary>
        /// Every handle shares the base handleCursor.
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// Applies the same clamping as GetHandle. A point handle replaces that vertex, and handle
        /// 1 also shifts every label by the distance from rotationPoint to the new point. The label
        /// handle moves only the label picked by the last HitTest.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > (pointArray.Count) && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
            {
                // The mouse point goes through SetOffsetAfterRotation with the same pivot and
                // angle that HitTest used for pointL, so both ends of the delta are computed
                // alike.
                point = SetOffsetAfterRotation(point, rotationPoint, angle);
                // The chosen rectangle moves by the step since pointL; pointL then advances, so
                // the next call adds only the new step. When moveKb is 0 nothing moves, but pointL
                // still advances.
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
                pointL = point;
            }
            else
            {
                // Dragging a vertex forces the next Draw to lay the labels out again.
                mouseUpPointChange = true;
                if (handleNumber == 1)
                {
                    rectangleF1.Offset(point.X-rotationPoint.X, point.Y-rotationPoint.Y);
                    rectangleF2.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF3.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF4.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF5.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF6.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF7.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF8.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                    rectangleF9.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
                }

                pointArray[handleNumber - 1] = point;
            }
            // Invalidate drops the cached hit region, so the next PointInObject or IntersectsWith
            // rebuilds it from the new points.
            startPoint = pointArray[0];
            Invalidate();
        }

        /// <summary>
        /// Deltas are converted with UnscaleScalar. The points, the label anchor and all nine label
        /// rectangles move by the same amount, so the labels keep their place relative to the
        /// curve.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int iLen = pointArray.Count;
            for (int i = 0; i < iLen; i++)
            {
                var pointNew = new PointF(this.pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX),
                    pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = pointNew;
            }
            startPoint = pointArray[0];
            int x = this.ISurfaceBox.UnscaleScalar(deltaX);
            int y = this.ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += x;
            pointL.Y += y;
            rectangleF1.Offset(x,y);
            rectangleF2.Offset(x, y);
            rectangleF3.Offset(x, y);
            rectangleF4.Offset(x, y);
            rectangleF5.Offset(x, y);
            rectangleF6.Offset(x, y);
            rectangleF7.Offset(x, y);
            rectangleF8.Offset(x, y);
            rectangleF9.Offset(x, y);
            Invalidate();
        }

        /// <summary>
        /// Hit-testing uses the bounding rectangle of the points, not the curve stroke, or, when
        /// that rectangle is flat in one direction, the points' polyline widened by the line width;
        /// the result is cached until Invalidate.
        /// </summary>
        protected virtual void CreateObjects()
        {
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            RectangleF boundingBox = GetBoundingBox();
            // The test is true when both sides are positive or both are zero, so a curve whose
            // points all coincide gets a zero-size rectangle. A purely horizontal or vertical set
            // of points takes the widened-polyline branch.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                // The pen is kept in AreaPen so Invalidate can dispose it.
                AreaPen = new Pen(Color.Black, measureStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();

            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// Disposes and clears all three cached objects; calling it again when they are already
        /// null does nothing.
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
        /// Fills each point handle black and the last, label handle with a transparent brush, so
        /// that handle is still checked by HitTest but is not visible.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;
            var brush = new SolidBrush(Color.Black);
            //填充小方块
            for (int handle = 1; handle <= HandleCount; handle++)
            {
                if (handle == HandleCount) brush = new SolidBrush(Color.Transparent);
                g.FillRectangle(brush, GetHandleRectangle(handle));
            }

            brush.Dispose();
            RectangleF rect = GetBoundingBox();
        }

        /// <summary>
        /// Point and label handles are checked only when the object is selected: handles first,
        /// then labels 1 to 9, and the first match wins. A label hit returns Count+1, stores the
        /// label in moveKb and stores the mapped start in pointL, ready for MoveHandleTo. Otherwise
        /// 0 means inside the body and -1 means a miss.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int handle = 1; handle <= HandleCount; handle++)
                {
                    if (GetHandleRectangle(handle).Contains(point))
                        return handle;
                }
                if (GetRectanglePosition(rectangleF1, point, rotationPoint,angle))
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
                if (GetRectanglePosition(rectangleF6, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 6;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF7, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 7;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF8, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 8;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF9, point, rotationPoint, angle))
                {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 9;
                    return pointArray.Count + 1;
                }
            }
            if (PointInObject(point))
                return 0;

            return -1;
        }

        protected override bool PointInObject(Point point)
        {
            // Builds the cached region on demand before testing.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }


        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Uses the same cached region; Region.IsVisible returns true when any part of the
            // rectangle lies inside it.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Takes the min and max over all points. An empty list gives an all-zero rectangle at the
        /// origin, and a single point gives a zero-size rectangle at that point.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            float x1=0;
            float x2=0;
            float y1=0;
            float y2=0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    x1 = x2=pointArray[i].X;
                    y1 = y2 = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X>x2) x2=pointArray[i].X;
                    if(pointArray[i].X<x1)x1=pointArray[i].X;
                    if (pointArray[i].Y>y2) y2=pointArray[i].Y;
                    if (pointArray[i].Y<y1)y1=pointArray[i].Y;
                }
            }
            return new RectangleF(x1, y1, x2 - x1, y2 - y1);
        }

        internal void setNextPoint(Point p)
        {
            // Same as AddPoint, so the cached hit region is not invalidated here either.
            AddPoint(p);
        }

        internal void setEndPoint(Point p)
        {
            // Records only endPoint; the curve's points and length are unchanged.
            endPoint = p;
        }

        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy; Clone(ISurfaceBox) relies on the loading
            // constructor to copy it.
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            // Returns the style object held here, so changes made to it show on the next Draw.
            return measureStyleModel;
        }
    }
}
