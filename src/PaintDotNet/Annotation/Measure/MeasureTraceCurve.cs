/*
 * Freehand-curve length measurement annotation. It keeps a polyline of pixel points and draws it
 * using the surface box's trace-curve style. Draw sums the segment lengths into Length and lays
 * out up to nine text labels in a frame rotated to follow the first or last segment. GetData
 * reports that cached Length and the start point, in pixels and in physical units (pixels times
 * unitLength). HitTest, MoveHandleTo and Move share moveKb, pointL, rotationPoint, angle and the
 * nine label rectangles, so a label grabbed in HitTest is the one dragged in MoveHandleTo. The hit
 * region is the point list's bounding box, built lazily and thrown away by Invalidate after every
 * move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;

namespace PaintDotNet.Annotation.Measure {
    /// <summary>
    /// Handles 1..pointArray.Count are the curve points. Handle Count+1 is an extra, invisible
    /// handle that drags whichever label HitTest last found under the mouse.
    /// </summary>
    public class MeasureTraceCurve : MeasureDrawObject {
        #region Fields

        //自由曲线测量点
        private List<PointF> pointArray;
        /// 旋转点
        private PointF rotationPoint;
        /// <summary>
        /// Index 1-9 of the label rectangle that HitTest last hit. MoveHandleTo reads it to choose
        /// which rectangle to offset, so HitTest must run before a label drag.
        /// </summary>
        private int moveKb; //移动矩形角标
        /// <summary>
        /// Loaded from pointChangeObject for this tool type at the start of each Draw. It is one of
        /// the flags that force the label positions to be recomputed.
        /// </summary>
        private bool SavePointChange; //保存自由曲线测量点
        /// <summary>
        /// Names of the MeasureAttributes to show as labels, looked up from drawingProperties on
        /// every Draw. While it is null, no label is positioned or drawn.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// List handed over by Clone. Draw falls back to it when drawingProperties has no entry and
        /// the curve has more than two points.
        /// </summary>
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// Rotation in degrees applied around rotationPoint when labels are drawn. HitTest and
        /// MoveHandleTo pass the same value to map mouse points into that rotated frame.
        /// </summary>
        private double angle; //旋转角度
        /// <summary>
        /// Style (colors, font, line width and dash, linePosition) taken from the surface box's
        /// measure style model. Draw and GetStyle use it.
        /// </summary>
        MeasureStyleModel.MeasureTraceCurve measureTraceCurve;

        /// <summary>
        /// Cached outline of the bounding box. CreateObjects builds it on demand and Invalidate
        /// disposes it.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        /// <summary>
        /// Region built from AreaPath. PointInObject and IntersectsWith use it for hit testing.
        /// </summary>
        private Region areaRegion = null;

        //线段长度
        private double Length = 0;

        /// <summary>
        /// Label rectangles, in the rotated label frame: 1 measure method, 2 unit CN, 3 unit EN,
        /// 4/5 pixel start X/Y, 6/7 physical start X/Y, 8 pixel length, 9 physical length. Draw
        /// sets their locations and sizes and resets them to empty when a label is not shown.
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
        /// <summary>
        /// Anchor for label dragging. Draw resets it to rotationPoint truncated to ints, and
        /// HitTest sets it to the grab point mapped into the label frame. MoveHandleTo then moves
        /// it to each new drag point, so every call offsets a label only by the latest step.
        /// GetHandle also returns it as the extra handle.
        /// </summary>
        Point pointL = new Point();

        /// <summary>
        /// While true, each Draw recomputes label positions. Draw clears it after drawing when
        /// configurationFile is set, so loaded labels keep their positions on later redraws.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set by the loading constructor, or by Draw when it falls back to
        /// drawingPropertiesListClone. It makes Draw clear pointChange after a draw.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Set by MouseUp, and by MoveHandleTo when a curve point moves. Either way the next Draw
        /// re-lays the labels.
        /// </summary>
        public bool mouseUpPointChange = false;
        /// <summary>
        /// Draw does nothing while this is false. The loading constructor and both Clone methods
        /// set it to true.
        /// </summary>
        public bool moved = false;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// 无参无行数构造方法
        /// </summary>
        public MeasureTraceCurve() {
            // No surface box is given here, so the style and unit fields stay unset. Because moved
            // stays false, Draw draws nothing until moved is set.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureTraceCurve;

            pointArray = new List<PointF>();
            Initialize();
        }

        /// <summary>
        /// 用两个点坐标 
        /// </summary>
        /// <param name="x1">pixel</param>
        /// <param name="y1">pixel</param>
        /// <param name="x2">pixel</param>
        /// <param name="y2">pixel</param>
        public MeasureTraceCurve(ISurfaceBox surfaceBox, float x1, float y1, float x2, float y2) : base(surfaceBox) {
            // Starts the curve with exactly two points, (x1,y1) and (x2,y2). startPoint is the
            // first of them.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureTraceCurve;

            pointArray = new List<PointF>();
            pointArray.Add(new PointF(x1, y1));
            pointArray.Add(new PointF(x2, y2));

            startPoint = new PointF(x1, y1);
            measureTraceCurve = ISurfaceBox.GetMeasureStyleModel().measureTraceCurve;

            // GetPxPerUnit supplies three strings: index 0 is parsed as a MeasurementUnit name
            // (Enum.Parse throws if it does not match), index 1 becomes unitString and index 2
            // becomes unit. unitLength is the physical size of one pixel in that unit and scales
            // every physical value.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// 从配置文件中加载
        /// </summary>
        /// <param name="points"></param>
        public MeasureTraceCurve(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, Object content) : base(surfaceBox) {
            // Builds a curve from saved points. points must hold at least one point because
            // startPoint reads points[0], and Draw later needs at least two.
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureTraceCurve;
            // Set so the restored curve draws on the first render without waiting for a user edit.
            moved = true;
            pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            startPoint = points[0];
            // The style comes from the surface box, not from the parentStyleModel argument.
            measureTraceCurve = ISurfaceBox.GetMeasureStyleModel().measureTraceCurve;

            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Makes the first Draw lay out the labels and then clear pointChange, so later redraws
            // keep their positions.
            configurationFile = true;
            Initialize();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Get the graphics path that is used to draw the edge of the DrawObject
        /// </summary>
        protected GraphicsPath AreaPath {
            get { return areaPath; }
            set { areaPath = value; }
        }

        /// <summary>
        /// Gets or creates the pen used to draw the area
        /// </summary>
        protected Pen AreaPen {
            get { return areaPen; }
            set { areaPen = value; }
        }

        /// <summary>
        /// Get the graphics path that is used to create the actual small
        /// clickable handles
        /// </summary>
        protected Region AreaRegion {
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The two-point constructor supplies the surface box, the units and the style. Its two
        /// seeded points are then cleared and replaced with this curve's points; PointF is a
        /// struct, so each element added is an independent value.
        /// </summary>
        public override DrawObject Clone() {
            //创建一个新对象
            MeasureTraceCurve obj = new MeasureTraceCurve(ISurfaceBox, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
            //清除掉自动生成的点
            obj.pointArray.Clear();
            //添加需要表述的点
            foreach (PointF pf in pointArray) {
                obj.pointArray.Add(pf);
            }
            // The clone shares this label-name array by reference. Its Draw uses it only when
            // drawingProperties has no entry for this tool type.
            if (drawingPropertiesList != null)
                obj.drawingPropertiesListClone = drawingPropertiesList;
            obj.moved = true;
            FillDrawObjectFields(obj);
            return obj;
        }

        /// <summary>
        /// Goes through the loading constructor, so units and unit length come from the target
        /// surface box and configurationFile is set on the copy. The points passed in are this
        /// object's live list from GetPoints.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox) {
            MeasureTraceCurve newObejct = new MeasureTraceCurve(surfaceBox, GetPoints(), measureTraceCurve, null);
            if (drawingPropertiesList != null)
                newObejct.drawingPropertiesListClone = drawingPropertiesList;
            newObejct.moved = true;
            FillDrawObjectFields(newObejct);
            return newObejct;
        }

        /// <summary>
        /// 添加指标参数
        /// </summary>
        public override Dictionary<System.Enum, object> GetData() {
            // Each key is overwritten if present and added otherwise. Repeated calls therefore
            // update one entry per attribute instead of throwing on duplicate keys.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.CurveLength.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.CurveLength.Text"));

            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);

            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);

            if (data.ContainsKey(MeasureAttributes.PixelStartX))
                data[MeasureAttributes.PixelStartX] = startPoint.X;
            else
                data.Add(MeasureAttributes.PixelStartX, startPoint.X);

            if (data.ContainsKey(MeasureAttributes.PixelStartY))
                data[MeasureAttributes.PixelStartY] = startPoint.Y;
            else
                data.Add(MeasureAttributes.PixelStartY, startPoint.Y);

            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round((startPoint.X * unitLength), decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round((startPoint.X * unitLength), decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round((startPoint.Y * unitLength), decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round((startPoint.Y * unitLength), decimalPlaces));

            // Length is only computed in Draw, so these values reflect the most recent render.
            if (data.ContainsKey(MeasureAttributes.PixelLength))
                data[MeasureAttributes.PixelLength] = Math.Round(Length, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelLength, Math.Round(Length, decimalPlaces));

            // Pads the physical length to exactly decimalPlaces digits after the point. With
            // decimalPlaces 2: 50 becomes "50.00", and 1.5 becomes "1.5" with index 1, so one zero
            // is added to give "1.50". Strings that already have enough digits are left as they
            // are.
            string symbolDouble = Math.Round((Length * unitLength), decimalPlaces).ToString();
            if (symbolDouble.IndexOf(".") == -1) {
                for (int i = 0; i < decimalPlaces; i++) {
                    if (i == 0)
                        symbolDouble = symbolDouble + ".";
                    symbolDouble = symbolDouble + "0";
                }
            } else {
                int index = symbolDouble.Length - symbolDouble.IndexOf(".") - 1;
                if (index < decimalPlaces) {
                    for (int i = 0; i < (decimalPlaces - index); i++) {
                        symbolDouble = symbolDouble + "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalLength))
                data[MeasureAttributes.PhysicalLength] = symbolDouble;
            else
                data.Add(MeasureAttributes.PhysicalLength, symbolDouble);
            return data;
        }

        /// <summary>
        /// Render the DrawObject to a given Graphics surface
        /// </summary>
        /// <param name="g">The Graphics surface to render onto</param>
        public override void Draw(Graphics g) {
            // Everything, including the Length update and the label layout, is skipped until moved
            // is true.
            if (moved) {
                //获取对应需要显示的几何属性值
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                SizeF size = new SizeF();
                // The font, brush, pen and dash style are created from measureTraceCurve on every
                // call, so style changes show up on the next redraw.
                Font font = new Font(measureTraceCurve.font, measureTraceCurve.fontSize);
                Brush brush = new SolidBrush(Color.FromArgb(measureTraceCurve.textColor));
                Pen pen = new Pen(Color.FromArgb(measureTraceCurve.lineColor), measureTraceCurve.lineWidth);
                pen.DashStyle = (DashStyle)measureTraceCurve.lineStyle;
                //Matrix to save the initial transform for followup calculations.
                Matrix transform = g.Transform;
                Matrix rotateMatrix = g.Transform;
                float oldX = 0, oldY = 0;
                g.SmoothingMode = SmoothingMode.AntiAlias; //消除锯齿

                float curX, curY;
                PointF ptk0 = new PointF();
                PointF ptk1 = new PointF();
                IEnumerator<PointF> etNew = pointArray.GetEnumerator();
                // With more than two points and no label list configured, the list handed over by
                // Clone is used instead. configurationFile is set so the positions computed on
                // this pass are kept afterwards.
                if (pointArray.Count > 2) {
                    if (drawingPropertiesList == null) {
                        drawingPropertiesList = drawingPropertiesListClone;
                        configurationFile = true;
                    }
                    ptk0 = pointArray[0];
                    ptk1 = pointArray[1];
                }
                // Draws each consecutive segment and adds up their lengths. For example,
                // (0,0),(3,4),(3,10) gives 5 + 6 = 11 px. A single point draws nothing and leaves
                // length at 0.
                if (etNew.MoveNext()) {
                    oldX = etNew.Current.X;
                    oldY = etNew.Current.Y;
                }
                double length = 0;
                while (etNew.MoveNext()) {
                    curX = etNew.Current.X;
                    curY = etNew.Current.Y;
                    g.DrawLine(pen, oldX, oldY, curX, curY);
                    length += BasicCalculationHelper.GetDistance(new PointF(oldX, oldY), new PointF(curX, curY), 4);

                    oldX = curX;
                    oldY = curY;
                }
                Length = length;

                // linePosition 0 anchors the labels at the first point using the first segment;
                // linePosition 1 anchors them at the last point using the last segment. The third
                // point passed to Angle, with the first end's X and the second end's Y, forms a
                // right triangle with the segment. Both branches index two points, so the curve
                // needs at least two.
                if (measureTraceCurve.linePosition == 0) {
                    angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));
                    rotationPoint = pointArray[0];
                } else if (measureTraceCurve.linePosition == 1) {
                    angle = BasicCalculationHelper.Angle(pointArray[pointArray.Count - 2], pointArray[pointArray.Count - 1], new PointF(pointArray[pointArray.Count - 2].X, pointArray[pointArray.Count - 1].Y));
                    rotationPoint = pointArray[pointArray.Count - 1];
                }

                // Below 90 the angle is used directly. Otherwise it is recomputed with the
                // segment's ends swapped and the corner point adjusted to match, while the
                // rotation center stays the same anchor point.
                if (angle < 90) {
                    rotateMatrix.RotateAt((float)angle, new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = rotateMatrix;
                } else {
                    if (measureTraceCurve.linePosition == 0) {
                        angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    } else if (measureTraceCurve.linePosition == 1) {
                        angle = BasicCalculationHelper.Angle(pointArray[pointArray.Count - 1], pointArray[pointArray.Count - 2], new PointF(pointArray[pointArray.Count - 1].X, pointArray[pointArray.Count - 2].Y));
                    }
                    rotateMatrix.RotateAt((float)angle, new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = rotateMatrix;
                }

                // Label positions are recomputed when any of pointChange, SavePointChange or
                // mouseUpPointChange is true, or when mouseUpAttribute is set. Otherwise the
                // previous locations, including any the user dragged, are kept.
                if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute) {
                    // Row pitch is 1.5 × the font size, and the first row sits lineWidth×2/3 below
                    // the anchor, using integer math. With fontSize 12 and lineWidth 3, d = 18 and
                    // pix = 2, so rows start at anchor.Y + 2, + 20, + 38 and so on.
                    int d = measureTraceCurve.fontSize + measureTraceCurve.fontSize / 2;
                    int pix = measureTraceCurve.lineWidth * 2 / 3;
                    int pixTemp = pix;
                    // The drag anchor is reset to the label origin whenever labels are re-laid.
                    pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);

                    // Each shown label is centered horizontally on the anchor and takes the next
                    // row. The stacking order is pixel length, physical length, method, unit CN,
                    // unit EN, pixel start X/Y, physical start X/Y, and hidden labels take no row.
                    if (drawingPropertiesList != null) {
                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString())) {
                            size = g.MeasureString(Math.Round(length, decimalPlaces) + "px", font);
                            rectangleF8.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString())) {
                            // Same padding to decimalPlaces digits as in GetData, so the width is
                            // measured on the exact text drawn below.
                            string symbolDouble = Math.Round((length * unitLength), decimalPlaces).ToString();
                            if (symbolDouble.IndexOf(".") == -1) {
                                for (int i = 0; i < decimalPlaces; i++) {
                                    if (i == 0)
                                        symbolDouble = symbolDouble + ".";
                                    symbolDouble = symbolDouble + "0";
                                }
                            } else {
                                int index = symbolDouble.Length - symbolDouble.IndexOf(".") - 1;
                                if (index < decimalPlaces) {
                                    for (int i = 0; i < (decimalPlaces - index); i++) {
                                        symbolDouble = symbolDouble + "0";
                                    }
                                }
                            }
                            size = g.MeasureString(symbolDouble + unit, font);
                            rectangleF9.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString())) {
                            size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CurveLength.Text") ?? "", font);
                            rectangleF1.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString())) {
                            size = g.MeasureString(unitString ?? "", font);
                            rectangleF2.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString())) {
                            size = g.MeasureString(unit ?? "", font);
                            rectangleF3.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString())) {
                            size = g.MeasureString(startPoint.X.ToString() ?? "", font);
                            rectangleF4.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString())) {
                            size = g.MeasureString(startPoint.Y.ToString() ?? "", font);
                            rectangleF5.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString())) {
                            size = g.MeasureString((Math.Round((startPoint.X * unitLength), decimalPlaces)).ToString() ?? "", font);
                            rectangleF6.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }

                        if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString())) {
                            size = g.MeasureString((Math.Round((startPoint.Y * unitLength), decimalPlaces)).ToString() ?? "", font);
                            rectangleF7.Location = new Point((int)rotationPoint.X - (int)size.Width / 2, (int)rotationPoint.Y + pixTemp);
                            pixTemp = pixTemp + d;
                        }
                    }
                }

                //画出各个属性显示文本框
                if (drawingPropertiesList != null) {
                    if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString())) {
                        size = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CurveLength.Text") ?? "", font);
                        rectangleF1.Width = size.Width; rectangleF1.Height = size.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.CurveLength.Text") ?? "", font, brush, rectangleF1);
                    } else { rectangleF1 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString())) {
                        size = g.MeasureString(unitString ?? "", font);
                        rectangleF2.Width = size.Width; rectangleF2.Height = size.Height;
                        g.DrawString(unitString ?? "", font, brush, rectangleF2);
                    } else { rectangleF2 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString())) {
                        size = g.MeasureString(unit ?? "", font);
                        rectangleF3.Width = size.Width; rectangleF3.Height = size.Height;
                        g.DrawString(unit ?? "", font, brush, rectangleF3);
                    } else { rectangleF3 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString())) {
                        size = g.MeasureString(startPoint.X.ToString() ?? "", font);
                        rectangleF4.Width = size.Width; rectangleF4.Height = size.Height;
                        g.DrawString(startPoint.X.ToString() ?? "", font, brush, rectangleF4);
                    } else { rectangleF4 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString())) {
                        size = g.MeasureString(startPoint.Y.ToString() ?? "", font);
                        rectangleF5.Width = size.Width; rectangleF5.Height = size.Height;
                        g.DrawString(startPoint.Y.ToString() ?? "", font, brush, rectangleF5);
                    } else { rectangleF5 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString())) {
                        size = g.MeasureString((Math.Round((startPoint.X * unitLength), decimalPlaces)).ToString() ?? "", font);
                        rectangleF6.Width = size.Width; rectangleF6.Height = size.Height;
                        g.DrawString((Math.Round((startPoint.X * unitLength), decimalPlaces)).ToString() ?? "", font, brush, rectangleF6);
                    } else { rectangleF6 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString())) {
                        size = g.MeasureString((Math.Round((startPoint.Y * unitLength), decimalPlaces)).ToString() ?? "", font);
                        rectangleF7.Width = size.Width; rectangleF7.Height = size.Height;
                        g.DrawString((Math.Round((startPoint.Y * unitLength), decimalPlaces)).ToString() ?? "", font, brush, rectangleF7);
                    } else { rectangleF7 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString())) {
                        size = g.MeasureString(Math.Round(length, decimalPlaces) + "px", font);
                        rectangleF8.Width = size.Width; rectangleF8.Height = size.Height;
                        g.DrawString(Math.Round(length, decimalPlaces) + "px", font, brush, rectangleF8);
                    } else { rectangleF8 = new RectangleF(); }

                    if (this.drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString())) {
                        string symbolDouble = Math.Round((length * unitLength), decimalPlaces).ToString();
                        if (symbolDouble.IndexOf(".") == -1) {
                            for (int i = 0; i < decimalPlaces; i++) {
                                if (i == 0)
                                    symbolDouble = symbolDouble + ".";
                                symbolDouble = symbolDouble + "0";
                            }
                        } else {
                            int index = symbolDouble.Length - symbolDouble.IndexOf(".") - 1;
                            if (index < decimalPlaces) {
                                for (int i = 0; i < (decimalPlaces - index); i++) {
                                    symbolDouble = symbolDouble + "0";
                                }
                            }
                        }
                        size = g.MeasureString(symbolDouble + unit, font);
                        rectangleF9.Width = size.Width; rectangleF9.Height = size.Height;
                        g.DrawString(symbolDouble + unit, font, brush, rectangleF9);
                    } else { rectangleF9 = new RectangleF(); }
                }

                // Restores the unrotated transform so anything drawn afterwards on g is not
                // rotated.
                g.Transform = transform;
                pen.Dispose();
                rotateMatrix.Dispose();
                // With configurationFile set, pointChange is cleared here. Later draws then keep
                // the label positions unless another flag asks for a relayout.
                if (configurationFile) pointChange = false; //配置文件中加载，重绘时需略过一次显示
                mouseUpAttribute = false;
                // Removes this tool type's entry so the value read into SavePointChange affects
                // only this draw.
                pointChangeObject.Remove(drawToolType);
            }
        }

        /// <summary>
        /// 鼠标弹起时方法
        /// </summary>
        public override void MouseUp(bool up) {
            // Stored flag that the next Draw checks to decide whether to re-lay the labels.
            mouseUpPointChange = up;
        }

        /// <summary>
        /// 增加点
        /// </summary>
        /// <param name="point"></param>
        public void AddPoint(Point point) {
            // The Point is widened to PointF when added. The new point becomes part of the next
            // Draw's length and of the bounding box.
            pointArray.Add(point);
        }

        /// <summary>
        /// Gets the number of handles when drawing a tracker for this DrawObject
        /// </summary>
        public override int HandleCount {
            get {
                // One handle per curve point plus one for the label anchor. For example, 5 points
                // give 6 handles.
                return pointArray.Count + 1;
            }
        }

        /// <summary>
        /// Gets the location of a particular handle
        /// </summary>
        /// <param name="handleNumber">The number of the handle to retrieve
        /// the location of</param>
        /// <returns></returns>
        public override PointF GetHandle(int handleNumber) {

            // Clamps out-of-range numbers but lets Count+1 through. With 5 points, 0 becomes 1, 7
            // becomes 5, and 6 returns the label anchor pointL.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;


            if (handleNumber == pointArray.Count + 1)
                return pointL;
            else
                return pointArray[handleNumber - 1];
        }

        /// <summary>
        /// Gets the cursor to be displayed when the mouse hovers over a
        /// given handle
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        ///
        public override Cursor GetHandleCursor(int handleNumber) {
            // The same cursor is returned for every handle.
            return handleCursor;
        }

        /// <summary>
        /// Moves a particular handle to a given position
        /// </summary>
        /// <param name="point">The new location of the handle</param>
        /// <param name="handleNumber">The number of the handle to move</param>
        public override void MoveHandleTo(Point point, int handleNumber) {

            //handleNumber为点下标加一 HandleCount为矩形点个数加一（多一个旋转用）根据鼠标点击的点判断handleNumber 当handleNumber等于HandleCount时为旋转操作   

            if (handleNumber < 1)
                handleNumber = 1;
            // Same clamping as GetHandle, so only Count+1 reaches the label branch.
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;

            // Label drag. The mouse point is mapped into the rotated label frame with the same
            // rotationPoint and angle that HitTest used, and the rectangle selected by moveKb
            // moves by the step since pointL. For example, pointL (100,50) and a new point
            // (104,47) move it by (4,-3).
            if (handleNumber == pointArray.Count + 1) {

                point = SetOffsetAfterRotation(point, rotationPoint, angle); //加上偏差值

                if (moveKb == 1) rectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 2) rectangleF2.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 3) rectangleF3.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 4) rectangleF4.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 5) rectangleF5.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 6) rectangleF6.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 7) rectangleF7.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 8) rectangleF8.Offset(point.X - pointL.X, point.Y - pointL.Y);
                else if (moveKb == 9) rectangleF9.Offset(point.X - pointL.X, point.Y - pointL.Y);
                pointL = point;
            } else {
                // A curve point moved, so the next Draw recomputes the labels from the new
                // geometry.
                mouseUpPointChange = true;
                // Dragging the first point shifts every label rectangle by the distance from
                // rotationPoint to the new position.
                if (handleNumber == 1) {
                    rectangleF1.Offset(point.X - rotationPoint.X, point.Y - rotationPoint.Y);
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
            // startPoint always follows the first point. Invalidate drops the cached region
            // because the bounds may have changed.
            startPoint = pointArray[0];
            Invalidate();
        }

        /// <summary>
        /// Move the DrawObject by a given amount
        /// </summary>
        /// <param name="deltaX">Amount to move along the x-axis</param>
        /// <param name="deltaY">Amount to move along the y-axis</param>
        public override void Move(int deltaX, int deltaY) {
            // deltaX and deltaY are converted by UnscaleScalar before use. Every point, pointL and
            // all nine label rectangles move by the same amount, so the labels travel with the
            // curve.
            int ptCount = pointArray.Count;
            for (int i = 0; i < ptCount; i++) {
                PointF ptNew = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = ptNew;
            }
            startPoint = pointArray[0];

            int lDx = ISurfaceBox.UnscaleScalar(deltaX);
            int lDy = ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X = pointL.X + lDx;
            pointL.Y = pointL.Y + lDy;
            rectangleF1.Offset(lDx, lDy);
            rectangleF2.Offset(lDx, lDy);
            rectangleF3.Offset(lDx, lDy);
            rectangleF4.Offset(lDx, lDy);
            rectangleF5.Offset(lDx, lDy);
            rectangleF6.Offset(lDx, lDy);
            rectangleF7.Offset(lDx, lDy);
            rectangleF8.Offset(lDx, lDy);
            rectangleF9.Offset(lDx, lDy);
            Invalidate();
        }

        /// <summary>
        /// Determine whether the DrawObject is under the given point
        /// </summary>
        /// <param name="point">The point to check whether the DrawObject is under</param>
        public override int HitTest(Point point) {

            // Handles are only tested while the object is selected. The handle squares are checked
            // first (1..Count+1), then the label rectangles in order 1-9, in the rotated frame.
            if (Selected) {
                for (int i = 1; i <= HandleCount; i++) {
                    if (GetHandleRectangle(i).Contains(point)) {
                        return i;
                    }
                }

                // A label hit records which rectangle it was in moveKb and the mapped grab point
                // in pointL. It returns the label handle number so MoveHandleTo takes the
                // label-drag branch.
                if (GetRectanglePosition(rectangleF1, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 1;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF2, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 2;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF3, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 3;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF4, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 4;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF5, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 5;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF6, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 6;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF7, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 7;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF8, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 8;
                    return pointArray.Count + 1;
                }
                if (GetRectanglePosition(rectangleF9, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle); //设置偏移点
                    moveKb = 9;
                    return pointArray.Count + 1;
                }
            }

            // Returns 0 for a hit on the body, meaning anywhere inside the bounding box, and -1
            // for a miss.
            if (PointInObject(point))
                return 0;

            return -1; // Not Contained at all
        }

        /// <summary>
        /// Determines if a given point is within the DrawObject
        /// </summary>
        /// <param name="point">The point to check</param>
        protected override bool PointInObject(Point point) {
            // The region is the axis-aligned bounding box of the points, so clicks anywhere inside
            // it count, not only near the line.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// Determines if this Drawobject intersects a given rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public override bool IntersectsWith(Rectangle rectangle) {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Creates the graphics paths if needed (they don't already exist)
        /// </summary>
        protected virtual void CreateObjects() {

            // The path and region are built once and reused until Invalidate clears them.
            if (AreaPath != null)
                return;

            AreaPath = new GraphicsPath();

            AreaPath.AddRectangle(GetBoundingBox());

            AreaPath.CloseFigure();

            AreaRegion = new System.Drawing.Region(AreaPath);

        }

        /// <summary>
        /// Invalidates the graphics paths so the path will automatically be
        /// recreated the next time it is needed
        /// </summary>
        protected void Invalidate() {
            // Dispose of the GraphicsPath
            if (AreaPath != null) {
                // Each cached object is disposed and nulled, so CreateObjects rebuilds from the
                // current points on next use.
                AreaPath.Dispose();
                AreaPath = null;
            }

            // Dispose of the pen
            if (AreaPen != null) {
                AreaPen.Dispose();
                AreaPen = null;
            }

            // Dispose of the region
            if (AreaRegion != null) {
                AreaRegion.Dispose();
                AreaRegion = null;
            }
        }

        /// <summary>
        /// When a DrawObject is selected, displays a "tracker" around the DrawObject
        /// so the user can tell it is selected, and can then resize it
        /// </summary>
        /// <param name="g">The Graphics surface to render onto</param>
        public override void DrawTracker(Graphics g) {
            if (!Selected)
                return;

            // Point handles are filled black. The last handle, the label anchor, is filled
            // transparent, so it stays hit-testable but invisible.
            SolidBrush brush = new SolidBrush(Color.Black);

            for (int i = 1; i <= HandleCount; i++) {
                if (i == HandleCount) brush = new SolidBrush(Color.Transparent); //不显示旋转点
                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();
        }

        /// <summary>
        /// Returns the bounding box
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox() {
            RectangleF rectangleF;
            float left = 0, right = 0, top = 0, bottom = 0;
            // The first point seeds all four edges and the later points widen them. An empty list
            // gives an empty rectangle at the origin, and a single point gives zero width and
            // height.
            for (int i = 0; i < pointArray.Count; i++) {
                if (i == 0) {
                    left = right = pointArray[i].X;
                    top = bottom = pointArray[i].Y;
                } else {
                    if (pointArray[i].X > right) right = pointArray[i].X;
                    if (pointArray[i].X < left) left = pointArray[i].X;
                    if (pointArray[i].Y > bottom) bottom = pointArray[i].Y;
                    if (pointArray[i].Y < top) top = pointArray[i].Y;
                }
            }
            rectangleF = new RectangleF(left, top, right - left, bottom - top);
            return rectangleF;
        }

        /// <summary>
        /// 框选中自由曲线时返回自由曲线
        /// </summary>
        /// <returns></returns>
        public override List<PointF> GetPoints() {
            // Returns the live list, so changes made by a caller alter this curve directly.
            return pointArray;
        }

        /// <summary>
        /// The trace-curve style taken from the surface box when the curve was built.
        /// </summary>
        public override ParentStyleModel GetStyle() {
            return measureTraceCurve;
        }

        #endregion Methods
    }
}
