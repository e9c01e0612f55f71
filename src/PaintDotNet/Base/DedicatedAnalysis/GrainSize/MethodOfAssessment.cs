/*
 * Holds a grain-size method's standard, integer method type, resource key and guide XML file name,
 * which subclass constructors fill in.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.GrainSize.Model;
using PaintDotNet.Base.Res;

namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize
{
	public abstract class MethodOfAssessment
	{
		public GrainSizeStandard grainSizeStandard;

		public int grainMethodType;

		public string resourcesName;
		public string guideXmlName;
	}
}
