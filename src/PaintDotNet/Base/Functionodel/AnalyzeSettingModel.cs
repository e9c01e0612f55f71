/*
 * Holds the settings and report header values of one analysis as flat XML elements under ROOT,
 * plus an otherList of free name and content pairs for extra entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.Functionodel
{
    [XmlRoot("ROOT")]
    public class AnalyzeSettingModel
    {
        [XmlElement("modulePath")]
        public string  modulePath{ get; set; }

        [XmlElement("savePath")]
        public string savePath { get; set; }

        [XmlElement("itemNumber")]
        public string itemNumber{ get; set; }
        /// <summary>
        /// DateTime cannot be null, so if this or inspectionDate is never set, it keeps
        /// DateTime.MinValue rather than an empty value.
        /// </summary>
        [XmlElement("ratingDate")]
        public DateTime ratingDate { get; set; }

        [XmlElement("inspectionPerson")]
        public string inspectionPerson{ get; set; }

        [XmlElement("contact")]
        public string contact { get; set; }

        [XmlElement("inspectionDepartment")]
        public string inspectionDepartment { get; set; }

        [XmlElement("inspectionDate")]
        public DateTime inspectionDate { get; set; }

        /// <summary>
        /// Written as an otherList wrapper with one OthersInfo element per entry; with no
        /// initializer it starts null on a new instance.
        /// </summary>
        [XmlArray("otherList")]
        public List<OthersInfo> otherList;

        [XmlElement("analyzeClassify")]
        public string analyzeClassify { get; set; }

        public class OthersInfo
        {
            [XmlElement("name")]
            public string name { get; set; }

            [XmlElement("content")]
            public string content { get; set; }
        }
    }
}
