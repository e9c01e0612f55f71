namespace PaintDotNet.Base.DedicatedAnalysis.GrainSize.Standard.YST347
{
    /// <summary>
    /// YST347-2014 镍基铸造合金晶粒度测定方法 
    /// </summary>
    public class YST347 : GrainSizeStandard
    {
    }
}
