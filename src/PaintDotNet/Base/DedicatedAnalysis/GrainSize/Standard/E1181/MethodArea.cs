/*
 * Sets the inherited assessment fields for E1181 by area: a new E1181 standard, method type 1, its
 * resource key and its guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.E1181
{
    /// <summary>
    /// 面积法
    /// </summary>
    public class MethodArea : MethodOfAssessment
    {
        public MethodArea()
        {
            grainSizeStandard = new E1181();
            grainMethodType = 1;
            resourcesName = "Template.Manager.item3.GrainSizeArea1181Method";
            guideXmlName = "GrainSizeGuideAreaMethodModel.xml";
        }
    }
}
