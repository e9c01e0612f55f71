/*
 * Draws and edits a polyline measurement on an image surface. Each pair of consecutive vertices in
 * pointArray forms a segment with end ticks and up to six text labels, and a group of up to five
 * summary labels (average lengths, method name, units) hangs off the first segment. Draw computes
 * the lengths and places labels in a frame rotated to each segment. It stores their rectangles in
 * RectangleFList and rectangleF1 to rectangleF5, along with the anchors and angles that HitTest
 * and MoveHandleTo later use to map the mouse into those frames. HitTest picks a vertex handle or
 * a label and records moveKb and pointL, and MoveHandleTo then moves that vertex or label. Which
 * labels appear comes from the drawingProperties entry for this tool, and the pointChange,
 * SavePointChange, mouseUpPointChange and mouseUpAttribute flags decide whether Draw repositions
 * labels or keeps their stored positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using PaintDotNet.Base;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.MeasureStyleModel;
using PaintDotNet.Annotation.Enum;
using System.Linq;
using PaintDotNet.Resources;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Handles are numbered 1 to pointArray.Count for the vertices, plus one extra handle, number
    /// pointArray.Count + 1, that stands for whichever label is being dragged.
    /// </summary>
    public class MeasureMulSegment:MeasureDrawObject
	{
		#region Field members
        /// <summary>
        /// Vertices in image coordinates; segment s runs from pointArray[s] to pointArray[s + 1],
        /// so n points give n − 1 segments and n − 1 label groups.
        /// </summary>
        public List<PointF> pointArray;
        /// <summary>
        /// Anchor about which Draw rotates the summary labels; it is derived from the first segment
        /// and linePositionL, and HitTest and MoveHandleTo reuse it for labels 1 to 5.
        /// </summary>
        private PointF rotationPoint = new PointF();
        /// <summary>
        /// Anchor of the segment currently being drawn, chosen by linePositionP; a value outside 0
        /// to 5 leaves the previous anchor in place.
        /// </summary>
        private PointF rotationPoint1 = new PointF();
        /// <summary>
        /// The anchor each segment's labels were rotated around in the last Draw; entry s belongs
        /// to label group s.
        /// </summary>
        private List<PointF> rotationPoints = new List<PointF>();
        /// <summary>
        /// Identifies the label picked by HitTest: 1 to 5 select rectangleF1 to rectangleF5, while
        /// zero or a negative value −i selects RectangleFList[i], so entry 0 and the initial value
        /// 0 coincide.
        /// </summary>
        private int moveKb = 0;
        /// <summary>
        /// Read from pointChangeObject at the start of each Draw; Draw then removes that entry, so
        /// a request to reposition labels lasts for one paint.
        /// </summary>
        private bool SavePointChange = false;
        /// <summary>
        /// The first holds the visible attribute names for this tool from drawingProperties; the
        /// second is carried over by Clone and used only when drawingProperties has no entry for
        /// this tool.
        /// </summary>
        private string[] drawingPropertiesList,drawingPropertiesListClone;

        /// <summary>
        /// Rotation of the summary-label frame, set in Draw from the first segment; HitTest and
        /// MoveHandleTo pair it with rotationPoint.
        /// </summary>
        private double angle = 0;
        /// <summary>
        /// True only for objects built by the first constructor with clone set; it keeps Draw from
        /// switching on configurationFile when the attribute list falls back to the cloned copy.
        /// </summary>
        private bool drawing = false;
        private PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulSegment measureStyleModel;
        public PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulSegment MeasureStyleModel { set{ this.measureStyleModel = value; } }

        private GraphicsPath areaPath          = null;
        private Pen areaPen                    = null;
        private Region areaRegion              = null;
        /// <summary>
        /// Total pixel length of all segments as summed by the last Draw; GetData derives its
        /// totals and averages from it, so GetData reflects the last paint.
        /// </summary>
        private double allLength = 0;
        /// <summary>
        /// rectangleF1 to rectangleF5 hold the summary labels: method name, unitString, unit,
        /// average pixel length and average physical length, in that order; a hidden label is reset
        /// to an empty rectangle.
        /// </summary>
        private RectangleF rectangleF1 = new RectangleF();
        private RectangleF rectangleF2 = new RectangleF();
        private RectangleF rectangleF3 = new RectangleF();
        private RectangleF rectangleF4 = new RectangleF();
        private RectangleF rectangleF5 = new RectangleF();
        /// <summary>
        /// Reference point of a label drag in the rotated frame; each MoveHandleTo step offsets the
        /// label by the difference from it and then stores the new position. GetHandle also returns
        /// it as the position of the label handle.
        /// </summary>
        private Point pointL = new Point();
        /// <summary>
        /// Starts true so the first Draw places every label from its anchor; once configurationFile
        /// is set Draw clears it, and labels then keep their stored positions unless another flag
        /// asks for a reposition.
        /// </summary>
        public bool pointChange = true;
        public bool configurationFile = false;//将配置文件的参数解析为对象,未改变前为该属性为false,以正常加载用户预设样式
        /// <summary>
        /// Six rectangles per segment: entry s*6 + k is label k of segment s, with k from 0 to 5
        /// being pixel length, physical length, pixel X, pixel Y, physical X and physical Y. For
        /// three points the list needs 12 entries.
        /// </summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>();
        /// <summary>
        /// angle1 and num are scratch values shared by HitTest and MoveHandleTo: the rotation of a
        /// segment's label frame and the segment index of a list entry, i / 6.
        /// </summary>
        private double angle1 = 0;
        private int num = 0;
        /// <summary>
        /// Set by MouseUp and by vertex drags; while it is true, every Draw recomputes label
        /// positions from their anchors. Draw reads it but does not clear it.
        /// </summary>
        public bool mouseUpPointChange = false;
		#endregion

        #region Constructors

        /// <summary>
        /// Class Constructor 1
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        public MeasureMulSegment(ISurfaceBox surfaceBox,int x1,int y1,Boolean clone):base(surfaceBox)
        {
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureMulSegment;
            this.measureStyleModel = surfaceBox.GetMeasureStyleModel().measureMulSegment;

            pointArray = new List<PointF>();
            this.startPoint.X = x1;
            this.startPoint.Y = y1;

            // With clone set, the start point becomes the first vertex at once so the live preview
            // has something to draw; Clone passes false and copies the vertices itself.
            if (clone) {
                drawing = true;
                pointArray.Add(new Point(x1, y1));
            }

            // GetPxPerUnit supplies the unit enum name, the display string and the short unit.
            // unitLength is the factor that turns pixels into that unit; when the unit has no
            // entry, TryGetValue leaves it at 0, so every physical value comes out as 0.
            measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            unitString = surfaceBox.GetPxPerUnit()[1];
            unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            Initialize();
        }


        /// <summary>
        /// 读取配置文件的构建方法与clone方法存在一些差别，clone的时候需要用户实时的看到对象的形态，但读取配置信息在构建方法结束后再进行真正的绘制。
        /// 故需将基本图像属性pointArray转化为 RectangleF对象，具体形式如：startPoint,middle1,middle2,middle3,middle4...MiddlePoint,EndPoint。
        /// 且要将每一部分对象的大小，预测其范围，放入集合中，如果不能正确预测画布大小将会导致画布不完整。
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="points"></param>
        /// <param name="parentStyleModel"></param>
        /// <param name="content"></param>
        public MeasureMulSegment(ISurfaceBox surfaceBox,List<PointF> points, ParentStyleModel parentStyleModel,object content)
        {
            this.objectType = DrawClass.Measure;
            this.drawToolType = DrawToolType.MeasureMulSegment;
            this.ISurfaceBox = surfaceBox;
            this.measureStyleModel = (PaintDotNet.Base.SettingModel.MeasureStyleModel.MeasureMulSegment)parentStyleModel;
            // The points are deep-copied so the new object never shares a list with the caller,
            // including the live list that Clone(ISurfaceBox) passes from GetPoints. points must
            // hold at least one point, otherwise points[0] throws.
            this.pointArray = DrawRulerHelper.DeepCopyListByReflect<PointF>(points);
            this.startPoint = points[0];

            this.measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), surfaceBox.GetPxPerUnit()[0]);
            this.unitString = surfaceBox.GetPxPerUnit()[1];
            this.unit = surfaceBox.GetPxPerUnit()[2];
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            
            //自动创建每部分rectangleF对象，数量为线段数*6(每部分测量对象数量)
            for(int i=0;i<(points.Count-1)*6;i++){
                // For 4 points this adds 18 empty rectangles, matching the six-per-segment
                // indexing Draw relies on; Draw sizes and places them on its first paint because
                // pointChange is still true.
                RectangleFList.Add(new RectangleF());
            }

            // Lets the first Draw clear pointChange after placing the labels, so later paints keep
            // label positions the user has dragged.
            configurationFile = true;
        }
        #endregion


        #region DrawObject Methods
        public override DrawObject Clone() {
            // Built with clone false, so no vertex is added yet; the loop below copies every
            // vertex, including the first.
            MeasureMulSegment measureMulSegment = new MeasureMulSegment(ISurfaceBox,(int)this.pointArray[0].X, (int)this.pointArray[0].Y,false);
            measureMulSegment.ISurfaceBox = ISurfaceBox;
            foreach (PointF point in this.pointArray) {
                measureMulSegment.pointArray.Add(point);
            }
            // The source's visible-attribute list becomes the copy's fallback, which its Draw uses
            // until drawingProperties supplies an entry for this tool.
            if (drawingPropertiesList != null) measureMulSegment.drawingPropertiesListClone = drawingPropertiesList;
            // The source's label rectangles are appended to the copy's list, so the copy starts
            // with the same label positions as the source.
            foreach (RectangleF pf in this.RectangleFList) {
                measureMulSegment.RectangleFList.Add(pf);
            }
            FillDrawObjectFields(measureMulSegment);
            return measureMulSegment;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox) {
            // The file constructor deep-copies the vertices, takes the same style model and
            // creates empty rectangle slots; the source's label rectangles are then appended to
            // that list.
            MeasureMulSegment measureMulSegment = new MeasureMulSegment(surfaceBox,this.GetPoints(), measureStyleModel, null);
            if (drawingPropertiesList != null) measureMulSegment.drawingPropertiesListClone = drawingPropertiesList;
            foreach (RectangleF pf in this.RectangleFList) {
                measureMulSegment.RectangleFList.Add(pf);
            }
            FillDrawObjectFields(measureMulSegment);
            return measureMulSegment;
        }

        /// <summary>
        /// Each entry is overwritten if present and added otherwise, so repeated calls update one
        /// dictionary. All lengths come from allLength as left by the last Draw.
        /// </summary>
        public override Dictionary<System.Enum, object> GetData() {
            if (data.ContainsKey(MeasureAttributes.MeasureMethod)) data[MeasureAttributes.MeasureMethod] = PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text");
            else data.Add(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"));
            if (data.ContainsKey(MeasureAttributes.MeasureUnitCN)) data[MeasureAttributes.MeasureUnitCN] = (unitString);
            else data.Add(MeasureAttributes.MeasureUnitCN, unitString);
            if (data.ContainsKey(MeasureAttributes.MeasureUnitEN)) data[MeasureAttributes.MeasureUnitEN] = (unit);
            else data.Add(MeasureAttributes.MeasureUnitEN, unit);
            if (data.ContainsKey(MeasureAttributes.PixelStartX)) data[MeasureAttributes.PixelStartX] = startPoint.X;
            else data.Add(MeasureAttributes.PixelStartX, startPoint.X);
            if (data.ContainsKey(MeasureAttributes.PixelStartY)) data[MeasureAttributes.PixelStartY] = startPoint.Y;
            else data.Add(MeasureAttributes.PixelStartY, startPoint.Y);
            // Physical coordinates are the pixel coordinates times unitLength, rounded to
            // decimalPlaces.
            if (data.ContainsKey(MeasureAttributes.PhysicalStartX)) data[MeasureAttributes.PhysicalStartX] = (Math.Round(startPoint.X * unitLength, decimalPlaces));
            else data.Add(MeasureAttributes.PhysicalStartX, Math.Round(startPoint.X * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PhysicalStartY)) data[MeasureAttributes.PhysicalStartY] = (Math.Round(startPoint.Y * unitLength, decimalPlaces));
            else data.Add(MeasureAttributes.PhysicalStartY, Math.Round(startPoint.Y * unitLength, decimalPlaces));
            if (data.ContainsKey(MeasureAttributes.PixelLength)) data[MeasureAttributes.PixelLength] = (Math.Round(allLength, decimalPlaces));
            else data.Add(MeasureAttributes.PixelLength, Math.Round(allLength, decimalPlaces));
            // The text is padded to decimalPlaces digits after the point. With decimalPlaces 2, a
            // rounded value of 3 becomes "3.00" and 3.5 becomes "3.50"; Math.Round already caps
            // the digit count, so nothing needs trimming.
            string physicalLength = Math.Round(allLength * unitLength, decimalPlaces).ToString();
            if (physicalLength.IndexOf(".") == -1) {
                for (int i = 0; i < decimalPlaces; i++) {
                    if (i == 0)
                        physicalLength += ".";
                    physicalLength += "0";
                }
            } else {
                // index counts the digits after the point: for "3.5" it is 3 − 1 − 1 = 1, so one
                // zero is appended when decimalPlaces is 2.
                int index = physicalLength.Length - physicalLength.IndexOf(".")-1;
                if (index < decimalPlaces) {
                    for (int i = 0; i < decimalPlaces-index; i++) {
                        physicalLength += "0";
                    }
                }
            }
            
            if (data.ContainsKey(MeasureAttributes.PhysicalLength)) data[MeasureAttributes.PhysicalLength] = (physicalLength);
            else data.Add(MeasureAttributes.PhysicalLength, physicalLength);
            // The average divides by the segment count, Count − 1, so 30 px over 4 points gives
            // 10. With a single point the divisor is 0, which in double arithmetic gives infinity,
            // or NaN when allLength is also 0.
            if (data.ContainsKey(MeasureAttributes.PixelAverageIntercept)) data[MeasureAttributes.PixelAverageIntercept] = (Math.Round((allLength / (pointArray.Count - 1)), decimalPlaces));
            else data.Add(MeasureAttributes.PixelAverageIntercept, Math.Round((allLength / (pointArray.Count - 1)), decimalPlaces));
            // The physical average is padded with zeros in the same way as the physical total.
            string physicalAverage = Math.Round((allLength * unitLength / (pointArray.Count - 1)),decimalPlaces).ToString();
            if (physicalAverage.IndexOf(".") == -1) {
                for (int i = 0; i < decimalPlaces; i++) {
                    if (i == 0)
                        physicalAverage += ".";
                    physicalAverage += "0";
                }
            } else {
                int index = physicalAverage.Length - physicalAverage.IndexOf(".") - 1;
                if (index < decimalPlaces) {
                    for (int i = 0; i < decimalPlaces - index; i++) {
                        physicalAverage += "0";
                    }
                }
            }
            if (data.ContainsKey(MeasureAttributes.PhysicalAverage)) data[MeasureAttributes.PhysicalAverage] = (physicalAverage);
            else data.Add(MeasureAttributes.PhysicalAverage, physicalAverage);
            return data;
        }

        /// <summary>
        /// Draw works in three passes: the labels, ticks and line of each segment; then the
        /// summary-label anchor from the first segment; then the summary labels in that rotated
        /// frame. When none of the four reposition flags is set, the per-segment labels are drawn
        /// in their stored rectangles unchanged.
        /// </summary>
        public override void Draw(Graphics g) {
            //在每次绘制前，重置lengthParagraphs的数据
            lengthParagraphs = new List<string>();
            // Cleared so that entry s lines up with segment s for this paint; HitTest and
            // MoveHandleTo index it by segment.
            rotationPoints.Clear();

            // TryGetValue sets the list to null when the tool has no entry, which triggers the
            // fallback below.
            drawingProperties.TryGetValue(drawToolType, out drawingPropertiesList);
            // 当图层面板通过文件构造方法克隆对象的drawingProperties为null，利用配置文件的drawingProperties填充 
            if (drawingPropertiesList == null) {
                drawingPropertiesList = drawingPropertiesListClone;
                //鼠标点击不大于两次时会为所有对象添加配置属性
                if (!drawing) configurationFile = true;
            }

            // A missing entry leaves SavePointChange false.
            pointChangeObject.TryGetValue(drawToolType, out SavePointChange);
            // Graphics.Transform returns a copy, so m2 keeps the incoming transform for the final
            // restore, and m can be rotated later for the summary labels without affecting g until
            // it is assigned.
            Matrix m2 = g.Transform;
            Matrix m = g.Transform;
            Font font1 = new Font(measureStyleModel.font, measureStyleModel.fontSize);
            Brush brush = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));

            double allLength = 0;
            double length = 0;

            int rectangleFIndex1 = 0;
            int rectangleFIndex2 = 1;
            int rectangleFIndex3 = 2;
            int rectangleFIndex4 = 3;
            int rectangleFIndex5 = 4;
            int rectangleFIndex6 = 5;

            SizeF sizeF = new SizeF();
            RectangleF rectangleF;

            // Runs once per segment; with fewer than two points no segment is drawn and the
            // summary anchor below is skipped too.
            for (int i = 1; i <= pointArray.Count-1; i++) {
                Matrix m3 = g.Transform;
                Matrix m4 = g.Transform;

                //计算属性区域间隔
                int offsetSpacingP = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字行间距
                // offsetSpacingP is fontSize plus half of it, truncated, so fontSize 12 gives 18;
                // offsetP is two thirds of the line width, so lineWidth 3 gives 2. Each visible
                // per-segment attribute widens the label block by one line: with two attributes, 2
                // + 36 = 38.
                int offsetP = measureStyleModel.lineWidth * 2 / 3;//行偏移量
                int widthOffsetP = offsetP;//每一部分宽度，根据属性显示进行增加

                //计算线宽，在控制点偏移的时候使用
                if (drawingPropertiesList != null) {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString())) {
                        widthOffsetP = widthOffsetP + offsetSpacingP;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString())) {
                        widthOffsetP = widthOffsetP + offsetSpacingP;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString())) {
                        widthOffsetP = widthOffsetP + offsetSpacingP;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString())) {
                        widthOffsetP = widthOffsetP + offsetSpacingP;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString())) {
                        widthOffsetP = widthOffsetP + offsetSpacingP;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString())) {
                        widthOffsetP = widthOffsetP + offsetSpacingP;
                    }
                }

                //按原线段先旋转一定角度，确定对象最小的原点，对象实例如图：
                //             | 1150 |      width
                //        ——————————————————————
                //  height|  |
                //        |——|
                //      ./  
                //    ./
                // ./   方向21度   →
                PointF point1, point2;
                // The angle helper gets both segment ends and the corner (start.X, end.Y). When
                // the result is 90 or more, the offset below uses angle + 90 instead of angle −
                // 90, and the rotation angle is recomputed with the ends swapped.
                double angle = BasicCalculationHelper.Angle(pointArray[i - 1], pointArray[i], new PointF(pointArray[i - 1].X, pointArray[i].Y));
                // point1 and point2 come from each segment end shifted right by the label block
                // width plus offsetP and passed to GetAnglePoint about that end; pointM is their
                // midpoint. These are the candidate anchors beside the line.
                if (angle < 90) point1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i - 1].X + widthOffsetP + offsetP, (int)pointArray[i - 1].Y), pointArray[i - 1], angle - 90);
                else point1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i - 1].X + widthOffsetP + offsetP, (int)pointArray[i - 1].Y), pointArray[i - 1], angle + 90);
                if (angle < 90) point2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i].X + widthOffsetP + offsetP, (int)pointArray[i].Y), pointArray[i], angle - 90);
                else point2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[i].X + widthOffsetP + offsetP, (int)pointArray[i].Y), pointArray[i], angle + 90);
                PointF pointM = new PointF((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
                // linePositionP picks the anchor: 0 point1, 1 pointM, 2 point2, 3 segment start, 4
                // segment midpoint, 5 segment end.
                if (measureStyleModel.linePositionP == 0) rotationPoint1 = point1;
                else if (measureStyleModel.linePositionP == 1) rotationPoint1 = pointM;
                else if (measureStyleModel.linePositionP == 2) rotationPoint1 = point2;
                else if (measureStyleModel.linePositionP == 3) rotationPoint1 = pointArray[i-1];
                else if (measureStyleModel.linePositionP == 4) rotationPoint1 = new PointF((pointArray[i-1].X + pointArray[i].X) / 2, (pointArray[i-1].Y + pointArray[i].Y) / 2);
                else if (measureStyleModel.linePositionP == 5) rotationPoint1 = pointArray[i];
                // Stored per segment so that HitTest and MoveHandleTo can later map the mouse into
                // the same rotated frame.
                rotationPoints.Add(rotationPoint1);
                // m4 is a copy of the transform, so rotating it changes g only once it is
                // assigned; m3 restores the unrotated frame after the labels.
                if (angle < 90) {
                    m4.RotateAt((float)angle, rotationPoint1);
                    g.Transform = m4;
                } else {
                    angle = BasicCalculationHelper.Angle(pointArray[i], pointArray[i - 1], new PointF(pointArray[i].X, pointArray[i - 1].Y));
                    m4.RotateAt((float)angle, rotationPoint1);
                    g.Transform = m4;
                }

                Font font = new Font(measureStyleModel.font, measureStyleModel.fontSize);
                Brush brush1 = new SolidBrush(Color.FromArgb(measureStyleModel.textColor));
                // lineStyle is cast directly to DashStyle, so its stored values follow that enum's
                // numbering.
                Pen p = new Pen(Color.FromArgb(measureStyleModel.lineColor), measureStyleModel.lineWidth);
                p.DashStyle = (DashStyle)measureStyleModel.lineStyle;

                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Segment length in pixels, added to the local total that is copied to the field
                // after the loop.
                length = BasicCalculationHelper.GetDistance(pointArray[i - 1], pointArray[i], 10);
                allLength = allLength + length;

                int offsetSpacing = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字行间距
                int offset = measureStyleModel.lineWidth * 2 / 3;//行偏移量
                int widthOffset = offset;//每一行的宽度

                //绘制属性
                PointF point11, point22, point33, point44;
                // Without drawingPropertiesList no segment label is drawn and the rectangle
                // indexes do not advance. When the list exists, RectangleFList must already hold
                // six entries per segment or the indexer throws.
                if (drawingPropertiesList != null) {
                    // All six blocks follow one pattern: measure the text, and when a reposition
                    // is requested, centre the rectangle on anchor.X + offset, place it
                    // widthOffset below the anchor and step widthOffset by one line. With fontSize
                    // 12 and lineWidth 3, the first three visible labels sit 2, 20 and 38 below
                    // the anchor in the rotated frame.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelLength.ToString())) {
                        rectangleF = RectangleFList[rectangleFIndex1];

                        sizeF = g.MeasureString(Math.Round(length, decimalPlaces).ToString() + "px", font1);
                        rectangleF.Width = sizeF.Width;
                        rectangleF.Height = sizeF.Height;
                        // When no flag is set, the stored rectangle is used as is, including any
                        // position the user dragged it to, and the freshly measured size is
                        // discarded.
                        if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                            rectangleF.Location = new PointF((int)rotationPoint1.X + offset - (int)(sizeF.Width) / 2, (int)rotationPoint1.Y + widthOffset);
                            widthOffset = widthOffset + offsetSpacing;
                            RectangleFList[rectangleFIndex1] = rectangleF;
                        }
                        g.DrawString(Math.Round(length, decimalPlaces).ToString() + "px", font1, brush, RectangleFList[rectangleFIndex1]);
                        // Each index steps by six, so index k of segment s lands on s*6 + k;
                        // hidden labels get an empty rectangle so HitTest cannot pick them.
                        rectangleFIndex1 = rectangleFIndex1+6;
                    } else {
                        RectangleFList[rectangleFIndex1] = new RectangleF();
                        rectangleFIndex1 = rectangleFIndex1 + 6;
                    }

                    //记录绘制的数值，绘制长度单位数值
                    string lengthParagrap = Math.Round(length * unitLength, decimalPlaces).ToString();
                    // The physical length text is built whether or not it is shown, and is padded
                    // to decimalPlaces digits as in GetData.
                    if (lengthParagrap.IndexOf(".") == -1) {
                        for (int j = 0; j < decimalPlaces; j++) {
                            if (j == 0)
                                lengthParagrap += ".";
                            lengthParagrap += "0";
                        }
                    } else {
                        int index = lengthParagrap.Length - lengthParagrap.IndexOf(".") - 1;
                        if (index < decimalPlaces) {
                            for (int j = 0; j < decimalPlaces - index; j++) {
                                lengthParagrap += "0";
                            }
                        }
                    }
                    // One entry per segment whenever drawingPropertiesList is non-null, in segment
                    // order.
                    lengthParagraphs.Add(lengthParagrap);

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalLength.ToString())) {
                        rectangleF = RectangleFList[rectangleFIndex2];

                        //测量此属性在文件中的右下横坐标，表示将width设为该属性的值，用于创建画布对象
                        sizeF = g.MeasureString(lengthParagrap + unit, font1);
                        rectangleF.Width = sizeF.Width;
                        rectangleF.Height = sizeF.Height;
                        if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                            //置属性侧边离原点固定位置，rotationPoint相对于原点偏移量，widthOffset为控制对象偏移的累计量
                            //该代码保证了属性与控制点之间留有一定空间，在移动属性部分时具有一定的灵活性
                            rectangleF.Location = new PointF((int)rotationPoint1.X + offset - (int)(sizeF.Width) / 2, (int)rotationPoint1.Y + widthOffset);
                            widthOffset = widthOffset + offsetSpacing;
                            RectangleFList[rectangleFIndex2] = rectangleF;
                        }
                        g.DrawString(lengthParagrap + unit, font1, brush, RectangleFList[rectangleFIndex2]);
                        rectangleFIndex2 = rectangleFIndex2 + 6;
                    } else {
                        RectangleFList[rectangleFIndex2] = new RectangleF();
                        rectangleFIndex2 = rectangleFIndex2 + 6;
                    }

                    // The X and Y labels show the coordinates of pointArray[i], the vertex that
                    // ends the segment.
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartX.ToString())) {
                        rectangleF = RectangleFList[rectangleFIndex3];

                        sizeF = g.MeasureString((pointArray[i].X).ToString() , font1);
                        rectangleF.Width = sizeF.Width;
                        rectangleF.Height = sizeF.Height;
                        if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                            rectangleF.Location = new PointF((int)rotationPoint1.X + offset - (int)(sizeF.Width) / 2, (int)rotationPoint1.Y + widthOffset);
                            widthOffset = widthOffset + offsetSpacing;
                            RectangleFList[rectangleFIndex3] = rectangleF;
                        }
                        g.DrawString((pointArray[i].X).ToString() , font1, brush, RectangleFList[rectangleFIndex3]);
                        rectangleFIndex3 = rectangleFIndex3 + 6;
                    } else {
                        RectangleFList[rectangleFIndex3] = new RectangleF();
                        rectangleFIndex3 = rectangleFIndex3 + 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelStartY.ToString())) {
                        rectangleF = RectangleFList[rectangleFIndex4];

                        sizeF = g.MeasureString((pointArray[i].Y).ToString() , font1);
                        rectangleF.Width = sizeF.Width;
                        rectangleF.Height = sizeF.Height;
                        if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                            rectangleF.Location = new PointF((int)rotationPoint1.X + offset - (int)(sizeF.Width) / 2, (int)rotationPoint1.Y + widthOffset);
                            widthOffset = widthOffset + offsetSpacing;
                            RectangleFList[rectangleFIndex4] = rectangleF;
                        }
                        g.DrawString((pointArray[i].Y).ToString() , font1, brush, RectangleFList[rectangleFIndex4]);
                        rectangleFIndex4 = rectangleFIndex4 + 6;
                    } else {
                        RectangleFList[rectangleFIndex4] = new RectangleF();
                        rectangleFIndex4 = rectangleFIndex4 + 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartX.ToString())) {
                        rectangleF = RectangleFList[rectangleFIndex5];

                        sizeF = g.MeasureString((Math.Round(pointArray[i].X * unitLength, decimalPlaces)).ToString() , font1);
                        rectangleF.Width = sizeF.Width;
                        rectangleF.Height = sizeF.Height;
                        if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                            rectangleF.Location = new PointF((int)rotationPoint1.X + offset - (int)(sizeF.Width) / 2, (int)rotationPoint1.Y + widthOffset);
                            widthOffset = widthOffset + offsetSpacing;
                            RectangleFList[rectangleFIndex5] = rectangleF;
                        }
                        g.DrawString((Math.Round(pointArray[i].X * unitLength, decimalPlaces)).ToString() , font1, brush, RectangleFList[rectangleFIndex5]);
                        rectangleFIndex5 = rectangleFIndex5 + 6;
                    } else {
                        RectangleFList[rectangleFIndex5] = new RectangleF();
                        rectangleFIndex5 = rectangleFIndex5 + 6;
                    }

                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalStartY.ToString())) {
                        rectangleF = RectangleFList[rectangleFIndex6];

                        sizeF = g.MeasureString((Math.Round(pointArray[i].Y * unitLength, decimalPlaces)).ToString() , font1);
                        rectangleF.Width = sizeF.Width;
                        rectangleF.Height = sizeF.Height;
                        if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                            rectangleF.Location = new PointF((int)rotationPoint1.X + offset - (int)(sizeF.Width) / 2, (int)rotationPoint1.Y + widthOffset);
                            widthOffset = widthOffset + offsetSpacing;
                            RectangleFList[rectangleFIndex6] = rectangleF;
                        }
                        g.DrawString((Math.Round(pointArray[i].Y * unitLength, decimalPlaces)).ToString() , font1, brush, RectangleFList[rectangleFIndex6]);
                        rectangleFIndex6 = rectangleFIndex6 + 6;
                    } else {
                        RectangleFList[rectangleFIndex6] = new RectangleF();
                        rectangleFIndex6 = rectangleFIndex6 + 6;
                    }
                }

                // Back to the unrotated frame, so the ticks and the segment itself are drawn in
                // image coordinates; the rotated copy is no longer needed.
                g.Transform = m3;
                m4.Dispose();
                
                //绘制竖线
                point11 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i - 1].X, pointArray[i - 1].Y + measureStyleModel.vLineLength), pointArray[i - 1], angle);
                // Points vLineLength above and below each end are passed to GetAnglePoint with the
                // segment angle to get a short line across each end; the segment is drawn last,
                // over them.
                point22 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i - 1].X, pointArray[i - 1].Y - measureStyleModel.vLineLength), pointArray[i - 1], angle);
                point33 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i].X, pointArray[i].Y + measureStyleModel.vLineLength), pointArray[i], angle);
                point44 = BasicCalculationHelper.GetAnglePoint(new PointF(pointArray[i].X, pointArray[i].Y - measureStyleModel.vLineLength), pointArray[i], angle);
                g.DrawLine(p, point11.X, point11.Y, point22.X, point22.Y);
                g.DrawLine(p, point33.X, point33.Y, point44.X, point44.Y);
                g.DrawLine(p, pointArray[i-1],pointArray[i]);
                p.Dispose();
            }

            // Copies the local total into the field read by GetData and by the summary labels.
            this.allLength = allLength;
            if (pointArray.Count > 1) {
                // Assigns the field angle, not the loop's local, so HitTest and MoveHandleTo know
                // the summary frame; summary labels always hang off the first segment, points 0
                // and 1.
                angle = BasicCalculationHelper.Angle(pointArray[0], pointArray[1], new PointF(pointArray[0].X, pointArray[1].Y));
                //添加平均像素长计算
                //计算属性区域间隔
                int offsetSpacing1 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字行间距
                int offset1 = measureStyleModel.lineWidth * 2 / 3;//行偏移量
                int widthOffset1 = offset1;//每一部分宽度，根据属性显示进行增加

                // The summary block width counts PixelAverageIntercept, PhysicalAverage,
                // MeasureMethod and MeasureUnitEN, one line each; it only feeds the candidate
                // anchors point1 and point2.
                if (drawingPropertiesList != null) {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString())) {
                        widthOffset1 = widthOffset1 + offsetSpacing1;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString())) {
                        widthOffset1 = widthOffset1 + offsetSpacing1;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString())) {
                        widthOffset1 = widthOffset1 + offsetSpacing1;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString())) {
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString())) {
                        widthOffset1 = widthOffset1 + offsetSpacing1;
                    }
                }

                //按原线段先旋转一定角度，确定对象最小的原点
                PointF point1, point2;
                if (angle < 90) point1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + widthOffset1 + offset1, (int)pointArray[0].Y), pointArray[0], angle - 90);
                else point1 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[0].X + widthOffset1 + offset1, (int)pointArray[0].Y), pointArray[0], angle + 90);
                if (angle < 90) point2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + widthOffset1 + offset1, (int)pointArray[1].Y), pointArray[1], angle - 90);
                else point2 = BasicCalculationHelper.GetAnglePoint(new Point((int)pointArray[1].X + widthOffset1 + offset1, (int)pointArray[1].Y), pointArray[1], angle + 90);
                PointF pointM = new PointF((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
                // linePositionL offers the same six anchor choices as linePositionP, applied to
                // the first segment.
                if (measureStyleModel.linePositionL == 0) rotationPoint = point1;
                else if (measureStyleModel.linePositionL == 1) rotationPoint = pointM;
                else if (measureStyleModel.linePositionL == 2) rotationPoint = point2;
                else if (measureStyleModel.linePositionL == 3) rotationPoint = pointArray[0];
                else if (measureStyleModel.linePositionL == 4) rotationPoint = new PointF((pointArray[0].X + pointArray[1].X) / 2, (pointArray[0].Y + pointArray[1].Y) / 2);
                else if (measureStyleModel.linePositionL == 5) rotationPoint =  pointArray[1];
                // m is rotated about rotationPoint and left on g, so the summary labels drawn
                // further down share this frame until m2 is restored.
                if (angle < 90) {
                    m.RotateAt((float)angle, new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = m;
                } else {
                    angle = BasicCalculationHelper.Angle(pointArray[1], pointArray[0], new PointF(pointArray[1].X, pointArray[0].Y));
                    m.RotateAt((float)angle, new PointF(rotationPoint.X, rotationPoint.Y));
                    g.Transform = m;
                }
            }

            // Summary labels are stacked in this order: average pixel length, average physical
            // length, method, unitString, unit. Only Location is set here; sizes are set just
            // before drawing below.
            if (pointChange || SavePointChange || mouseUpPointChange || mouseUpAttribute) {
                int spacing2 = measureStyleModel.fontSize + measureStyleModel.fontSize / 2;//文字行间距
                int space2 = measureStyleModel.lineWidth * 2 / 3;//行偏移量
                //控制第一部分的宽度偏移，保证了竖线在原点的哪一侧。
                int space3 = space2 - spacing2;
                // With fontSize 12 and lineWidth 3, space2 is 2 and space3 starts at −16, one line
                // above the anchor. For anchors on the line itself (3, 4 and 5) it starts at 2
                // instead.
                if (measureStyleModel.linePositionL == 3 || measureStyleModel.linePositionL == 4||measureStyleModel.linePositionL == 5) space3 = space2;
                // pointL restarts at the anchor whenever labels are repositioned.
                pointL = new Point((int)rotationPoint.X, (int)rotationPoint.Y);
                if (drawingPropertiesList != null) {
                    if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString())) {
                        sizeF = g.MeasureString(Math.Round((allLength / (pointArray.Count - 1)), decimalPlaces) + "px", font1);
                        rectangleF4.Location = new Point((int)rotationPoint.X + space2 - (int)sizeF.Width / 2, (int)rotationPoint.Y + space3);
                        space3 = space3 + spacing2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString())) {
                        string physicalAverage = Math.Round((allLength * unitLength / (pointArray.Count - 1)), decimalPlaces).ToString();
                        if (physicalAverage.IndexOf(".") == -1) {
                            for (int i = 0; i < decimalPlaces; i++) {
                                if (i == 0)
                                    physicalAverage += ".";
                                physicalAverage += "0";
                            }
                        } else {
                            int index = physicalAverage.Length - physicalAverage.IndexOf(".") - 1;
                            if (index < decimalPlaces) {
                                for (int i = 0; i < decimalPlaces - index; i++) {
                                    physicalAverage += "0";
                                }
                            }
                        }
                        sizeF = g.MeasureString(physicalAverage + unit, font1);
                        rectangleF5.Location = new Point((int)rotationPoint.X + space2 - (int)sizeF.Width / 2, (int)rotationPoint.Y + space3);
                        space3 = space3 + spacing2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString())) {
                        sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"), font1);
                        rectangleF1.Location = new Point((int)rotationPoint.X + space2 - (int)sizeF.Width / 2, (int)rotationPoint.Y + space3);
                        space3 = space3 + spacing2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString())) {
                        sizeF = g.MeasureString(unitString, font1);
                        rectangleF2.Location = new Point((int)rotationPoint.X + space2 - (int)sizeF.Width / 2, (int)rotationPoint.Y + space3);
                        space3 = space3 + spacing2;
                    }
                    if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString())) {
                        sizeF = g.MeasureString(unit, font1);
                        rectangleF3.Location = new Point((int)rotationPoint.X + space2 - (int)sizeF.Width / 2, (int)rotationPoint.Y + space3);
                        space3 = space3 + spacing2;
                    }
                }
            }

            // Each visible summary label is drawn in its rectangle with a freshly measured size,
            // and hidden ones become empty so HitTest ignores them. When drawingPropertiesList is
            // null, none is drawn and the rectangles keep their old values.
            if (drawingPropertiesList != null) {
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureMethod.ToString())) {
                    sizeF = g.MeasureString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"), font1);
                    rectangleF1.Width = sizeF.Width;
                    rectangleF1.Height = sizeF.Height;
                    g.DrawString(PdnResources.GetString("Menu.MeasureAction.MeasureMulSegment.Text"), font1, brush, rectangleF1);
                } else {
                    rectangleF1 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitCN.ToString())) {
                    sizeF = g.MeasureString(unitString, font1);
                    rectangleF2.Width = sizeF.Width;
                    rectangleF2.Height = sizeF.Height;
                    g.DrawString(unitString, font1, brush, rectangleF2);
                } else {
                    rectangleF2 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.MeasureUnitEN.ToString())) {
                    sizeF = g.MeasureString(unit, font1);
                    rectangleF3.Width = sizeF.Width;
                    rectangleF3.Height = sizeF.Height;
                    g.DrawString(unit, font1, brush, rectangleF3);
                } else {
                    rectangleF3 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PixelAverageIntercept.ToString())) {
                    sizeF = g.MeasureString(Math.Round((allLength / (pointArray.Count - 1)), decimalPlaces) + "px", font1);
                    rectangleF4.Width = sizeF.Width;
                    rectangleF4.Height = sizeF.Height;
                    g.DrawString(Math.Round((allLength / (pointArray.Count - 1)), decimalPlaces) + "px", font1, brush, rectangleF4);
                } else {
                    rectangleF4 = new RectangleF();
                }
                if (drawingPropertiesList.Contains(MeasureAttributes.PhysicalAverage.ToString())) {
                    string physicalAverage = Math.Round((allLength * unitLength / (pointArray.Count - 1)), decimalPlaces).ToString();
                    if (physicalAverage.IndexOf(".") == -1) {
                        for (int i = 0; i < decimalPlaces; i++) {
                            if (i == 0)
                                physicalAverage += ".";
                            physicalAverage += "0";
                        }
                    } else {
                        int index = physicalAverage.Length - physicalAverage.IndexOf(".") - 1;
                        if (index < decimalPlaces) {
                            for (int i = 0; i < decimalPlaces - index; i++) {
                                physicalAverage += "0";
                            }
                        }
                    }
                    sizeF = g.MeasureString(physicalAverage + unit, font1);
                    rectangleF5.Width = sizeF.Width;
                    rectangleF5.Height = sizeF.Height;
                    g.DrawString(physicalAverage + unit, font1, brush, rectangleF5);
                } else {
                    rectangleF5 = new RectangleF();
                }
            }

            // Restores the incoming transform and disposes the rotated copy.
            g.Transform = m2;
            m.Dispose();

            // While configurationFile is false, pointChange stays true and labels follow their
            // anchors on every paint. mouseUpAttribute is reset after each paint, and the
            // pointChangeObject entry is consumed here.
            if (configurationFile) pointChange = false;
            mouseUpAttribute = false;
            pointChangeObject.Remove(drawToolType);
        }

        //Mouse操作的方法都要重写，mouseUpPointChange是在mouseup之后，界面属性发生变化，保留上一次的坐标点，以达到更新属性区域的目的
        public override void MouseUp(bool up) {
            // Draw reads this flag but never resets it, so it stays in force until MouseUp(false).
            mouseUpPointChange = up;
        }
        #endregion

        #region Operation Points
        /// <summary>
        /// Appends a vertex, which adds one segment for the next Draw; Draw indexes six
        /// RectangleFList slots per segment, and this method does not add them.
        /// </summary>
        public void AddPoint(Point point) {
            this.pointArray.Add(point);
        }
        #endregion

        #region TextDrawObject Methods

        /// <summary>
        /// One handle per vertex plus the label handle.
        /// </summary>
        public override int HandleCount => pointArray .Count +1;

        public override PointF GetHandle( int handleNumber )
        {
            // Out-of-range numbers are clamped: below 1 becomes 1 and above Count becomes Count,
            // except Count + 1, which returns pointL. With 3 points, 7 gives the third vertex and
            // 4 gives pointL.
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray .Count && handleNumber != pointArray.Count+1)
                handleNumber = pointArray .Count;
            if (handleNumber == pointArray.Count + 1) return pointL;
            return pointArray[handleNumber-1];
        }

        public override Cursor GetHandleCursor( int handleNumber )
        {
            // Every handle uses the same cursor.
            return handleCursor;
        }

        public override void MoveHandleTo( Point point, int handleNumber )
        {
            //handleNumber为控制点的顺序号[1,seg.Count+1],point为实时坐标点
            //handleNumber范围是1~seg.Count+1,当大于seg.Count时，则将handleNumber赋值为seg.Count
            if (handleNumber < 1)
                handleNumber = 1;
            if (handleNumber > pointArray .Count && handleNumber != pointArray.Count + 1)
                handleNumber = pointArray .Count;

            // Label branch, reached when HitTest returned Count + 1.
            if (handleNumber == pointArray.Count + 1) {
                // Summary labels use the shared rotationPoint and angle, and the mapped point
                // minus pointL is the drag step. For example, pointL (100, 50) and a mapped point
                // (104, 47) move the label by (4, −3).
                if (moveKb == 1 || moveKb == 2 || moveKb == 3 || moveKb == 4||moveKb == 5) {
                    point = SetOffsetAfterRotation(point, rotationPoint, angle);
                    if (moveKb == 1) rectangleF1.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if(moveKb == 2) rectangleF2.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if (moveKb == 3) rectangleF3.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if (moveKb == 4) rectangleF4.Offset(point.X - pointL.X, point.Y - pointL.Y);
                    else if (moveKb == 5) rectangleF5.Offset(point.X - pointL.X, point.Y - pointL.Y);
                } else {
                    // For per-segment labels, the loop looks for entry −moveKb, recomputes its
                    // segment's angle as HitTest does, and stops after moving it. The
                    // rotationPoints guard skips segments that did not exist at the last Draw.
                    for (int i = 0; i < RectangleFList.Count; i++) {
                        num = i / 6;
                        if (num + 1 < pointArray.Count) {
                            angle1 = BasicCalculationHelper.Angle(pointArray[num], pointArray[num + 1], new PointF(pointArray[num].X, pointArray[num + 1].Y));
                            if (angle1 > 90) {
                                angle1 = BasicCalculationHelper.Angle(pointArray[num + 1], pointArray[num], new PointF(pointArray[num + 1].X, pointArray[num].Y));
                            }
                            RectangleF rectangleF = RectangleFList[i];
                            if (moveKb == -i && num < rotationPoints.Count) {
                                // Labels are drawn in a frame rotated about the segment's anchor
                                // from Draw, so the mouse position is mapped into that frame before
                                // the delta is taken. Otherwise the drag would go the wrong way on
                                // sloped segments.
                                point = SetOffsetAfterRotation(point, rotationPoints[num], angle1);
                                rectangleF.Offset(point.X - pointL.X, point.Y - pointL.Y);
                                RectangleFList[i] = rectangleF;
                                break;
                            }
                        }
                    }
                }
                // Stored as the next reference point; in the summary branch and the matched
                // segment branch this is the mapped point, so successive steps stay incremental.
                pointL = point;
            } else {
                //主要控制由rectangleFList的六分之一构成的属性对象
                if (handleNumber != 1) {
                    // Vertex branch: the labels tied to the vertex move with it. Handle h from 2
                    // upward shifts entries (h − 2)*6 to (h − 2)*6 + 5, the group of the segment
                    // that ends at that vertex, so handle 3 shifts entries 6 to 11. Handle 1 moves
                    // the summary labels instead.
                    for (int i = 1; i <= RectangleFList.Count; i++) {
                        if (i == handleNumber) {
                            RectangleF rectangleF = RectangleFList[(i * 6 - 12)];
                            // The delta is taken against the old vertex position, so these offsets
                            // must happen before the vertex is reassigned below.
                            rectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[(i * 6 - 12)] = rectangleF;

                            rectangleF = RectangleFList[(i * 6 - 11)];
                            rectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[(i * 6 - 11)] = rectangleF;

                            rectangleF = RectangleFList[(i * 6 - 10)];
                            rectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[(i * 6 - 10)] = rectangleF;

                            rectangleF = RectangleFList[(i * 6 - 9)];
                            rectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[(i * 6 - 9)] = rectangleF;

                            rectangleF = RectangleFList[(i * 6 - 8)];
                            rectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[(i * 6 - 8)] = rectangleF;

                            rectangleF = RectangleFList[(i * 6 - 7)];
                            rectangleF.Offset(point.X - pointArray[i - 1].X, point.Y - pointArray[i - 1].Y);
                            RectangleFList[(i * 6 - 7)] = rectangleF;
                        }
                    }
                } else {
                    rectangleF1.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF2.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF3.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF4.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                    rectangleF5.Offset(point.X - pointArray[0].X, point.Y - pointArray[0].Y);
                }
                //赋值最新的坐标点
                mouseUpPointChange = true;
                // Setting mouseUpPointChange above makes later Draws recompute label positions
                // from the new anchors.
                pointArray[handleNumber-1] = point;
            }

            // Keeps startPoint, which GetData reports, equal to the first vertex after any drag.
            startPoint = pointArray[0];

            // Drops the cached hit region so PointInObject rebuilds it from the new vertices.
            Invalidate();
        }


        /// <summary>
        /// Shifts the vertices, the label reference point and every label rectangle by the same
        /// image-space amount, so labels keep their place relative to the shape.
        /// </summary>
        public override void Move(int deltaX, int deltaY) {
            int pointArrayCount = pointArray.Count;
            for (int i = 0; i < pointArrayCount; i++) {
                // UnscaleScalar converts the screen-space delta into image units, applied per axis
                // to every vertex.
                PointF pointf = new PointF(pointArray[i].X + this.ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = pointf;
            }
            startPoint = pointArray[0];

            int unscalD_X = this.ISurfaceBox.UnscaleScalar(deltaX);
            int unscalD_Y = this.ISurfaceBox.UnscaleScalar(deltaY);
            pointL.X += unscalD_X;
            pointL.Y += unscalD_Y;
            rectangleF1.Offset(unscalD_X, unscalD_Y);
            rectangleF2.Offset(unscalD_X, unscalD_Y);
            rectangleF3.Offset(unscalD_X, unscalD_Y);
            rectangleF4.Offset(unscalD_X, unscalD_Y);
            rectangleF5.Offset(unscalD_X, unscalD_Y);
            for (int i = 0; i < RectangleFList.Count; i++) {
                RectangleF rectangleF = RectangleFList[i];
                rectangleF.Offset(unscalD_X, unscalD_Y);
                RectangleFList[i] = rectangleF;
            }
            Invalidate();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// 根据selectRegion创建相应的Region和GraphicsPath
        /// </summary>
        protected virtual void CreateObjects() {
            // The region is built lazily from the bounding box, or from the segments widened by the
            // line width when the box is flat in one direction, and cached until Invalidate clears
            // it after a move.
            if (this.AreaPath != null) return;
            this.AreaPath = new GraphicsPath();
            RectangleF boundingBox = GetBoundingBox();
            // True when both extents are positive or both are zero. A horizontal polyline has
            // height 0, so it takes the else branch and gets a widened outline that has area to
            // hit.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                this.AreaPath.AddRectangle(boundingBox);
            else {
                this.AreaPath.AddLines(this.pointArray.ToArray());
                // The pen is kept in AreaPen so that Invalidate can dispose it together with the
                // path.
                this.AreaPen = new Pen(Color.Black, measureStyleModel.lineWidth);
                this.AreaPath.Widen(this.AreaPen);
            }
            this.AreaPath.CloseFigure();
            this.AreaRegion = new Region(this.AreaPath);
        }

        /// <summary>
        /// 失效selectRegion
        /// </summary>
        protected void Invalidate() {
            // Each cached object is disposed and set to null; the null AreaPath is what makes the
            // next CreateObjects rebuild.
            if (this.AreaPath != null) {
                this.AreaPath.Dispose();
                this.AreaPath = null;
            }
            if (this.AreaPen != null) {
                this.AreaPen.Dispose();
                this.AreaPen = null;
            }
            if (this.AreaRegion != null) {
                this.AreaRegion.Dispose();
                this.AreaRegion = null;
            }
        }

        protected GraphicsPath AreaPath {
            get {
                return this.areaPath;
            }
            set {
                this.areaPath = value;
            }
        }

        protected Pen AreaPen {
            get {
                return this.areaPen;
            }
            set {
                this.areaPen = value;
            }
        }

        protected Region AreaRegion {
            get {
                return this.areaRegion;
            }
            set {
                this.areaRegion = value;
            }
        }

        #endregion
        #region Overridden Members


        public override void DrawTracker(Graphics g) {
            // Handles are drawn only while the object is selected.
            if (!Selected) return;
            SolidBrush sb = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; i++) {
                // The last handle, the label handle at pointL, is filled transparent so it can
                // still be hit-tested without being visible.
                if (i == HandleCount)
                    sb  = new SolidBrush(Color.Transparent);
                g.FillRectangle(sb, GetHandleRectangle(i));
            }
            sb.Dispose();
            RectangleF rectangleF = GetBoundingBox();
            
        }

        /// <summary>
        /// Returns a handle number, 0 for a hit on the shape, or −1 for a miss.
        /// </summary>
        public override int HitTest(Point point) {
            if (this.Selected) {
                // Vertex handles, and the invisible label handle at pointL, take priority over
                // labels; the first match is returned.
                for (int i = 1; i <= HandleCount; i++) {
                    if (GetHandleRectangle(i).Contains(point)) return i;
                }
                // Summary labels are tested in the rotated frame from the last Draw. A hit records
                // the mapped start point in pointL and the label in moveKb, then returns Count + 1
                // so MoveHandleTo takes its label branch.
                if (GetRectanglePosition(rectangleF1, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point,rotationPoint,angle);
                    moveKb = 1;
                    return pointArray.Count + 1;
                } else if (GetRectanglePosition(rectangleF2, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 2;
                    return pointArray.Count+1;
                } else if (GetRectanglePosition(rectangleF3, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 3;
                    return pointArray.Count + 1;
                } else if (GetRectanglePosition(rectangleF4, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 4;
                    return pointArray.Count + 1;
                } else if (GetRectanglePosition(rectangleF5, point, rotationPoint, angle)) {
                    pointL = SetOffsetAfterRotation(point, rotationPoint, angle);
                    moveKb = 5;
                    return pointArray.Count + 1;
                }
                // Per-segment labels are tested in their own segment frames, and moveKb becomes
                // −i, so entry 0 gives 0. Before the first Draw, rotationPoints is empty and no
                // segment label can match.
                for (int i = 0; i < RectangleFList.Count; i++) {
                    num = i / 6;
                    RectangleF rectangleF = RectangleFList[i];
                    if (num+1 < pointArray.Count && num < rotationPoints.Count) {
                        angle1 = BasicCalculationHelper.Angle(pointArray[num], pointArray[num + 1], new PointF(pointArray[num].X, pointArray[num + 1].Y));
                        if (angle1 > 90) {
                            angle1 = BasicCalculationHelper.Angle(pointArray[num + 1], pointArray[num], new PointF(pointArray[num + 1].X, pointArray[num].Y));
                        }
                        if (GetRectanglePosition(rectangleF, point, rotationPoints[num], angle1)) {
                            pointL = SetOffsetAfterRotation(point, rotationPoints[num], angle1);
                            moveKb = -i;
                            return pointArray.Count + 1;
                        }
                    }
                }
            }
            // The shape itself is tested even when the object is not selected.
            if(this.PointInObject(point))
                return 0;

            return -1;
        }

        /// <summary>
        /// The cached region is built on demand.
        /// </summary>
        protected override bool PointInObject( Point point )
        {
            this.CreateObjects();
            return this.AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// Region.IsVisible with a rectangle is true when any part of the rectangle overlaps the
        /// region.
        /// </summary>
        public override bool IntersectsWith( Rectangle rectangle )
        {
            this.CreateObjects();
            return this.AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Axis-aligned box of the vertices only, ignoring labels and line width; an empty point
        /// list gives an empty rectangle at the origin.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            float minx = 0f, maxx = 0f, miny = 0f, maxy = 0f;
            for(int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    minx = maxx = pointArray[i].X;
                    miny = maxy = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > maxx) maxx = pointArray[i].X;
                    if (pointArray[i].X < minx) minx = pointArray[i].X;
                    if (pointArray[i].Y > maxy) maxy = pointArray[i].Y;
                    if (pointArray[i].Y < miny) miny = pointArray[i].Y;
                }
            }
            return new RectangleF( minx,  miny, maxx - minx, maxy - miny);
            
        }
        #endregion

        /// <summary>
        /// Behaves like AddPoint.
        /// </summary>
        internal void setNextPoint(Point p) {
            this.AddPoint(p);
        }

        /// <summary>
        /// Only records endPoint; pointArray is left unchanged.
        /// </summary>
        internal void setEndPoint(Point p) {
            endPoint = p;
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers that change it change this object.
        /// </summary>
        public override List<PointF> GetPoints() {
            return this.pointArray;
        }

        /// <summary>
        /// Returns the style model this object draws with.
        /// </summary>
        public override ParentStyleModel GetStyle() {
            return this.measureStyleModel;
        }
    }
}
