/*
 * A tree of named projects for XML import and export. The root holds top-level ProjectData
 * entries, and each entry holds its children in sonDataList, nested to any depth. Both
 * constructors create empty lists, so a newly built tree can be walked without null checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class ImportExportModel
    {
        /// <summary>
        /// Construct method
        /// </summary>
        public ImportExportModel()
        {
            AllProjectList = new List<ProjectData>();
        }

        /// <summary>
        /// Key AllProjectList Modle Data List
        /// </summary>
        [XmlElement("AllProjectList")]
        public List<ProjectData> AllProjectList { get; set; }
    }

    public class ProjectData
    {
        public ProjectData()
        {
            sonDataList = new List<ProjectData>();
            isCheck = false;
            // A new entry starts unchecked, with ProjectParentID set to the string "0". Entries
            // built in code keep that value until it is set, while loaded XML that has the element
            // overwrites it.
            ProjectParentID = "0";
        }

        /// <summary>
        /// 项目ID
        /// </summary>
        [XmlElement("ProjectID")]
        public string ProjectID
        {
            get;
            set;
        }

        /// <summary>
        /// 父ID
        /// </summary>
        [XmlElement("ProjectParentID")]
        public string ProjectParentID { get;set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        [XmlElement("ProjectName")]
        public string ProjectName { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        [XmlElement("isCheck")]
        public bool isCheck { get; set; }

        /// <summary>
        /// 子数据
        /// </summary>
        [XmlElement("sonDataList")]
        public List<ProjectData> sonDataList { get; set; }
    }
}
