/*
 * Sets the inherited assessment fields for GBT24177 by cut-off: a new GBT24177 standard, method
 * type 0, its resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT24177
{
    /// <summary>
    /// 截线法
    /// </summary>
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new GBT24177();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff24177Method";
            guideXmlName = "GrainSizeGuideStyleModel.xml";
        }
    }
}
