/*
 * Sets the inherited assessment fields for ISO643 by area: a new ISO643 standard, method type 1,
 * its resource key and the area guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.ISO643
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea : MethodOfAssessment
    {
        public MethodArea()
        {
            grainSizeStandard = new ISO643();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea643Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
