using OpenCvSharp;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model
{
    /// <summary>
    /// 夹杂物形状
    /// </summary>
    public enum ParticleShape
    {
        /// <summary>
        /// 纤维状
        /// </summary>
        Elongated = 0,
        /// <summary>
        /// 球状
        /// </summary>
        Globular = 1
    }

    /// <summary>
    /// 夹杂物级别
    /// </summary>
    public enum ClassesOfInclusions
    {
        // ReSharper disable InconsistentNaming

        /// <summary>
        /// 第一级
        /// </summary>
        α = 0,
        /// <summary>
        /// 第二级
        /// </summary>
        β = 1,
        /// <summary>
        /// 第三级
        /// </summary>
        γ = 2,
        /// <summary>
        /// 第四级
        /// </summary>
        δ = 3

        // ReSharper restore InconsistentNaming
    }

    /// <summary>
    /// 夹杂物的排列形式
    /// </summary>
    public enum InclusionArrangement
    {
        /// <summary>
        /// 散状
        /// </summary>
        Scattered = 0,
        /// <summary>
        /// 链状
        /// </summary>
        Aligned = 1
    }
}
