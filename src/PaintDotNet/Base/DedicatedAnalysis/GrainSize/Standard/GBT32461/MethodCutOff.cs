/*
 * Sets the inherited fields to a new GBT32461 standard, method type 0, and its own cut-off
 * resource key and guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT32461
{
	/// <summary>
	/// 截线法
	/// </summary>
	public class MethodCutOff : MethodOfAssessment
	{
		public MethodCutOff()
		{
			grainSizeStandard = new GBT32461();
			grainMethodType = 0;
			resourcesName = "Template.Manager.item3.GrainSizeCutOff_GBT32461";
			guideXmlName = "GrainGBT32461CutOffMethodModel.xml";
		}
	}
}
