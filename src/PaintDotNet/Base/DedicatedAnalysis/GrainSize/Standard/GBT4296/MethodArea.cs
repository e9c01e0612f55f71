/*
 * Sets the inherited fields to a new GBT4296 standard, method type 1 and its resource key, reusing
 * the GBT32461 area guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT4296
{
	/// <summary>
	/// 面积法
	/// </summary>
	public class MethodArea : MethodOfAssessment
	{
		public MethodArea()
		{
			grainSizeStandard = new GBT4296();
			grainMethodType = 1;
			resourcesName = "Template.Manager.item3.GrainSizeArea_GBT4296";
			guideXmlName = "GrainGBT32461AreaMethodModel.xml";
		}
	}
}
