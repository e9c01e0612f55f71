/*
 * Sets the inherited fields to a new GBT14999 standard, method type 1 and the area guide XML; only
 * the resource key differs from MethodArea1.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT14999
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea2 : MethodOfAssessment
    {
        public MethodArea2()
        {
            grainSizeStandard = new GBT14999();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea214999Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
