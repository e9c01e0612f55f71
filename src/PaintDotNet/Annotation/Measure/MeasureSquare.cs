/*
 * Implements a square measurement annotation whose two opposite corners sit in pointArray in image
 * pixels. MoveHandleTo keeps the corners square and Draw paints the outline plus a user-chosen set
 * of text labels (method, unit names, start coordinates, perimeter and area in pixels and physical
 * units). Draw also recomputes length and area, and GetData reads those cached values, so a paint
 * must come before GetData. HitTest records which label was hit (moveKb) and where (pointL), and
 * MoveHandleTo then uses both to drag that label. Move, MoveHandleTo and Invalidate keep corners,
 * labels and the lazily built hit-test region in step.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using PaintDotNet.Resources;
using PaintDotNet.Base.CommTool;


namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Square measurement shape held as two opposite corners in pointArray, in image pixels. It
    /// draws the outline and up to eleven movable text labels (rectangleF1–rectangleF11). moveKb
    /// records which label is being dragged.
    /// </summary>
    public class MeasureSquare : MeasureDrawObject
    {
        #region Private Fields
        /// <summary>
        /// Holds the corners in image pixels. GetHandle, MoveHandleTo and Clone index [0] and [1]
        /// without checking the count, so they need at least two entries. Draw guards its own
        /// indexing through HandleCount.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// Index 1 to 11 of the label last hit in HitTest, matching rectangleF1 to rectangleF11.
        /// While it is still 0, the label branch of MoveHandleTo offsets no label but still updates
        /// pointL.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Copy of this tool's entry in the shared pointChangeObject map, refreshed at the start of
        /// each Draw. TryGetValue leaves it false when the entry is absent.
        /// </summary>
        private bool SavePointChange;

        /// <summary>
        /// Names of the MeasureAttributes members chosen for display, fetched from
        /// drawingProperties in Draw. Each label block checks membership by the enum member's
        /// ToString name, so the stored strings must match those names exactly.
        /// </summary>
        string[] drawingPropertiesList;
        /// <summary>
        /// Fallback selection filled by the Clone overloads. Draw uses it only when
        /// drawingProperties holds no entry for this tool type.
        /// </summary>
        string[] drawingPropertiesListClone;
        #endregion

        /// <summary>
        /// Starts true so the first moved paint lays out the labels. Draw sets it to false after
        /// that pass only for configuration-loaded shapes.
        /// </summary>
        public bool pointChange = true;
        /// <summary>
        /// When true, Draw clears pointChange at the end of each paint. Label positions then change
        /// only through drags, later point-change signals or mouse-up flags.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Draw paints nothing at all while this is false. The points-and-style constructor and
        /// both Clone overloads set it to true.
        /// </summary>
        public bool moved = false;
        /// <summary>
        /// Set by MouseUp and by corner drags in MoveHandleTo. While true, every Draw repositions
        /// the labels, and Draw never clears it itself.
        /// </summary>
        public bool mouseUpPointChange = false;
        /// <summary>
        /// True only when the first constructor runs with clone true. Draw checks it so that
        /// falling back to the cloned label list does not mark an interactively drawn shape as
        /// configuration-loaded.
        /// </summary>
        private bool drawing;

        #region measureStyleModel
        /// <summary>
        /// Supplies font, font size, text colour, line colour, width and dash style to Draw.
        /// GetStyle returns this same object, and Clone(ISurfaceBox) passes it to the copy, which
        /// stores the reference it is given.
        /// </summary>
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureSquare measureStyleModel;
        /// <summary>
        /// Write-only, so a caller can swap the style and have the next Draw use it.
        /// </summary>
        public PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureSquare MeasureStyleModel
        {
            set { this.measureStyleModel = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a tracker object for a rectangle.
        /// </summary>
        public MeasureSquare(ISurfaceBox surfaceBox, System.Drawing.Point startPoint, System.Drawing.Point endPoint, bool clone)
            : base(surfaceBox)
        {
            // drawToolType is also the key Draw uses to look up drawingProperties and
            // pointChangeObject for this shape.
            objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureSquare;
            // The style comes from the surface's current settings. The other constructor takes a
            // given style instead.
            this.measureStyleModel = surfaceBox.GetMeasureStyleModel().measureSquare;
            pointArray = new List<PointF>();
            // When clone is false, pointArray is left empty so the caller can fill it. Clone()
            // relies on this.
            if (clone)
            {
                // Marks a shape created with its corners already known, which changes how Draw
                // treats a missing label list.
                drawing = true;
                pointArray.Add(startPoint);
                pointArray.Add(endPoint);
            }
            // startPoint feeds the start-coordinate labels and GetData. Move later keeps it equal
            // to the first corner.
            this.startPoint = startPoint;
            this.endPoint = endPoint;

            // GetPxPerUnit supplies the unit enum name at [0] and the two unit strings at [1] and
            // [2]. If the unit is missing from the measure info, unitLength stays 0 and every
            // physical value is 0.
            this.measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            // unitString and unit are the two display forms of the unit. unit is the suffix on the
            // physical perimeter and area labels, and both are stored by GetData.
            this.unitString = surfaceBox.GetPxPerUnit()[1].ToString();
            this.unit = surfaceBox.GetPxPerUnit()[2].ToString();
            surfaceBox.getMeasureInfo().TryGetValue(this.measurementUnit, out this.unitLength);

            // Initialize runs last, after the style, points and unit values are set.
            Initialize();
        }

        /// <summary>
        /// Rebuilds a shape from stored points and style. moved and configurationFile are set so
        /// the first Draw lays out the labels once and then freezes them.
        /// </summary>
        public MeasureSquare(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            // No explicit base(surfaceBox) call is made here, so the surface is stored through the
            // ISurfaceBox property instead.
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureSquare;
            this.ISurfaceBox = surfaceBox;
            this.measureStyleModel = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureSquare)parentStyleModel;
            // The points are copied so the new shape does not share the caller's list.
            this.pointArray = DrawRulerHelper.DeepCopyListByReflect(points);
            // The caller's list must have at least one point or this indexer throws. endPoint is
            // not restored here.
            this.startPoint = points[0];

            this.measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            this.unitString = surfaceBox.GetPxPerUnit()[1].ToString();
            this.unit = surfaceBox.GetPxPerUnit()[2].ToString();
            // Units come from the given surface, so a shape rebuilt on another surface shows that
            // surface's calibration in every physical value.
            surfaceBox.getMeasureInfo().TryGetValue(this.measurementUnit, out this.unitLength);

            this.configurationFile = true;
            this.moved = true;
        }
        #endregion
        /// <summary>
        /// Clones this tracker (and its rectangle).
        /// </summary>
        public override DrawObject Clone()
        {
            // The constructor is called with clone false, so pointArray starts empty and the loop
            // below supplies the corners.
            MeasureSquare follow = new MeasureSquare(ISurfaceBox, new Point((int)pointArray[0].X, (int)pointArray[0].Y), new Point((int)pointArray[1].X, (int)pointArray[1].Y), false);
            follow.ISurfaceBox = this.ISurfaceBox;

            // Copies the exact float corners. The Point arguments passed to the constructor above
            // were truncated to whole pixels and only set startPoint and endPoint.
            foreach (PointF pointF in pointArray)
            {
                follow.pointArray.Add(pointF);
            }
            // The label selection is carried over so the copy shows the same values even before
            // its own properties entry exists.
            if (drawingPropertiesList != null)
                follow.drawingPropertiesListClone = drawingPropertiesList;

            // Without this the copy's Draw would paint nothing.
            follow.moved = true;
            FillDrawObjectFields(follow);
            return follow;
        }

        /// <summary>
        /// Builds the copy for another surface through the points-and-style constructor. That
        /// constructor deep-copies the point list and reads units from the target surface, so the
        /// copy's physical values follow that surface.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureSquare follow = new MeasureSquare(surfaceBox, GetPoints(), measureStyleModel, null);
            if (drawingPropertiesList != null)
                follow.drawingPropertiesListClone = drawingPropertiesList;

            follow.moved = true;
            FillDrawObjectFields(follow);
            return follow;
        }

        /// <summary>
        /// Fills the shared data dictionary, adding or overwriting each key. Area and perimeter
        /// come from the last Draw, so call this after at least one paint.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            // Each key is overwritten when present and added otherwise, so repeated calls reuse
            // one dictionary without duplicate-key errors. The method entry holds the same
            // resource text the method label draws.
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text"));

            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN))
                data[MeasureAttributes.MeasureUnitCN] = unitString;
            else
                data.Add(MeasureAttributes.MeasureUnitCN, unitString);

            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN))
                data[MeasureAttributes.MeasureUnitEN] = unit;
            else
                data.Add(MeasureAttributes.MeasureUnitEN, unit);

            // Start coordinates come from startPoint, the first corner, not from the top-left
            // corner the labels hang from. Dragging the square down and left therefore reports the
            // start at a non-top-left corner.
            if (data.ContainsKey(MeasureAttributes.PixelStartX))
                data[MeasureAttributes.PixelStartX] = startPoint.X;
            else
                data.Add(MeasureAttributes.PixelStartX, startPoint.X);

            if (data.ContainsKey(MeasureAttributes.PixelStartY))
                data[MeasureAttributes.PixelStartY] = startPoint.Y;
            else
                data.Add(MeasureAttributes.PixelStartY, startPoint.Y);

            // Physical values multiply pixels by unitLength. For example X 200 with unitLength 0.5
            // gives 100, rounded to decimalPlaces.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * this.unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * this.unitLength, decimalPlaces));

            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * this.unitLength, decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * this.unitLength, decimalPlaces));

            // Pixel area is stored as a rounded number, while the physical area below is stored as
            // padded text.
            if (data.ContainsKey(MeasureAttributes.PixelArea))
                data[MeasureAttributes.PixelArea] = Math.Round(area, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelArea, Math.Round(area, decimalPlaces));

            string areaRound;
            // The physical value is padded to decimalPlaces digits in the same way as the labels,
            // so the stored text matches what is shown.
            areaRound = Math.Round(area * this.unitLength * this.unitLength, decimalPlaces).ToString();
            // With decimalPlaces 2 and value 900, the text "900" has no point, so ".00" is
            // appended to give "900.00". With decimalPlaces 0 the loop never runs and nothing is
            // added.
            if (areaRound.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        areaRound += ".";
                    areaRound += "0";
                }
            }
            else
            {
                // possess counts the digits after the point. "225.5" gives 5 - 3 - 1 = 1, so one
                // zero is appended for decimalPlaces 2.
                int possess = areaRound.Length - areaRound.IndexOf(".") - 1;
                if (possess < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - possess); i++)
                    {
                        areaRound += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalArea))
                data[MeasureAttributes.PhysicalArea] = areaRound;
            else
                data.Add(MeasureAttributes.PhysicalArea, areaRound);

            // length is the perimeter from the last Draw, still in pixels.
            if (data.ContainsKey(MeasureAttributes.PixelCircumference))
                data[MeasureAttributes.PixelCircumference] = Math.Round(length, decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelCircumference, Math.Round(length, decimalPlaces));

            // areaRound is reused for the physical perimeter, which scales by unitLength once
            // rather than squared. Perimeter 120 with unitLength 0.5 gives "60", padded to "60.00"
            // for two places.
            areaRound = Math.Round(length * this.unitLength, decimalPlaces).ToString();
            if (areaRound.IndexOf(".") == -1)
            {
                for (int i = 0; i < decimalPlaces; i++)
                {
                    if (i == 0)
                        areaRound += ".";
                    areaRound += "0";
                }
            }
            else
            {
                int possess = areaRound.Length - areaRound.IndexOf(".") - 1;
                if (possess < decimalPlaces)
                {
                    for (int i = 0; i < (decimalPlaces - possess); i++)
                    {
                        areaRound += "0";
                    }
                }
            }

            if (data.ContainsKey(MeasureAttributes.PhysicalCircumference))
                data[MeasureAttributes.PhysicalCircumference] = areaRound;
            else
                data.Add(MeasureAttributes.PhysicalCircumference, areaRound);

            // Returns the base data dictionary itself, so later calls change what an earlier
            // caller holds.
            return data;
        }

        #region Draw
        /// <summary>
        /// Draws the outline and the selected labels and, as a side effect, recomputes length and
        /// area. It needs moved to be true and at least two corners.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (moved)
            {
                // If there is no live property list for this tool, the list copied at clone time
                // is used instead.
                drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
                if (drawingPropertiesList == null)
                {
                    drawingPropertiesList = drawingPropertiesListClone;
                    // An interactively drawn shape keeps configurationFile unchanged here. Any
                    // other shape using the fallback list is treated as loaded, so its layout
                    // freezes after this paint.
                    if(!drawing)
                        configurationFile = true;
                }
                // Reads the pending point-change flag for this tool type. The entry is removed at
                // the end of the paint, so it triggers one relayout.
                pointChangeObject.TryGetValue(drawToolType, out SavePointChange);

                #region Draw Data
                // HandleCount is pointArray.Count + 1, so this block runs only once at least two
                // corners exist.
                if (HandleCount-1 >= 2)
                {
                    PointF dataPoint = new PointF();
                    // dataPoint is the top-left corner of the square, whichever way it was
                    // dragged. If the corners share an X or a Y, no branch matches and dataPoint
                    // stays at (0,0).
                    if (pointArray[1].X > pointArray[0].X && pointArray[1].Y > pointArray[0].Y)
                        dataPoint = pointArray[0];
                    else if (pointArray[1].X > pointArray[0].X && pointArray[1].Y < pointArray[0].Y)
                        dataPoint = new PointF(pointArray[0].X, pointArray[1].Y);
                    else if (pointArray[1].X < pointArray[0].X && pointArray[1].Y > pointArray[0].Y)
                        dataPoint = new PointF(pointArray[1].X, pointArray[0].Y);
                    else if (pointArray[1].X < pointArray[0].X && pointArray[1].Y < pointArray[0].Y)
                        dataPoint = pointArray[1];

                    SizeF sizeF = new SizeF();


                    // Antialiasing stays set on the caller's Graphics after Draw returns.
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // Font, brush and pen are rebuilt from the style on every paint, so style
                    // changes appear on the next Draw.
                    Font newFont = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                    Brush newBrush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                    Pen newPenLine = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth);
                    // lineStyle is cast straight to DashStyle, so the stored integer must be one
                    // of that enum's values.
                    newPenLine.DashStyle = (DashStyle)measureStyleModel.lineStyle;

                    // Label layout is recomputed only when a point change is pending from any
                    // source, or after a mouse-up on attributes. Otherwise the labels keep the
                    // positions they were dragged to.
                    if (!(pointChange == false && SavePointChange == false && mouseUpPointChange == false) || mouseUpAttribute)
                    {
                        // Labels are stacked below the corner at 1.5 times the font size. With
                        // fontSize 12, offsetPlus is 18, so the third shown label sits 36 px below
                        // the first.
                        int offsetPlus = measureStyleModel.fontSize + measureStyleModel.fontSize/2;
                        // Integer arithmetic: lineWidth 3 gives 2 and lineWidth 1 gives 0. The
                        // first label starts this far below the corner.
                        int offsetTitle = measureStyleModel.lineWidth * 2/3;
                        // tag is the running vertical offset below the top-left corner. Only shown
                        // labels add offsetPlus, so hidden labels leave no gap in the stack.
                        int tag = offsetTitle;

                        // Resets the invisible label handle to the first corner on every relayout.
                        pointL = new Point((int)pointArray[0].X, (int)pointArray[0].Y);
                        // The order of these checks sets the top-to-bottom stacking: pixel
                        // perimeter, physical perimeter, pixel area, physical area, method, units,
                        // then coordinates. With no list, no label is placed and the drawing pass
                        // below is skipped too.
                        if (drawingPropertiesList != null)
                        {
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                            {
                                // Each label is centred horizontally on the corner's X. The width
                                // comes from length and area as they stood after the previous
                                // Draw, because they are recalculated further down.
                                sizeF = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", newFont);
                                rectangleF10.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y+tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                            {

                                string aDistance = Math.Round(length * this.unitLength, decimalPlaces).ToString();

                                // Pads the rounded text to exactly decimalPlaces digits. With
                                // decimalPlaces 2, "12" becomes "12.00" and "3.5" becomes "3.50".
                                // Longer fractions are left unchanged.
                                if (aDistance.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            aDistance += ".";
                                        aDistance += "0";
                                    }
                                }
                                else
                                {
                                    int poss = aDistance.Length - aDistance.IndexOf(".") - 1;
                                    if (poss < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - poss); i++)
                                        {
                                            aDistance += "0";
                                        }
                                    }
                                }
                                // The unit suffix is part of the measured width, so centring
                                // matches the text drawn later.
                                sizeF = g.MeasureString(aDistance + unit, newFont);
                                rectangleF11.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y+tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                            {
                                // Pixel area is rounded but not padded. Area 900 with
                                // decimalPlaces 2 is measured as "900px²".
                                sizeF = g.MeasureString(Math.Round(area, decimalPlaces).ToString() + "px²", newFont);
                                rectangleF8.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                            {
                                // Area is scaled by unitLength squared, so 900 px² with unitLength
                                // 0.5 gives 225.
                                string aDistance = Math.Round(area * this.unitLength * this.unitLength, decimalPlaces).ToString();

                                if (aDistance.IndexOf(".") == -1)
                                {
                                    for (int i = 0; i < decimalPlaces; i++)
                                    {
                                        if (i == 0)
                                            aDistance += ".";
                                        aDistance += "0";
                                    }
                                }
                                else
                                {
                                    int poss = aDistance.Length - aDistance.IndexOf(".") - 1;
                                    if (poss < decimalPlaces)
                                    {
                                        for (int i = 0; i < (decimalPlaces - poss); i++)
                                        {
                                            aDistance += "0";
                                        }
                                    }
                                }

                                sizeF = g.MeasureString(aDistance + unit + "²", newFont);
                                rectangleF9.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                            {
                                // A missing resource string is measured as empty text, so the
                                // label still gets a position.
                                sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text")==null ? "" : PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") , newFont);
                                rectangleF1.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                            {
                                sizeF = g.MeasureString(unitString == null ? "" : unitString, newFont);
                                rectangleF2.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                            {
                                sizeF = g.MeasureString(unit == null ? "" : unit, newFont);
                                rectangleF3.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            // Pixel start coordinates use startPoint's own values without
                            // rounding.
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                            {
                                sizeF = g.MeasureString(startPoint.X == null ? "" : startPoint.X.ToString(), newFont);
                                rectangleF4.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                            {
                                sizeF = g.MeasureString(startPoint.Y == null ? "" : startPoint.Y.ToString(), newFont);
                                rectangleF5.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                            {
                                // Physical start coordinates are rounded to decimalPlaces but not
                                // padded, unlike the perimeter and area labels.
                                sizeF = g.MeasureString(Math.Round(startPoint.X * this.unitLength, decimalPlaces) == null ? "" : Math.Round(startPoint.X * this.unitLength, decimalPlaces).ToString(), newFont);
                                rectangleF6.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                            if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                            {
                                sizeF = g.MeasureString(Math.Round(startPoint.Y * this.unitLength,decimalPlaces) == null ? "" : Math.Round(startPoint.Y * this.unitLength, decimalPlaces).ToString(), newFont);
                                rectangleF7.Location = new Point((int)dataPoint.X + offsetTitle - (int)sizeF.Width / 2, (int)dataPoint.Y + tag);
                                tag += offsetPlus;
                            }
                        }

                    }
                    // This is the same top-left choice as dataPoint, but it is computed from
                    // signed offsets for the outline.
                    PointF newPoint = new PointF();
                    // pp and pp1 are the signed width and height. Corners (40,10) and (10,40) give
                    // pp -30 and pp1 30, which selects the last branch and a top-left of (10,10).
                    float pp = pointArray[1].X - pointArray[0].X;
                    float pp1 = pointArray[1].Y - pointArray[0].Y;
                    if (pp > 0 && pp1 > 0)
                    {
                        newPoint = pointArray[0];
                    }
                    else if (pp > 0 && pp1 < 0)
                    {
                        newPoint = new PointF(pointArray[0].X, pointArray[1].Y);
                    }
                    else if (pp < 0 && pp1 < 0)
                    {
                        newPoint = pointArray[1];
                    }
                    else if (pp < 0 && pp1 > 0)
                    {
                        newPoint = new PointF(pointArray[1].X, pointArray[0].Y);
                    }
                    // Absolute width and height make the outline the same whichever corner was
                    // dragged first.
                    g.DrawRectangle(newPenLine, newPoint.X, newPoint.Y, Math.Abs(pointArray[0].X - pointArray[1].X), Math.Abs(pointArray[0].Y - pointArray[1].Y));
                    // The perimeter is 2·(|dx| + |dy|). Corners (10,10) and (40,40) give 120 px
                    // and an area of 900 px². Both values stay in image pixels.
                    length = (Math.Abs(pointArray[0].X - pointArray[1].X) + Math.Abs(pointArray[0].Y - pointArray[1].Y)) * 2;
                    area = Math.Abs(pointArray[0].X - pointArray[1].X) * Math.Abs(pointArray[0].Y - pointArray[1].Y);

                    // This second pass sizes each label rectangle to its current text and draws
                    // it. A rectangle whose value is not selected is reset to empty, so HitTest
                    // can no longer grab it.
                    if (drawingPropertiesList != null)
                    {
                        // Each rectangle keeps the location from the layout pass or from a drag,
                        // and only its width and height are reset here. A dragged label therefore
                        // stays where it was put while its box fits the new text.
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") == null ? "" : PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") , newFont);
                            rectangleF1.Width = sizeF.Width;
                            rectangleF1.Height = sizeF.Height;
                            g.DrawString(PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") == null ? "" : PdnResources.GetString("Menu.MeasureAction.PolygonMeasurement.Text") , newFont, newBrush, rectangleF1);
                        }
                        else
                        {
                            rectangleF1 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString(unitString == null ? "" : unitString, newFont);
                            rectangleF2.Width = sizeF.Width;
                            rectangleF2.Height = sizeF.Height;
                            g.DrawString(unitString == null ? "" : unitString, newFont, newBrush, rectangleF2);
                        }
                        else
                        {
                            rectangleF2 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString(unit == null ? "" : unit, newFont);
                            rectangleF3.Width = sizeF.Width;
                            rectangleF3.Height = sizeF.Height;
                            g.DrawString(unit == null ? "" : unit, newFont, newBrush, rectangleF3);
                        }
                        else
                        {
                            rectangleF3 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            sizeF = g.MeasureString(startPoint.X == null ? "" : startPoint.X.ToString(), newFont);
                            rectangleF4.Width = sizeF.Width;
                            rectangleF4.Height = sizeF.Height;
                            g.DrawString(startPoint.X == null ? "" : startPoint.X.ToString(), newFont, newBrush, rectangleF4);
                        }
                        else
                        {
                            rectangleF4 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            sizeF = g.MeasureString(startPoint.Y == null ? "" : startPoint.Y.ToString(), newFont);
                            rectangleF5.Width = sizeF.Width;
                            rectangleF5.Height = sizeF.Height;
                            g.DrawString(startPoint.Y == null ? "" : startPoint.Y.ToString(), newFont, newBrush, rectangleF5);
                        }
                        else
                        {
                            rectangleF5 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(startPoint.X * this.unitLength, decimalPlaces) == null ? "" : Math.Round(startPoint.X * this.unitLength, decimalPlaces).ToString(), newFont);
                            rectangleF6.Width = sizeF.Width;
                            rectangleF6.Height = sizeF.Height;
                            g.DrawString(Math.Round(startPoint.X * this.unitLength, decimalPlaces) == null ? "" : Math.Round(startPoint.X * this.unitLength, decimalPlaces).ToString(), newFont, newBrush, rectangleF6);
                        }
                        else
                        {
                            rectangleF6 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(startPoint.Y * this.unitLength, decimalPlaces) == null ? "" : Math.Round(startPoint.Y * this.unitLength, decimalPlaces).ToString(), newFont);
                            rectangleF7.Width = sizeF.Width;
                            rectangleF7.Height = sizeF.Height;
                            g.DrawString(Math.Round(startPoint.Y * this.unitLength, decimalPlaces) == null ? "" : Math.Round(startPoint.Y * this.unitLength, decimalPlaces).ToString(), newFont, newBrush, rectangleF7);
                        }
                        else
                        {
                            rectangleF7 = new RectangleF();
                        }


                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelArea.ToString()))
                        {
                            // This uses the area from this paint, so the text can be wider than
                            // the width measured in the layout pass, which used the previous
                            // value.
                            sizeF = g.MeasureString(Math.Round(area, decimalPlaces).ToString() + "px²", newFont);
                            rectangleF8.Width = sizeF.Width;
                            rectangleF8.Height = sizeF.Height;
                            g.DrawString(Math.Round(area, decimalPlaces).ToString() + "px²", newFont, newBrush, rectangleF8);
                        }
                        else
                        {
                            rectangleF8 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalArea.ToString()))
                        {

                            // Same squared scaling and padding as in the layout pass, so the drawn
                            // text matches what was measured there.
                            string aDistance = Math.Round(area * this.unitLength * this.unitLength, decimalPlaces).ToString();

                            if (aDistance.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        aDistance += ".";
                                    aDistance += "0";
                                }
                            }
                            else
                            {
                                int poss = aDistance.Length - aDistance.IndexOf(".") - 1;
                                if (poss < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - poss); i++)
                                    {
                                        aDistance += "0";
                                    }
                                }
                            }

                            sizeF = g.MeasureString(aDistance + unit + "²", newFont);
                            rectangleF9.Width = sizeF.Width;
                            rectangleF9.Height = sizeF.Height;
                            g.DrawString(aDistance + unit + "²", newFont, newBrush, rectangleF9);
                        }
                        else
                        {
                            rectangleF9 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelCircumference.ToString()))
                        {
                            sizeF = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", newFont);
                            rectangleF10.Width = sizeF.Width;
                            rectangleF10.Height = sizeF.Height;
                            g.DrawString(Math.Round(length, decimalPlaces).ToString() + "px", newFont, newBrush, rectangleF10);
                        }
                        else
                        {
                            rectangleF10 = new RectangleF();
                        }

                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalCircumference.ToString()))
                        {

                            // Perimeter padding matches the layout pass. Perimeter 120 with
                            // unitLength 0.25 and two places draws "30.00" followed by unit.
                            string aDistance = Math.Round(length * this.unitLength, decimalPlaces).ToString();

                            if (aDistance.IndexOf(".") == -1)
                            {
                                for (int i = 0; i < decimalPlaces; i++)
                                {
                                    if (i == 0)
                                        aDistance += ".";
                                    aDistance += "0";
                                }
                            }
                            else
                            {
                                int poss = aDistance.Length - aDistance.IndexOf(".") - 1;
                                if (poss < decimalPlaces)
                                {
                                    for (int i = 0; i < (decimalPlaces - poss); i++)
                                    {
                                        aDistance += "0";
                                    }
                                }
                            }

                            sizeF = g.MeasureString(aDistance + unit, newFont);
                            rectangleF11.Width = sizeF.Width;
                            rectangleF11.Height = sizeF.Height;
                            g.DrawString(aDistance + unit, newFont, newBrush, rectangleF11);
                        }
                        else
                        {
                            rectangleF11 = new RectangleF();
                        }
                    }
                    // The GDI objects are created on every paint and must be disposed here to
                    // avoid leaking handles.
                    newPenLine.Dispose();
                    newBrush.Dispose();
                    newFont.Dispose();
                }
                #endregion

                // For shapes loaded from configuration, layout is frozen after the first paint so
                // saved label positions survive later redraws.
                if (configurationFile)
                    pointChange = false;
                // mouseUpAttribute, a base field, is cleared after every moved paint, so one
                // attribute change causes one relayout.
                mouseUpAttribute = false;
                // The shared point-change flag for this tool is consumed here, so it triggers only
                // one layout pass.
                pointChangeObject.Remove(drawToolType);
            }
        }

        #endregion

        #region MouseUp Event
        /// <summary>
        /// MouseUp(true) makes every later Draw reposition the labels until MouseUp(false) clears
        /// the flag.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }
        #endregion

        #region AddPoint
        /// <summary>
        /// Appends without a limit. HandleCount and GetBoundingBox use every entry, while Draw,
        /// GetHandle and MoveHandleTo use only the first two.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }
        #endregion

        #region Handles

        #region Handle Management
        // handle numbers
        public override int HandleCount
        {
            // There is one handle per corner plus a last handle that stands for the label drag
            // anchor pointL.
            get { return pointArray.Count + 1; }
        }

        // note: handle numbering starts at 1 so handle 1 is at pointArray[0]
        public override PointF GetHandle(int handleNumber)
        {
            //change the selection position
            if (handleNumber == 1)
                return pointArray[0];
            else if (handleNumber == 2)
                return pointArray[1];
            else
                return pointL;
        }

        // hit testing cursors
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // All handles, corners and label anchor alike, share the base handleCursor.
            return handleCursor;
        }
        #endregion

        #region Handle movement
        /// <summary>
        /// Handles 1 and 2 resize about the opposite corner, keeping the shape square. Any other
        /// number drags a label.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber == 1)
            {
                // A corner drag marks the labels for relayout on the next Draw.
                mouseUpPointChange = true;
                //the proportions of stretching objects
                if (Math.Abs(point.X - pointArray[1].X) != Math.Abs(point.Y - pointArray[1].Y))
                {
                    // positionX and positionY are the pointer's offsets from the fixed opposite
                    // corner. Their signs pick the quadrant, and TemP becomes the X that makes
                    // |dx| equal |dy| while Y follows the pointer.
                    float positionX = point.X - pointArray[1].X;
                    float positionY = point.Y - pointArray[1].Y;
                    float TemP = 0;
                    if (positionX > 0 && positionY > 0)
                    {
                        // With anchor (100,100) and pointer (130,120): TemP = -(100 - 120 - 100) =
                        // 120, so the corner becomes (120,120), 20 by 20.
                        TemP = -(pointArray[1].Y - point.Y - pointArray[1].X);
                    }
                    else if (positionX > 0 && positionY < 0)
                    {
                        // With anchor (100,100) and pointer (130,80): TemP = -80 + 100 + 100 =
                        // 120, so the corner becomes (120,80), dx 20, dy -20.
                        TemP = -point.Y + pointArray[1].Y + pointArray[1].X;
                    }
                    else if (positionX < 0 && positionY < 0)
                    {
                        // With anchor (100,100) and pointer (70,80): TemP = 80 - 100 + 100 = 80,
                        // so the corner becomes (80,80).
                        TemP = point.Y - pointArray[1].Y + pointArray[1].X;
                    }
                    else if (positionX < 0 && positionY > 0)
                    {
                        // With anchor (100,100) and pointer (70,120): TemP = 100 - 120 + 100 = 80,
                        // so the corner becomes (80,120).
                        TemP = pointArray[1].Y - point.Y + pointArray[1].X;
                    }
                    // If either offset is exactly zero, no branch runs and X becomes 0. The
                    // equality check below then normally rejects the point.
                    point.X = (int)TemP;
                }
                //dataPoint bulk moving the drawn data
                rectangleF1.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                // The labels are shifted by the corner's delta before pointArray[0] changes,
                // because the delta is measured against the old corner.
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
                // The corner is only stored when the result is a true square. Otherwise the shape
                // keeps its last valid corner.
                if (Math.Abs(pointArray[1].X - point.X) == Math.Abs(pointArray[1].Y - point.Y))
                {
                    pointArray[0] = point;
                }
            }
            else if (handleNumber == 2)
            {
                // Dragging this corner leaves the labels where they are. Only the handle-1 branch
                // shifts them.
                mouseUpPointChange = true;
                //the proportions of stretching objects
                if (Math.Abs(pointArray[0].X - point.X) != Math.Abs(pointArray[0].Y - point.Y))
                {
                    // Same quadrant rule with pointArray[0] fixed. Anchor (10,10) and pointer
                    // (50,30) give TemP = -(10 - 30 - 10) = 30, so the corner becomes (30,30).
                    float positionX = point.X - pointArray[0].X;
                    float positionY = point.Y - pointArray[0].Y;
                    float TemP = 0;
                    if (positionX > 0 && positionY > 0)
                    {
                        TemP = -(pointArray[0].Y - point.Y - pointArray[0].X);
                    }
                    else if (positionX > 0 && positionY < 0)
                    {
                        TemP = -point.Y + pointArray[0].Y + pointArray[0].X;
                    }
                    else if (positionX < 0 && positionY < 0)
                    {
                        TemP = point.Y - pointArray[0].Y + pointArray[0].X;
                    }
                    else if (positionX < 0 && positionY > 0)
                    {
                        TemP = pointArray[0].Y - point.Y + pointArray[0].X;
                    }
                    point.X = (int)TemP;
                }

                // Only a square result is accepted for the second corner.
                if (Math.Abs(pointArray[0].X - point.X) == Math.Abs(pointArray[0].Y - point.Y))
                {
                    pointArray[1] = point;
                }
            }
            else
            {
                // moves the data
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
                // pointL must be updated after the offset, or the next step would add up the total
                // drag again.
                pointL = point;
            }
            // The cached path and region are dropped so hit testing rebuilds them from the new
            // points.
            Invalidate();
        }
        #endregion

        #region Move

        /// <summary>
        /// The screen-space delta is converted to image units before being applied to the corners,
        /// pointL and every label, so all of them move together.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int pointCount = pointArray.Count;
            PointF newPoint;
            for (int i = 0; i < pointCount; i++)
            {
                // UnscaleScalar turns the screen delta into image units. Both corners move by the
                // same amount, so the square keeps its size.
                newPoint = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = newPoint;
            }
            // startPoint is kept in step with the first corner for GetData and the coordinate
            // labels.
            startPoint = pointArray[0];

            // The converted deltas are whole numbers, so labels and corners move by the same step.
            int movePointX = this.ISurfaceBox.UnscaleScalar(deltaX);
            int movePointY = this.ISurfaceBox.UnscaleScalar(deltaY);

            // pointL moves with the shape, so the label anchor handle stays beside the labels.
            pointL.X += movePointX;
            pointL.Y += movePointY;
            rectangleF1.Offset(movePointX, movePointY);
            rectangleF2.Offset(movePointX, movePointY);
            rectangleF3.Offset(movePointX, movePointY);
            rectangleF4.Offset(movePointX, movePointY);
            rectangleF5.Offset(movePointX, movePointY);
            rectangleF6.Offset(movePointX, movePointY);
            rectangleF7.Offset(movePointX, movePointY);

            rectangleF8.Offset(movePointX, movePointY);
            rectangleF9.Offset(movePointX, movePointY);
            rectangleF10.Offset(movePointX, movePointY);
            rectangleF11.Offset(movePointX, movePointY);

            // Drops the region built from the old corners so the next hit test rebuilds it.
            Invalidate();
        }
        #endregion

        #endregion

        #region protected Fields
        /// <summary>
        /// Cached hit-test geometry. CreateObjects builds it and Invalidate disposes it, and it
        /// stays null from an Invalidate until the next hit or intersection test.
        /// </summary>
        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;
        #endregion

        #region Local variables
        /// <summary>
        /// Perimeter and area in image pixels. Only Draw writes them, and the labels and GetData
        /// read them, so both stay 0 until a paint with two corners.
        /// </summary>
        private double length = 0.0;
        private double area = 0.0;

        /// <summary>
        /// Label boxes in image pixels. The index matches moveKb and the attribute drawn: 1
        /// MeasureMethod, 2 MeasureUnitCN, 3 MeasureUnitEN, 4 PixelStartX, 5 PixelStartY, 6
        /// PhysicalStartX, 7 PhysicalStartY, 8 PixelArea, 9 PhysicalArea, 10 PixelCircumference, 11
        /// PhysicalCircumference. An empty box contains no point, so hidden labels cannot be hit.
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

        /// <summary>
        /// Label drag anchor. It holds the last pointer position during a label drag and the first
        /// corner after a relayout, and GetHandle returns it for handle numbers above 2.
        /// </summary>
        Point pointL = new Point();
        #endregion

        #region Protected methods
        /// <summary>
        /// The path and region are built lazily from the bounding box and reused until Invalidate
        /// clears them.
        /// </summary>
        protected virtual void CreateObjects()
        {
            // Returns early while a path is cached, so any change to the points must be followed
            // by Invalidate or hit tests use the old shape.
            if (AreaPath != null)
                return;

            // Construct the path and region
            AreaPath = new GraphicsPath();
            // The hit area is the whole bounding rectangle, so a click anywhere inside the square
            // counts, not only on its outline. Corners (10,10) and (40,40) give a 30 by 30 region
            // at (10,10).
            AreaPath.AddRectangle(GetBoundingBox());
            AreaPath.CloseFigure();
            AreaRegion = new Region(AreaPath);
        }

        // Invalidate the shape - force the recreation of internal
        // rendering objects
        protected void Invalidate()
        {
            // Each object is disposed before being cleared so its GDI handle is released, and
            // CreateObjects rebuilds the path and region on demand.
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
        #endregion

        #region Protected properties
        protected GraphicsPath AreaPath
        {
            get { return this.areaPath; }
            set { this.areaPath = value; }
        }
        protected Pen AreaPen
        {
            get { return this.areaPen; }
            set { this.areaPen = value; }
        }
        protected Region AreaRegion
        {
            get { return this.areaRegion; }
            set { this.areaRegion = value; }
        }
        #endregion

        #region Tracker drawing
        public override void DrawTracker(Graphics g)
        {
            // Handles are painted only for a selected shape.
            if (!Selected)
                return;

            SolidBrush brush = new SolidBrush(Color.Black);

            // The last handle is painted transparent, so the label anchor can be hit without being
            // seen.
            for (int i = 1; i <= HandleCount; i++)
            {
                // The black brush is disposed before the swap, so only one brush is alive at a
                // time. With two corners, handles 1 and 2 are black and handle 3 is transparent.
                if (i == HandleCount)
                {
                    brush.Dispose();
                    brush = new SolidBrush(Color.Transparent);
                }

                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();

            RectangleF rectF = GetBoundingBox();
        }
        #endregion

        #region Tracker hit testing
        /// <summary>
        /// Returns the handle number, 0 for inside the square, or -1 for a miss. Corner handles are
        /// tested before labels. A label hit stores the pointer in pointL and the label index in
        /// moveKb for MoveHandleTo.
        /// </summary>
        public override int HitTest(Point point)
        {
            // Handles and labels are tested only while the shape is selected. An unselected shape
            // goes straight to the area test.
            if (Selected)
            {
                // With two corners this also tests handle 3 at pointL. A hit there returns 3
                // without changing moveKb, so the drag moves the label chosen by the previous hit.
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }

                // Labels are tested in index order, so where two overlap the lower index wins. A
                // label hit returns HandleCount, which sends MoveHandleTo into its label branch.
                if (rectangleF1.Contains(point))
                {
                    pointL = point;
                    moveKb = 1;
                    return HandleCount;
                }
                if (rectangleF2.Contains(point))
                {
                    pointL = point;
                    moveKb = 2;
                    return HandleCount;
                }
                if (rectangleF3.Contains(point))
                {
                    pointL = point;
                    moveKb = 3;
                    return HandleCount;
                }
                if (rectangleF4.Contains(point))
                {
                    pointL = point;
                    moveKb = 4;
                    return HandleCount;
                }
                if (rectangleF5.Contains(point))
                {
                    pointL = point;
                    moveKb = 5;
                    return HandleCount;
                }
                if (rectangleF6.Contains(point))
                {
                    pointL = point;
                    moveKb = 6;
                    return HandleCount;
                }
                if (rectangleF7.Contains(point))
                {
                    pointL = point;
                    moveKb = 7;
                    return HandleCount;
                }

                if (rectangleF8.Contains(point))
                {
                    pointL = point;
                    moveKb = 8;
                    return HandleCount;
                }
                if (rectangleF9.Contains(point))
                {
                    pointL = point;
                    moveKb = 9;
                    return HandleCount;
                }
                if (rectangleF10.Contains(point))
                {
                    pointL = point;
                    moveKb = 10;
                    return HandleCount;
                }
                if (rectangleF11.Contains(point))
                {
                    pointL = point;
                    moveKb = 11;
                    return HandleCount;
                }
            }

            // 0 means the point lies inside the bounding square, and -1 means it misses the shape.
            if (PointInObject(point))
                return 0;
            else
                return -1;
        }

        protected override bool PointInObject(Point point)
        {
            // Builds the cached region first if an Invalidate has cleared it.
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }
        #endregion

        #region Tracker intersection testing
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // True when any part of the rectangle overlaps the bounding square, because the region
            // is built from the bounding box.
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }
        #endregion

        #region Get bounding box
        /// <summary>
        /// With an empty point list this returns a zero rectangle at the origin.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            RectangleF bound;
            // The zero starting values are replaced by the first point, so a square entirely at
            // negative coordinates is still bounded correctly.
            float maxX = 0;
            float minX = 0;
            float maxY = 0;
            float minY = 0;
            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    minX = maxX = pointArray[i].X;
                    minY = maxY = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > maxX)
                        maxX = pointArray[i].X;
                    if (pointArray[i].X < minX)
                        minX = pointArray[i].X;
                    if (pointArray[i].Y > maxY)
                        maxY = pointArray[i].Y;
                    if (pointArray[i].Y < minY)
                        minY = pointArray[i].Y;
                }
            }
            // Corners (40,10) and (10,40) give (10,10) with width 30 and height 30.
            bound = new RectangleF(minX, minY, maxX - minX, maxY - minY);
            return bound;
        }
        #endregion

        #region setNextPoint
        internal void setNextPoint(Point p)
        {
            // Same as AddPoint, exposed to callers in this assembly.
            AddPoint(p);
        }
        #endregion

        #region setEndPoint
        internal void setEndPoint(Point p)
        {
            // Only endPoint changes. The corners in pointArray, which Draw and the hit tests use,
            // stay as they are.
            endPoint = p;
        }
        #endregion

        #region GetPoints
        /// <summary>
        /// Returns the live list rather than a copy, so changes made by the caller alter this
        /// shape.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }
        #endregion

        #region GetStyle
        public override ParentStyleModel GetStyle()
        {
            // Returns the same style object Draw uses, so changes to it show on the next paint.
            return measureStyleModel;
        }
        #endregion
    }

}
