/***
 * 测量菜单树节点显示顺序设置界面对应的实体类。
 */
using PaintDotNet.Base.Auxiliarys;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// XmlRoot names the document element ROOT. Each of the four lists uses XmlArray, so it is
    /// wrapped in one element named after the property, and since no XmlArrayItem is given its
    /// items are written as FirstNode elements. The same pattern nests twice: FirstNode and
    /// SecondNode each wrap their children in an Attribute element, holding SecondNode and Item
    /// elements respectively, while Text and Name are plain child elements. Because item element
    /// names come from the class names, renaming a nested class means the items in existing files
    /// are no longer read into the lists.
    /// </summary>
    [XmlRoot("ROOT")]
    public class MeasureListSetModel
    {
        /// <summary>
        /// 一级节点下的二级节点."Drawing测量"与"Drawing全部测量"的节点相同.
        /// </summary>
        [XmlArray("AttributeMapDrawNodes")]
        public List<FirstNode> AttributeMapDrawNodes { get; set; }

        /// <summary>
        /// 一级节点下的二级节点."Drawing全部测量"与"Drawing测量"的节点相同.
        /// </summary>
        [XmlArray("AttributeMapAllDrawNodes")]
        public List<FirstNode> AttributeMapAllDrawNodes { get; set; }

        /// <summary>
        /// 一级节点下的二级节点."Data测量"与"Data全部测量"的节点相同.
        /// </summary>
        [XmlArray("AttributeMapDataNodes")]
        public List<FirstNode> AttributeMapDataNodes { get; set; }

        /// <summary>
        /// 一级节点下的二级节点."Data全部测量"与"Data测量"的节点相同.
        /// </summary>
        [XmlArray("AttributeMapAllDataNodes")]
        public List<FirstNode> AttributeMapAllDataNodes { get; set; }

        /// <summary>
        /// 一级节点对应的实体类
        /// </summary>
        public class FirstNode
        {
            /// <summary>
            /// 一级节点名称
            /// </summary>
            [XmlElement("Name")]
            public string Name { get; set; }

            /// <summary>
            /// 二级节点对应的实体类
            /// </summary>
            [XmlArray("Attribute")]
            public List<SecondNode> Attribute { get; set; }

            /// <summary>
            /// 二级节点对应的实体类
            /// </summary>
            public class SecondNode
            {
                /// <summary>
                /// 二级节点左边显示的名称
                /// </summary>
                [XmlElement("Text")]
                public string Text { get; set; }

                /// <summary>
                /// 二级节点对应的名称
                /// </summary>
                [XmlElement("Name")]
                public string Name { get; set; }

                /// <summary>
                /// 二级节点对应的类型名称
                /// </summary>
                [XmlArray("Attribute")]
                public List<Item> Attribute { get; set; }

                /// <summary>
                /// 二级节点对应的类型名称
                /// </summary>
                public class Item
                {
                    /// <summary>
                    /// 二级节点对应的名称
                    /// </summary>
                    [XmlElement("Text")]
                    public string Text { get; set; }

                    /// <summary>
                    /// 二级节点对应的名称
                    /// </summary>
                    [XmlElement("Name")]
                    public string Name { get; set; }
                }
            }
        }
    }
}
