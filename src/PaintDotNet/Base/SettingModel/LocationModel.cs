/*
 * A list of positions written under an Items element. Each position has float X and Y and a long
 * Z, and the list is null until assigned or read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    /// <summary>
    /// LocationModel序列化反序列化
    /// </summary>
    public class LocationModel
    {
        [XmlArray("Items")]
        public List<Item> items { get; set; }
        public class Item
        {
            [XmlElement("X")]
            public float x;
            [XmlElement("Y")]
            public float y;
            [XmlElement("Z")]
            public long z;
        }
    }
}
