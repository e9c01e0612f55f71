/*
 * Sets the inherited assessment fields for ISO643 by cut-off: a new ISO643 standard, method type
 * 0, its resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.ISO643
{
    /// <summary>
    /// 截线法
    /// </summary>
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new ISO643();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff643Method";
            guideXmlName = "GrainSizeGuideStyleModel.xml";
        }
    }
}
