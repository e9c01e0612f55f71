using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    ///  微图-游标显示-数据库数据存储
    /// </summary>
    public class CalipersSetModel
    {
        /// <summary>
        ///是否导出数据库
        /// </summary>
        public int isExport { get; set; }
        /// <summary>
        ///设置排序方向
        /// </summary>
        public string sort { get; set; }
        /// <summary>
        ///选择排序方式
        /// </summary>
        public int sortMode { get; set; }
        /// <summary>
        ///导出记录
        /// </summary>
        public int exportRecord { get; set; }
    }
}
