namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// 命名方法
    /// </summary>
    public class NamingMethod
    {
        /// <summary>
        /// 方法名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 文件前缀名
        /// </summary>
        public string NamePrefix { get; set; }

        /// <summary>
        /// 图片时间格式
        /// </summary>
        public string NameFormat { get; set; }

        /// <summary>
        /// 编号位数
        /// </summary>
        public int NumberNum { get; set; }

        /// <summary>
        /// 名称状态
        /// </summary>
        public int NameStatus { get; set; }

        /// <summary>
        /// 连续位数
        /// </summary>
        public int ContinueNum { get; set; }

        /// <summary>
        /// 字符z1
        /// </summary>
        public string CharZ1 { get; set; }

        /// <summary>
        /// 字符z2
        /// </summary>
        public string CharZ2 { get; set; }
    }
}
