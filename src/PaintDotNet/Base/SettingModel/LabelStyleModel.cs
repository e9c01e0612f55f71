/*
 * Holds the default drawing style for each kind of label and shape, one nested class per kind,
 * each deriving from ParentStyleModel and written as a child element of ROOT under its attribute
 * name. Text-like marks carry font, size, colour and background values, line shapes carry style,
 * width and colour, and closed shapes add a fill colour. Colours and styles are plain ints. Some
 * members are fields and some are properties, but XmlSerializer writes both, so the difference
 * does not change the XML.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class LabelStyleModel
    {
        /// <summary>
        /// Any section may be null; a null section is left out of the XML and is still null after
        /// reading.
        /// </summary>
        [XmlElement("Text")]
        public Text text { get; set; }
        [XmlElement("DateMark")]
        public DateMark dateMark { get; set; }
        [XmlElement("TimeMark")]
        public TimeMark timeMark { get; set; }
        [XmlElement("PointMark")]
        public PointMark pointMark { get; set; }
        [XmlElement("NumberMark")]
        public NumberMark numberMark { get; set; }
        [XmlElement("GainNumber")]
        public GainNumber gainNumber { get; set; }
        /// <summary>
        /// The element name Pencil differs from the field name pencilModel, and only the attribute
        /// string has to match stored files; the same holds for the other members below whose names
        /// end in Model.
        /// </summary>
        [XmlElement("Pencil")]
        public Pencil pencilModel;
        [XmlElement("Polyline")]
        public Polyline polylineModel;
        [XmlElement("LineChildLine")]
        public LineChildLine lineChildLine { get; set; }
        [XmlElement("LineChildLineSegment")]
        public LineChildLineSegment lineChildLineSegment { get; set; }
        [XmlElement("CurveModel")]
        public CurveModel curveModel;
        [XmlElement("ClosedCurve")]
        public ClosedCurve closedCurveModel;
        [XmlElement("OneWayArrow")]
        public OneWayArrow oneWayArrowModel;
        [XmlElement("TwoWayArrow")]
        public TwoWayArrow twoWayArrowModel;
        [XmlElement("CircleModel")]
        public CircleModel circleModel { get; set; }
        [XmlElement("Oval")]
        public Oval ovalModel { get; set; }
        [XmlElement("PolygonRectangle")]
        public PolygonRectangle polygonRectangle { get; set; }
        [XmlElement("PolygonPolygon")]
        public PolygonPolygon polygonPolygon { get; set; }
        [XmlElement("RoundedRectangle")]
        public RoundedRectangle roundedRectangle { get; set; }
        [XmlElement("DrawAnalysisModel")]
        public DrawAnalysisModel drawAnalysisModel{ get; set; }

        /// <summary>
        /// Text, like NumberMark, has no position or positionSize; it keeps a font name, a size,
        /// colours for text, background and box, and a line width.
        /// </summary>
        public class Text : ParentStyleModel
        {
            public string font { get; set; }
            /// <summary>
            /// fontSize is an int, so fractional point sizes cannot be stored.
            /// </summary>
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int backgroundColor { get; set; }
            public int backgroundBoxColor { get; set; }
            public int lineWidth { get; set; }
        }
        /// <summary>
        /// DateMark, TimeMark and GainNumber declare the same members but are separate types stored
        /// under separate elements, so each holds its own values.
        /// </summary>
        public class DateMark : ParentStyleModel
        {
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int backgroundBoxColor { get; set; }
            public int lineWidth { get; set; }
            /// <summary>
            /// position is free text while positionSize is an int, and the model restricts neither
            /// one.
            /// </summary>
            public string position { get; set; }
            public int positionSize { get; set; }
            public int backgroundColor { get; set; }
            public int backgroundSize { get; set; }
        }
        public class TimeMark : ParentStyleModel
        {
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int backgroundBoxColor { get; set; }
            public int lineWidth { get; set; }
            public string position { get; set; }
            public int positionSize { get; set; }
            public int backgroundColor { get; set; }
            public int backgroundSize { get; set; }
        }
        public class NumberMark : ParentStyleModel
        {
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int backgroundBoxColor { get; set; }
            public int lineWidth { get; set; }
            public int backgroundColor { get; set; }
            public int backgroundSize { get; set; }
        }
        /// <summary>
        /// PointMark keeps only a point style string and a point colour, with no font or line
        /// values.
        /// </summary>
        public class PointMark : ParentStyleModel
        {
            public string pointStyle { get; set; }
            public int pointColor { get; set; }
        }
        public class GainNumber : ParentStyleModel
        {
            public string font { get; set; }
            public int fontSize { get; set; }
            public int textColor { get; set; }
            public int backgroundBoxColor { get; set; }
            public int lineWidth { get; set; }
            public string position { get; set; }
            public int positionSize { get; set; }
            public int backgroundColor { get; set; }
            public int backgroundSize { get; set; }
        }
        /// <summary>
        /// This class, and Pencil through TwoWayArrow below, store lineStyle, lineWidth and
        /// lineColor as ints with no range limits in the model.
        /// </summary>
        public class LineChildLine : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        public class LineChildLineSegment : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        public class Pencil : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        public class Polyline : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        public class CurveModel : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        /// <summary>
        /// ClosedCurve adds fillColor to the open-curve members; CircleModel, Oval, both polygon
        /// styles and RoundedRectangle do the same.
        /// </summary>
        public class ClosedCurve : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
        }
        public class OneWayArrow : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        public class TwoWayArrow : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
        }
        public class CircleModel : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
        }
        public class Oval : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
        }
        public class PolygonRectangle : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
        }
        public class PolygonPolygon : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
        }
        public class RoundedRectangle : ParentStyleModel
        {
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
            /// <summary>
            /// roundAngle is the only non-int style value here, and as a decimal it can hold a
            /// fraction such as 2.5, written in the XML as 2.5.
            /// </summary>
            public decimal roundAngle { get; set; }
        }
        /// <summary>
        /// Adds DrawType, size and fillType, all ints, to the usual line and fill members.
        /// </summary>
        public class DrawAnalysisModel : ParentStyleModel
        { 
            public int DrawType { get; set; }
            public int lineStyle { get; set; }
            public int lineWidth { get; set; }
            public int lineColor { get; set; }
            public int fillColor { get; set; }
            public int size { get; set; }
            public int fillType { get; set; }
        }
    }
}
