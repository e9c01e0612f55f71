/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.E112
{
    public class E112:GrainSizeStandard
    {
        public E112()
        {

        }
    }
}
