/*
 * Settings for three cut-off point styles saved as XML under ROOT. Each style has six ints for
 * color, width, type, diameter, error diameter and size, and a slot missing from the file stays
 * null after loading.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GrainCutOffPointStyleModel
    {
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
        [XmlElement("CutOffPointStyle3")]
        public CutOffPointStyle CutOffPointStyle3
        {
            get;
            set;
        }

        /// <summary>
        /// This has the same six ints as ArbitrationLawCutOffPointModel.CutOffPointStyle but is a
        /// distinct type. Moving values between the two means copying them property by property.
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
