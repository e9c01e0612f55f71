/*
 * One drawn label or measurement saved as XML under ROOT. It holds the drawing class name and tool
 * key as strings, the points as a Points array of PointF, a result typed as object, and a
 * ParentStyleModel style.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// 标注测量类型Modle
    /// </summary>
    [XmlRoot("ROOT")]
    public class LabelMeasureDataModel
    {
        /// <summary>
        /// 标注测量类类型名称
        /// </summary>
        [XmlElement("DrawClass")]
        public string drawClass
        {
            get;
            set;
        }
        /// <summary>
        /// 绘画类型Key
        /// </summary>
        [XmlElement("DrawToolType")]
        public string drawToolType
        {
            get;
            set;
        }
        /// <summary>
        /// 测量标注类的points
        /// </summary>
        [XmlArray("Points")]
        public List<PointF> points
        {
            get;
            set;
        }
        /// <summary>
        /// 测量数据结果
        /// </summary>
        [XmlElement("Content")]
        public object content
        {
            // Because this is typed as object, XmlSerializer can handle a primitive or a string
            // here, but other runtime types must be declared to it.
            get;
            set;
        }
        /// <summary>
        /// 绘画图形的样式
        /// </summary>
        [XmlElement("Style")]
        public ParentStyleModel style
        {
            get;
            set;
        }
    }
}
