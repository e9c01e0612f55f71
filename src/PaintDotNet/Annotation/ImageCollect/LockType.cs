namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// 锁定模式的枚举
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// NULL means no lock mode is applied.
        /// </summary>
        NULL = 0,
        /// <summary>
        /// 面积
        /// </summary>
        AREA =1,
        /// <summary>
        /// 大小
        /// </summary>
        SIZE =2
    }
}
