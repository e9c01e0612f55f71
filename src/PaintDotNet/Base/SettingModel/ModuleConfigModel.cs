/*
 * Maps each parent id to its child ids in Items entries, storing the parent as an int and the
 * children as a single string whose format the model does not check.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class ModuleConfigModel
    {
        [XmlArray("Items")]
        public List<Item> items { get; set; }

        public class Item
        {
            [XmlElement("ParentId")]
            public int ParentId;
            [XmlElement("ChildIds")]
            public string ChildIds;
        }
    }
}
