/***
 * 图片属性水印配置
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// 工件类型水印对象
    /// </summary>
    [XmlRoot("ROOT")]
    public class WorkpieceMaintenanceModel
    {
        /// <summary>
        /// 属性映射列表
        /// </summary>
        [XmlArray("AttributeMapAllDataNodes")]
        public List<Workpiece> Workpieces { get; set; }
        
        /// <summary>
        /// 工件类型
        /// </summary>
        public class Workpiece
        {
            /// <summary>
            /// 类型名
            /// </summary>
            [XmlElement("Name")]
            public string Name { get; set; }

            /// <summary>
            /// 类型
            /// </summary>
            [XmlElement("Type")]
            public string Type { get; set; }

            /// <summary>
            /// A名
            /// </summary>
            [XmlElement("NameA")]
            public string NameA { get; set; }

            /// <summary>
            /// A标准值
            /// </summary>
            [XmlElement("StandardValueA")]
            public string StandardValueA { get; set; }

            /// <summary>
            /// A误差
            /// </summary>
            [XmlElement("ErrorA")]
            public string ErrorA { get; set; }

            /// <summary>
            /// B名
            /// </summary>
            [XmlElement("NameB")]
            public string NameB { get; set; }

            /// <summary>
            /// B标准值
            /// </summary>
            [XmlElement("StandardValueB")]
            public string StandardValueB { get; set; }

            /// <summary>
            /// B误差
            /// </summary>
            [XmlElement("ErrorB")]
            public string ErrorB { get; set; }

            /// <summary>
            /// C名
            /// </summary>
            [XmlElement("NameC")]
            public string NameC { get; set; }

            /// <summary>
            /// C标准值
            /// </summary>
            [XmlElement("StandardValueC")]
            public string StandardValueC { get; set; }

            /// <summary>
            /// C误差
            /// </summary>
            [XmlElement("ErrorC")]
            public string ErrorC { get; set; }

            /// <summary>
            /// D名
            /// </summary>
            [XmlElement("NameD")]
            public string NameD { get; set; }

            /// <summary>
            /// D标准值
            /// </summary>
            [XmlElement("StandardValueD")]
            public string StandardValueD { get; set; }
            /// <summary>
            /// D误差
            /// </summary>
            [XmlElement("ErrorD")]
            public string ErrorD { get; set; }
        }
    }
}
