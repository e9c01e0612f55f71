/*
 * Named grid styles saved as XML under ROOT, with GridStyleList written inline as repeated
 * elements. Each GridStyle gives horizontal and vertical row counts, line width, spacing, color, a
 * whole-picture flag and a blank margin. Its properties have no XmlElement attributes, so element
 * names equal property names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// MicrostructureBand序列化反序列化
    /// </summary>
    [XmlRoot("ROOT")]
    public class MicrostructureBandModel
    {
        /// <summary>
        /// GridStyle集合
        /// </summary>
        [XmlElement("GridStyleList")]
        public List<GridStyle> GridStyleList
        {
            // The list is null on a new instance and after loading a file that has no
            // GridStyleList element.
            get;
            set;
        }
        /// <summary>
        /// 格子属性信息
        /// </summary>
        public class GridStyle
        {
            /// <summary>
            /// 辅助线名字
            /// </summary>
            public string gridName
            {
                // Nothing here keeps grid names unique, so two entries may share a name.
                get;
                set;
            }
            /// <summary>
            /// 横行
            /// </summary>
            public int hNumber
            {
                get;
                set;
            }
            /// <summary>
            /// 竖行
            /// </summary>
            public int vNumber
            {
                get;
                set;
            }
            /// <summary>
            /// 线条宽度
            /// </summary>
            public int gridWidth
            {
                get;
                set;
            }
            /// <summary>
            /// 格子间距
            /// </summary>
            public int gridSpacing
            {
                get;
                set;
            }
            /// <summary>
            /// 颜色
            /// </summary>
            public int gridColor
            {
                get;
                set;
            }
            /// <summary>
            /// 是否铺满整个页面
            /// </summary>
            public bool wholePicture
            {
                // Stored as true or false in the XML; a missing element loads as false.
                get;
                set;
            }
            /// <summary>
            /// 修饰边距
            /// </summary>
            public int blank
            {
                get;
                set;
            }
        }
    }
}
