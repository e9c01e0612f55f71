/*
 * Sets the inherited assessment fields for ISO14250 by area: a new ISO14250 standard, method type
 * 1, its resource key and the area guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.ISO14250
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea : MethodOfAssessment
    {
        public MethodArea()
        {
            grainSizeStandard = new ISO14250();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea14250Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
