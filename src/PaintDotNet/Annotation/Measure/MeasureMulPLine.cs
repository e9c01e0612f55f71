/*
 * Measures a set of points against a base line: points 0 and 1 span the base line, and every later
 * point gets a segment to the point GetDropFeet returns for it on that line. Draw measures and
 * draws each segment, sums their lengths into Length, and draws rotated labels, six per point plus
 * a summary block, choosing which to show from the attribute list in drawingProperties. Label
 * rectangles persist between passes and are relaid from their anchors only while one of the change
 * flags is set; otherwise positions the user dragged are kept. HitTest records the hit label in
 * moveKb and pointL and returns the extra handle Count + 1, and MoveHandleTo then moves that
 * label, so a label drag needs HitTest first. GetData reports the values from the last Draw, and
 * the hit area is cached by CreateObjects until Invalidate drops it.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using System.Drawing;
using PaintDotNet.Annotation.MeasureAction;
using System.Drawing.Drawing2D;
using System.Diagnostics.Eventing.Reader;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// A measurement drawing object. Its label state lives in RectangleFList, rectangleF1 to
    /// rectangleF5, pointL and the anchors that Draw records.
    /// </summary>
    public class MeasureMulPLine : MeasureDrawObject
    {
        /// <summary>
        /// The measured points in drawing order. Index 0 and 1 span the base line, and each later
        /// index is a point whose segment is drawn and summed. Handles 1 to Count map to these
        /// entries.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// The label hit by the last HitTest. Values 1 to 5 select rectangleF1 to rectangleF5, and
        /// zero or a negative value -j selects RectangleFList[j]. Because -0 is 0, the starting
        /// value also selects entry 0.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// One-shot flag read from pointChangeObject at the start of Draw. Draw removes that entry
        /// at the end, so it forces label relayout for a single pass.
        /// </summary>
        private bool SavePointChange;
        GraphicsPath areaPath = null;
        Pen areaPen = null;
        Region areaRegion = null;
        /// <summary>
        /// Attribute names to display, fetched from drawingProperties for this tool on each Draw.
        /// Each name present turns on the matching label and adds one row to the anchor offset.
        /// </summary>
        string[] drawingPropertiesList;
        /// <summary>
        /// Attribute list carried over by Clone. Draw uses it when drawingProperties has no entry
        /// for this tool; it is the same array object as the source's list.
        /// </summary>
        string[] drawingPropertiesListClone;
        /// <summary>
        /// Set only by the first constructor with clone true. While it stays false, a Draw that
        /// falls back to the cloned list also sets configurationFile.
        /// </summary>
        bool drawing=false;
        /// <summary>
        /// Length is the sum of all segment lengths from the last Draw. angle is the rotation of
        /// the summary labels, and angleP is the rotation of the last segment drawn, which HitTest
        /// and MoveHandleTo apply to every per-point group.
        /// </summary>
        double Length = 0, angle = 0, angleP = 0;
        /// <summary>
        /// rectangleF1 to rectangleF5 hold the summary labels in this order: measure method,
        /// unitString, unit, pixel average and physical average. An empty rectangle means the label
        /// is hidden.
        /// </summary>
        RectangleF rectangleF1 = new RectangleF();
        RectangleF rectangleF2 = new RectangleF();
        RectangleF rectangleF3 = new RectangleF();
        RectangleF rectangleF4 = new RectangleF();
        RectangleF rectangleF5 = new RectangleF();
        /// <summary>
        /// Position of the extra label handle, Count + 1. Draw sets it to the summary anchor when
        /// it relays labels, HitTest sets it to the mapped mouse point, and MoveHandleTo measures
        /// each drag step against it.
        /// </summary>
        Point pointL = new Point();
        /// <summary>
        /// Centre the summary labels were rotated around in the last Draw. Hit testing and dragging
        /// of rectangleF1 to rectangleF5 use it together with angle.
        /// </summary>
        PointF rotationPoint;
        /// <summary>
        /// While true, every Draw recomputes label locations from their anchors. Draw clears it at
        /// the end once configurationFile is set; after that, stored and possibly dragged locations
        /// are kept.
        /// </summary>
        public bool pointChange=true;
        /// <summary>
        /// Set by the point-list constructor and by a Draw that had to fall back on the cloned
        /// attribute list. When set, Draw turns off pointChange after its pass.
        /// </summary>
        public bool configurationFile = false;
        /// <summary>
        /// Anchor of the per-point label group being drawn in the Draw loop; each value is also
        /// stored in rotationPointsP.
        /// </summary>
        PointF rotationPoint1;
        /// <summary>
        /// The anchor each per-point label group was rotated around in the last Draw. Entry k-1
        /// belongs to point k, so group num uses entry num+1.
        /// </summary>
        private List<PointF> rotationPointsP = new List<PointF>();
        /// <summary>
        /// Label rectangles for per-point groups, six per point: pixel length, physical length, X,
        /// Y, physical X and physical Y. Group g belongs to point g + 2 and uses entries 6g to 6g +
        /// 5. Draw indexes the list directly, so it must be long enough for every point drawn.
        /// </summary>
        public List<RectangleF> RectangleFList=new List<RectangleF>();
        /// <summary>
        /// Group index derived from a RectangleFList index as j / 6 in HitTest and MoveHandleTo;
        /// for example, j = 13 gives num = 2.
        /// </summary>
        int num = 0;
        /// <summary>
        /// Set by MouseUp and by a point drag. While it is true, Draw relays every label from its
        /// anchor.
        /// </summary>
        public bool mouseUpPointChange = false;
        PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulPLine measureStyleModel;
        /// <summary>
        /// Write-only access to the style, which supplies the font, size, colours, line width, dash
        /// style and both label anchor choices.
        /// </summary>
        public PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulPLine MeasureStyleModel
        {
            set
            {
                measureStyleModel = value;
            }
        }
        /// <summary>
        /// Builds an object for interactive drawing. With clone true, the start point becomes the
        /// first entry of pointArray; with false, the list stays empty for the caller to fill, as
        /// Clone does. Unit data comes from GetPxPerUnit: entry 0 is parsed as a MeasurementUnit
        /// name, and entries 1 and 2 are the two unit texts.
        /// </summary>
        public MeasureMulPLine(ISurfaceBox surfaceBox, int x1, int y1,bool clone) : base(surfaceBox)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureMulPLine;
            // The default style is taken from the surface's measure style set.
            measureStyleModel = surfaceBox.GetMeasureStyleModel().measureMulPLine;
            pointArray = new List<PointF>();
            startPoint.X = x1;
            startPoint.Y = y1;
            if (clone) {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
            }

            // Enum.Parse throws if the first entry is not the name of a MeasurementUnit member.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            // When the unit has no entry, TryGetValue leaves unitLength at its default, so every
            // physical value multiplies out to zero.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }
        /// <summary>
        /// Refreshes the data dictionary with this measurement's values, adding each key if it is
        /// missing and replacing it otherwise, and returns that same dictionary. Lengths come from
        /// Length, so call Draw first.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData()
        {
            if (data.ContainsKey(MeasureAttributes.MeasureMethod))
                data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text");
            else
                data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text"));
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
            // A physical coordinate is the pixel coordinate times unitLength, rounded to
            // decimalPlaces.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX))
                data[MeasureAttributes.PhysicalStartX] = Math.Round(startPoint.X * unitLength, MeasureDrawObject.decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, MeasureDrawObject.decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY))
                data[MeasureAttributes.PhysicalStartY] = Math.Round(startPoint.Y * unitLength, MeasureDrawObject.decimalPlaces);
            else
                data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, MeasureDrawObject.decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PixelLength))
                data[MeasureAttributes.PixelLength] = Math.Round(Length, MeasureDrawObject.decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelLength, Math.Round(Length, MeasureDrawObject.decimalPlaces));
            // The physical length is stored as text padded to decimalPlaces digits. With
            // decimalPlaces 2, a rounded value printing as "12" becomes "12.00" and "3.5" becomes
            // "3.50"; text that is already long enough stays as it is.
            string key = Math.Round(Length * unitLength, MeasureDrawObject.decimalPlaces).ToString();
            if (key.IndexOf(".") == -1)
            {
                for (int i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                {
                    if (i == 0)
                        key += ".";
                    key += "0";
                }
            }
            else
            {
                // Counts the digits after the point. For "3.5" that is length 3, minus index 1,
                // minus 1, which gives 1, so one zero is appended when decimalPlaces is 2.
                int formarLength = key.Length - key.IndexOf(".") - 1;
                if (formarLength < MeasureDrawObject.decimalPlaces)
                {
                    for (int i = 0; i < MeasureDrawObject.decimalPlaces - formarLength; i++)
                    {
                        key += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalLength))
                data[MeasureAttributes.PhysicalLength] = key;
            else
                data.Add(MeasureAttributes.PhysicalLength, key);
            // The average covers the points beyond the base line: Length divided by Count - 2.
            // With Count 2 there is no such point, so the average is 0 rather than a division by
            // zero. For example, Length 30 with Count 4 gives 15.
            double average;
            if (pointArray.Count == 2)
                average = 0;
            else
                average = Length / (pointArray.Count - 2);
            if (data.ContainsKey(MeasureAttributes.PixelAverageIntercept))
                data[MeasureAttributes.PixelAverageIntercept] = Math.Round(average, MeasureDrawObject.decimalPlaces);
            else
                data.Add(MeasureAttributes.PixelAverageIntercept, Math.Round(average, MeasureDrawObject.decimalPlaces));
            // The physical average reuses key and is padded the same way as the physical length.
            key = Math.Round(average * unitLength, MeasureDrawObject.decimalPlaces).ToString();
            if (key.IndexOf(".") == -1)
            {
                for (int i = 0; i < MeasureDrawObject.decimalPlaces; i++)
                {
                    if (i == 0)
                        key += ".";
                    key += "0";
                }
            }
            else
            {
                int formarLength = key.Length - key.IndexOf(".") - 1;
                if (formarLength < MeasureDrawObject.decimalPlaces)
                {
                    for (int i = 0; i < MeasureDrawObject.decimalPlaces - formarLength; i++)
                    {
                        key += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalAverage))
                data[MeasureAttributes.PhysicalAverage] = key;
            else
                data.Add(MeasureAttributes.PhysicalAverage, key);
            return data;
        }
        /// <summary>
        /// Rebuilds an object from stored points and a style, as Clone(ISurfaceBox) does. points[0]
        /// becomes the start point, so an empty list throws. RectangleFList gets (Count - 1) * 6
        /// empty rectangles, so 4 points give 18. configurationFile is set, so Draw stops relaying
        /// labels after its first pass.
        /// </summary>
        public MeasureMulPLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel,object content)
        {
            objectType = DrawClass.Measure;
            drawToolType = DrawToolType.MeasureMulPLine;
            ISurfaceBox = surfaceBox;
            measureStyleModel = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulPLine)parentStyleModel;
            // The points are deep copied, so the caller's list and this object's list are
            // separate.
            pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            startPoint = points[0];
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            for (int i = 0; i < (points.Count - 1) * 6; i++)
            {
                RectangleFList.Add(new RectangleF());
            }
            configurationFile = true;
        }
        /// <summary>
        /// Copies through the first constructor with clone false, so pointArray starts empty, then
        /// adds every point, the per-point label rectangles and the attribute list.
        /// FillDrawObjectFields fills the shared base fields.
        /// </summary>
        public override DrawObject Clone()
        {
            MeasureMulPLine obj = new MeasureMulPLine(ISurfaceBox,(int)pointArray[0].X, (int)pointArray[0].Y, false);
            obj.ISurfaceBox = ISurfaceBox;
            foreach (PointF pf in pointArray)
            {
                obj.pointArray.Add(pf);
            }
            // The list is shared by reference. The copy's Draw uses it only when drawingProperties
            // has no entry for its tool type.
            if (drawingPropertiesList != null)
                obj.drawingPropertiesListClone = drawingPropertiesList;
            foreach (RectangleF rectangleF in RectangleFList)
            {
                obj.RectangleFList.Add(rectangleF);
            }
            FillDrawObjectFields(obj);
            return obj;
        }
        /// <summary>
        /// Copies onto another surface through the point-list constructor, which creates
        /// placeholder rectangles. These are then replaced by a deep copy of this object's
        /// per-point label rectangles, so dragged positions carry over.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureMulPLine obj = new MeasureMulPLine(surfaceBox, GetPoints(), measureStyleModel, null);
            if (drawingPropertiesList != null)
                obj.drawingPropertiesListClone = drawingPropertiesList;
            obj.RectangleFList= DrawRulerHelper.DeepCopyListByReflect<RectangleF>(RectangleFList);
            FillDrawObjectFields(obj);
            return obj;
        }
        /// <summary>
        /// Draws the base line, one segment per further point and every enabled label. Per-point
        /// rectangles come from RectangleFList and summary rectangles from rectangleF1 to
        /// rectangleF5. Locations are recomputed only when pointChange, SavePointChange,
        /// mouseUpPointChange or mouseUpAttribute is set; otherwise the stored locations are drawn
        /// as they are. Draw also fills lengthParagraphs, rotationPointsP and Length, which GetData
        /// and hit testing read afterwards.
        /// </summary>
        public override void Draw(Graphics g)
        {
            // Rebuilt on each pass with one padded physical length for each point from index 2 on.
            lengthParagraphs = new List<string>();
            // Cleared so that entry k-1 holds point k's anchor from this pass only.
            rotationPointsP.Clear();
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            // No list is registered for this tool, so the list carried over by Clone is used
            // instead. An object that is not being drawn interactively is then marked as
            // configured, so pointChange is dropped after this pass.
            if (drawingPropertiesList == null)
            {
                drawingPropertiesList = drawingPropertiesListClone;
                if(!drawing)
                    configurationFile = true;
            }
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            double bevelLength = 0;
            // The font and brush for every label come from the style on each pass.
            Font font = new Font(measureStyleModel.font, measureStyleModel.fontSize);
            Brush brush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
            SizeF sizeF = new SizeF();
            // Running indices into RectangleFList, one per label kind. Each starts at its slot in
            // group 0 (0 to 5) and moves up by 6 for each point from index 2 on, whether or not
            // the label is enabled. Point k therefore always uses entries 6(k-2) to 6(k-2)+5.
            int i = 0;
            int kbl = 1;
            int kbp = 2;
            int kbL = 3;
            int kbY = 4;
            int kby = 5;
            RectangleF rectangle;
            // HandleCount is Count + 1, so k runs from 1 to Count - 1. At k = 1 the base line is
            // drawn and point 1's segment is added to the total, but no labels are written; labels
            // start at k = 2.
            for (int k = 1; k <= HandleCount - 2; k++)
            {
                if (HandleCount-1>=2)
                {
                    Font font1 = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                    Brush brush1 = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    Color color = Color.FromArgb(measureStyleModel.lineColor);
                    Pen pen = new Pen(color, measureStyleModel.lineWidth);
                    pen.DashStyle = (DashStyle)measureStyleModel.lineStyle;
                    double junctionAngleP = 0;
                    Matrix oldTransform = g.Transform;
                    Matrix newTransform = g.Transform;
                    junctionAngleP = BasicCalculationHelper.GetDistance(pointArray[1],pointArray[0],10);
                    PointF dropFoot= new PointF();
                    // dropFoot is what GetDropFeet returns for point k against points 1 and 0. The
                    // segment from it to point k is drawn, measured and labelled below.
                    dropFoot = BasicCalculationHelper.GetDropFeet(pointArray[1],pointArray[0],pointArray[k]);
                    double baseAngle = BasicCalculationHelper.Angle(pointArray[0],pointArray[1],new PointF(pointArray[0].X,pointArray[1].Y));
                    double juntionDistance =BasicCalculationHelper.GetDistance(dropFoot,pointArray[k],2);
                    double pointAngle=Math.Round(BasicCalculationHelper.AngleText(pointArray[0],pointArray[1],new PointF(pointArray[0].X+10,pointArray[0].Y)),2);
                    double bevelAngleP = 0;
                    float x1 = pointArray[0].X - pointArray[1].X;
                    if (x1 == 0)
                        x1 = 1;
                    float y1 = pointArray[0].Y - pointArray[1].Y;
                    if (y1 == 0)
                        y1 = 1;
                    int quadrant1 = 0;
                    if (x1 > 0 && y1 > 0)
                    {
                        quadrant1 = 4;
                    }
                    else if (x1 > 0 && y1 < 0)
                    {
                        quadrant1 = 1;
                    }
                    else if (x1 < 0 && y1 < 0)
                    {
                        quadrant1 = 2;
                    }
                    else if (x1 < 0 && y1 > 0)
                    {
                        quadrant1 = 3;
                    }
                    float x2 = pointArray[k].X - pointArray[1].X;
                    if (x2 == 0)
                        x2 = 1;
                    float y2 = pointArray[k].Y - pointArray[1].Y;
                    if (y2 == 0)
                        y2 = 1;
                    int quadrant2 = 0;
                    if (x2 > 0 && y2 > 0)
                    {
                        quadrant2 = 4;
                    }
                    else if (x2 > 0 && y2 < 0)
                    {
                        quadrant2 = 1;
                    }
                    else if (x2 < 0 && y2 < 0)
                    {
                        quadrant2 = 2;
                    }
                    else if (x2 < 0 && y2 > 0)
                    {
                        quadrant2 = 3;
                    }
                    if (quadrant1 == 3 || quadrant1 == 4)
                    {
                        pointAngle = 360 - pointAngle;//变为0-360度
                    }
                    double juntionPointDistanceAngle = Math.Round(BasicCalculationHelper.AngleText(pointArray[1], pointArray[k], pointArray[0]), 2);
                    double bevelAngle1 = Math.Round(BasicCalculationHelper.AngleText(pointArray[1], new PointF(pointArray[1].X +10, pointArray[1].Y), pointArray[0]),2);
                    double bevelAngle2 = Math.Round(BasicCalculationHelper.AngleText(pointArray[1], pointArray[k], new PointF(pointArray[1].X + 10, pointArray[1].Y)),2);
                    if (bevelAngle1 > 90)
                    {
                        bevelAngle1 = 180 - bevelAngle1;
                    }
                    if (bevelAngle2 > 90)
                    {
                        bevelAngle2 = 180 - bevelAngle2;
                    }//第一象限
                    if ((quadrant1 == 1 && quadrant2 == 1) || (quadrant1 == 2 && quadrant2 == 4) || (quadrant1 == 3 && quadrant2 == 3) || (quadrant1 == 4 && quadrant2 == 2))
                    {
                        if (bevelAngle1>bevelAngle2)
                        {
                            bevelAngleP = 270;
                        } else
                        {
                            bevelAngleP = 90;
                        }//第二象限
                    } else if ((quadrant1 == 1 && quadrant2 == 2) || (quadrant1 == 2 && quadrant2 == 3) || (quadrant1 == 3 && quadrant2 == 4) || (quadrant1 == 4 && quadrant2 == 1))
                    {
                        bevelAngleP = 90;
                    }//第三象限
                    else if ((quadrant1 == 1 && quadrant2 == 3) || (quadrant1 == 2 && quadrant2 == 2) || (quadrant1 == 3 && quadrant2 == 1) || (quadrant1 == 4 && quadrant2 == 4))
                    {
                        if (bevelAngle1 > bevelAngle2)
                        {
                            bevelAngleP = 90;
                        }
                        else
                        {
                            bevelAngleP = 270;
                        }
                    }//第四象限
                    else if ((quadrant1 == 1 && quadrant2 == 4) || (quadrant1 == 2 && quadrant2 == 1) || (quadrant1 == 3 && quadrant2 == 2) || (quadrant1 == 4 && quadrant2 == 3) )
                    {
                        bevelAngleP = 270;
                    }
                    //获取对角线倾角与倾角点坐标
                    PointF pointPoint = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[0].X + (int)juntionDistance, pointArray[0].Y), pointArray[0], pointAngle);
                    PointF juntionPoint = BasicCalculationHelper.GetAnglePoint(pointPoint, pointArray[0], bevelAngleP);
                    // This point's segment length, at 10 decimal places. It becomes the point's
                    // pixel length label and is added to the running total that ends up in Length.
                    double bevelDistance = BasicCalculationHelper.GetDistance(dropFoot, pointArray[k], 10);
                    double PixellengthL = bevelDistance;
                    bevelLength += bevelDistance;
                    //获取对角线倾角矩形文字矩形坐标
                    int format = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                    // Two thirds of the line width, in integer arithmetic: width 3 gives 2, and
                    // width 1 gives 0.
                    int juntionLineWidth = measureStyleModel.lineWidth * 2 / 3;
                    // Offset used to place the side anchors: the small gap plus one row for each
                    // enabled per-point attribute. With size 12, width 3 and four attributes
                    // enabled, this is 2 + 4 * 18 = 74.
                    int juntionHigh = juntionLineWidth;
                    if (drawingPropertiesList != null)//首次为null
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                        {
                            juntionHigh += format;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                        {
                            juntionHigh += format;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            juntionHigh += format;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            juntionHigh += format;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            juntionHigh += format;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            juntionHigh += format;
                        }
                    }


                    PointF bevelPoint1, bevelPoint2, bevelPoint3;
                    // Angle of the segment, measured against a horizontal through point k. It
                    // chooses the side offset and the label rotation below.
                    double angle2 = BasicCalculationHelper.Angle(dropFoot, pointArray[k], new PointF(dropFoot.X, pointArray[k].Y));

                    // GetAnglePoint gets a point juntionHigh + juntionLineWidth to the right of
                    // dropFoot, with angle2 - 90 when angle2 is under 90 and angle2 + 90
                    // otherwise. The result is the side anchor at the foot.
                    if (angle2< 90)
                        bevelPoint1 = BasicCalculationHelper.GetAnglePoint(new Point((int)dropFoot.X + juntionHigh + juntionLineWidth, (int)dropFoot.Y), dropFoot, angle2 - 90);
                    else
                        bevelPoint1 = BasicCalculationHelper.GetAnglePoint(new Point((int)dropFoot.X + juntionHigh + juntionLineWidth, (int)dropFoot.Y), dropFoot, angle2 + 90);

                    // The same offset applied at point k gives the second side anchor. bevelPoint3
                    // is the midpoint of the two.
                    if (angle2 < 90)
                        bevelPoint2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[k].X + juntionHigh + juntionLineWidth, (int)pointArray[k].Y), pointArray[k], angle2 - 90);
                    else
                        bevelPoint2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[k].X + juntionHigh + juntionLineWidth, (int)pointArray[k].Y), pointArray[k], angle2 + 90);

                    bevelPoint3 = new PointF((bevelPoint1.X + bevelPoint2.X) / 2, (bevelPoint1.Y + bevelPoint2.Y) / 2);

                    // linePositionP chooses the anchor: 0 is the side point at the foot, 1 the
                    // middle side point, 2 the side point at point k, 3 the foot itself, 4 the
                    // segment midpoint and 5 point k. Any other value keeps the anchor left from
                    // the previous point or pass.
                    if (measureStyleModel.linePositionP == 0)
                        rotationPoint1 = bevelPoint1;
                    else if (measureStyleModel.linePositionP == 1)
                        rotationPoint1 = bevelPoint3;
                    else if (measureStyleModel.linePositionP == 2)
                        rotationPoint1 = bevelPoint2;
                    else if (measureStyleModel.linePositionP == 3)
                        rotationPoint1 = dropFoot;
                    else if (measureStyleModel.linePositionP == 4)
                        rotationPoint1 = new PointF((dropFoot.X + pointArray[k].X) / 2, (dropFoot.Y + pointArray[k].Y) / 2);
                    else if (measureStyleModel.linePositionP == 5)
                        rotationPoint1 = pointArray[k];
                    // Stored so that HitTest and MoveHandleTo rotate around the same anchor this
                    // group was drawn with.
                    rotationPointsP.Add(rotationPoint1);

                    // Text is rotated about the anchor to follow the segment. At 90 degrees or
                    // more, the angle is recomputed with the ends swapped before rotating.
                    if (angle2 < 90)
                    {
                        newTransform.RotateAt((float)angle2, rotationPoint1);//新变换
                        g.Transform = newTransform;
                    }
                    else
                    {
                        angle2 = BasicCalculationHelper.Angle(pointArray[k], dropFoot, new PointF(pointArray[k].X, dropFoot.Y));
                        newTransform.RotateAt((float)angle2, rotationPoint1);//新变换
                        g.Transform = newTransform;
                    }

                    // Only the last segment's angle is kept in angleP.
                    angleP = angle2;
                    //文字偏移
                    int fontFormat = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                    int textLineWidth = measureStyleModel.lineWidth * 2 / 3;
                    int textHigh = textLineWidth;
                    // Per-point labels are drawn only from the second measured point (k > 1) and
                    // only once an attribute list exists. Each label kind is either drawn at its
                    // rectangle or, when disabled, reset to an empty rectangle so a hidden label
                    // cannot be hit. Its index moves on by 6 in both cases.
                    if (drawingPropertiesList!=null&&k>1)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString()))
                        {
                            rectangle = RectangleFList[i];
                            sizeF = g.MeasureString(Math.Round(PixellengthL, MeasureDrawObject.decimalPlaces).ToString() + "px", font);
                            rectangle.Width = sizeF.Width;
                            rectangle.Height = sizeF.Height;
                            // Relayout centres the label horizontally on the anchor and places it
                            // textHigh below, then grows textHigh by one row. Example: anchor
                            // (100,50), text width 40 and textLineWidth 2 put the first label at
                            // (82,52); with font size 12, the next one is at y 70.
                            if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                            {
                                rectangle.Location = new PointF((int)rotationPoint1.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint1.Y + textHigh);
                                textHigh += format;
                                RectangleFList[i] = rectangle;
                            }
                            // Drawing happens under the rotated transform, so the stored rectangle
                            // is in the rotated frame around rotationPoint1, not in plain image
                            // coordinates.
                            g.DrawString(Math.Round(PixellengthL, MeasureDrawObject.decimalPlaces) + "px", font, brush, RectangleFList[i]);
                            i += 6;
                        }
                        else
                        {
                            RectangleFList[i]=new RectangleF();
                            i += 6;
                        }
                        // The physical length is padded as in GetData and added to
                        // lengthParagraphs whether or not its label is shown.
                        string key = Math.Round(PixellengthL * unitLength, MeasureDrawObject.decimalPlaces).ToString();
                        if (key.IndexOf(".") == -1)
                        {
                            for (int j = 0; j < MeasureDrawObject.decimalPlaces; j++)
                            {
                                if (j == 0)
                                    key += ".";
                                key += "0";
                            }
                        }
                        else
                        {
                            int formarLength = key.Length - key.IndexOf(".") - 1;
                            if (formarLength < MeasureDrawObject.decimalPlaces)
                            {
                                for (int j = 0; j < MeasureDrawObject.decimalPlaces - formarLength; j++)
                                {
                                    key += "0";
                                }
                            }
                        }
                        lengthParagraphs.Add(key);
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString()))
                        {
                            rectangle = RectangleFList[kbl];
                            sizeF = g.MeasureString(key + unit, font);
                            rectangle.Width = sizeF.Width;
                            rectangle.Height = sizeF.Height;
                            if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                            {
                                rectangle.Location = new PointF((int)rotationPoint1.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint1.Y + textHigh);
                                textHigh += format;
                                RectangleFList[kbl] = rectangle;
                            }
                            
                            g.DrawString(key + unit, font, brush, RectangleFList[kbl]);
                            kbl += 6;
                        }
                        else
                        {
                            RectangleFList[kbl] = new RectangleF();
                            kbl += 6;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString()))
                        {
                            rectangle = RectangleFList[kbp];
                            // The X and Y labels show point k's pixel coordinates; the physical
                            // versions multiply by unitLength and round.
                            sizeF = g.MeasureString((pointArray[k].X).ToString() ?? "", font);
                            rectangle.Width = sizeF.Width;
                            rectangle.Height = sizeF.Height;
                            if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                            {
                                rectangle.Location = new PointF((int)rotationPoint1.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint1.Y + textHigh);
                                textHigh += format;
                                RectangleFList[kbp] = rectangle;
                            }
                            
                            g.DrawString((pointArray[k].X).ToString() ?? "", font, brush, RectangleFList[kbp]);
                            kbp += 6;
                        }
                        else
                        {
                            RectangleFList[kbp] = new RectangleF();
                            kbp += 6;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString()))
                        {
                            rectangle = RectangleFList[kbL];
                            sizeF = g.MeasureString((pointArray[k].Y).ToString() ?? "", font);
                            rectangle.Width = sizeF.Width;
                            rectangle.Height = sizeF.Height;
                            if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                            {
                                rectangle.Location = new PointF((int)rotationPoint1.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint1.Y + textHigh);
                                textHigh += format;
                                RectangleFList[kbL] = rectangle;
                            }
                            g.DrawString((pointArray[k].Y).ToString() ?? "", font, brush, RectangleFList[kbL]);
                            kbL += 6;
                        }
                        else
                        {
                            RectangleFList[kbL] = new RectangleF();
                            kbL += 6;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString()))
                        {
                            rectangle = RectangleFList[kbY];
                            sizeF = g.MeasureString((Math.Round((pointArray[k].X) * unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font);
                            rectangle.Width = sizeF.Width;
                            rectangle.Height = sizeF.Height;
                            if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                            {
                                rectangle.Location = new PointF((int)rotationPoint1.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint1.Y + textHigh);
                                textHigh += format;
                                RectangleFList[kbY] = rectangle;
                            }
                                
                            g.DrawString((Math.Round((pointArray[k].X) * unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font, brush, RectangleFList[kbY]);
                            kbY += 6;
                        }
                        else
                        {
                            RectangleFList[kbY] = new RectangleF();
                            kbY += 6;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString()))
                        {
                            rectangle = RectangleFList[kby];
                            sizeF = g.MeasureString((Math.Round((pointArray[k].Y) * unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font);
                            rectangle.Width = sizeF.Width;
                            rectangle.Height = sizeF.Height;
                            if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                            {
                                rectangle.Location = new PointF((int)rotationPoint1.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint1.Y + textHigh);
                                textHigh += format;
                                RectangleFList[kby] = rectangle;
                            }
                            g.DrawString((Math.Round((pointArray[k].Y) * unitLength, MeasureDrawObject.decimalPlaces)).ToString() ?? "", font, brush, RectangleFList[kby]);
                            kby += 6;
                        }
                        else
                        {
                            RectangleFList[kby] = new RectangleF();
                            kby += 6;
                        }
                    }
                    // The unrotated matrix is restored before the lines are drawn, so the lines
                    // stay in image coordinates.
                    g.Transform = oldTransform;

                    // The base line from point 0 to point 1 is drawn again on every pass of the
                    // loop.
                    g.DrawLine(pen, pointArray[0], pointArray[1]);
                    g.DrawLine(pen, dropFoot, pointArray[k]);
                    pen.Dispose();
                    newTransform.Dispose();
                }
            }

            // Total of all segments, including the one for k = 1. GetData and the average labels
            // read it.
            Length = bevelLength;
            // Summary labels around the base line are drawn whenever there are at least two
            // points.
            if (pointArray.Count > 1)
            {
                Matrix oldTransform = g.Transform;
                Matrix newTransform = g.Transform;
                // Base line angle against a horizontal at point 1's Y. It chooses the side and
                // rotation in the same way as for the per-point labels.
                angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));

                int format = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                int juntionLineWidth = measureStyleModel.lineWidth * 2 / 3;
                // Anchor offset for the summary block: the gap plus one row for each enabled
                // summary attribute.
                int juntionHigh = juntionLineWidth;
                if (drawingPropertiesList != null)
                {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                    {
                        juntionHigh += format;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                    {
                        juntionHigh += format;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        juntionHigh += format;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                    {
                        juntionHigh += format;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                    {
                        juntionHigh += format;
                    }
                }

                PointF juntionPoint1, juntionPoint2, juntionPoint3;
                if (angle < 90)
                    juntionPoint1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + juntionHigh + juntionLineWidth, (int)pointArray[0].Y), pointArray[0], angle - 90);
                else
                    juntionPoint1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + juntionHigh + juntionLineWidth, (int)pointArray[0].Y), pointArray[0], angle + 90);

                if (angle < 90)
                    juntionPoint2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + juntionHigh + juntionLineWidth, (int)pointArray[1].Y), pointArray[1], angle - 90);
                else
                    juntionPoint2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + juntionHigh + juntionLineWidth, (int)pointArray[1].Y), pointArray[1], angle + 90);

                juntionPoint3 = new PointF((juntionPoint1.X + juntionPoint2.X) / 2, (juntionPoint1.Y + juntionPoint2.Y) / 2);

                // linePositionL chooses the summary anchor: 0, 1 and 2 are the side points at
                // point 0, in the middle and at point 1; 3 is point 0, 4 the base line midpoint
                // and 5 point 1. Any other value keeps the previous rotationPoint.
                if (measureStyleModel.linePositionL == 0)
                    rotationPoint = juntionPoint1;
                else if (measureStyleModel.linePositionL == 1)
                    rotationPoint = juntionPoint3;
                else if (measureStyleModel.linePositionL == 2)
                    rotationPoint = juntionPoint2;
                else if (measureStyleModel.linePositionL == 3)
                    rotationPoint = pointArray[0];
                else if (measureStyleModel.linePositionL == 4)
                    rotationPoint = new PointF((pointArray[0].X + pointArray[1].X) / 2, (pointArray[0].Y + pointArray[1].Y) / 2);
                else if (measureStyleModel.linePositionL == 5)
                    rotationPoint = pointArray[1];

                if (angle < 90)
                {
                    newTransform.RotateAt((float)angle, rotationPoint);//新变换
                    g.Transform = newTransform;
                }
                else
                {
                    angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    newTransform.RotateAt((float)angle, rotationPoint);//新变换
                    g.Transform = newTransform;
                }
                //获取角度矩形定位坐标
                if (pointChange || SavePointChange || mouseUpPointChange||mouseUpAttribute)
                {
                    pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                    int fontFormat = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;
                    int textLineWidth = measureStyleModel.lineWidth * 2 / 3;
                    int textHigh = textLineWidth;
                    if (drawingPropertiesList != null)
                    {
                        if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                        {
                            double length;
                            // With Count 2 there is no measured point beyond the base line, so the
                            // average is 0 rather than Length / 0.
                            if (pointArray.Count == 2)
                                length = 0;
                            else
                                length = Length / (pointArray.Count - 2);
                            sizeF = g.MeasureString((Math.Round(length, MeasureDrawObject.decimalPlaces)) + "px", font);
                            rectangleF4.Location = new Point((int)rotationPoint.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint.Y + textHigh);
                            textHigh += fontFormat;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                        {
                            double length;
                            if (pointArray.Count == 2)
                                length = 0;
                            else
                                length = Length / (pointArray.Count - 2);
                            string key = Math.Round(length * unitLength, MeasureDrawObject.decimalPlaces).ToString();
                            if (key.IndexOf(".") == -1)
                            {
                                for (int j = 0; j < MeasureDrawObject.decimalPlaces; j++)
                                {
                                    if (j == 0)
                                        key += ".";
                                    key += "0";
                                }
                            }
                            else
                            {
                                int formarLength = key.Length - key.IndexOf(".") - 1;
                                if (formarLength < MeasureDrawObject.decimalPlaces)
                                {
                                    for (int j = 0; j < MeasureDrawObject.decimalPlaces - formarLength; j++)
                                    {
                                        key += "0";
                                    }
                                }
                            }
                            sizeF = g.MeasureString(key + unit, font);
                            rectangleF5.Location = new Point((int)rotationPoint.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint.Y + textHigh);
                            textHigh += fontFormat;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                        {
                            sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text") ?? "", font);
                            rectangleF1.Location = new Point((int)rotationPoint.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint.Y + textHigh);
                            textHigh += fontFormat;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString()))
                        {
                            sizeF = g.MeasureString((unitString) ?? "", font);
                            rectangleF2.Location = new Point((int)rotationPoint.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint.Y + textHigh);
                            textHigh += fontFormat;
                        }
                        if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString()))
                        {
                            sizeF = g.MeasureString((unit) ?? "", font);
                            rectangleF3.Location = new Point((int)rotationPoint.X + textLineWidth - (int)sizeF.Width / 2, (int)rotationPoint.Y + textHigh);
                            textHigh += fontFormat;
                        }
                    }
                }

                // Draws each enabled summary label at its stored location with a freshly measured
                // size. A disabled label is reset to an empty rectangle so HitTest cannot hit it.
                if (drawingPropertiesList != null)//首次添加为null
                {

                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString()))
                    {
                        sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text") ?? "", font);
                        rectangleF1.Width = sizeF.Width;
                        rectangleF1.Height = sizeF.Height;
                        g.DrawString(PdnResources.GetString("Menu.MeasureAction.PointPerpendicular.Text") ?? "", font, brush, rectangleF1);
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
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString()))
                    {
                        double length;
                        if (pointArray.Count == 2)
                            length = 0;
                        else
                            length = Length / (pointArray.Count - 2);
                        sizeF = g.MeasureString((Math.Round(length, MeasureDrawObject.decimalPlaces)) + "px", font);
                        rectangleF4.Width = sizeF.Width;
                        rectangleF4.Height = sizeF.Height;
                        g.DrawString((Math.Round(length, MeasureDrawObject.decimalPlaces)) + "px", font, brush, rectangleF4);
                    }
                    else
                    {
                        rectangleF4 = new RectangleF();
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString()))
                    {
                        double length;
                        if (pointArray.Count == 2)
                            length = 0;
                        else
                            length = Length / (pointArray.Count - 2);
                        string key = Math.Round(length * unitLength, MeasureDrawObject.decimalPlaces).ToString();
                        if (key.IndexOf(".") == -1)
                        {
                            for (int j = 0; j < MeasureDrawObject.decimalPlaces; j++)
                            {
                                if (j == 0)
                                    key += ".";
                                key += "0";
                            }
                        }
                        else
                        {
                            int formarLength = key.Length - key.IndexOf(".") - 1;
                            if (formarLength < MeasureDrawObject.decimalPlaces)
                            {
                                for (int j = 0; j < MeasureDrawObject.decimalPlaces - formarLength; j++)
                                {
                                    key += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(key + unit, font);
                        rectangleF5.Width = sizeF.Width;
                        rectangleF5.Height = sizeF.Height;
                        g.DrawString(key + unit, font, brush, rectangleF5);
                    }
                    else
                    {
                        rectangleF5 = new RectangleF();
                    }
                }
                // Restoring the transform keeps later drawing on g unrotated.
                g.Transform = oldTransform;
                newTransform.Dispose();

            }
            // Once configured, later passes keep label locations until a change flag is set again.
            // mouseUpAttribute and this tool's pointChangeObject entry are one-shot and are
            // consumed here.
            if (configurationFile)
                pointChange = false;
            mouseUpAttribute = false;
            pointChangeObject.Remove(drawToolType);
        }
        /// <summary>
        /// Stores the mouse-up state. A true value makes the next Draw relay labels from their
        /// anchors.
        /// </summary>
        public override void MouseUp(bool up)
        {
            mouseUpPointChange = up;
        }
        /// <summary>
        /// Appends a point at the end. Any point after index 1 becomes a measured point with its
        /// own segment.
        /// </summary>
        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }
        /// <summary>
        /// One handle per point, plus the label handle at the end.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return pointArray.Count + 1;
            }
        }
        /// <summary>
        /// Clamps the handle number into range: below 1 becomes 1, and above Count becomes Count,
        /// except Count + 1, which returns the label handle pointL. With 4 points, 0 gives point 0,
        /// 7 gives point 3 and 5 gives pointL.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
                return pointL;
            else
                return pointArray[handleNumber-1];
        }
        /// <summary>
        /// Every handle uses the same cursor.
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }
        /// <summary>
        /// Handle Count + 1 drags the label chosen by the last HitTest. Any other handle moves a
        /// point and carries label rectangles along by the same delta. Both cases end by refreshing
        /// startPoint and dropping the cached hit area.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray.Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray.Count;
            if (handleNumber == pointArray.Count + 1)
            {
                // For a summary label, the mouse point is mapped with the same centre and angle as
                // in HitTest. The rectangle then moves by the difference from pointL, the mapped
                // point of the previous step.
                if(moveKb == 1 || moveKb == 2 || moveKb == 3 || moveKb == 4|| moveKb == 5)
                {
                    point = SetOffsetAfterRotation(point, rotationPoint, angle);
                    if(moveKb == 1)
                        rectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if(moveKb == 2) 
                        rectangleF2.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if (moveKb == 3)
                        rectangleF3.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if(moveKb == 4)
                        rectangleF4.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if(moveKb == 5)
                        rectangleF5.Offset(point.X - pointL.X, point.Y - pointL.Y);
                }
                else
                {
                    // j / 6 gives the group, and that group's anchor from Draw is used as the
                    // rotation centre, matching what HitTest used when it set moveKb = -j.
                    for (int j = 0; j < RectangleFList.Count; j++)
                    {
                        num = j / 6;
                        if (num + 1 < pointArray.Count && num + 1 < rotationPointsP.Count)
                        {
                            RectangleF rectangle = RectangleFList[j];
                            if (moveKb == -j)
                            {
                                point = SetOffsetAfterRotation(point, rotationPointsP[num + 1], angleP);
                                rectangle.Offset(point.X - pointL.X, point.Y - pointL.Y);
                                RectangleFList[j] = rectangle;
                                break;
                            }
                        }
                    }
                }
                // The mapped point becomes the reference for the next step, so each call moves the
                // label only by the newest increment.
                pointL = point;
            }
            else
            {
                // Forces the next Draw to relay labels from the moved anchors.
                mouseUpPointChange = true;
                if (handleNumber != 1)
                {
                    // Handle h offsets the six entries from 6h - 12 to 6h - 7 by the point's
                    // movement; h = 3 shifts entries 6 to 11. The loop only looks for i equal to
                    // h. The delta is taken before pointArray is updated, so it runs from the old
                    // position to the new one.
                    for (int i = 1; i <= RectangleFList.Count; i++)
                    {
                        if (i == handleNumber)
                        {
                            RectangleF rectangle = RectangleFList[i * 6 - 12];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 12] = rectangle;
                            rectangle = RectangleFList[i * 6 - 11];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 11] = rectangle;
                            rectangle = RectangleFList[i * 6 - 10];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 10] = rectangle;
                            rectangle = RectangleFList[i * 6 - 9];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 9] = rectangle;
                            rectangle = RectangleFList[i * 6 - 8];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 8] = rectangle;
                            rectangle = RectangleFList[i * 6 - 7];
                            rectangle.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[i * 6 - 7] = rectangle;
                        }
                    }
                }
                else
                {
                    // Dragging point 0 carries the five summary labels along with it.
                    rectangleF1.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF2.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF3.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF4.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF5.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                }
                pointArray[handleNumber-1]=point;
            }
            // startPoint always mirrors point 0 for GetData.
            startPoint = pointArray[0];
            Invalidate();
        }
        
        /// <summary>
        /// Moves the whole object. Every point, pointL and all label rectangles shift by the same
        /// unscaled delta, so dragged labels keep their place relative to the lines.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int num = pointArray.Count;
            for(int i=0;i<num;i++)
            {
                PointF pf= new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = pf;
            }
            startPoint = pointArray[0];

            int a = ISurfaceBox.UnscaleScalar(deltaX);
            int b = ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += a;
            pointL.Y += b;

            rectangleF1.Offset(a, b);
            rectangleF2.Offset(a, b);
            rectangleF3.Offset(a, b);
            rectangleF4.Offset(a, b);
            rectangleF5.Offset(a, b);
            for (int j = 0; j < RectangleFList.Count; j++)
            {
                RectangleF rectangle = RectangleFList[j];
                rectangle.Offset(a, b);
                RectangleFList[j] = rectangle;
            }
            Invalidate();
        }
        /// <summary>
        /// The hit area is the points' bounding rectangle, built lazily and kept until Invalidate
        /// drops it. Labels outside that rectangle do not make the body hit. When the rectangle is
        /// flat in one direction, the points' polyline widened by the line width is used instead.
        /// </summary>
        protected virtual void CreateObjects()
        {
            // The cached area stays until Invalidate, which MoveHandleTo and Move call after
            // changing points.
            if (AreaPath != null)
                return;
            AreaPath = new GraphicsPath();
            RectangleF boundingBox = GetBoundingBox();
            // Both width and height zero also takes the rectangle branch. Points (0,0) and (10,0)
            // give width 10 and height 0, so the widened polyline is used instead.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                AreaPen = new Pen(Color.Black, measureStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();
            AreaRegion = new Region(AreaPath);
        }
        /// <summary>
        /// Disposes and drops the cached path, pen and region, so the next PointInObject or
        /// IntersectsWith rebuilds them from the current points.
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
            { return areaPath; }
            set
            { areaPath = value; }
        }
        protected Pen AreaPen
        {
            get
            { return areaPen; }
            set
            { areaPen = value; }
        }
        protected Region AreaRegion
        {
            get
            { return areaRegion; }
            set
            { areaRegion = value; }
        }
        /// <summary>
        /// Draws a filled square for each handle only while the object is selected. The last
        /// handle, the label handle, is filled transparent, so it is invisible but still has a
        /// rectangle.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;
            SolidBrush brush = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; i++)
            {
                if (i == HandleCount)
                    brush = new SolidBrush(Color.Transparent);
                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();
            RectangleF rf = GetBoundingBox();
        }
        /// <summary>
        /// Returns a handle number for a handle hit, Count + 1 for a label hit, 0 for the body and
        /// -1 otherwise. Handles and labels are tested only while selected, in this order: handles,
        /// summary labels 1 to 5, then per-point labels. A label hit stores the mapped mouse point
        /// in pointL and the label in moveKb for the drag that follows.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                // See if this hits any of our handles
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
                // GetRectanglePosition tests the point against the rectangle as drawn, rotated by
                // angle about rotationPoint.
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
                // Group num belongs to point num + 2 and was drawn around rotationPointsP[num +
                // 1]. The bounds checks skip groups without a point or an anchor from the last
                // Draw. With 4 points and the 18 entries from the point-list constructor, group 2
                // is skipped because rotationPointsP holds 3 entries.
                for (int j = 0; j < RectangleFList.Count; j++)
                {
                    num = j / 6;
                    if (num + 1 < pointArray.Count && num + 1 < rotationPointsP.Count)
                    {
                        RectangleF rectangle = RectangleFList[j];
                        if (GetRectanglePosition(rectangle, point, rotationPointsP[num + 1], angleP))
                        {
                            pointL = SetOffsetAfterRotation(point, rotationPointsP[num + 1], angleP);
                            // MoveHandleTo decodes the negative index. For j = 0 the value is 0,
                            // which MoveHandleTo also reads as entry 0.
                            moveKb =-j;
                            return pointArray.Count + 1;
                        }
                    }
                }
            }
            if (PointInObject(point))
                return 0;
            // Doesn't hit anything
            return -1;
        }
        /// <summary>
        /// Body hit test against the cached area built by CreateObjects.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }
        /// <summary>
        /// True when any part of the rectangle lies inside the cached area.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }
        /// <summary>
        /// Axis-aligned bounds of all points, with labels left out. With no points it returns an
        /// empty rectangle at the origin.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            float minX = 0, maxX = 0, minY = 0, maxY = 0;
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
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }
        /// <summary>
        /// Forwards to AddPoint.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            AddPoint(p);
        }
        /// <summary>
        /// Returns the live list, not a copy, so changes made through it move this object's points.
        /// The point-list constructor deep copies it.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }
        /// <summary>
        /// Returns the style object itself, not a copy.
        /// </summary>
        public override ParentStyleModel GetStyle()
        {
            return measureStyleModel;
        }

    }
}
