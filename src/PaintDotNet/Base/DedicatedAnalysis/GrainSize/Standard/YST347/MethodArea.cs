/*
 * Configures an assessment method with a new YST347 standard, method type 1, and its own resource
 * key and guide XML file name.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.GrainSize.Model;
using PaintDotNet.Base.Res;

namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.YST347
{
	public class MethodArea : MethodOfAssessment
	{
		public MethodArea ()
		{
			grainSizeStandard = new YST347();
			grainMethodType = 1;
			resourcesName = "Template.Manager.item3.GrainSizeArea_YST347";
			guideXmlName = "GrainGBT32461AreaMethodModel.xml";

		}
	}
}
