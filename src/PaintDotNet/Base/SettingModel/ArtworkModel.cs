/*
 * Holds a list of cached image entries for XML storage. Each Item records image paths as strings,
 * two points with string colors, a two-value min/max pair with a color, and scrap settings with a
 * delete flag and a min/max pair.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PaintDotNet.Base.SettingModel
{
    /// 微晶自动识别-采集-图片缓存数据
    ///
    /// <summary>
    /// ArtworkModel
    /// </summary>
    [XmlRoot("ROOT")]
    public class ArtworkModel
    {
        /// <summary>
        /// XmlArray wraps the entries in one Items element, with one Item child per entry. The list
        /// stays null unless code assigns it or an Items element is read.
        /// </summary>
        [XmlArray("Items")]
        public List<Item> items { get; set; }
        /// <summary>
        /// Item exposes public fields instead of properties; XmlSerializer writes them as elements
        /// just the same.
        /// </summary>
        public class Item
        {
            [XmlElement("artworkName")]
            public string artworkName;
            [XmlElement("thumbnail")]
            public string thumbnail;
            [XmlElement("pic")]
            public string pic;
            [XmlElement("originalPic")]
            public string originalPic;
            [XmlElement("side")]
            public int side;
            [XmlElement("lineWidth")]
            public int lineWidth;
            [XmlElement("point1X")]
            public int point1X;
            [XmlElement("point1Y")]
            public int point1Y;
            /// <summary>
            /// Colors here are strings, while the other style models use int colors, so values
            /// cannot be copied across without conversion.
            /// </summary>
            [XmlElement("point1Color")]
            public string point1Color;
            [XmlElement("point2X")]
            public int point2X;
            [XmlElement("point2Y")]
            public int point2Y;
            [XmlElement("point2Color")]
            public string point2Color;
            [XmlElement("twoValueGetMin")]
            public int twoValueGetMin;
            [XmlElement("twoValueGetMax")]
            public int twoValueGetMax;
            [XmlElement("twoValueColor")]
            public string twoValueColor;
            [XmlElement("scrapIsDel")]
            public bool scrapIsDel;
            [XmlElement("scrapMin")]
            public int scrapMin;
            [XmlElement("scrapMax")]
            public int scrapMax;
        }
    }
}
