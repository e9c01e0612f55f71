/*
 * Groups saved drawings by name for XML under ROOT. Each LabelData holds a name and a list of
 * LabelDataDetails, and each detail pairs one LabelMeasureDataModel with a lock flag. Only the
 * outer list is created by the constructor; labelDataDetailList is null until assigned or read.
 */
using PaintDotNet.Base.SettingModel;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace PaintDotNet.Base.XmlSaveModel
{
    /// <summary>
    /// 类型LabelData读取 02020230301
    /// </summary>
    [XmlRoot("ROOT")]
    public class LabelListModel
    {
        public LabelListModel()
        {
            labelDataList = new List<LabelData>();
        }
        /// <summary>
        /// LabelData的list集合
        /// </summary>
        [XmlElement("labelDataList")]
        public List<LabelData> labelDataList { get; set; }
    }
    public class LabelData
    {
        /// <summary>
        /// LabelData的集合名称
        /// </summary>
        [XmlElement("name")]
        public string name { get; set; }
        /// <summary>
        /// LabelDataDetails类型的lsit集合
        /// </summary>
        [XmlElement("labelDataDetailList")]
        public List<LabelDataDetails> labelDataDetailList { get; set; }

    }
    public class LabelDataDetails
    {
        /// <summary>
        /// 绘制过的数据
        /// </summary>
        [XmlElement("drawObject")]
        public LabelMeasureDataModel drawObject { get; set; }
        /// <summary>
        /// 该绘制图像是被锁定或者解锁状态
        /// </summary>
        [XmlElement("isLocked")]
        public bool isLocked {
            // isLocked defaults to false, so a detail built in code is unlocked until set, and a
            // file without this element loads as unlocked.
            get; set;
        }
    }
}
