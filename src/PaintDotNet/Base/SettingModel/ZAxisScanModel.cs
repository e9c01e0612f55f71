/*
 * Lists file name and decimal height pairs under an Items wrapper, together with a Rule element
 * that reuses the Rule type nested in PicConfigModel.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class ZAxisScanModel
    {
        [XmlArray("Items")]
        public List<Item> items { get; set; }

        [XmlElement("Rule")]
        public PicConfigModel.Rule rule { get; set; }

        public class Item
        {
            [XmlElement("fileName")]
            public string fileName;
            [XmlElement("height")]
            public decimal height;
        }
    }
}
