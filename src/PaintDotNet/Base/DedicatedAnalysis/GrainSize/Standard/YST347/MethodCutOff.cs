/*
 * Configures an assessment method with a new YST347 standard, method type 0, and its own resource
 * key and guide XML file name.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.GrainSize.Model;
using PaintDotNet.Base.Res;

namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.YST347
{
	public class MethodCutOff : MethodOfAssessment
	{
		public MethodCutOff ()
		{
			grainSizeStandard = new YST347();
			grainMethodType = 0;
			resourcesName = "Template.Manager.item3.GrainSizeCutOff_YST347";
			guideXmlName = "GrainGBT32461CutOffMethodModel.xml";
		}
	}
}
