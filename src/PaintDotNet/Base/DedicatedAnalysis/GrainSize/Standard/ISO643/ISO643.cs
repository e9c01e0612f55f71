using PaintDotNet.Base.DedicatedAnalysis.GrainSize.Model;

namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.ISO643
{
    /// <summary>
    /// ISO 643 粒度测定方法
    /// </summary>
    public class ISO643 : GrainSizeStandard
    {
    }
}
