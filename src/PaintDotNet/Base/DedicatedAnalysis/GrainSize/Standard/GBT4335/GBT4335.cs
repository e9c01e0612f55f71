/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT4335
{
    public class GBT4335:GrainSizeStandard
    {
        public GBT4335()
        {

        }
    }
}
