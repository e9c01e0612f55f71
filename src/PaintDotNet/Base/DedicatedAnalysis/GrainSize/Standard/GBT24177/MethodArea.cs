/*
 * Sets the inherited assessment fields for GBT24177 by area: a new GBT24177 standard, method type
 * 1, its resource key and the area guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT24177
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea : MethodOfAssessment
    {
        public MethodArea()
        {
            grainSizeStandard = new GBT24177();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea24177Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
