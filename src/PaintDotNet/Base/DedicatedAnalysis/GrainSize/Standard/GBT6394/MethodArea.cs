/*
 * Sets the inherited assessment fields for GBT6394 by area: a new GBT6394 standard, method type 1,
 * its resource key and the area guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT6394
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea : MethodOfAssessment
    {
        public MethodArea()
        {
            grainSizeStandard = new GBT6394();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea6394Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
