using System.Xml.Serialization;
using System.Collections.Generic;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// 工具栏位置配置
    /// </summary>
    [XmlRoot("ROOT")]
    public class ToolbarLocationModel
    {
        /// <summary>
        /// 工具栏位置信息列表
        /// </summary>
        [XmlArray("Flows")]
        public List<Flow> Flows { get; set; }

        /// <summary>
        /// 流向
        /// </summary>
        public class Flow
        {
            /// <summary>
            /// 名称
            /// </summary>
            [XmlElement("Key")]
            public string Key { get; set; }

            /// <summary>
            /// X
            /// </summary>
            [XmlElement("X")]
            public int X { get; set; }

            /// <summary>
            /// Y
            /// </summary>
            [XmlElement("Y")]
            public int Y { get; set; }
        }
    }
}
