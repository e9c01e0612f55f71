/*
 * Sets the inherited assessment fields for E112 by area: a new E112 standard, method type 1, its
 * resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.E112
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea : MethodOfAssessment
    {
        public MethodArea()
        {
            grainSizeStandard = new E112();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea112Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
