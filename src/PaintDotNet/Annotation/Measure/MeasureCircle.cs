/*
 * Models a circle measurement defined by three clicked points. Points accumulate in pointArray.
 * Once there are three, Draw solves for the circle through them, paints it with an arrowed line
 * from its rim to its center, and lays out up to fifteen optional text labels. Draw stores the
 * solved center in x0 and y0 and stores the diameter in the field named radius, so GetData, the
 * label code and MoveHandleTo all work from the values left by the last Draw. HitTest picks a
 * point handle, a corner, the arrow tip or a label, recording a label choice in moveKb and pointL;
 * MoveHandleTo then moves a point, rotates the figure, swings the arrow or slides a label. Every
 * geometry change calls Invalidate, so CreateObjects rebuilds the cached hit region on the next
 * query.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    ///     表示模拟绘制出来的圆和半径
    /// </summary>
    public class MeasureCircle : MeasureDrawObject
    {
        /// <summary>
        ///     构造方法
        /// </summary>
        /// <param name="surfaceBox"></param>
        public MeasureCircle(ISurfaceBox surfaceBox)
            : base(surfaceBox)
        {
            //指定对象类型
            objectType = DrawClass.Measure;

            // drawToolType is also the key Draw uses for the drawingProperties and
            // pointChangeObject lookups, so label settings and change flags are only found while
            // it stays MeasureCircle.
            drawToolType = DrawToolType.MeasureCircle;

            //创建对象链表(适用于圆模拟多边形的情况)
            pointArray = new List<PointF>();

            Initialize();
        }

        /// <summary>
        ///     构造方法
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        public MeasureCircle(ISurfaceBox surfaceBox, int x1, int y1, bool clone)
            : base(surfaceBox)
        {
            //指定对象类型
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCircle;

            // GetPxPerUnit is read by position. Index 0 is parsed as a MeasurementUnit name, and
            // Enum.Parse throws if the name is not a member. Index 1 becomes unitString, and index
            // 2 becomes unit, the suffix appended to every physical value that Draw prints.
            measurementUnit =
                (MeasurementUnit)
                System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength is the factor that turns pixels into the active unit: a physical length
            // is the pixel length times unitLength, and a physical area uses it twice. If the map
            // has no entry for the unit, TryGetValue leaves it at 0 and every physical figure then
            // reads 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // The style model supplies the line colour, width and dash style, the font, font size
            // and text colour that Draw reads on every paint, so Draw needs it to be set.
            measureCircle = ISurfaceBox.GetMeasureStyleModel().measureCircle;
            //创建对象链表(适用于圆模拟多边形的情况)
            pointArray = new List<PointF>();
            // Clone passes false here because it copies every point itself right afterwards;
            // passing true seeds the list with the first clicked point, which later becomes p1 of
            // the circle.
            if (clone) pointArray.Add(new Point(x1, y1));
            Initialize();
        }

        /// <summary>
        /// Rebuilds a circle from stored points and a style. points must hold at least one entry,
        /// because points[0] is read for startPoint. parentStyleModel must really be a
        /// MeasureStyleModel.MeasureCircle, or the cast below throws InvalidCastException. The unit
        /// fields are read from surfaceBox, so physical values follow that surface's calibration.
        /// </summary>
        public MeasureCircle(ISurfaceBox surfaceBox,List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            //指定对象类型
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureCircle;

            this.ISurfaceBox = surfaceBox;
            measureCircle = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureCircle)parentStyleModel;
            pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            startPoint = points[0];
            measurementUnit =
                (MeasurementUnit)
                System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // With configurationFile set, Draw clears pointChange after each paint, so labels keep
            // their positions until a change flag is raised again.
            configurationFile = true;
        }

        /// <summary>
        ///     根据当前的信息来创建一个新的实例
        /// </summary>
        /// <returns></returns>
        public override DrawObject Clone()
        {
            //根指定对象创建对象
            MeasureCircle clone = new MeasureCircle(ISurfaceBox, (int) pointArray[0].X, (int) pointArray[0].Y, false);
            //指定对象类型
            clone.objectType = DrawClass.Measure;
            // Clone has already read pointArray[0] to build the new object, so it needs at least
            // one point. The int casts there only affect the discarded seed, because clone was
            // passed as false.
            clone.drawToolType = DrawToolType.MeasureCircle;

            //给当前对象赋绘图对象
            clone.ISurfaceBox = ISurfaceBox;
            // The new list started empty, so this loop copies each point exactly once. PointF is a
            // struct, so the clone's points are independent values, and they keep their fractional
            // coordinates.
            foreach (PointF p in pointArray)
            {
                clone.pointArray.Add(p);
            }
            // The label-selection array is shared by reference rather than copied. It becomes the
            // clone's fallback list, which Draw adopts when the drawingProperties lookup for this
            // tool type gives null.
            if (drawingPropertiesList != null)
                clone.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// Builds a copy bound to another surface through the stored-points constructor, passing
        /// this object's point list and style. The physical units are taken from the target
        /// surface, so the same pixel geometry can report different physical values there.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureCircle clone = new MeasureCircle(surfaceBox, GetPoints(), measureCircle, null);
            if (drawingPropertiesList != null)
                clone.drawingPropertiesListClone = drawingPropertiesList;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// Writes or overwrites fifteen entries in the data dictionary and returns that same
        /// dictionary. Pixel figures are rounded doubles. Physical area, circumference, radius and
        /// diameter are strings padded to decimalPlaces digits, while the physical center
        /// coordinates stay rounded doubles. Every figure comes from radius, x0 and y0, so it
        /// reflects the last Draw.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            #region 设置字典
            // Each key is updated in place when present and added otherwise, so repeated calls
            // keep one entry per attribute instead of throwing on a duplicate Add.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod)) data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text");
            else data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN)) data[MeasureAttributes.MeasureUnitCN] = unitString;
            else data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN)) data[MeasureAttributes.MeasureUnitEN] = unit;
            else data.Add(MeasureAttributes.MeasureUnitEN, unit);
            // The field radius holds the diameter, so radius / 2 is the true radius. For a 10 px
            // diameter the pixel area is PI * 5 * 5, which is 78.54 with two decimals.
            if (data.ContainsKey(MeasureAttributes.PixelArea)) data[MeasureAttributes.PixelArea] = Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces);
            else data.Add(MeasureAttributes.PixelArea, Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces));
            // Area scales by unitLength squared. For example, PI * 25 at 0.5 units per pixel is
            // 78.5398 * 0.25 = 19.63495, which rounds to 19.63 with two decimals.
            string tempPhysicalArea = Math.Round((Math.PI * (radius / 2) * (radius / 2)) * unitLength * unitLength, decimalPlaces).ToString();
            // Math.Round drops trailing zeros, so the text is padded here. With decimalPlaces 2,
            // "20" becomes "20.00". When decimalPlaces is 0 and there is no point, nothing is
            // appended.
            if (tempPhysicalArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        tempPhysicalArea += ".";
                    tempPhysicalArea += "0";
                }
            }
            else
            {
                // temp counts the digits after the point. For "19.6", 4 - 2 - 1 = 1, so one zero
                // is added and the result is "19.60"; text that already has enough digits is left
                // unchanged.
                int temp = tempPhysicalArea.Length - tempPhysicalArea.IndexOf(".") - 1;
                if (temp < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - temp); i++)
                    {
                        tempPhysicalArea += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalArea)) data[MeasureAttributes.PhysicalArea] = tempPhysicalArea;
            else data.Add(MeasureAttributes.PhysicalArea, tempPhysicalArea);
            // Circumference is PI times the stored diameter, so a 10 px diameter gives 31.42 px.
            // The physical string below multiplies by unitLength once and is padded the same way.
            if (data.ContainsKey(MeasureAttributes.PixelCircumference)) data[MeasureAttributes.PixelCircumference] = Math.Round(Math.PI * radius, decimalPlaces);
            else data.Add(MeasureAttributes.PixelCircumference, Math.Round(Math.PI * radius, decimalPlaces));
            tempPhysicalArea = Math.Round((Math.PI * radius) * unitLength, decimalPlaces).ToString();
            if (tempPhysicalArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        tempPhysicalArea += ".";
                    tempPhysicalArea += "0";
                }
            }
            else
            {
                int temp = tempPhysicalArea.Length - tempPhysicalArea.IndexOf(".") - 1;
                if (temp < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - temp); i++)
                    {
                        tempPhysicalArea += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference)) data[MeasureAttributes.PhysicalCircumference] = tempPhysicalArea;
            else data.Add(MeasureAttributes.PhysicalCircumference, tempPhysicalArea);

            // The center coordinates come straight from x0 and y0 of the last Draw. Their physical
            // versions multiply by unitLength once and, unlike the other physical values, are
            // stored as rounded numbers without padding.
            if (data.ContainsKey(MeasureAttributes.PixelCenterX)) data[MeasureAttributes.PixelCenterX] = Math.Round(x0, decimalPlaces);
            else data.Add(MeasureAttributes.PixelCenterX, Math.Round(x0, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PixelCenterY)) data[MeasureAttributes.PixelCenterY] = Math.Round(y0, decimalPlaces);
            else data.Add(MeasureAttributes.PixelCenterY, Math.Round(y0, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterX)) data[MeasureAttributes.PhysicalCenterX] = Math.Round(x0 * unitLength, decimalPlaces);
            else data.Add(MeasureAttributes.PhysicalCenterX, Math.Round(x0 * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalCenterY)) data[MeasureAttributes.PhysicalCenterY] = Math.Round(y0 * unitLength, decimalPlaces);
            else data.Add(MeasureAttributes.PhysicalCenterY, Math.Round(y0 * unitLength, decimalPlaces));

            // The pixel radius is half of the stored field, and the pixel diameter further down is
            // the field itself. For a stored 5.657 that gives 2.83 and 5.66 with two decimals.
            if (data.ContainsKey(MeasureAttributes.PixelRadius)) data[MeasureAttributes.PixelRadius] = Math.Round(radius / 2, decimalPlaces);
            else data.Add(MeasureAttributes.PixelRadius, Math.Round(radius / 2, decimalPlaces));
            tempPhysicalArea = Math.Round((radius / 2) * unitLength, decimalPlaces).ToString();
            if (tempPhysicalArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        tempPhysicalArea += ".";
                    tempPhysicalArea += "0";
                }
            }
            else
            {
                int temp = tempPhysicalArea.Length - tempPhysicalArea.IndexOf(".") - 1;
                if (temp < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - temp); i++)
                    {
                        tempPhysicalArea += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalRadius)) data[MeasureAttributes.PhysicalRadius] = tempPhysicalArea;
            else data.Add(MeasureAttributes.PhysicalRadius, tempPhysicalArea);
            if (data.ContainsKey(MeasureAttributes.PixelDiameter)) data[MeasureAttributes.PixelDiameter] = Math.Round(radius, decimalPlaces);
            else data.Add(MeasureAttributes.PixelDiameter, Math.Round(radius, decimalPlaces));
            tempPhysicalArea = Math.Round(radius * unitLength, decimalPlaces).ToString();
            if (tempPhysicalArea.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        tempPhysicalArea += ".";
                    tempPhysicalArea += "0";
                }
            }
            else
            {
                int temp = tempPhysicalArea.Length - tempPhysicalArea.IndexOf(".") - 1;
                if (temp < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - temp); i++)
                    {
                        tempPhysicalArea += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalDiameter)) data[MeasureAttributes.PhysicalDiameter] = tempPhysicalArea;
            else data.Add(MeasureAttributes.PhysicalDiameter, tempPhysicalArea);
            #endregion

            // The returned object is the same dictionary that later calls update again, so a
            // caller holding it sees newer values after the next GetData.
            return data;
        }

        /// <summary>
        ///     绘制对象的方法
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            // Both lookups are keyed by drawToolType. With no entry, TryGetValue leaves
            // drawingPropertiesList null and SavePointChange false, so labels then depend on the
            // fallback list and on the other change flags.
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            // lp outlines the circle, and newPen draws the two-point preview and the radius arrow.
            // lp's initial PenWidth is replaced by the style's lineWidth right below, so the style
            // decides both widths.
            Color lc = Color.FromArgb(measureCircle.lineColor);
            Pen lp = new Pen(lc, PenWidth);
            int lpw = measureCircle.lineWidth;  //获取线条宽度
            // The stored lineStyle integer is cast directly to DashStyle, so stored values must
            // use GDI+ numbering, where 0 is Solid.
            lp.DashStyle = (DashStyle)measureCircle.lineStyle;  //设置线型
            lp.Width = lpw; //线条宽度

            Font font = new Font(measureCircle.font, measureCircle.fontSize);  //设置文字属性
            Brush textBrush = new SolidBrush(Color.FromArgb(measureCircle.textColor));

            Pen newPen = new Pen(Color.FromArgb(measureCircle.lineColor), measureCircle.lineWidth);
            newPen.DashStyle = (DashStyle)measureCircle.lineStyle;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // HandleCount is the point count plus one, so this branch runs with exactly two
            // points. It only draws a straight preview from the first click to the second; no
            // circle or label appears until the third point exists.
            if (HandleCount - 1 == 2)
            {
                g.DrawLine(newPen, pointArray[0].X, pointArray[0].Y, pointArray[1].X, pointArray[1].Y);
            }

            //绘制圆
            if (HandleCount - 1 == 3)
            {
                // A clone, or an object rebuilt for another surface, may have no lookup entry. It
                // then uses the list copied in Clone and marks itself configured, so pointChange
                // is cleared after this paint.
                if ( drawingPropertiesList == null)
                {
                    drawingPropertiesList = drawingPropertiesListClone;
                    configurationFile = true;
                }
                SizeF sizeF=new SizeF();
                // Subtracting the circle equation at p2 and at p3 from the one at p1 leaves two
                // linear equations in the center: sbX*x + sbY*y = fjZL and caX*x + caY*y = fjZR.
                // They are solved below by Cramer's rule.
                float p1X = pointArray[0].X, p1Y = pointArray[0].Y, p2X = pointArray[1].X, p2Y = pointArray[1].Y, p3X = pointArray[2].X, p3Y = pointArray[2].Y;

                double sbX = p1X - p2X;
                double sbY = p1Y - p2Y;
                double caX = p1X - p3X;
                double caY = p1Y - p3Y;
                double fjZL = (p1X * p1X - p2X * p2X + (p1Y * p1Y - p2Y * p2Y)) / 2;
                double fjZR = (p1X * p1X - p3X * p3X + (p1Y * p1Y - p3Y * p3Y)) / 2;
                //初始化
                x0 = p1X;
                y0 = p1Y;
                // tempD is the negated determinant of that system. Within 0.001 of zero, the three
                // points count as collinear: the center stays at p1 as set just above, and radius
                // keeps whatever value it had before.
                double tempD = sbY * caX - sbX * caY;
                if (Math.Abs(tempD) > 0.001) //判断三点不共线
                {
                    // Worked example with p1 (0,0), p2 (4,0) and p3 (0,4): sbX = -4, sbY = 0, caX
                    // = 0, caY = -4, fjZL = fjZR = -8, and tempD = -16. That gives x0 = -(32) /
                    // -16 = 2 and y0 = 2.
                    x0 = -(caY * fjZL - sbY * fjZR) / tempD;
                    y0 = -(sbX * fjZR - caX * fjZL) / tempD;
                    // The distance from p1 to the center is doubled before it is stored, so radius
                    // holds the diameter. In the example, sqrt(8) * 2 ≈ 5.657, rounded to ten
                    // decimals. Every later use halves it for the true radius.
                    radius = Math.Round(Math.Sqrt((p1X - x0) * (p1X - x0) + (p1Y - y0) * (p1Y - y0)) * 2, 10);
                }

                // The arrow head sits at the start of the line, linePoint on the rim, and the
                // round cap sits at the center end.
                newPen.StartCap = LineCap.ArrowAnchor;
                newPen.EndCap = LineCap.Round;
                // rectangle is the square enclosing the circle, and its corners serve as rotation
                // handles 4 to 7. In the example, a center of (2,2) and a diameter of 5.657 give X
                // = Y ≈ -0.83 and a side of 5.657.
                rectangle.X = (float)(x0 - radius / 2);
                rectangle.Y = (float)(y0 - radius / 2);
                rectangle.Width = (float)radius;
                rectangle.Height = (float)radius;
                //测量框
                string tempRectangleText =
                    Math.Round((Math.PI * (radius / 2) * (radius / 2)) * unitLength * unitLength, decimalPlaces) + unit + "²" + "\r\n" +
                    Math.Round((radius / 2) * unitLength, decimalPlaces) + unit + "\r\n" +
                    Math.Round(radius * unitLength, decimalPlaces) + unit + "\r\n";
                //计算字符串大小

                SizeF textSize = g.MeasureString(tempRectangleText, font);  //计算字符串的大小

                //计算字符串输出的矩形区域
                RectangleF rect = new RectangleF();
                rect.Width = textSize.Width;                            //宽
                rect.Height = textSize.Height;                         //高

                // jangle is the rotation accumulated by corner drags. At zero, with arrowPosition
                // true, every paint puts the arrow tip at the leftmost rim point (x0 - radius/2,
                // y0), and messagePoint halfway between that tip and the center at x0 - radius/4.
                if (jangle == 0)
                {
                    if (arrowPosition)
                    {
                        linePoint = new Point(Convert.ToInt32(x0 - radius / 2), Convert.ToInt32(y0));
                        messagePoint = new Point(Convert.ToInt32(x0 - radius / 4), Convert.ToInt32(y0));
                    }
                    rect.X = messagePoint.X;
                    rect.Y = messagePoint.Y;
                    g.DrawEllipse(lp, rectangle);
                    g.DrawLine(newPen, linePoint.X, linePoint.Y, Convert.ToInt32(x0), Convert.ToInt32(y0));
                }
                else
                {
                    // Graphics.Transform returns a copy, so matrix keeps the current transform
                    // while transform is rotated about the center by jangle degrees. Restoring
                    // matrix confines the rotation to the ellipse. The arrow is drawn without it
                    // because MoveHandleTo already rotated linePoint.
                    rect.X = messagePoint.X;
                    rect.Y = messagePoint.Y;
                    Matrix matrix = g.Transform;
                    Matrix transform = g.Transform;
                    transform.RotateAt((float)jangle,
                        new PointF(float.Parse(x0.ToString()), float.Parse(y0.ToString())));
                    g.Transform = transform;
                    g.DrawEllipse(lp, rectangle);
                    g.Transform = matrix;
                    transform.Dispose();
                    g.DrawLine(newPen, linePoint.X, linePoint.Y, Convert.ToInt32(x0), Convert.ToInt32(y0));
                }
                // The condition reduces to pointChange || SavePointChange || mouseUpPointChange ||
                // mouseUpAttribute. Only then are label positions recomputed; otherwise labels
                // keep the positions from an earlier layout or from dragging, and only their sizes
                // are refreshed below.
                if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                {
                    // Labels stack below the first point. With fontSize 12 and lineWidth 3,
                    // offsetY is 12 + 6 = 18 and offsetX is 6 / 3 = 2. The first enabled label's
                    // top is at y + 2, the next at y + 20, then y + 38, each centered on x + 2 by
                    // subtracting half its measured width.
                    int offsetY = measureCircle.fontSize + (measureCircle.fontSize / 2);
                    int offsetX = measureCircle.lineWidth * 2 / 3;
                    int tempY = offsetX;
                    // pointL is reset to the first point here. GetHandle(9) reports it, and label
                    // dragging overwrites it again as an anchor.
                    pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                    if (drawingPropertiesList != null)
                    {
                        // The stacking order is radius, diameter, circumference, area, center
                        // coordinates, method and unit names, with pixel before physical. Only
                        // enabled attributes take a slot, so turning one off moves the later ones
                        // up by offsetY.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(radius / 2, decimalPlaces) + "px", font);
                            rectangleF12.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                        {
                            // The text measured here is built exactly like the drawn text below,
                            // padding included, so the centering uses the width of the string that
                            // is actually painted.
                            string tempS = Math.Round((radius / 2) * unitLength, decimalPlaces).ToString();
                            if (tempS.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        tempS += ".";
                                    tempS += "0";
                                }
                            }
                            else
                            {
                                int temp = tempS.Length - tempS.IndexOf(".") - 1;
                                if (temp < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - temp); i++)
                                    {
                                        tempS += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(tempS + unit, font);
                            rectangleF13.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(radius, decimalPlaces) + "px", font);
                            rectangleF14.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                        {
                            string tempS = Math.Round(radius * unitLength, decimalPlaces).ToString();
                            if (tempS.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        tempS += ".";
                                    tempS += "0";
                                }
                            }
                            else
                            {
                                int temp = tempS.Length - tempS.IndexOf(".") - 1;
                                if (temp < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - temp); i++)
                                    {
                                        tempS += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(tempS + unit, font);
                            rectangleF15.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(Math.PI * radius, decimalPlaces) + "px", font);
                            rectangleF6.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            string tempS = Math.Round((Math.PI * radius) * unitLength, decimalPlaces).ToString();
                            if (tempS.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        tempS += ".";
                                    tempS += "0";
                                }
                            }
                            else
                            {
                                int temp = tempS.Length - tempS.IndexOf(".") - 1;
                                if (temp < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - temp); i++)
                                    {
                                        tempS += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(tempS + unit, font);
                            rectangleF7.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces) + "px²", font);
                            rectangleF4.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            string tempS = Math.Round((Math.PI * (radius / 2) * (radius / 2)) * unitLength * unitLength, decimalPlaces).ToString();
                            if (tempS.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        tempS += ".";
                                    tempS += "0";
                                }
                            }
                            else
                            {
                                int temp = tempS.Length - tempS.IndexOf(".") - 1;
                                if (temp < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - temp); i++)
                                    {
                                        tempS += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(tempS + unit + "²", font);
                            rectangleF5.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        // The center coordinates carry no unit suffix, both when measured here and
                        // when drawn later, so their slots are measured on the bare rounded
                        // number.
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(x0, decimalPlaces)).ToString() ?? "", font);
                            rectangleF8.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(y0, decimalPlaces)).ToString() ?? "", font);
                            rectangleF9.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(x0 * unitLength, decimalPlaces)).ToString() ?? "", font);
                            rectangleF10.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                        {
                            sizeF = g.MeasureString((Math.Round(y0 * unitLength, decimalPlaces)).ToString() ?? "", font);
                            rectangleF11.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        // The method name and both unit strings come last in the stack. The ?? ""
                        // guards keep MeasureString from receiving a null when a resource or unit
                        // string is missing.
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font);
                            rectangleF1.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString(unitString ?? "", font);
                            rectangleF2.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString(unit ?? "", font);
                            rectangleF3.Location = new Point((int)pointArray[0].X + offsetX - ((int)sizeF.Width) / 2, (int)pointArray[0].Y + tempY);
                            tempY += offsetY;
                        }
                    }
                }
                // This pass runs on every paint when a list exists. Each enabled label gets its
                // size from its current text and is drawn at its stored location. Each disabled
                // label's box is reset to an empty RectangleF, whose Contains is always false, so
                // HitTest cannot pick a hidden label.
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font);
                        rectangleF1.Width = sizeF.Width;
                        rectangleF1.Height = sizeF.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.CircularMeasurement.Text") ?? "", font, textBrush, rectangleF1);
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
                        g.DrawString(unitString ?? "", font, textBrush, rectangleF2);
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
                        g.DrawString(unit ?? "", font, textBrush, rectangleF3);
                    }
                    else
                    {
                        rectangleF3 = new RectangleF();
                    }
                    // The pixel area is labelled with the literal suffix px², while the physical
                    // area further down appends unit plus ², both built the same way as in
                    // GetData.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces) + "px²", font);
                        rectangleF4.Width = sizeF.Width;
                        rectangleF4.Height = sizeF.Height;
                        g.DrawString(Math.Round((Math.PI * (radius / 2) * (radius / 2)), decimalPlaces) + "px²", font, textBrush, rectangleF4);
                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                    {
                        string tempS = Math.Round((Math.PI * (radius / 2) * (radius / 2)) * unitLength * unitLength, decimalPlaces).ToString();
                        if (tempS.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    tempS += ".";
                                tempS += "0";
                            }
                        }
                        else
                        {
                            int temp = tempS.Length - tempS.IndexOf(".") - 1;
                            if (temp < decimalPlaces)
                            {
                                for (int i = 0; i < (decimalPlaces - temp); i++)
                                {
                                    tempS += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(tempS + unit + "²", font);
                        rectangleF5.Width = sizeF.Width;
                        rectangleF5.Height = sizeF.Height;
                        g.DrawString(tempS + unit + "²", font, textBrush, rectangleF5);
                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(Math.PI * radius, decimalPlaces) + "px", font);
                        rectangleF6.Width = sizeF.Width;
                        rectangleF6.Height = sizeF.Height;
                        g.DrawString(Math.Round(Math.PI * radius, decimalPlaces) + "px", font, textBrush, rectangleF6);
                    }
                    else
                    {
                        rectangleF6 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                    {
                        string tempS = Math.Round((Math.PI * radius) * unitLength, decimalPlaces).ToString();
                        if (tempS.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    tempS += ".";
                                tempS += "0";
                            }
                        }
                        else
                        {
                            int temp = tempS.Length - tempS.IndexOf(".") - 1;
                            if (temp < decimalPlaces)
                            {
                                for (int i = 0; i < (decimalPlaces - temp); i++)
                                {
                                    tempS += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(tempS + unit, font);
                        rectangleF7.Width = sizeF.Width;
                        rectangleF7.Height = sizeF.Height;
                        g.DrawString(tempS + unit, font, textBrush, rectangleF7);
                    }
                    else
                    {
                        rectangleF7 = new RectangleF();
                    }
                    // Center coordinates are drawn from the x0 and y0 just solved, rounded to
                    // decimalPlaces, in boxes 8 to 11.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterX.ToString()))
                    {
                        sizeF = g.MeasureString((Math.Round(x0, decimalPlaces)).ToString() ?? "", font);
                        rectangleF8.Width = sizeF.Width;
                        rectangleF8.Height = sizeF.Height;
                        g.DrawString((Math.Round(x0, decimalPlaces)).ToString() ?? "", font, textBrush, rectangleF8);
                    }
                    else
                    {
                        rectangleF8 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelCenterY.ToString()))
                    {
                        sizeF = g.MeasureString((Math.Round(y0, decimalPlaces)).ToString() ?? "", font);
                        rectangleF9.Width = sizeF.Width;
                        rectangleF9.Height = sizeF.Height;
                        g.DrawString((Math.Round(y0, decimalPlaces)).ToString() ?? "", font, textBrush, rectangleF9);
                    }
                    else
                    {
                        rectangleF9 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterX.ToString()))
                    {
                        sizeF = g.MeasureString((Math.Round(x0 * unitLength, decimalPlaces)).ToString() ?? "", font);
                        rectangleF10.Width = sizeF.Width;
                        rectangleF10.Height = sizeF.Height;
                        g.DrawString((Math.Round(x0 * unitLength, decimalPlaces)).ToString() ?? "", font, textBrush, rectangleF10);
                    }
                    else
                    {
                        rectangleF10 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCenterY.ToString()))
                    {
                        sizeF = g.MeasureString((Math.Round(y0 * unitLength, decimalPlaces)).ToString() ?? "", font);
                        rectangleF11.Width = sizeF.Width;
                        rectangleF11.Height = sizeF.Height;
                        g.DrawString((Math.Round(y0 * unitLength, decimalPlaces)).ToString() ?? "", font, textBrush, rectangleF11);
                    }
                    else
                    {
                        rectangleF11 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelRadius.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(radius / 2, decimalPlaces) + "px", font);
                        rectangleF12.Width = sizeF.Width;
                        rectangleF12.Height = sizeF.Height;
                        g.DrawString(Math.Round(radius / 2, decimalPlaces) + "px", font, textBrush, rectangleF12);
                    }
                    else
                    {
                        rectangleF12 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalRadius.ToString()))
                    {
                        string tempS = Math.Round((radius / 2) * unitLength, decimalPlaces).ToString();
                        if (tempS.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    tempS += ".";
                                tempS += "0";
                            }
                        }
                        else
                        {
                            int temp = tempS.Length - tempS.IndexOf(".") - 1;
                            if (temp < decimalPlaces)
                            {
                                for (int i = 0; i < (decimalPlaces - temp); i++)
                                {
                                    tempS += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(tempS + unit, font);
                        rectangleF13.Width = sizeF.Width;
                        rectangleF13.Height = sizeF.Height;
                        g.DrawString(tempS + unit, font, textBrush, rectangleF13);
                    }
                    else
                    {
                        rectangleF13 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelDiameter.ToString()))
                    {
                        sizeF = g.MeasureString(Math.Round(radius, decimalPlaces) + "px", font);
                        rectangleF14.Width = sizeF.Width;
                        rectangleF14.Height = sizeF.Height;
                        g.DrawString(Math.Round(radius, decimalPlaces) + "px", font, textBrush, rectangleF14);
                    }
                    else
                    {
                        rectangleF14 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalDiameter.ToString()))
                    {
                        string tempS = Math.Round(radius * unitLength, decimalPlaces).ToString();
                        if (tempS.IndexOf(".") == -1)
                        {
                            for (int i = 0; i < decimalPlaces; i++)
                            {
                                if (i == 0)
                                    tempS += ".";
                                tempS += "0";
                            }
                        }
                        else
                        {
                            int temp = tempS.Length - tempS.IndexOf(".") - 1;
                            if (temp < decimalPlaces)
                            {
                                for (int i = 0; i < (decimalPlaces - temp); i++)
                                {
                                    tempS += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(tempS + unit, font);
                        rectangleF15.Width = sizeF.Width;
                        rectangleF15.Height = sizeF.Height;
                        g.DrawString(tempS + unit, font, textBrush, rectangleF15);
                    }
                    else
                    {
                        rectangleF15 = new RectangleF();
                    }
                }
            }

            //释放资源
            lp.Dispose();
            // For a configured object, pointChange is consumed here, so later paints relayout
            // labels only while SavePointChange, mouseUpPointChange or mouseUpAttribute asks.
            // mouseUpAttribute is cleared and this tool type's pointChangeObject entry is removed,
            // so those two requests last for one paint.
            if (configurationFile) pointChange = false;
            mouseUpAttribute = false;
            pointChangeObject.Remove(drawToolType);
        }

        /// <summary>
        /// Stores the caller's flag in mouseUpPointChange. While it is true, each Draw recomputes
        /// the label layout; MoveHandleTo also sets it when points, the arrow or the rotation
        /// change.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }

        //添加一个点的方法
        public void AddPoint(Point point)
        {
            // The Point converts implicitly to PointF and is appended. The first three points
            // become p1, p2 and p3 in Draw, which draws something only when the list holds exactly
            // two or three points.
            pointArray.Add(point);
        }

        /// <summary>
        ///     -句柄的个数
        /// </summary>
        public override int HandleCount
        {
            // Returns one more than the number of points, so three points give 4, which Draw tests
            // as HandleCount - 1 == 3. It does not track the nine handle numbers that GetHandle
            // understands.
            get { return pointArray.Count + 1; }
        }

        /// <summary>
        ///     获得句柄的方法
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1 to 3 read pointArray directly and throw ArgumentOutOfRangeException if
            // those points do not exist yet. Handles 4 to 7 are the corners of rectangle, handle 8
            // is the arrow tip linePoint, and handle 9 is pointL. Any other number yields (0,0).
            float x = 0, y = 0;
            switch (handleNumber)
            {
                case 1: //1、2、3是用来做定位的，不要随意更换顺序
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
                case 4: //4-7是用的定位矩形的四个角,这两部分顺序可以颠倒，顺序从左上角开始顺时针指派
                    x = rectangle.X;
                    y = rectangle.Y;
                    break;
                case 5:
                    x = rectangle.Right;
                    y = rectangle.Y;
                    break;
                case 6:
                    x = rectangle.Right;
                    y = rectangle.Bottom;
                    break;
                case 7:
                    x = rectangle.X;
                    y = rectangle.Bottom;
                    break;
                case 8:
                    x = linePoint.X;
                    y = linePoint.Y;
                    break;
                case 9:
                    x = pointL.X;
                    y = pointL.Y;
                    break;
                default:
                    break;
            }
            return new PointF(x, y);
        }

        /// <summary>
        ///     判断鼠标是否在图形对象范围内的方法
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override int HitTest(Point point)
        {
            // When selected, handles 1 to 8 are tested first and then the fifteen label boxes in
            // numbering order, and the first match wins. A label hit stores the click in pointL as
            // a drag anchor and the box number in moveKb, and returns 9. Otherwise the result is 0
            // inside the body region and -1 outside it.
            if (Selected)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // Box numbers match Draw's use: 1 method, 2 and 3 unit names, 4 and 5 area, 6 and
                // 7 circumference, 8 to 11 center coordinates, 12 and 13 radius, 14 and 15
                // diameter, with pixel before physical in each pair.
                if (rectangleF1.Contains(point))
                {
                    pointL = point;
                    moveKb = 1;
                    return 9;
                }
                if (rectangleF2.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return 9;
                }
                if (rectangleF3.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return 9;
                }
                if (rectangleF4.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return 9;
                }
                if (rectangleF5.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return 9;
                }
                if (rectangleF6.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return 9;
                }
                if (rectangleF7.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return 9;
                }
                if (rectangleF8.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return 9;
                }
                if (rectangleF9.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return 9;
                }
                if (rectangleF10.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return 9;
                }
                if (rectangleF11.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return 9;
                }
                if (rectangleF12.Contains(point))
                {
                    pointL = point;
                    moveKb = 12;
                    return 9;
                }
                if (rectangleF13.Contains(point))
                {
                    pointL = point;
                    moveKb = 13;
                    return 9;
                }
                if (rectangleF14.Contains(point))
                {
                    pointL = point;
                    moveKb = 14;
                    return 9;
                }
                if (rectangleF15.Contains(point))
                {
                    pointL = point;
                    moveKb = 15;
                    return 9;
                }
            }
            if (PointInObject(point)) return 0;
            return -1;
        }

        /// <summary>
        ///     判断一个点是否处在路径内的方法
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected override bool PointInObject(Point point)
        {
            //对象的路径-当一个点击中了路径，则被认为命中了对象
            CreateObjects();
            // The region comes from GetBoundingBox, the axis-aligned rectangle spanning the stored
            // points, not from the circle. A click inside the circle but outside that rectangle
            // therefore returns false.
            return AreaRegion.IsVisible(point);
        }

        /// <summary>
        ///     判断一个矩形是否和路径相交的方法
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Region.IsVisible with a rectangle is true when any part of it overlaps the cached
            // region, so partial overlap with the points' bounding rectangle counts as an
            // intersection.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        ///     根据路径和画笔创建区域的方法
        /// </summary>
        protected virtual void CreateObjects()
        {
            // The path and region are built once and reused. They are rebuilt only after
            // Invalidate nulls them, for example after a Move, so the next hit test sees the new
            // point positions.
            if (AreaPath != null) return;

            //创建GraphicsPath对象
            AreaPath = new GraphicsPath();

            //将矩形添加到path对象
            AreaPath.AddRectangle(GetBoundingBox());

            //封闭的图形（开口的图形无法进行填充，开口的图形只有描边，没有光标内部区域）
            AreaPath.CloseFigure();

            //生成区域（区域是对象和光标交互的媒介）
            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        ///     供内部使用的路径属性
        /// </summary>
        protected GraphicsPath AreaPath
        {
            // A null value here is what tells CreateObjects to rebuild; Invalidate disposes the
            // path and sets it back to null.
            get { return areaPath; }
            set { areaPath = value; }
        }

        /// <summary>
        ///     供内部使用的区域属性
        /// </summary>
        protected Region AreaRegion
        {
            // The region is derived from AreaPath and queried by PointInObject and IntersectsWith;
            // it is disposed and nulled together with the path.
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        /// <summary>
        ///     供内部使用的画笔属性
        /// </summary>
        protected Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }

        /// <summary>
        ///     获得光标的方法
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle number gets the same cursor, handleCursor, whatever kind of drag it
            // starts.
            return handleCursor;
        }

        /// <summary>
        ///     移动光标的方法
        /// </summary>
        /// <param name="point"></param>
        /// <param name="handleNumber"></param>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Handle numbers 1 to 3 move a point, 8 swings the arrow around the center, 9 slides
            // the label chosen in HitTest, and 4 to 7 rotate the whole figure. Point and rotation
            // edits call Invalidate so the hit region follows them.
            if (handleNumber < 4)
            {
                // This flag makes the next Draw lay the labels out again around the moved
                // geometry.
                mouseUpPointChange = true;
                if (handleNumber == 1)  //1、2、3是用来做定位的，不要随意更换顺序
                {
                    // All label boxes move by the offset from the old first point to the pointer.
                    // Dragging (10,10) to (13,8) shifts each box by (3,-2). This must run before
                    // pointArray[0] is overwritten, because the offset is measured against the old
                    // value.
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
                // Handle n maps to pointArray[n - 1]. The circle through the new points is solved
                // only on the next Draw.
                pointArray[handleNumber - 1] = point;
                // The arrow is reset from the x0, y0 and radius of the last Draw, that is, from
                // the circle as it was before this drag step.
                linePoint = new PointF((float)(x0 - radius / 2), (float)y0);
                messagePoint = new PointF((float)(x0 - radius / 4), (float)y0);
                Invalidate();

            }
            else if (handleNumber == 8)
            {
                mouseUpPointChange = true;
                // The helper's angle between the old tip and the pointer, taken about the center,
                // rotates both linePoint and messagePoint, so the message anchor stays on the
                // arrow line. jangle is not touched.
                arrowAngle = BasicCalculationHelper.CalculateAngle(x0, y0, linePoint.X, linePoint.Y, point.X, point.Y);
                linePoint = BasicCalculationHelper.GetAnglePoint(linePoint, new PointF((float)x0, (float)y0),
                    arrowAngle);
                messagePoint = BasicCalculationHelper.GetAnglePoint(messagePoint, new PointF((float)x0, (float)y0),
                    arrowAngle);

            }
            else if (handleNumber == 9)  //移动文字
            {
                // Label drags are incremental. The chosen box moves by the pointer's change since
                // pointL, and pointL then takes the new position: from (50,50) to (53,55) the box
                // moves by (3,5).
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
                mouseUpPointChange = true;
                // Handles 4 to 7 start a rotation from the corner of rectangle that was grabbed.
                float tempX = 0, tempY = 0;
                switch (handleNumber)
                {
                    case 4:
                        tempX = rectangle.X;
                        tempY = rectangle.Y;
                        break;
                    case 5:
                        tempX = rectangle.Right;
                        tempY = rectangle.Y;
                        break;
                    case 6:
                        tempX = rectangle.Right;
                        tempY = rectangle.Bottom;
                        break;
                    case 7:
                        tempX = rectangle.X;
                        tempY = rectangle.Bottom;
                        break;
                }
                // On the first event of a drag, lastPoint is seeded with the grabbed corner and
                // jangle restarts at zero. isPress stays true until Normalize ends the drag.
                if (!isPress)
                {
                    isPress = true;
                    lastPoint = new PointF(tempX, tempY);
                    jangle = 0.0;
                }
                // Each event measures the step angle from the previous pointer position about the
                // center and adds it to jangle. Draw passes jangle to Matrix.RotateAt, which takes
                // degrees.
                angle = BasicCalculationHelper.CalculateAngle(x0, y0, lastPoint.X, lastPoint.Y, point.X, point.Y);
                jangle += angle;
                lastPoint = point;
                // Every point, the arrow tip and the message point turn by the step angle about
                // the center rounded to whole pixels. Turning the points about their circumcenter
                // keeps them on the same circle.
                for (int j = 0; j < pointArray.Count; j++)
                {
                    pointArray[j] = BasicCalculationHelper.GetAnglePoint(pointArray[j],
                        new Point(Convert.ToInt32(x0), Convert.ToInt32(y0)), angle);
                }
                linePoint = BasicCalculationHelper.GetAnglePoint(linePoint, new Point(Convert.ToInt32(x0), Convert.ToInt32(y0)), angle);
                messagePoint = BasicCalculationHelper.GetAnglePoint(messagePoint, new Point(Convert.ToInt32(x0), Convert.ToInt32(y0)), angle);
                Invalidate();
            }
        }

        /// <summary>
        ///     移动对象的方法
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        public override void Move(int deltaX, int deltaY)
        {
            //遍历点链表，将每一个点往指定方向偏移指定距离
            for (int i = 0; i < pointArray.Count; i++)
            {
                // Each point is shifted by the values that ISurfaceBox.UnscaleScalar returns for
                // the deltas. Those values are ints, as their use just below shows.
                pointArray[i] = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
            }
            // The arrow tip and message point travel with the points, so the arrow stays attached
            // even on paints where Draw does not re-place it.
            linePoint.X += ISurfaceBox.UnscaleScalar(deltaX);
            linePoint.Y += ISurfaceBox.UnscaleScalar(deltaY);
            messagePoint.X += ISurfaceBox.UnscaleScalar(deltaX);
            messagePoint.Y += ISurfaceBox.UnscaleScalar(deltaY);
            //保存起点

            startPoint = pointArray[0];
            // Move needs at least one point, because startPoint was just read from pointArray[0].
            // The same deltas shift pointL and all fifteen label boxes, so the labels and the
            // label drag anchor move with the figure.
            int tempDeltaX = ISurfaceBox.UnscaleScalar(deltaX);
            int tempDeltaY = ISurfaceBox.UnscaleScalar(deltaY);

            pointL.X += tempDeltaX;
            pointL.Y += tempDeltaY;
            rectangleF1.Offset(tempDeltaX, tempDeltaY);
            rectangleF2.Offset(tempDeltaX, tempDeltaY);
            rectangleF3.Offset(tempDeltaX, tempDeltaY);
            rectangleF4.Offset(tempDeltaX, tempDeltaY);
            rectangleF5.Offset(tempDeltaX, tempDeltaY);
            rectangleF6.Offset(tempDeltaX, tempDeltaY);
            rectangleF7.Offset(tempDeltaX, tempDeltaY);
            rectangleF8.Offset(tempDeltaX, tempDeltaY);
            rectangleF9.Offset(tempDeltaX, tempDeltaY);
            rectangleF10.Offset(tempDeltaX, tempDeltaY);
            rectangleF11.Offset(tempDeltaX, tempDeltaY);
            rectangleF12.Offset(tempDeltaX, tempDeltaY);
            rectangleF13.Offset(tempDeltaX, tempDeltaY);
            rectangleF14.Offset(tempDeltaX, tempDeltaY);
            rectangleF15.Offset(tempDeltaX, tempDeltaY);
            Invalidate();
        }

        /// <summary>
        ///     释放资源的方法
        /// </summary>
        protected void Invalidate()
        {
            //1、释放区域资源
            if (AreaPath != null)
            {
                // Each cached GDI+ object is disposed and set to null. The null checks let this
                // run any number of times without disposing twice, and the nulls make
                // CreateObjects rebuild on demand.
                AreaPath.Dispose();
                AreaPath = null;
            }
            //2、释放区域资源
            if (AreaPen != null)
            {
                AreaPen.Dispose();
                AreaPen = null;
            }
            //3、释放区域资源
            if (AreaRegion != null)
            {
                AreaRegion.Dispose();
                AreaRegion = null;
            }
        }

        /// <summary>
        ///     调整矩形宽和高的方法
        /// </summary>
        public override void Normalize()
        {
            // Clearing isPress ends the current rotation drag, so the next corner drag seeds
            // lastPoint again and restarts jangle at zero. rectangle is passed through
            // GetNormalizedRectangle.
            isPress = false;
            rectangle = GetNormalizedRectangle(rectangle);
        }

        /// <summary>
        ///     获取最大矩形的方法
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            // Scans the points for their extremes, truncating toward zero with int casts. Points
            // (1.7,2), (5.2,9) and (3,4) give minX 1, maxX 5, minY 2 and maxY 9, so the result is
            // (1,2,4,7). An empty list gives a zero rectangle at the origin.
            Rectangle boundingBox;
            int minX = 0, maxX = 0, minY = 0, maxY = 0;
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
            //根据x、y的最值创建一个矩形框 
            boundingBox = new Rectangle(minX, minY, maxX - minX, maxY - minY);
            return boundingBox;
        }

        /// <summary>
        ///     添加下一个点的方法
        /// </summary>
        /// <param name="p"></param>
        internal void setNextPoint(Point p)
        {
            // Delegates to AddPoint, so a point added this way is appended in the same order and
            // counts toward the two- and three-point cases in Draw.
            AddPoint(p);
        }

        /// <summary>
        ///     绘制外接矩形（直线选中所呈现的矩形）的方法
        /// </summary>
        /// <param name="g"></param>
        public override void DrawTracker(Graphics g)
        {
            //1、判断对象是否被选择了
            if (!Selected)
                return;
            // Handles are drawn only while selected and once three points exist, because handles 1
            // to 3 read pointArray and handles 4 to 7 need the rectangle computed by the
            // three-point Draw.
            if (pointArray.Count < 3) return;

            SolidBrush fillBrush = new SolidBrush(Color.Black);

            for (int i = 1; i <= 8; i++) //将一个对象绘制出8个句柄
            {
                // The three point handles get distinct colours, green, blue and yellow in click
                // order. The arrow-tip handle 8 is white, and the rotation corners 4 to 7 are
                // black.
                if (i == 1) fillBrush = new SolidBrush(Color.Green);
                else if (i == 2) fillBrush = new SolidBrush(Color.Blue);
                else if (i == 3) fillBrush = new SolidBrush(Color.Yellow);
                else if (i == 8) fillBrush = new SolidBrush(Color.White);
                else if (i == 9) fillBrush = new SolidBrush(Color.Transparent);
                else fillBrush = new SolidBrush(Color.Black);
                g.FillRectangle(fillBrush, GetHandleRectangle(i));
            }
            fillBrush.Dispose();
            RectangleF rangle = GetBoundingBox();
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that edits it changes this shape.
        /// Clone(ISurfaceBox) passes it to the stored-points constructor.
        /// </summary>
        public override System.Collections.Generic.List<PointF> GetPoints()
        {
            return pointArray;
        }

        /// <summary>
        /// Returns the style model set at construction, which Clone(ISurfaceBox) hands to the new
        /// instance.
        /// </summary>
        public override ParentStyleModel GetStyle()
        {
            return measureCircle;
        }

        /// <summary>
        /// The clicked points, in click order. Indexes 0 to 2 are p1, p2 and p3 of the circle and
        /// also handles 1 to 3.
        /// </summary>
        public List<PointF> pointArray;  //点链表

        //用于配置文件进行修改后，同步修改该对象的动态字段
        private MeasureStyleModel.MeasureCircle measureCircle;

        /// <summary>
        /// Holds the diameter, twice the center-to-p1 distance. Area, radius and circumference all
        /// derive from it by halving or multiplying by PI.
        /// </summary>
        private double radius = 0;
        /// <summary>
        /// The step angle of the latest rotation event, reused to turn every point in that event.
        /// </summary>
        private double angle = 0;
        /// <summary>
        /// The rotation summed over the current corner drag, used in Draw as the RotateAt angle and
        /// to choose the rotated branch.
        /// </summary>
        private double jangle = 0;
        /// <summary>
        /// The most recent arrow swing angle from dragging handle 8.
        /// </summary>
        private double arrowAngle = 0;
        /// <summary>
        /// While true and jangle is zero, Draw puts the arrow back at the leftmost rim point on
        /// every paint.
        /// </summary>
        public bool arrowPosition = true;
        /// <summary>
        /// True between the first corner-drag event and Normalize; it decides when lastPoint and
        /// jangle are re-seeded.
        /// </summary>
        public bool isPress = false;
        /// <summary>
        /// The arrow tip on the rim, which is also handle 8. It is moved by Move and rotated by the
        /// arrow and corner drags.
        /// </summary>
        private PointF linePoint = new PointF();
        /// <summary>
        /// A point halfway between the center and the arrow tip at creation, moved and rotated
        /// together with linePoint.
        /// </summary>
        private PointF messagePoint = new PointF();
        /// <summary>
        /// The previous pointer position during a corner drag, from which each step angle is
        /// measured.
        /// </summary>
        private PointF lastPoint = new PointF();
        /// <summary>
        /// The circle center from the last three-point Draw, or p1 when the points were collinear.
        /// GetData and MoveHandleTo read it without re-solving.
        /// </summary>
        private double x0 = 0;
        private double y0 = 0;
        /// <summary>
        /// The number of the label box picked by HitTest, 1 to 15, which MoveHandleTo uses to slide
        /// that box.
        /// </summary>
        private int moveKb = 0;

        /// <summary>
        /// Cached hit-test objects: areaPath and areaRegion are built by CreateObjects and released
        /// by Invalidate.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        /// <summary>
        /// The fifteen label boxes, numbered as in HitTest. Draw sets their positions and sizes; an
        /// empty box means the label is hidden.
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
        /// Starts true, so the first paint lays out the labels. Configured objects clear it after
        /// each paint.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// The per-paint change flag read from pointChangeObject; it is false when this tool type
        /// has no entry.
        /// </summary>
        private bool SavePointChange = false;
        /// <summary>
        /// The label layout origin and also the drag anchor for label moves; GetHandle(9) returns
        /// it.
        /// </summary>
        Point pointL = new Point();
        /// <summary>
        /// The names of the enabled label attributes, checked with Contains against
        /// MeasureAttributes names. Null means no labels are drawn.
        /// </summary>
        private string[] drawingPropertiesList;
        /// <summary>
        /// The fallback label list received through Clone and used when the drawingProperties
        /// lookup has no entry.
        /// </summary>
        private string[] drawingPropertiesListClone;
        /// <summary>
        /// Set by the stored-points constructor, or by Draw when it falls back to the cloned list.
        /// It makes Draw clear pointChange after each paint.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Set by MouseUp and by point, arrow and rotation drags. While true, every Draw recomputes
        /// the label layout.
        /// </summary>
        public bool mouseUpPointChange = false;
    }
}
