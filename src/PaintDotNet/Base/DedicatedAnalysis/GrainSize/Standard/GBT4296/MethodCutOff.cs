/*
 * Sets the inherited fields to a new GBT4296 standard, method type 0 and its resource key, reusing
 * the GBT32461 cut-off guide XML.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT4296
{
	/// <summary>
	/// 截线法
	/// </summary>
	public class MethodCutOff : MethodOfAssessment
	{
		public MethodCutOff()
		{
			grainSizeStandard = new GBT4296();
			grainMethodType = 0;
			resourcesName = "Template.Manager.item3.GrainSizeCutOff_GBT4296";
			guideXmlName = "GrainGBT32461CutOffMethodModel.xml";
		}
	}
}
