/*
 * Records one drawn shape as a type string, a bounding RectangleF, a point list under a Points
 * wrapper, and start and end points, all as System.Drawing float values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel.LVMModel
{
    [XmlRoot("ROOT")]
    public class TopLVMModel
    {
        [XmlElement("Type")]
        public string Type { get; set; }
        [XmlElement("Rectangle")]
        public RectangleF Rectangle { get; set; }
        [XmlArray("Points")]
        public List<PointF> Points { get; set; }
        [XmlElement("StartPoint")]
        public PointF StartPoint { get; set; }
        [XmlElement("EndPoint")]
        public PointF EndPoint { get; set; }
    }
}
