/*
 * Two lists of guide shapes saved as XML under ROOT: circles defined by a diameter and rectangles
 * by width and height. Each entry also has a tag, an index, a color and a line width. XmlElement
 * on a list writes the entries inline as repeated circularGuideStyles or rectangleGuideStyles
 * elements, with no wrapper element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GrainSizeGuideAreaMethodModel
    {
        /// <summary>
        /// Both lists are null on a new instance and stay null after loading a file that lacks
        /// these elements, so readers check them before iterating.
        /// </summary>
        [XmlElement("circularGuideStyles")]
        public List<circular> circularGuideStyles
        {
            get;
            set;
        }
        [XmlElement("rectangleGuideStyles")]
        public List<rectangle> rectangleGuideStyles
        {
            get;
            set;
        }

        /// <summary>
        /// index is stored per entry, and nothing here ties it to the entry's position in the list.
        /// </summary>
        public class circular
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 直径
            /// </summary>
            public int lineDiameter { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
        public class rectangle
        {
            /// <summary>
            /// 标签
            /// </summary>
            public String tag { get; set; }
            /// <summary>
            /// 索引
            /// </summary>
            public int index { get; set; }
            /// <summary>
            /// 矩形宽度
            /// </summary>
            public int lineRectangleWidth { get; set; }
            /// <summary>
            /// 矩形高度
            /// </summary>
            public int lineRectangleHeight { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public int lineColor { get; set; }
            /// <summary>
            /// 线宽
            /// </summary>
            public int lineWidth { get; set; }
        }
    }
}
