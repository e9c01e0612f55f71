using System.Collections.Generic;

namespace PaintDotNet.Base.DedicatedAnalysis
{
    /// <summary>
    /// 专项分析结果集
    /// </summary>
    public abstract class DedicatedAnalysisResultSet
    {
        /// <summary>
        /// 获取结果集头
        /// </summary>
        /// <returns></returns>
        public abstract List<string> getResultSetHead();

        /// <summary>
        /// 获取结果集
        /// </summary>
        /// <returns></returns>
        public abstract List<Dictionary<string, object>> getResultSet();
    }
}
