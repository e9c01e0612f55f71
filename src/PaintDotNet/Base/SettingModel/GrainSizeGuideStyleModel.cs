using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// Five separate lists, one per guide shape; any list not present in the file stays null.
    /// </summary>
    [XmlRoot("ROOT")]
    public class GrainSizeGuideStyleModel
    {
        [XmlElement("vGuideStyles")]
        public List<VGuideStyle> vGuideStyles
        {
            get;
            set;
        }
        [XmlElement("hGuideStyles")]
        public List<HGuideStyle> hGuideStyles
        {
            get;
            set;
        }
        [XmlElement("cGuideStyles")]
        public List<CGuideStyle> cGuideStyles
        {
            get;
            set;
        }
        [XmlElement("tCGuideStyles")]
        public List<TCGuideStyle> tCGuideStyles
        {
            get;
            set;
        }
        /// <summary>
        /// RGuideStyle has its own vertical and horizontal line lengths and C-shape distances,
        /// apart from the V, H and C styles above.
        /// </summary>
        [XmlElement("rGuideStyles")]
        public List<RGuideStyle> rGuideStyles
        {
            get;
            set;
        }
        /// <summary>
        /// 竖线辅助线样式
        /// </summary>
        public class VGuideStyle
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 线长
            /// </summary>
            public int lineLength { get; set; }
            /// <summary>
            /// 间距
            /// </summary>
            public int lineSpacing { get; set; }
            /// <summary>
            /// 延长线
            /// </summary>
            public int lineDec { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
        /// <summary>
        /// 横线辅助线样式
        /// </summary>
        public class HGuideStyle
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 线长
            /// </summary>
            public int lineLength { get; set; }
            /// <summary>
            /// 间距
            /// </summary>
            public int lineSpacing { get; set; }
            /// <summary>
            /// 延长线
            /// </summary>
            public int lineDec { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
        /// <summary>
        /// C形辅助线样式
        /// </summary>
        public class CGuideStyle
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 直径
            /// </summary>
            public int diameter { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
        /// <summary>
        /// TC形辅助线样式
        /// </summary>
        public class TCGuideStyle
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 直径
            /// </summary>
            public int diameter { get; set; }
            /// <summary>
            /// 边距
            /// </summary>
            public int margin { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
        /// <summary>
        /// R形辅助线样式
        /// </summary>
        public class RGuideStyle
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 竖线线长
            /// </summary>
            public int vLineLength { get; set; }
            /// <summary>
            /// 横线线长
            /// </summary>
            public int hLineLength { get; set; }
            /// <summary>
            /// 直径
            /// </summary>
            public int diameter { get; set; }
            /// <summary>
            /// 边距
            /// </summary>
            public int margin { get; set; }
            /// <summary>
            /// 左上线性长
            /// </summary>
            public int TopleftLineLength { get; set; }
            /// <summary>
            /// 右上线性长
            /// </summary>
            public int ToprightLineLength { get; set; }
            /// <summary>
            /// 竖线C形中心距
            /// </summary>
            public int VLineToCDistance { get; set; }
            /// <summary>
            /// 横线C形中心距
            /// </summary>
            public int HLineToCDistance { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
    }
}
