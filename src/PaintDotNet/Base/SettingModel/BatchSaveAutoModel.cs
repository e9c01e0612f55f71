/*
 * Settings for an automatic batch save, written as XML under ROOT. They hold the destination
 * folder, a file name, a decimal starting number, and prefix, suffix and format strings. They also
 * hold flags for what is saved or done alongside the image, and a compression switch with a
 * decimal rate. File keys are the capitalized XmlElement names such as FileRoute and StartNum.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// BatchSaveAutoModel序列化反序列化
    /// </summary>
    [XmlRoot("ROOT")]
    public class BatchSaveAutoModel
    {
        /// <summary>
        /// 路径
        /// </summary>
        [XmlElement("FileRoute")]
        public string fileRoute
        {
            // Element names come from the XmlElement strings, not the property names. Changing one
            // of those strings makes existing files load that value as null, false or 0.
            get;
            set;
        }
        /// <summary>
        /// 文件名称
        /// </summary>
        [XmlElement("FileName")]
        public string fileName
        {
            get;
            set;
        }
        /// <summary>
        /// 起始数值
        /// </summary>
        [XmlElement("StartNum")]
        public decimal startNum
        {
            get;
            set;
        }
        /// <summary>
        /// 前缀
        /// </summary>
        [XmlElement("Prefix")]
        public string prefix
        {
            get;
            set;
        }
        /// <summary>
        /// 后缀
        /// </summary>
        [XmlElement("Suffix")]
        public string suffix
        {
            get;
            set;
        }
        /// <summary>
        /// 格式
        /// </summary>
        [XmlElement("Format")]
        public string format
        {
            get;
            set;
        }
        /// <summary>
        /// 保存时生成历史配置
        /// </summary>
        [XmlElement("CreateConfig")]
        public bool createConfig
        {
            get;
            set;
        }
        /// <summary>
        /// 保存完成后关闭
        /// </summary>
        [XmlElement("AfterSaveClost")]
        public bool afterSaveClost
        {
            // The element is spelled AfterSaveClost, and saved files depend on that exact
            // spelling.
            get;
            set;
        }
        /// <summary>
        /// 保存辅助线
        /// </summary>
        [XmlElement("SaveGridLine")]
        public bool saveGridLine
        {
            get;
            set;
        }
        /// <summary>
        /// 植入标注和测量
        /// </summary>
        [XmlElement("ImplantLabelAndMeasure")]
        public bool implantLabelAndMeasure
        {
            get;
            set;
        }
        /// <summary>
        /// 植入物相
        /// </summary>
        [XmlElement("ImplantPhase")]
        public bool implantPhase
        {
            get;
            set;
        }
        /// <summary>
        /// 自动压缩
        /// </summary>
        [XmlElement("Compress")]
        public bool compress
        {
            get;
            set;
        }
        /// <summary>
        /// 压缩率
        /// </summary>
        [XmlElement("CompressRate")]
        public decimal compressRate
        {
            // As a decimal, the rate keeps the exact value entered, so 0.85 stays 0.85.
            get;
            set;
        }
        /// <summary>
        /// 是否勾选"保存列表中的夹具扫查图片"
        /// </summary>
        [XmlElement("Whether")]
        public bool Whether
        {
            // Whether is a plain bool, and a file without this element loads it as false.
            get;
            set;
        }
    }
}
