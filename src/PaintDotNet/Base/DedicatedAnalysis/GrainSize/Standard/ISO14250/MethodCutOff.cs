/*
 * Sets the inherited assessment fields for ISO14250 by cut-off: a new ISO14250 standard, method
 * type 0, its resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.ISO14250
{
    /// <summary>
    /// 截线法
    /// </summary>
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new ISO14250();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff14250Method";
            guideXmlName = "GrainSizeGuideStyleModel.xml";
        }
    }
}
