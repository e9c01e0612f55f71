/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT6394
{
    public class GBT6394:GrainSizeStandard
    {
        public GBT6394()
        {

        }
    }
}
