/*
 * Settings for two cut-off point styles, saved as XML under a ROOT element. Each style is a nested
 * CutOffPointStyle whose six ints are written as child elements named after its properties.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class ArbitrationLawCutOffPointModel
    {
        /// <summary>
        /// If the file has no CutOffPointStyle1 element, this property stays null after loading, so
        /// readers check it before use.
        /// </summary>
        [XmlElement("CutOffPointStyle1")]
        public CutOffPointStyle CutOffPointStyle1
        {
            get;
            set;
        }
        [XmlElement("CutOffPointStyle2")]
        public CutOffPointStyle CutOffPointStyle2
        {
            get;
            set;
        }

        /// <summary>
        /// This has the same six ints as GrainCutOffPointStyleModel's nested type but is a separate
        /// type, so one cannot be assigned to the other.
        /// </summary>
        public class CutOffPointStyle
        {
            /// <summary>
            /// 颜色
            /// </summary>
            public int pointColor { get; set; }
            /// <summary>
            /// 宽度
            /// </summary>
            public int pointWidth { get; set; }
            /// <summary>
            /// 类型
            /// </summary>
            public int pointStyle { get; set; }
            /// <summary>
            /// 直径
            /// </summary>
            public int pointDiameter { get; set; }
            /// <summary>
            /// 误差直径
            /// </summary>
            public int pointError { get; set; }

            /// <summary>
            /// 大小
            /// </summary>
            public int pointshape { get; set; }
        }
    }
}
