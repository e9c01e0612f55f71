/*
 * Empty subclass of GrainSizeStandard that adds no members or constructor logic.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.ISO14250
{
    public class ISO14250:GrainSizeStandard
    {
        public ISO14250()
        {

        }
    }
}
