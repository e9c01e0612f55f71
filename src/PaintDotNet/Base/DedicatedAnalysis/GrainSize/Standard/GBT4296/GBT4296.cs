/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.GBT4296
{
    public class GBT4296 : GrainSizeStandard
    {
        public GBT4296()
        {

        }
    }
}
