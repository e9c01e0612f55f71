/*
 * Declares the grain-size settings type, adding nothing to DedicatedAnalysisGlobalSettings.
 */
namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize
{
    public class GrainSizeGlobalSettings : DedicatedAnalysisGlobalSettings
    {
    }
}
