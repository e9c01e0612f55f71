/*
 * Sets the inherited assessment fields for E1181 by cut-off: a new E1181 standard, method type 0,
 * its resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.E1181
{
    /// <summary>
    /// 截线法
    /// </summary>
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new E1181();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff1181Method";
            guideXmlName = "GrainSizeGuideStyleModel.xml";
        }
    }
}
