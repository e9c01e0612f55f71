/*
 * Sets the inherited assessment fields for GBT4335 by cut-off: a new GBT4335 standard, method type
 * 0, its resource key and its own guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT4335
{
    public class MethodCutOff : MethodOfAssessment
    {
        public MethodCutOff()
        {
            grainSizeStandard = new GBT4335();
            grainMethodType = 0;
            resourcesName = "Template.Manager.item3.GrainSizeCutOff4335Method";
            guideXmlName = "GrainGBT4335SizeGuideStyleModel.xml";
        }
    }
}
