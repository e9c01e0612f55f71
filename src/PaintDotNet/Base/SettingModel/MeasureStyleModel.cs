/*
 * Defines the XML shape of a measurement-style settings document: a ROOT element holding one
 * optional child element per measurement tool, each mapped to a nested class with that tool's
 * drawing settings. XmlSerializer builds the whole tree through the public parameterless
 * constructors and public setters, so the classes hold no logic or defaults of their own. Every
 * nested class derives from ParentStyleModel and repeats the same six fields (font, fontSize,
 * textColor, lineColor, lineWidth, lineStyle). They differ only in which of linePosition,
 * linePositionL and linePositionP, vLineLength, followLine or isAngle they add. Any tool element
 * absent from the file leaves its property null after reading.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// Shares the root name ROOT with RulerFileModel, RulerModel and WatermarkModel, so the root
    /// tag alone does not tell these documents apart; the type handed to the XmlSerializer decides
    /// how a file is read.
    /// </summary>
    [XmlRoot("ROOT")]
    public class MeasureStyleModel
    {
        /// <summary>
        /// XmlSerializer requires this public parameterless constructor; it sets nothing, so every
        /// tool property starts null and a freshly created model serializes to an empty ROOT
        /// element.
        /// </summary>
        public MeasureStyleModel()
        { 
        }

        #region Measurement Tool
        
        /// <summary>
        /// Each XmlElement name fixes the PascalCase tag independently of the camelCase property
        /// name, so a property can be renamed freely, but changing the string stops existing files
        /// from filling it. On reading, a missing tag leaves the property null, so code must
        /// null-check a tool's style before touching its fields; on writing, a null property
        /// produces no tag.
        /// </summary>
        [XmlElement("MeasureLine")]
        public MeasureLine measureLine { get; set; }
        /// <summary>
        /// Paired with MeasureLength below: both classes carry the identical seven fields, yet they
        /// are separate types under separate tags, so each tool's style is stored and edited on its
        /// own.
        /// </summary>
        [XmlElement("MeasureDistanceLine")]
        public MeasureDistanceLine measureDistanceLine { get; set; }
        [XmlElement("MeasureLength")]
        public MeasureLength measureLength { get; set; }
        [XmlElement("MeasureHLine")]
        public MeasureHLine measureHLine { get; set; }
        [XmlElement("MeasureVLine")]
        public MeasureVLine measureVLine { get; set; }
        /// <summary>
        /// The four multi-line styles from here through MeasureMulVLine use the split linePositionL
        /// and linePositionP pair instead of a single linePosition, and all add vLineLength.
        /// </summary>
        [XmlElement("MeasureMulLine")]
        public MeasureMulLine measureMulLine { get; set; }
        [XmlElement("MeasureMulHVLine")]
        public MeasureMulHVLine measureMulHVLine { get; set; }
        [XmlElement("MeasureMulSegment")]
        public MeasureMulSegment measureMulSegment { get; set; }
        [XmlElement("MeasureMulVLine")]
        public MeasureMulVLine measureMulVLine { get; set; }
        /// <summary>
        /// MeasureBrokenLine, MeasureTraceCurve and MeasureCurveLine share the seven-field layout
        /// of MeasureDistanceLine with a single linePosition.
        /// </summary>
        [XmlElement("MeasureBrokenLine")]
        public MeasureBrokenLine measureBrokenLine { get; set; }
        [XmlElement("MeasureTraceCurve")]
        public MeasureTraceCurve measureTraceCurve { get; set; }
        [XmlElement("MeasureCurveLine")]
        public MeasureCurveLine measureCurveLine { get; set; }
        /// <summary>
        /// From MeasurePLine through MeasureHMulParallelLine every style has the split
        /// linePositionL and linePositionP fields and no vLineLength; only MeasureParallelLine also
        /// adds followLine.
        /// </summary>
        [XmlElement("MeasurePLine")]
        public MeasurePLine measurePLine { get; set; }
        [XmlElement("MeasureMulPLine")]
        public MeasureMulPLine measureMulPLine { get; set; }
        [XmlElement("MeasureHMulPLine")]
        public MeasureHMulPLine measureHMulPLine { get; set; }
        [XmlElement("MeasureVMulPLine")]
        public MeasureVMulPLine measureVMulPLine { get; set; }
        [XmlElement("MeasurePointHLine")]
        public MeasurePointHLine measurePointHLine { get; set; }
        [XmlElement("MeasureParallelLine")]
        public MeasureParallelLine measureParallelLine { get; set; }
        [XmlElement("MeasureMulParallelLine")]
        public MeasureMulParallelLine measureMulParallelLine { get; set; }
        [XmlElement("MeasureVMulParallelLine")]
        public MeasureVMulParallelLine measureVMulParallelLine { get; set; }
        [XmlElement("MeasureHMulParallelLine")]
        public MeasureHMulParallelLine measureHMulParallelLine { get; set; }
        
        /// <summary>
        /// The closed-shape tools from here through MeasureTracePolygon carry only the six shared
        /// fields, with no position, length or follow setting.
        /// </summary>
        [XmlElement("MeasureClosedCurve")]
        public MeasureClosedCurve measureClosedCurve { get; set; }
        [XmlElement("MeasurePolygon")]
        public MeasurePolygon measurePolygon { get; set; }
        [XmlElement("MeasureRectangle")]
        public MeasureRectangle measureRectangle { get; set; }
        [XmlElement("MeasureRandRectangle")]
        public MeasureRandRectangle measureRandRectangle { get; set; }
        [XmlElement("MeasureSquare")]
        public MeasureSquare measureSquare { get; set; }
        [XmlElement("MeasureRandSquare")]
        public MeasureRandSquare measureRandSquare { get; set; }
        [XmlElement("MeasureTracePolygon")]
        public MeasureTracePolygon measureTracePolygon { get; set; }
        
        /// <summary>
        /// The four circle styles likewise hold only the six shared fields.
        /// </summary>
        [XmlElement("MeasureCircle")]
        public MeasureCircle measureCircle { get; set; }
        [XmlElement("MeasureInnerCircle")]
        public MeasureInnerCircle measureInnerCircle { get; set; }
        [XmlElement("MeasureOuterCircle")]
        public MeasureOuterCircle measureOuterCircle { get; set; }
        [XmlElement("MeasureDiameterCircle")]
        public MeasureDiameterCircle measureDiameterCircle { get; set; }
        
        /// <summary>
        /// The three point-size styles also hold only the six shared fields.
        /// </summary>
        [XmlElement("MeasurePointEdgeSize")]
        public MeasurePointEdgeSize measurePointEdgeSize { get; set; }
        [XmlElement("MeasurePointCenterSize")]
        public MeasurePointCenterSize measurePointCenterSize { get; set; }
        [XmlElement("MeasurePointArcSize")]
        public MeasurePointArcSize measurePointArcSize { get; set; }
        
        /// <summary>
        /// The two angle styles and MeasureThreePointArc add the isAngle flag, while
        /// MeasureCenterCenterSize and MeasureTwoLineVLDistance add a single linePosition instead.
        /// Their nested classes are declared in a different order from these properties, which does
        /// not matter, since tags are bound through the property types and not through class order.
        /// </summary>
        [XmlElement("MeasureThreePointAngle")]
        public MeasureThreePointAngle measureThreePointAngle { get; set; }
        [XmlElement("MeasureFourPointAngle")]
        public MeasureFourPointAngle measureFourPointAngle { get; set; }
        [XmlElement("MeasureThreePointArc")]
        public MeasureThreePointArc measureThreePointArc { get; set; }
        [XmlElement("MeasureCenterCenterSize")]
        public MeasureCenterCenterSize measureCenterCenterSize { get; set; }
        [XmlElement("MeasureTwoLineVLDistance")]
        public MeasureTwoLineVLDistance measureTwoLineVLDistance { get; set; }
        #endregion        
        /// <summary>
        /// Style read from the MeasureLine tag. Its own properties have no XmlElement attributes,
        /// so XmlSerializer uses the property names as child tag names exactly as spelled, in
        /// camelCase. Renaming one silently drops that value from existing files. Besides the six
        /// shared fields it holds linePosition, vLineLength and followLine, the same set as
        /// MeasureVLine.
        /// </summary>
        public class MeasureLine : ParentStyleModel
        {
            /// <summary>
            /// Needed by XmlSerializer to create the object before filling its properties; leaves
            /// strings null, ints 0 and the bool false until tags are read.
            /// </summary>
            public MeasureLine() { }
            /// <summary>
            /// Left null when the font tag is absent, and a null font writes no tag, so readers of
            /// this value must handle null.
            /// </summary>
            public string font { get; set; }
            /// <summary>
            /// Ints like this read as 0 when their tag is missing; a tag whose text is not a valid
            /// integer makes Deserialize throw an InvalidOperationException rather than skipping
            /// the field.
            /// </summary>
            public int fontSize { get; set; }
            /// <summary>
            /// Colors are kept as plain ints, with no conversion or range check in this model.
            /// </summary>
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }
            public int linePosition { get; set; }
            public int vLineLength { get; set; }
            /// <summary>
            /// Read with XML boolean rules, so true, false, 1 and 0 are accepted; a missing tag
            /// reads as false.
            /// </summary>
            public bool followLine { get; set; }
        }
        /// <summary>
        /// Same as MeasureLine without vLineLength and followLine; if those tags appear in a file
        /// they are ignored for this type rather than raising an error.
        /// </summary>
        public class MeasureDistanceLine : ParentStyleModel
        {
            public MeasureDistanceLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }
            /// <summary>
            /// Like the other int fields, linePosition has no range check here; any value that fits
            /// in an int loads as written.
            /// </summary>
            public int linePosition { get; set; }
        }
        /// <summary>
        /// Field for field identical to MeasureDistanceLine, but a distinct type, so one cannot be
        /// assigned where the other is expected.
        /// </summary>
        public class MeasureLength : ParentStyleModel
        {
            public MeasureLength() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }
            public int linePosition { get; set; }
        }
        /// <summary>
        /// Like MeasureLine but without followLine.
        /// </summary>
        public class MeasureHLine : ParentStyleModel
        {
            public MeasureHLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }
            public int linePosition { get; set; }
            public int vLineLength { get; set; }
        }
        /// <summary>
        /// Holds exactly the same fields as MeasureLine.
        /// </summary>
        public class MeasureVLine : ParentStyleModel
        {
            public MeasureVLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }
            public int linePosition { get; set; }
            public int vLineLength { get; set; }
            public bool followLine { get; set; }
        }
        /// <summary>
        /// Replaces the single linePosition with linePositionL and linePositionP, each stored under
        /// its own tag, and keeps vLineLength.
        /// </summary>
        public class MeasureMulLine : ParentStyleModel
        {
            public MeasureMulLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
            public int vLineLength { get; set; }
        }
        /// <summary>
        /// Same field set as MeasureMulLine.
        /// </summary>
        public class MeasureMulHVLine : ParentStyleModel
        {
            public MeasureMulHVLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
            public int vLineLength { get; set; }
        }
        /// <summary>
        /// Same field set as MeasureMulLine and MeasureMulHVLine.
        /// </summary>
        public class MeasureMulSegment : ParentStyleModel
        {
            public MeasureMulSegment() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
            public int vLineLength { get; set; }
        }
        /// <summary>
        /// The multi-line layout plus followLine, the only multi-line style that has it.
        /// </summary>
        public class MeasureMulVLine : ParentStyleModel
        {
            public MeasureMulVLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
            public int vLineLength { get; set; }
            public bool followLine { get; set; }
        }
        /// <summary>
        /// Single linePosition layout, shared with MeasureTraceCurve and MeasureCurveLine.
        /// </summary>
        public class MeasureBrokenLine : ParentStyleModel
        {
            public MeasureBrokenLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePosition { get; set; }
        }
        public class MeasureTraceCurve : ParentStyleModel
        {
            public MeasureTraceCurve() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePosition { get; set; }
        }
        public class MeasureCurveLine : ParentStyleModel
        {
            public MeasureCurveLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePosition { get; set; }
        }
        /// <summary>
        /// Two-position layout with no vLineLength; MeasureMulPLine, MeasureHMulPLine,
        /// MeasureVMulPLine and MeasurePointHLine repeat it exactly.
        /// </summary>
        public class MeasurePLine : ParentStyleModel
        {
            public MeasurePLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        public class MeasureMulPLine : ParentStyleModel
        {
            public MeasureMulPLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        /// <summary>
        /// Same two-position layout as MeasurePLine.
        /// </summary>
        public class MeasureHMulPLine : ParentStyleModel
        {
            public MeasureHMulPLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        /// <summary>
        /// Same two-position layout as MeasurePLine.
        /// </summary>
        public class MeasureVMulPLine : ParentStyleModel
        {
            public MeasureVMulPLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        /// <summary>
        /// Same two-position layout as MeasurePLine, despite its different tag.
        /// </summary>
        public class MeasurePointHLine : ParentStyleModel
        {
            public MeasurePointHLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        /// <summary>
        /// The two-position layout plus followLine; the multi parallel variants below leave
        /// followLine out.
        /// </summary>
        public class MeasureParallelLine : ParentStyleModel
        {
            public MeasureParallelLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
            public bool followLine { get; set; }
        }
        /// <summary>
        /// Identical fields to MeasurePLine.
        /// </summary>
        public class MeasureMulParallelLine : ParentStyleModel
        {
            public MeasureMulParallelLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        public class MeasureVMulParallelLine : ParentStyleModel
        {
            public MeasureVMulParallelLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        /// <summary>
        /// Same fields as MeasureMulParallelLine, again without followLine.
        /// </summary>
        public class MeasureHMulParallelLine : ParentStyleModel
        {
            public MeasureHMulParallelLine() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePositionL { get; set; }
            public int linePositionP { get; set; }
        }
        /// <summary>
        /// Carries only the six shared fields; a missing tag for any of them leaves that field at
        /// its default, so a file holding only a font tag still loads.
        /// </summary>
        public class MeasureClosedCurve : ParentStyleModel
        {
            public MeasureClosedCurve() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        public class MeasurePolygon : ParentStyleModel
        {
            public MeasurePolygon() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        public class MeasureRectangle : ParentStyleModel
        {
            public MeasureRectangle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        public class MeasureRandRectangle : ParentStyleModel
        {
            public MeasureRandRectangle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        public class MeasureSquare : ParentStyleModel
        {
            public MeasureSquare() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        public class MeasureRandSquare : ParentStyleModel
        {
            public MeasureRandSquare() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// Same six fields as the other closed shapes.
        /// </summary>
        public class MeasureTracePolygon : ParentStyleModel
        {
            public MeasureTracePolygon() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// Circle styles share the six-field layout of the closed shapes.
        /// </summary>
        public class MeasureCircle : ParentStyleModel
        {
            public MeasureCircle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        public class MeasureInnerCircle : ParentStyleModel
        {
            public MeasureInnerCircle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// Same six fields as MeasureCircle.
        /// </summary>
        public class MeasureOuterCircle : ParentStyleModel
        {
            public MeasureOuterCircle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// Same six fields as MeasureCircle.
        /// </summary>
        public class MeasureDiameterCircle : ParentStyleModel
        {
            public MeasureDiameterCircle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }


        /// <summary>
        /// Point-size styles also use the six-field layout.
        /// </summary>
        public class MeasurePointEdgeSize : ParentStyleModel
        {
            public MeasurePointEdgeSize() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// Same six fields as MeasurePointEdgeSize.
        /// </summary>
        public class MeasurePointCenterSize : ParentStyleModel
        {
            public MeasurePointCenterSize() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// Same six fields as MeasurePointEdgeSize.
        /// </summary>
        public class MeasurePointArcSize : ParentStyleModel
        {
            public MeasurePointArcSize() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
        }
        /// <summary>
        /// The six shared fields plus a single linePosition, as in MeasureTwoLineVLDistance.
        /// </summary>
        public class MeasureCenterCenterSize : ParentStyleModel
        {
            public MeasureCenterCenterSize() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePosition { get; set; }
        }
        /// <summary>
        /// Same layout as MeasureCenterCenterSize.
        /// </summary>
        public class MeasureTwoLineVLDistance : ParentStyleModel
        {
            public MeasureTwoLineVLDistance() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public int linePosition { get; set; }
        }

        /// <summary>
        /// Adds the isAngle bool to the six shared fields; it reads as false whenever its tag is
        /// missing.
        /// </summary>
        public class MeasureThreePointAngle : ParentStyleModel
        {
            public MeasureThreePointAngle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public bool isAngle { get; set; }  
        }
        /// <summary>
        /// Same fields as MeasureThreePointAngle.
        /// </summary>
        public class MeasureFourPointAngle : ParentStyleModel
        {
            public MeasureFourPointAngle() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public bool isAngle { get; set; }  
        }
        /// <summary>
        /// Shares the isAngle layout of the angle styles, though it is stored under its own
        /// MeasureThreePointArc tag.
        /// </summary>
        public class MeasureThreePointArc : ParentStyleModel
        {
            public MeasureThreePointArc() { }
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int lineColor { get; set; }
            public int lineWidth { get; set; }
            public int lineStyle { get; set; }  
            public bool isAngle { get; set; }  
        }
    }
}
