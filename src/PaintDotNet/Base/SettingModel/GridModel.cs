/*
 * Describes one named overlay setting with three shape sections: grid, rectangle and round. Each
 * section is a nested class whose properties become child elements under their own names.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GridModel
    {
        [XmlElement("GridName")]
        public string gridName { get; set; }
        [XmlElement("Grid")]
        public Grid grid { get; set; }
        [XmlElement("Rectangle")]
        public Rectangle rectangle { get; set; }
        [XmlElement("Round")]
        public Round round { get; set; }
        /// <summary>
        /// Every size is a whole-number int, kept beside its Actual counterpart, e.g. SideLength
        /// with ActualLength; DashStyle, Color and Unit are stored as ints too.
        /// </summary>
        public class Grid
        {
            public int SideLength { get; set; }
            public int SideHeight{ get; set; }
            public int HorizontalNum { get; set; }
            public int VerticalNum { get; set; }
            public int DashStyle { get; set; }
            public int Thickness { get; set; }
            public int Color { get; set; }
            public int Unit { get; set; }
            public int ActualLength { get; set; }
            public int ActualHeight { get; set; }
        }
        public class Rectangle
        {
            public int DashStyle { get; set; }
            public int Thickness { get; set; }
            public int Color { get; set; }
            /// <summary>
            /// XML names are case-sensitive, so changing the case of sideLength, or of diameter
            /// below, changes the element name and old files would no longer fill it.
            /// </summary>
            public int sideLength { get; set; }
            public int ActualLength { get; set; }
        }
        public class Round
        {
            public int DashStyle { get; set; }
            public int Thickness { get; set; }
            public int Color { get; set; }
            public int diameter { get; set; }
            public int ActualDiameter { get; set; }
        }
    }
}
