using PaintDotNet.Base.SettingModel;

namespace PaintDotNet.Base.XmlSaveModel
{
    /// <summary>
    /// rule and hardware are both null on a new instance; code that reads them must set or load
    /// them first.
    /// </summary>
    public class XmlSaveModel
    {
        public Rule rule { get; set; }
        public Hardware hardware { get; set; }

        /// <summary>
        /// Scale is physical_length divided by pixel_length, in the unit coded by ruler_units; for
        /// example 100 over 200 pixels gives 0.5 per pixel. A zero pixel_length gives no usable
        /// scale.
        /// </summary>
        public class Rule
        {
            /// <summary>
            /// 标尺名称
            /// </summary>
            public string ruler_name { get; set; }

            /// <summary>
            /// 图集放大倍数
            /// </summary>
            public decimal gain_multiple { get; set; }

            /// <summary>
            /// 像素长度
            /// </summary>
            public float pixel_length { get; set; }

            /// <summary>
            /// 物理长度
            /// </summary>
            public decimal physical_length { get; set; }

            /// <summary>
            /// 度量单位
            /// </summary>
            public int ruler_units { get; set; }
        }

        /// <summary>
        /// Hardware here stores exposureTime as a string and shadows the top-level
        /// XmlSaveModel.Hardware class inside this type.
        /// </summary>
        public class Hardware
        {
            /// <summary>
            /// 显微镜型号
            /// </summary>
            public string microscope { get; set; }

            /// <summary>
            /// 物镜型号
            /// </summary>
            public string objective { get; set; }

            /// <summary>
            /// 变倍镜型号
            /// </summary>
            public string magnificationChanger { get; set; }

            /// <summary>
            /// 曝光时间
            /// </summary>
            public string exposureTime { get; set; }
        }
    }
}
