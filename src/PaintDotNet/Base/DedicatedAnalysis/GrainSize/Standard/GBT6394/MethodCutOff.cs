/*
 * Sets the inherited assessment fields for GBT6394 by cut-off: a new GBT6394 standard, method type
 * 0, its resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT6394
{
    /// <summary>
    /// 截线法
    /// </summary>
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new GBT6394();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff6394Method";
            guideXmlName = "GrainSizeGuideStyleModel.xml";
        }
    }
}
