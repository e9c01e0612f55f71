/*
 * Holds watermark settings as an XmlSerializer model under a ROOT element, extending
 * ParentStyleModel. Int fields read as 0 and strings as null when their elements are absent, and
 * bold and italic are stored as ints, not bools.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class WatermarkModel: ParentStyleModel
    {
        public int watermarkType { get; set; }

        public string content { get; set; }

        public int position { get; set; }

        public int margin { get; set; }

        public int spread { get; set; }

        public int transparency { get; set; }

        public int direction { get; set; }

        public string typeface { get; set; }

        public int fontSize { get; set; }

        public int color { get; set; }

        public int bold { get; set; }

        public int italic { get; set; }

        public WatermarkModel()
        {
        }
    }
}
