/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT32461
{
	public class GBT32461 : GrainSizeStandard
	{
		public GBT32461()
		{

		}
	}
}
