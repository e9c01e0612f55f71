/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT14999
{
    public class GBT14999 : GrainSizeStandard
    {
        public GBT14999()
        {

        }
    }
}
