/*
 * Maps an XML document rooted at Data that holds an image size, a Z level and two string lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("Data")]
    public class ThreeDataDemoModel
    {
        [XmlElement("Size")]
        public Size size { get; set; }

        [XmlElement("Z_level")]
        public string Z_level { get; set; }

        /// <summary>
        /// XmlArray wraps the list in a single Dyeing element, with each entry as a child string
        /// element.
        /// </summary>
        [XmlArray("Dyeing")]
        public List<string> Dyeing { get; set; }

        [XmlArray("Z_value")]
        public List<string> Z_value { get; set; }

        public class Size
        {
            public int Width;
            public int Height;
        }
    }
}
