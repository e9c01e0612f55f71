/*
 * Sets the inherited fields to a new GBT32461 standard, method type 1, and its own resource key
 * and guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT32461
{
	/// <summary>
	/// 面积法
	/// </summary>
	public class MethodArea : MethodOfAssessment
	{
		public MethodArea()
		{
			grainSizeStandard = new GBT32461();
			grainMethodType = 1;
			resourcesName = "Template.Manager.item3.GrainSizeArea_GBT32461";
			guideXmlName = "GrainGBT32461AreaMethodModel.xml";
		}
	}
}
