/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.E1181
{
    public class E1181:GrainSizeStandard
    {
        public E1181()
        {
        }
    }
}
