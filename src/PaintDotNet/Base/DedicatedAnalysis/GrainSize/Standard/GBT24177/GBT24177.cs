/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT24177
{
    public class GBT24177 : GrainSizeStandard
    {
        public GBT24177()
        {

        }
    }
}
