/*
 * Sets the inherited fields to a new GBT14999 standard, method type 1 and the area guide XML; only
 * the resource key differs from MethodArea2.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT14999
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea1 : MethodOfAssessment
    {
        public MethodArea1()
        {
            grainSizeStandard = new GBT14999();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea114999Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
