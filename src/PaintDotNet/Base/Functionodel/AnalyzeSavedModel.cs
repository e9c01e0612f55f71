/*
 * Pairs each language name with a full analysis settings object, written as ROOT with a modelItems
 * wrapper that holds one ModelItem element per entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.Functionodel
{
    [XmlRoot("ROOT")]
    public class AnalyzeSavedModel
    {
        [XmlArray("modelItems")]
        public List<ModelItem> modelItems;

        public class ModelItem
        {
            [XmlElement("languageName")]
            public string languageName { get; set; }

            [XmlElement("analyzeSettingModel")]
            public AnalyzeSettingModel analyzeSettingModel;
        }
    }
}
