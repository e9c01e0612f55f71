/*
 * Implements a rectangle measurement annotation built from two opposite corners kept in
 * pointArray. Draw turns those corners into an axis-aligned outline, computes the perimeter and
 * area in pixels and in physical units, and draws whichever text labels the tool's property list
 * enables. Each label has a cached RectangleF whose position is recomputed only while a
 * point-change flag is set, so a label the user dragged keeps its place. HitTest picks a corner
 * handle, a label (recording which one in moveKb) or the shape body, and MoveHandleTo and Move
 * then edit the corners or labels. Hit testing uses a lazily built path and region that Invalidate
 * throws away after each edit.
 */
using PaintDotNet.Base;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using PaintDotNet.Annotation.Enum;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using MeasureRectangleModel = PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureRectangle;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// 矩形标注
    /// </summary>
    public class MeasureRectangle : MeasureDrawObject
    {
        /// <summary>
        /// Index of the label picked by the last HitTest, from 1 to 11, matching rectangleF1 to
        /// rectangleF11. MoveHandleTo offsets only that label. While it is still 0, the label
        /// branch moves nothing and only updates pointL.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Copy of this tool type's entry in the shared pointChangeObject dictionary, read at the
        /// start of each Draw. It is one of the flags that make Draw recompute the label positions.
        /// </summary>
        private bool SavePointChange;

        /// <summary>
        /// 点集合
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// 绘图工具样式属性列表
        /// </summary>
        string[] drawingPropertiesList;
        /// <summary>
        /// Property list handed over by Clone. Draw falls back to it when the shared
        /// drawingProperties dictionary has no entry for this tool type.
        /// </summary>
        string[] drawingPropertiesListClone;
        /// <summary>
        /// True only when the interactive constructor was called with clone set. Draw uses it to
        /// decide whether a missing property list should mark the object as loaded from a
        /// configuration file.
        /// </summary>
        private bool drawing = false;

        /// <summary>
        /// 样式
        /// </summary>
        MeasureRectangleModel measureStyleModel;

        /// <summary>
        /// Write-only: it replaces the style that Draw reads its font, colours, line width and dash
        /// style from, and that GetStyle returns.
        /// </summary>
        public MeasureRectangleModel MeasureStyleModel
        {
            set { this.measureStyleModel = value; }
        }

        #region 缓存图形对象
        /// <summary>
        /// Hit-test geometry built by CreateObjects and released by Invalidate. A null value means
        /// it must be rebuilt before the next hit test.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        #endregion
        #region 缓存转换坐标计价算
        /// <summary>
        /// Perimeter and area in pixels, recomputed on every Draw that has two corners. GetData
        /// reads the values from the last Draw, so it reports zeros until the object has been drawn
        /// once.
        /// </summary>
        private double length = 0;
        private double area = 0;
        /// <summary>
        /// Label boxes, one per measured value. The number in each name is the moveKb value that
        /// HitTest records when that box is hit. An empty box (zero size) means the label is
        /// hidden, and it can never contain a point.
        /// </summary>
        private RectangleF rectangleF1 = new RectangleF();//标注方式
        private RectangleF rectangleF2 = new RectangleF();//计量单位（中）
        private RectangleF rectangleF3 = new RectangleF();//计量单位（英）
        private RectangleF rectangleF4 = new RectangleF();//起点像素（X）
        private RectangleF rectangleF5 = new RectangleF();//起点像素（Y）
        private RectangleF rectangleF6 = new RectangleF();//起点物理（X）
        private RectangleF rectangleF7 = new RectangleF();//起点物理（Y）
        private RectangleF rectangleF8 = new RectangleF();//面积像素
        private RectangleF rectangleF9 = new RectangleF();//面积物理
        private RectangleF rectangleF10 = new RectangleF();//周长像素
        private RectangleF rectangleF11 = new RectangleF();//周长物理
        /// <summary>
        /// Position of the label drag handle, and also the last grab point of a label drag. Draw
        /// resets it to the first corner whenever it lays out the labels. MoveHandleTo measures
        /// label offsets from it.
        /// </summary>
        private Point pointL = new Point();//矩形左上点
        /// <summary>
        /// Starts true, so the first Draw lays out the labels. Once the object counts as loaded
        /// from a configuration file, Draw clears it after painting, so later draws keep the label
        /// positions.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// Set by the configuration-file constructor, or by Draw when no property list is found for
        /// an object not being drawn interactively. When set, Draw clears pointChange after each
        /// paint.
        /// </summary>
        public bool configurationFile = false;
        #endregion
        /// <summary>
        /// Draw does nothing while this is false. The interactive constructor leaves it false, and
        /// the cloning paths and the configuration-file constructor set it to true.
        /// </summary>
        public bool moved = false;
        /// <summary>
        /// Set by MouseUp and by dragging a corner. While it is true, every Draw recomputes the
        /// label positions below the rectangle's top-left corner.
        /// </summary>
        public bool mouseUpPointChange = false;




        /// <summary>
        /// 标注矩形画法
        /// </summary>
        /// <param name="startPoint">起点</param>
        /// <param name="endPoint">终点</param>
        /// <param name="clone">是否绘制</param>
        public MeasureRectangle(
            ISurfaceBox surfaceBox, Point startPoint, Point endPoint, bool clone)
            : base(surfaceBox)
        {
            objectType = PaintDotNet.Annotation.Enum.DrawClass.Measure;//对象类型
            drawToolType = PaintDotNet.Annotation.Enum.DrawToolType.MeasureRectangle;//绘图工具类型
            //更新标注共有的样式
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureRectangle;
            // When clone is false the list is left empty. Clone relies on this, because it appends
            // the source points itself right after construction.
            pointArray = new List<PointF>();
            if (clone)
            {
                drawing = true;
                pointArray.Add(startPoint);
                pointArray.Add(endPoint);
            }
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            //更新转换系数
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            // GetPxPerUnit is read as a three-element string array: the unit enum name (parsed
            // just above), the localized unit text and the unit abbreviation. The last two are
            // shown in labels and exported by GetData.
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // unitLength is the physical length of one pixel in the current unit. If the unit has
            // no entry, TryGetValue leaves it at 0, and every physical value then comes out as 0.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }

        /// <summary>
        /// 配置文件画标注
        /// </summary>
        public MeasureRectangle(ISurfaceBox surfaceBox,
            List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = PaintDotNet.Annotation.Enum.DrawClass.Measure;//对象类型
            drawToolType = PaintDotNet.Annotation.Enum.DrawToolType.MeasureRectangle;//绘图工具类型
            // This constructor does not pass the surface box to the base constructor, so it is
            // assigned here before anything else uses it.
            this.ISurfaceBox = surfaceBox;
            //更新标注共有的样式
            measureStyleModel = (MeasureRectangleModel)parentStyleModel;
            // The points are deep-copied so that the caller's list, for example the live list
            // returned by GetPoints, is not shared with the new object.
            pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            // points must hold at least one entry, or the indexer throws. Draw and GetHandle need
            // two entries.
            startPoint = points[0];
            //更新转换系数
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            // Marking the object as file-loaded and moved lets it paint at once. After that first
            // paint, Draw clears pointChange, so the label layout is fixed until an edit sets a
            // flag again.
            configurationFile = true;
            moved = true;
        }

        public override DrawObject Clone()
        {
            // The corners are truncated to whole pixels only to set startPoint and endPoint. The
            // exact float points are copied into the still-empty list below.
            MeasureRectangle clone = new MeasureRectangle(
           ISurfaceBox, new Point((int)pointArray[0].X, (int)pointArray[0].Y), new Point((int)pointArray[1].X, (int)pointArray[1].Y), false);
            clone.ISurfaceBox = this.ISurfaceBox;
            foreach (PointF p in pointArray)
            {
                clone.pointArray.Add(p);
            }
            // The clone takes over the current property list, so it can show the same labels even
            // when the shared dictionary has no entry for this tool.
            clone.drawingPropertiesListClone = drawingPropertiesList;
            clone.moved = true;
            // FillDrawObjectFields copies the base-class fields into the clone. The label boxes
            // and pointL are not copied, so the clone lays its labels out afresh.
            FillDrawObjectFields(clone);
            return clone;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Goes through the configuration-file constructor, which deep-copies the points and
            // marks the clone as file-loaded, for use on a different surface box.
            MeasureRectangle clone = new MeasureRectangle(
            surfaceBox, GetPoints(), measureStyleModel, null);
            clone.drawingPropertiesListClone = drawingPropertiesList;
            clone.moved = true;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// Fills the shared data dictionary with the current measurements and returns it. Each key
        /// is overwritten if present and added otherwise. Area and perimeter come from the last
        /// Draw, not from the current points.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = this.unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, this.unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = this.unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, this.unit);
            if (data.ContainsKey(MeasureAttributes.PixelStartX))
                data[MeasureAttributes.PixelStartX] = this.startPoint.X;
            else
                data.Add(MeasureAttributes.PixelStartX, this.startPoint.X);
            if (data.ContainsKey(MeasureAttributes.PixelStartY))
                data[MeasureAttributes.PixelStartY] = this.startPoint.Y;
            else
                data.Add(MeasureAttributes.PixelStartY, this.startPoint.Y);
            // Physical start coordinates are the pixel coordinates times unitLength. For example,
            // X = 120 with unitLength 0.5 gives 60.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round(this.startPoint.X * this.unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(this.startPoint.X * this.unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces));
            // Pixel area is exported as the rounded double. Only the physical values below are
            // turned into padded strings.
            if (data.ContainsKey(MeasureAttributes.PixelArea))
                data[MeasureAttributes.PixelArea] = Math.Round(this.area, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelArea, Math.Round(this.area, decimalPlaces));
            // The physical area is area times unitLength squared, exported as a zero-padded string so it
            // always has decimalPlaces digits. The pixel values, by contrast, are exported as
            // rounded numbers.
            string tempString = Math.Round(this.area * this.unitLength * this.unitLength, decimalPlaces).ToString();
            // No decimal point in the text means a whole number, so a point and decimalPlaces
            // zeros are appended. For example, with 2 places "300" becomes "300.00". With 0 places
            // nothing is added.
            if (tempString.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        tempString = tempString + ".";
                    tempString = tempString + "0";
                }
            }
            else
            {
                // k counts the digits after the point, and the text is padded with zeros up to
                // decimalPlaces. For example, "12.5" with 2 places has k = 1 and becomes "12.50".
                int k = tempString.Length - tempString.IndexOf(".") - 1;
                if (k < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - k; i++)
                    {
                        tempString = tempString + "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalArea))
                data[MeasureAttributes.PhysicalArea] = tempString;
            else
                data.Add(MeasureAttributes.PhysicalArea, tempString);
            // Perimeter is exported like the area: the rounded pixel value as a number, and the
            // physical value as a padded string.
            if (data.ContainsKey(MeasureAttributes.PixelCircumference))
                data[MeasureAttributes.PixelCircumference] = Math.Round(this.length, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCircumference, Math.Round(this.length, decimalPlaces));
            // Physical perimeter is the pixel perimeter times unitLength, padded the same way as
            // the physical area.
            tempString = Math.Round(this.length * this.unitLength, decimalPlaces).ToString();
            if (tempString.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        tempString = tempString + ".";
                    tempString = tempString + "0";
                }
            }
            else
            {
                int k = tempString.Length - tempString.IndexOf(".") - 1;
                if (k < decimalPlaces)
                {
                    for (int i = 0; i < decimalPlaces - k; i++)
                    {
                        tempString = tempString + "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference))
                data[MeasureAttributes.PhysicalCircumference] = tempString;
            else
                data.Add(MeasureAttributes.PhysicalCircumference, tempString);
            return data;
        }

        /// <summary>
        /// 绘制矩形标注
        /// </summary>
        public override void Draw(Graphics g)
        {
            // Does nothing until moved is set. Otherwise it resolves the label list, draws the
            // outline once two corners exist, updates length and area, and lays out and draws the
            // labels. It then clears the one-shot flags.
            if (moved)
            {
                //是否刚创建完成的随着鼠标事件移动
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                // No entry for this tool type in the shared dictionary falls back to the list
                // handed over by Clone. An object not being drawn interactively is then treated as
                // file-loaded.
                if (drawingPropertiesList == null)
                {
                    drawingPropertiesList = drawingPropertiesListClone;
                    if (!drawing)
                        configurationFile = true;
                }
                // Reads the shared point-change flag for this tool type. The entry is removed at
                // the end of Draw, so it triggers a label layout only once.
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
                // HandleCount is the point count plus one, so this needs at least two corners.
                if ((HandleCount - 1) >= 2)
                {
                    SizeF tempSizeF;
                    //设置平滑处理
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    Font tempFont = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                    Brush tempBrush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                    Pen tempPen = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth);
                    tempPen.DashStyle = (DashStyle)measureStyleModel.lineStyle;

                    PointF leftUp = new Point();//矩形左上角点

                    // A zero width or height is forced to 1 only so that one of the four sign
                    // cases below always applies. The drawn size still uses the true absolute
                    // differences.
                    float width = pointArray[1].X - pointArray[0].X;
                    if (width == 0)
                        width = 1;
                    float height = pointArray[1].Y - pointArray[0].Y;
                    if (height == 0)
                        height = 1;
                    // The four cases pick whichever corner combination is top-left, so the outline
                    // is correct whichever way the user dragged. For example, corners (40,60) and
                    // (10,20) give a negative width and height, so the second point (10,20) is
                    // used.
                    if (width > 0 && height > 0)
                    {
                        leftUp = pointArray[0];
                    }
                    else if (width > 0 && height < 0)
                    {
                        leftUp = new PointF(pointArray[0].X, pointArray[1].Y);
                    }
                    else if (width < 0 && height < 0)
                    {
                        leftUp = pointArray[1];
                    }
                    else if (width < 0 && height > 0)
                    {
                        leftUp = new PointF(pointArray[1].X, pointArray[0].Y);
                    }
                    // GDI+ rectangles take a top-left corner and a non-negative size, so the size
                    // is the absolute difference of the corners.
                    g.DrawRectangle(tempPen, leftUp.X, leftUp.Y,
                        Math.Abs(pointArray[0].X - pointArray[1].X), Math.Abs(pointArray[0].Y - pointArray[1].Y));

                    #region 转换坐标单位计算
                    //转换坐标计算
                    length = (Math.Abs(pointArray[0].X - pointArray[1].X) + Math.Abs(pointArray[0].Y - pointArray[1].Y)) * 2;

                    // With the perimeter above, corners (10,20) and (40,60) give dx 30 and dy 40,
                    // so length = 2 × (30 + 40) = 140 px and area = 30 × 40 = 1200 px². With
                    // unitLength 0.5, these show as 70 and 300 physical units.
                    area = Math.Abs(pointArray[0].X - pointArray[1].X) * Math.Abs(pointArray[0].Y - pointArray[1].Y);
                    #endregion

                    // Second top-left lookup, used as the anchor for label placement. Its
                    // comparisons are strict, so each branch applies only when both coordinates of
                    // the corners differ.
                    PointF LeftUp = new PointF();
                    if (pointArray[1].X > pointArray[0].X && pointArray[1].Y > pointArray[0].Y)//向右下
                        LeftUp = pointArray[0];
                    else if (pointArray[1].X > pointArray[0].X && pointArray[1].Y < pointArray[0].Y)//向右上
                        LeftUp = new PointF(pointArray[0].X, pointArray[1].Y);
                    else if (pointArray[1].X < pointArray[0].X && pointArray[1].Y > pointArray[0].Y)//向左下
                        LeftUp = new PointF(pointArray[1].X, pointArray[0].Y);
                    else if (pointArray[1].X < pointArray[0].X && pointArray[1].Y < pointArray[0].Y)//向左上
                        LeftUp = pointArray[1];

                    // Labels are laid out again if any of pointChange, the shared point-change
                    // flag, mouseUpPointChange or mouseUpAttribute is set. Otherwise the stored
                    // boxes, including any the user dragged, keep their locations.
                    if (!(!pointChange && !SavePointChange && !mouseUpPointChange) || mouseUpAttribute)
                    {
                        // Line step between stacked labels is 1.5 times the font size in integer
                        // arithmetic. For example, size 12 gives 12 + 6 = 18.
                        int tempTextLeft = this.measureStyleModel.fontSize + this.measureStyleModel.fontSize / 2;
                        //通过线的粗细来判断文字的偏移量
                        int moveSpace = this.measureStyleModel.lineWidth * 2 / 3;
                        int moveY = moveSpace;
                        // Laying out the labels also moves the label drag handle back to the first
                        // corner.
                        pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        if (drawingPropertiesList != null)
                        {
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {
                                tempSizeF = g.MeasureString(Math.Round(this.length, decimalPlaces).ToString() + "px", tempFont);
                                // Each enabled label is centred horizontally on LeftUp.X +
                                // moveSpace and placed moveY below the corner, and then moveY
                                // advances one step. For example, with corner (100,50), moveSpace
                                // 2, step 18 and a label 40 wide, the first label starts at
                                // (82,52) and the next row at y 70. The order runs from perimeter
                                // and area through method, units and start coordinates.
                                rectangleF10.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                            {
                                string tempString = Math.Round(this.length * this.unitLength, decimalPlaces).ToString();
                                // Same zero padding as in GetData, so the measured width matches
                                // the text drawn in the second pass.
                                if (tempString.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            tempString = tempString + ".";
                                        tempString = tempString + "0";
                                    }
                                }
                                else
                                {
                                    int k = tempString.Length - tempString.IndexOf(".") - 1;
                                    if (k < decimalPlaces)
                                    {
                                        for (int i = 0; i < decimalPlaces - k; i++)
                                        {
                                            tempString = tempString + "0";
                                        }
                                    }
                                }
                                tempSizeF = g.MeasureString(tempString + this.unit, tempFont);
                                rectangleF11.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }



                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                tempSizeF = g.MeasureString(Math.Round(this.area, decimalPlaces).ToString() + "px²", tempFont);
                                rectangleF8.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                string tempString = Math.Round(this.area * this.unitLength * this.unitLength, decimalPlaces).ToString();
                                if (tempString.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            tempString = tempString + ".";
                                        tempString = tempString + "0";
                                    }
                                }
                                else
                                {
                                    int k = tempString.Length - tempString.IndexOf(".") - 1;
                                    if (k < decimalPlaces)
                                    {
                                        for (int i = 0; i < decimalPlaces - k; i++)
                                        {
                                            tempString = tempString + "0";
                                        }
                                    }
                                }
                                tempSizeF = g.MeasureString(tempString + this.unit + "²", tempFont);
                                rectangleF9.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }

                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                tempSizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "", tempFont);
                                rectangleF1.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                tempSizeF = g.MeasureString(this.unitString ?? "", tempFont);
                                rectangleF2.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                tempSizeF = g.MeasureString(this.unit ?? "", tempFont);
                                rectangleF3.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                            {
                                tempSizeF = g.MeasureString(this.startPoint.X.ToString() ?? "", tempFont);
                                rectangleF4.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                            {
                                tempSizeF = g.MeasureString(this.startPoint.Y.ToString() ?? "", tempFont);
                                rectangleF5.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                            {
                                tempSizeF = g.MeasureString((Math.Round(this.startPoint.X * this.unitLength, decimalPlaces)).ToString() ?? "", tempFont);
                                rectangleF6.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                            {
                                tempSizeF = g.MeasureString((Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces)).ToString() ?? "", tempFont);
                                rectangleF7.Location = new Point((int)LeftUp.X + moveSpace - (int)tempSizeF.Width / 2, (int)LeftUp.Y + moveY);
                                moveY = moveY + tempTextLeft;
                            }
                        }
                    }

                    // Second pass: each enabled label is sized from its text, at the location kept
                    // from the layout above or from an earlier draw, and then drawn. Each disabled
                    // label's box is cleared, so HitTest cannot pick it.
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            tempSizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "", tempFont);
                            rectangleF1.Width = tempSizeF.Width;
                            rectangleF1.Height = tempSizeF.Height;
                            g.DrawString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") ?? "", tempFont, tempBrush, rectangleF1);
                        }
                        else
                        {
                            // A cleared box also loses its location, so turning the label back on
                            // places it only at the next layout.
                            rectangleF1 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            tempSizeF = g.MeasureString(this.unitString ?? "", tempFont);
                            rectangleF2.Width = tempSizeF.Width;
                            rectangleF2.Height = tempSizeF.Height;
                            g.DrawString(this.unitString ?? "", tempFont, tempBrush, rectangleF2);
                        }
                        else
                        {
                            rectangleF2 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            tempSizeF = g.MeasureString(this.unit ?? "", tempFont);
                            rectangleF3.Width = tempSizeF.Width;
                            rectangleF3.Height = tempSizeF.Height;
                            g.DrawString(this.unit ?? "", tempFont, tempBrush, rectangleF3);
                        }
                        else
                        {
                            rectangleF3 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            tempSizeF = g.MeasureString(this.startPoint.X.ToString() ?? "", tempFont);
                            rectangleF4.Width = tempSizeF.Width;
                            rectangleF4.Height = tempSizeF.Height;
                            g.DrawString(this.startPoint.X.ToString() ?? "", tempFont, tempBrush, rectangleF4);
                        }
                        else
                        {
                            rectangleF4 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            tempSizeF = g.MeasureString(this.startPoint.Y.ToString() ?? "", tempFont);
                            rectangleF5.Width = tempSizeF.Width;
                            rectangleF5.Height = tempSizeF.Height;
                            g.DrawString(this.startPoint.Y.ToString() ?? "", tempFont, tempBrush, rectangleF5);
                        }
                        else
                        {
                            rectangleF5 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            tempSizeF = g.MeasureString((Math.Round(this.startPoint.X * this.unitLength, decimalPlaces)).ToString() ?? "", tempFont);
                            rectangleF6.Width = tempSizeF.Width;
                            rectangleF6.Height = tempSizeF.Height;
                            g.DrawString((Math.Round(this.startPoint.X * this.unitLength, decimalPlaces)).ToString() ?? "", tempFont, tempBrush, rectangleF6);
                        }
                        else
                        {
                            rectangleF6 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            tempSizeF = g.MeasureString((Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces)).ToString() ?? "", tempFont);
                            rectangleF7.Width = tempSizeF.Width;
                            rectangleF7.Height = tempSizeF.Height;
                            g.DrawString((Math.Round(this.startPoint.Y * this.unitLength, decimalPlaces)).ToString() ?? "", tempFont, tempBrush, rectangleF7);
                        }
                        else
                        {
                            rectangleF7 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            tempSizeF = g.MeasureString(Math.Round(this.area, decimalPlaces).ToString() + "px²", tempFont);
                            rectangleF8.Width = tempSizeF.Width;
                            rectangleF8.Height = tempSizeF.Height;
                            g.DrawString(Math.Round(this.area, decimalPlaces).ToString() + "px²", tempFont, tempBrush, rectangleF8);
                        }
                        else
                        {
                            rectangleF8 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {
                            string tempString = Math.Round(this.area * this.unitLength * this.unitLength, decimalPlaces).ToString();
                            if (tempString.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        tempString = tempString + ".";
                                    tempString = tempString + "0";
                                }
                            }
                            else
                            {
                                int k = tempString.Length - tempString.IndexOf(".") - 1;
                                if (k < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - k; i++)
                                    {
                                        tempString = tempString + "0";
                                    }
                                }
                            }
                            tempSizeF = g.MeasureString(tempString + this.unit + "²", tempFont);
                            rectangleF9.Width = tempSizeF.Width;
                            rectangleF9.Height = tempSizeF.Height;
                            g.DrawString(tempString + this.unit + "²", tempFont, tempBrush, rectangleF9);
                        }
                        else
                        {
                            rectangleF9 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            tempSizeF = g.MeasureString(Math.Round(this.length, decimalPlaces).ToString() + "px", tempFont);
                            rectangleF10.Width = tempSizeF.Width;
                            rectangleF10.Height = tempSizeF.Height;
                            g.DrawString(Math.Round(this.length, decimalPlaces).ToString() + "px", tempFont, tempBrush, rectangleF10);
                        }
                        else
                        {
                            rectangleF10 = new RectangleF();
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {
                            string tempString = Math.Round(this.length * this.unitLength, decimalPlaces).ToString();
                            if (tempString.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        tempString = tempString + ".";
                                    tempString = tempString + "0";
                                }
                            }
                            else
                            {
                                int k = tempString.Length - tempString.IndexOf(".") - 1;
                                if (k < decimalPlaces)
                                {
                                    for (int i = 0; i < decimalPlaces - k; i++)
                                    {
                                        tempString = tempString + "0";
                                    }
                                }
                            }
                            tempSizeF = g.MeasureString(tempString + this.unit, tempFont);
                            rectangleF11.Width = tempSizeF.Width;
                            rectangleF11.Height = tempSizeF.Height;
                            g.DrawString(tempString + this.unit, tempFont, tempBrush, rectangleF11);
                        }
                        else
                        {
                            rectangleF11 = new RectangleF();
                        }
                    }
                    tempPen.Dispose();
                }
                // For file-loaded objects, this one paint fixes the label layout. Later draws skip
                // the layout until a corner move, a mouse-up or a shared flag requests one.
                if (configurationFile)
                    pointChange = false;
                // mouseUpAttribute forces at most one layout, because it is cleared after each
                // paint.
                mouseUpAttribute = false;
                // Consumes the shared point-change request for this tool type, so SavePointChange
                // reads false on the next Draw unless the entry is set again.
                pointChangeObject.Remove(drawToolType);
            }
        }

        /// <summary>
        /// MouseUp设置
        /// </summary>
        public override void MouseUp(bool up)
        {
            // Passing true makes every following Draw re-lay out the labels under the top-left
            // corner, until false is passed.
            mouseUpPointChange = up;
        }

        /// <summary>
        /// Appends a corner. Draw, GetHandle and the corner drag use only the first two points, and
        /// GetBoundingBox covers all of them.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }

        /// <summary> The number of handles on this 矩形标注. </summary>
        public override int HandleCount
        {
            // One handle per point plus the label drag handle. Two corners give 3, and the last
            // number is the one HitTest returns for label hits.
            get
            {
                return pointArray.Count + 1;
            }
        }

        /// <summary> Return the location of the specified handle. </summary>
        public override PointF GetHandle(int handleNumber)
        {
            // Handles 1 and 2 are the corners, and any other number returns the label drag point
            // pointL.
            if (handleNumber == 1)
                return pointArray[0];
            else if (handleNumber == 2)
                return pointArray[1];
            else
                return pointL;
        }

        /// <summary> Return the cursor to use when the mouse is over the specified handle. </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Every handle uses the same cursor.
            return handleCursor;
        }

        /// <summary> Move the specified 矩形标注 handle to the specified point. </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Corner handles replace that point and set mouseUpPointChange, so the labels follow
            // the rectangle on the next Draw. Any other number drags the label picked by HitTest.
            if (handleNumber == 1 || handleNumber == 2)
            {
                mouseUpPointChange = true;
                pointArray[handleNumber - 1] = point;
            }
            else
            {
                // The label moves by the distance from the last grab point. For example, a grab at
                // (100,50) and a move to (105,48) offset it by (5,-2).
                if (moveKb == 1)
                    rectangleF1.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 2)
                    rectangleF2.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 3)
                    rectangleF3.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 4)
                    rectangleF4.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 5)
                    rectangleF5.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 6)
                    rectangleF6.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 7)
                    rectangleF7.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 8)
                    rectangleF8.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 9)
                    rectangleF9.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 10)
                    rectangleF10.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                else if (moveKb == 11)
                    rectangleF11.Offset(point.X - this.pointL.X, point.Y - this.pointL.Y);
                // Storing the new position makes the next call offset only by the further
                // movement.
                this.pointL = point;
            }
            // The start point follows the first corner, as in Move, so the start coordinates
            // shown and exported stay correct.
            startPoint = pointArray[0];
            // The outline may have changed, so the cached hit-test path and region are dropped.
            Invalidate();
        }

        public override void Move(int deltaX, int deltaY)
        {
            // Moves the whole annotation: the corners, startPoint, the label drag point and every
            // label box shift by the same amount. The labels therefore keep their place relative
            // to the rectangle.
            int count = pointArray.Count;
            PointF point;
            for (int i = 0; i < count; ++i)
            {
                // The deltas arrive in screen units and are converted to image units with
                // UnscaleScalar before they are added.
                point = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = point;
            }
            startPoint = pointArray[0];
            // The same converted deltas, as integers, move pointL and the label boxes, so labels
            // and corners stay aligned.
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
            // Drops the cached region, so the next hit test uses the moved bounding box.
            Invalidate();
        }

        /// <summary>
        /// 创建图形对象
        /// </summary>
        protected virtual void CreateObjects()
        {
            // Builds the path and region only if none are cached. Invalidate forces a rebuild
            // after edits.
            if (AreaPath != null)
                return;
            // Create area path
            AreaPath = new GraphicsPath();
            // The hit area is the bounding box of all points, so a click anywhere inside the
            // rectangle, not only on its outline, counts as a hit.
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();

            // Create region
            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected void Invalidate()
        {
            // Disposes and clears each cached GDI+ object. CreateObjects rebuilds them on the next
            // hit test.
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

        /// <summary> The path defining the bounding outline of the object. </summary>
        protected GraphicsPath AreaPath
        {
            // Cached path, null until CreateObjects runs or after Invalidate.
            get { return areaPath; }
            set { areaPath = value; }
        }

        /// <summary> The pen to use to draw the bounding outline. </summary>
        protected Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }

        /// <summary> The region representing the area of the bounding outline. </summary>
        protected Region AreaRegion
        {
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        /// <summary> Draw the handle marks on the 矩形标注. </summary>
        public override void DrawTracker(Graphics g)
        {
            // Draws nothing unless the object is selected. Corner handles are filled black, and
            // the last handle (the label drag point) is filled transparent, so it can be hit but
            // is not seen.
            if (!Selected)
                return;
            Brush brush = new SolidBrush(Color.Black);
            // Draw all the handles
            for (int i = 1; i <= HandleCount; i++)
            {
                // The brush switches only for the last handle number, HandleCount.
                if (i == HandleCount)
                    brush = new SolidBrush(Color.Transparent);
                g.FillRectangle(brush, GetHandleRectangle(i));

            }
            brush.Dispose();
            RectangleF rectF = GetBoundingBox();
        }

        /// <summary>
        /// Test whether the 矩形标注 was hit by the specified point.
        /// </summary>
        /// <param name="point">The point used to test for a hit.</param>
        /// <returns>
        /// -1 = No Hit
        /// Else = Handle that was hit
        /// </returns>
        public override int HitTest(Point point)
        {
            // Returns a handle number when a handle is hit. A label hit returns HandleCount and
            // records the label and grab point. A hit inside the rectangle returns 0, and a miss
            // returns -1. Handles and labels are checked only while the object is selected.
            if (Selected)
            {
                // See if any of the handles were hit
                for (int i = 1; i <= HandleCount; i++)
                {
                    // Handles are checked before labels, so a label lying under a corner handle
                    // cannot be grabbed at that spot.
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // A hit on a label records the grab point and which label was hit, and returns
                // HandleCount, the label handle, so MoveHandleTo drags the label.
                if (rectangleF1.Contains(point))
                {
                    pointL = point;
                    moveKb = 1;
                    return HandleCount;
                }
                else if (rectangleF2.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return HandleCount;
                }
                else if (rectangleF3.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return HandleCount;
                }
                else if (rectangleF4.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return HandleCount;
                }
                else if (rectangleF5.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return HandleCount;
                }
                else if (rectangleF6.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return HandleCount;
                }
                else if (rectangleF7.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return HandleCount;
                }
                else if (rectangleF8.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return HandleCount;
                }
                else if (rectangleF9.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return HandleCount;
                }
                else if (rectangleF10.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return HandleCount;
                }
                else if (rectangleF11.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return HandleCount;
                }
            }
            // See if the 矩形标注 itself is under the mouse
            if (PointInObject(point))
                return 0;
            // No hit
            return -1;
        }

        /// <summary> Test if the specified point is within the 矩形标注. </summary>
        protected override bool PointInObject(Point point)
        {
            // Ensures the region exists before testing. The region is the bounding box built by
            // CreateObjects.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }

        /// <summary> Test if the 矩形标注 intersects the rectangle. </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // Any overlap between the rectangle and the cached bounding-box region counts as an
            // intersection.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Return the bounding rectangle that contains all the 矩形标注's points.
        /// </summary>
        /// <returns>The bounding rectangle.</returns>
        public override RectangleF GetBoundingBox()
        {
            RectangleF boundingBox;

            // Starting values apply only to an empty point list, which yields an empty box at the
            // origin.
            float xLow = 0;
            float xHigh = 0;
            float yLow = 0;
            float yHigh = 0;

            // The first point seeds the minimum and maximum, and the others widen them. Two
            // corners (40,60) and (10,20) give x 10 to 40 and y 20 to 60.
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    xLow = xHigh = pointArray[i].X;
                    yLow = yHigh = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > xHigh)
                        xHigh = pointArray[i].X;

                    if (pointArray[i].X < xLow)
                        xLow = pointArray[i].X;

                    if (pointArray[i].Y > yHigh)
                        yHigh = pointArray[i].Y;

                    if (pointArray[i].Y < yLow)
                        yLow = pointArray[i].Y;
                }
            }
            // For the example above, the box is at (10,20) with size 30 by 40.
            boundingBox = new RectangleF(xLow, yLow, xHigh - xLow,
                                      yHigh - yLow);
            return boundingBox;
        }
        /// <summary>
        /// 设置新的点
        /// </summary>
        internal void setNextPoint(Point p)
        {
            // Same as AddPoint, for callers inside this assembly.
            this.AddPoint(p);
        }

        /// <summary>
        /// 设置结束点
        /// </summary>
        internal void setEndPoint(Point p)
        {
            // Only records the end point. The corner list is unchanged.
            this.endPoint = p;
        }

        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy, so changes made by the caller change this
            // annotation.
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            // Returns the style that Draw currently uses.
            return measureStyleModel;
        }
    }
}
