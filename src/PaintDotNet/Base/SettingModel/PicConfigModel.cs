/***
 * 图片配置模型类
 */
using PaintDotNet.Base.Auxiliarys;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// Per-image configuration saved as XML under a "ROOT" element. Labels, measures and others all
    /// share the LabelMeasureDataModel item type and differ only by their wrapping element name.
    /// cameraParamModel has no XmlElement attribute, so its element name is the property name
    /// itself. Renaming that property changes the stored element name and stops older files from
    /// loading it. Any list missing from the file deserializes as null.
    /// </summary>
    [XmlRoot("ROOT")]
    public class PicConfigModel
    {
        /// <summary>
        /// 元数据
        /// </summary>
        [XmlElement("Meta")]
        public Meta meta { get; set; }

        /// <summary>
        /// 硬件参数
        /// </summary>
        [XmlElement("Hardware")]
        public Hardware hardware { get; set; }

        /// <summary>
        /// 规则参数
        /// </summary>
        [XmlElement("Rule")]
        public Rule rule { get; set; }

        /// <summary>
        /// 标注标识列表
        /// </summary>
        [XmlArray("Labels")]
        public List<LabelMeasureDataModel> labels { get; set; }

        /// <summary>
        /// 测量标识列表
        /// </summary>
        [XmlArray("Measures")]
        public List<LabelMeasureDataModel> measures { get; set; }

        /// <summary>
        /// 其它标识列表
        /// </summary>
        [XmlArray("Others")]
        public List<LabelMeasureDataModel> others { get; set; }

        /// <summary>
        /// 相机参数
        /// </summary>
        public CameraParamModel cameraParamModel { get; set; }

        /// <summary>
        /// 元数据对应的实体类
        /// </summary>
        public class Meta
        {
            /// <summary>
            /// 名称
            /// </summary>
            [XmlElement("Text")]
            public string text { get; set; }

            /// <summary>
            /// 格式
            /// </summary>
            [XmlElement("Format")]
            public string format { get; set; }

            /// <summary>
            /// 创建时间
            /// </summary>
            [XmlElement("CreatedTime")]
            public string createdTime { get; set; }

            /// <summary>
            /// 图片尺寸
            /// </summary>
            [XmlElement("ImageSize")]
            public string imageSize { get; set; }
        }

        /// <summary>
        /// Hardware and camera state captured with the image. Only the first four members set
        /// explicit element names; the rest serialize under their own property names. Renaming any
        /// of those later members therefore changes the file format. The int members carry no range
        /// checks here, and value types absent from a file load as 0. The three colour channel
        /// members are doubles and load as 0.0 when absent.
        /// </summary>
        public class Hardware
        {
            /// <summary>
            /// 体视显微镜
            /// </summary>
            [XmlElement("Microscope")]
            public string microscope { get; set; }

            /// <summary>
            /// 物镜
            /// </summary>
            [XmlElement("Objective")]
            public string objective { get; set; }

            /// <summary>
            /// 放大倍率调节器
            /// </summary>
            [XmlElement("MagnificationChanger")]
            public string magnificationChanger { get; set; }

            /// <summary>
            /// 曝光时间
            /// </summary>
            [XmlElement("ExposureTime")]
            public string exposureTime { get; set; }

            /// <summary>
            /// 分辨率
            /// </summary>
            public int Resolution { get; set; }

            /// <summary>
            /// 全局增益
            /// </summary>
            public int GlobalGain { get; set; }

            /// <summary>
            /// 亮度
            /// </summary>
            public int Brightness { get; set; }

            /// <summary>
            /// 自动曝光
            /// </summary>
            public int ATExposure { get; set; }

            /// <summary>
            /// 预曝光
            /// </summary>
            public int PreExposure { get; set; }

            /// <summary>
            /// 白平衡
            /// </summary>
            public int WhiteBalance { get; set; }

            /// <summary>
            /// 黑平衡
            /// </summary>
            public int BlackBalance { get; set; }

            /// <summary>
            /// 单色
            /// </summary>
            public int Monochromatic { get; set; }

            /// <summary>
            /// 平场校正
            /// </summary>
            public int FlatFieldCorrection { get; set; }

            /// <summary>
            /// 锐度
            /// </summary>
            public int Sharpness { get; set; }

            /// <summary>
            /// HDR
            /// </summary>
            public int HDR { get; set; }

            /// <summary>
            /// 区域白平衡
            /// </summary>
            public int AreaWhiteBalanceEnable { get; set; }

            /// <summary>
            /// Gamma
            /// </summary>
            public int Gamma { get; set; }

            /// <summary>
            /// 对比度
            /// </summary>
            public int Contrast { get; set; }

            /// <summary>
            /// 饱和度
            /// </summary>
            public int Saturation { get; set; }

            /// <summary>
            /// 红色通道
            /// </summary>
            public double RedChannel { get; set; }

            /// <summary>
            /// 绿色通道
            /// </summary>
            public double GreenChannel { get; set; }

            /// <summary>
            /// 蓝色通道
            /// </summary>
            public double BlueChannel { get; set; }

            /// <summary>
            /// 色温
            /// </summary>
            public int ColorTemperature { get; set; }

            /// <summary>
            /// 水平
            /// </summary>
            public int Horizontal { get; set; }

            /// <summary>
            /// 垂直
            /// </summary>
            public int Vertical { get; set; }

            /// <summary>
            /// 垂直校正
            /// </summary>
            public int VerticalCorrection { get; set; }

            /// <summary>
            /// 通道选择
            /// </summary>
            public int ChannelsSelect { get; set; }

            /// <summary>
            /// 顺时90
            /// </summary>
            public int RotateR90 { get; set; }

            /// <summary>
            /// 逆时90
            /// </summary>
            public int RotateL90 { get; set; }

            /// <summary>
            /// 旋转
            /// </summary>
            public int Rotate { get; set; }

            /// <summary>
            /// 色调
            /// </summary>
            public int Hue { get; set; }
        }

        /// <summary>
        /// Calibration rule stored with the image. Members carry no XmlElement attributes, so the
        /// snake_case property names are the element names written to the file.
        /// </summary>
        public class Rule
        {
            public string ruler_name { get; set; }

            public decimal gain_multiple { get; set; }

            /// <summary>
            /// pixel_length pixels correspond to physical_length in the unit coded by ruler_units.
            /// For example, 100 pixels against 50 gives 0.5 per pixel. A pixel_length of 0 makes
            /// that division undefined.
            /// </summary>
            public int pixel_length { get; set; }

            public decimal physical_length { get; set; }

            public int ruler_units { get; set; }
        }
    }
}
