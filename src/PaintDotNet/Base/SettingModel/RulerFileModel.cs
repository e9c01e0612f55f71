/*
 * Holds ruler settings, start and end points and a picture string as an XmlSerializer model under
 * a ROOT element; decimals are written as culture-invariant text, and a null picBase64 writes no
 * tag.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class RulerFileModel
    {
        public int lineColor { get; set; }
        public decimal lineWidth { get; set; }
        public decimal textSize { get; set; }
        public int startPointX { get; set; }
        public int startPointY { get; set; }
        public int endPointX { get; set; }
        public int endPointY { get; set; }
        public string picBase64 { get; set; }
        public RulerFileModel()
        {
        }
    }
}
