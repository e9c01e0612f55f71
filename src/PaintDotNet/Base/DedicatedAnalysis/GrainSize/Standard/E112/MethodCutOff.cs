/*
 * Sets the inherited assessment fields for E112 by cut-off: a new E112 standard, method type 0,
 * its resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.E112
{
    /// <summary>
    /// 截线法
    /// </summary>
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new E112();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff112Method";
            guideXmlName = "GrainSizeGuideStyleModel.xml";
        }
    }
}
