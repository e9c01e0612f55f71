namespace PaintDotNet.Base.DedicatedAnalysis
{
    /// <summary>
    /// 专项分析全局设置
    /// </summary>
    public abstract class DedicatedAnalysisGlobalSettings
    {

    }
}
