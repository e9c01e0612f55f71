using System;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// guideStyle and survePointStyle are null until set or loaded; their element names keep the
    /// misspelling survePointStyle.
    /// </summary>
    [XmlRoot("ROOT")]
    public class CompoundRatioStyleModel
    {
        [XmlElement("guideStyle")]
        public GuideStyle guideStyle
        {
            get;
            set;
        }
        [XmlElement("survePointStyle")]
        public SurvePointStyle survePointStyle
        {
            get;
            set;
        }
        /// <summary>
        /// 辅助线样式
        /// </summary>
        public class GuideStyle
        {
            /// <summary>
            /// 条数
            /// </summary>
            public int linesNumber { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线条宽度
            /// </summary>
            public int lineWidth { get; set; }
            /// <summary>
            /// 间距
            /// </summary>
            public int spacing { get; set; }
            /// <summary>
            /// 字体
            /// </summary>
            public String font { get; set; }
            /// <summary>
            /// 字号
            /// </summary>
            public int fontSize { get; set; }

        }
        /// <summary>
        /// 测量点样式
        /// </summary>
        public class SurvePointStyle
        {
            /// <summary>
            /// 颜色
            /// </summary>
            public int pointColor { get; set; }
            /// <summary>
            /// 类型
            /// </summary>
            public int pointStyle { get; set; }
            /// <summary>
            /// 宽度
            /// </summary>
            public int pointWidth { get; set; }
            /// <summary>
            /// 直径
            /// </summary>
            public int pointDiameter { get; set; }
            /// <summary>
            /// 字体
            /// </summary>
            public String font { get; set; }
            /// <summary>
            /// 字号
            /// </summary>
            public int fontSize { get; set; }
            /// <summary>
            /// 允许标记符号重复使用
            /// </summary>
            public bool pointMarkerSymbol { get; set; }
        }

    }
}
