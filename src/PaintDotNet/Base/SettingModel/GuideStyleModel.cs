/*
 * One guide-line style saved as XML under ROOT, with LineStyle, LineColour and LineWidth elements.
 * The width is a decimal, so a value such as 1.5 round-trips exactly.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GuideStyleModel
    {
        /// <summary>
        /// 线条类型
        /// </summary>
        [XmlElement("LineStyle")]
        public int lineStyle
        {
            get;
            set;
        }

        /// <summary>
        /// 颜色
        /// </summary>
        [XmlElement("LineColour")]
        public int lineColour
        {
            get;
            set;
        }

        /// <summary>
        /// 线形宽度
        /// </summary>
        [XmlElement("LineWidth")]
        public decimal lineWidth
        {
            get;
            set;
        }
    }
}
