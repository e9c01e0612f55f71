/*
 * Lists menu hotkey assignments as an Items wrapper of Item elements, each holding a menu id and
 * name, the key text and a description.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class HotkeyModel
    {
        [XmlArray("Items")]
        public List<Item> items { get; set; }
        /// <summary>
        /// The fields and the property serialize alike, since XmlSerializer writes public fields as
        /// well as read/write properties.
        /// </summary>
        public class Item
        {
            [XmlElement("MenuId")]
            public int MenuId;
            [XmlElement("MenuName")]
            public string MenuName;
            [XmlElement("HotKeys")]
            public string HotKeys;
            [XmlElement("Description")]
            public string Description { get; set; }
        }
    }
}
