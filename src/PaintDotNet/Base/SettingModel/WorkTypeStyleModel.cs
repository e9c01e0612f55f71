/***
 * 图片属性水印配置
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// 工件类型水印对象
    /// </summary>
    [XmlRoot("ROOT")]
    public class WorkTypeStyleModel : ParentStyleModel
    {
        /// <summary>
        /// 辅助线颜色
        /// </summary>
        [XmlElement("GuideColour")]
        public int guideColour { get; set; }

        /// <summary>
        /// 辅助线宽度
        /// </summary>
        [XmlElement("GuideLineWidth")]
        public int guideLineWidth { get; set; }

        /// <summary>
        /// 辅助线是否显示
        /// </summary>
        [XmlElement("GuideShowFlag")]
        public int guideShowFlag { get; set; }

        /// <summary>
        /// 连接颜色
        /// </summary>
        [XmlElement("ConnectColour")]
        public int connectColour { get; set; }

        /// <summary>
        /// 连接线宽度
        /// </summary>
        [XmlElement("ConnectLineWidth")]
        public int connectLineWidth { get; set; }

        /// <summary>
        /// 连接线是否显示
        /// </summary>
        [XmlElement("ConnectShowFlag")]
        public int connectShowFlag { get; set; }

        /// <summary>
        /// 测量颜色
        /// </summary>
        [XmlElement("MeasureColour")]
        public int measureColour { get; set; }

        /// <summary>
        /// 测量线宽度
        /// </summary>
        [XmlElement("MeasureLineWidth")]
        public int measureLineWidth { get; set; }

        /// <summary>
        /// 测量区域是否显示
        /// </summary>
        [XmlElement("MeasureRangeShowFlag")]
        public int measureRangeShowFlag { get; set; }

        /// <summary>
        /// 测量长度是否显示
        /// </summary>
        [XmlElement("MeasureLengthShowFlag")]
        public int measureLengthShowFlag { get; set; }

        /// <summary>
        /// 字体
        /// </summary>
        [XmlElement("Font")]
        public string font { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        [XmlElement("FontSize")]
        public int fontSize { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlElement("FontColour")]
        public int fontColour { get; set; }

        /// <summary>
        /// 间距
        /// </summary>
        [XmlElement("Distance")]
        public double distance { get; set; }
    }
}
