/*
 * An empty base class, from which WorkTypeStyleModel derives, whose XmlInclude attributes register
 * each listed label, measure, watermark, ruler and work-type style class with XmlSerializer. Where
 * a value declared as ParentStyleModel holds one of these classes, the serializer writes its
 * elements with an xsi:type attribute naming the concrete class, and on reading uses that
 * attribute to rebuild the same class.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    // XmlSerializer accepts a derived type through a base-typed member only if it knows the type
    // in advance: writing an unlisted subclass throws InvalidOperationException, and reading an
    // unknown xsi:type fails as well, so every new style class needs its own XmlInclude line here.
    // The xsi:type value comes from the class name, so renaming a listed class breaks files
    // already saved under the old name. The order and grouping of these attributes have no effect.
    [XmlInclude(typeof(LabelStyleModel.Text))]
    [XmlInclude(typeof(LabelStyleModel.DateMark))]
    [XmlInclude(typeof(LabelStyleModel.TimeMark))]
    [XmlInclude(typeof(LabelStyleModel.PointMark))]
    [XmlInclude(typeof(LabelStyleModel.NumberMark))]
    [XmlInclude(typeof(LabelStyleModel.GainNumber))]
    [XmlInclude(typeof(LabelStyleModel.LineChildLine))]
    [XmlInclude(typeof(LabelStyleModel.LineChildLineSegment))]
    [XmlInclude(typeof(LabelStyleModel.Pencil))]
    [XmlInclude(typeof(LabelStyleModel.Polyline))]
    [XmlInclude(typeof(LabelStyleModel.CurveModel))]
    [XmlInclude(typeof(LabelStyleModel.ClosedCurve))]
    [XmlInclude(typeof(LabelStyleModel.OneWayArrow))]
    [XmlInclude(typeof(LabelStyleModel.TwoWayArrow))]
    [XmlInclude(typeof(LabelStyleModel.CircleModel))]
    [XmlInclude(typeof(LabelStyleModel.Oval))]
    [XmlInclude(typeof(LabelStyleModel.PolygonRectangle))]
    [XmlInclude(typeof(LabelStyleModel.PolygonPolygon))]
    [XmlInclude(typeof(LabelStyleModel.RoundedRectangle))]

    [XmlInclude(typeof(WorkTypeStyleModel))]
    [XmlInclude(typeof(WatermarkModel))]
    [XmlInclude(typeof(RulerModel))]

    [XmlInclude(typeof(MeasureStyleModel.MeasureLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureLength))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureHLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureVLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureMulLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureMulHVLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureMulSegment))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureMulVLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureBrokenLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureTraceCurve))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureCurveLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasurePLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureMulPLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureHMulPLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureVMulPLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasurePointHLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureParallelLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureMulParallelLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureVMulParallelLine))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureHMulParallelLine))]

    [XmlInclude(typeof(MeasureStyleModel.MeasureClosedCurve))]
    [XmlInclude(typeof(MeasureStyleModel.MeasurePolygon))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureRectangle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureRandRectangle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureSquare))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureRandSquare))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureTracePolygon))]

    [XmlInclude(typeof(MeasureStyleModel.MeasureCircle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureInnerCircle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureOuterCircle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureDiameterCircle))]

    [XmlInclude(typeof(MeasureStyleModel.MeasurePointEdgeSize))]
    [XmlInclude(typeof(MeasureStyleModel.MeasurePointCenterSize))]
    [XmlInclude(typeof(MeasureStyleModel.MeasurePointArcSize))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureThreePointAngle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureFourPointAngle))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureThreePointArc))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureCenterCenterSize))]
    [XmlInclude(typeof(MeasureStyleModel.MeasureTwoLineVLDistance))]
    public class ParentStyleModel
    {
        
    }
}
