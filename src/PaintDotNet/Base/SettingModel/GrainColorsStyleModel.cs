/*
 * Thirty color and point-style pairs saved as XML under ROOT, each in its own element from
 * ColorStyle1 to ColorStyle30. Each slot is a separate property rather than a list, so code
 * reaches a slot by its fixed name, and a thirty-first slot would need a new property and element.
 * A slot whose element is missing from the file stays null after loading, so readers check it
 * before reading pointColor or pointStyle.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GrainColorsStyleModel
    {
        /// <summary>
        /// Element names match the property names exactly. Changing an attribute string would make
        /// existing files load that slot as null.
        /// </summary>
        [XmlElement("ColorStyle1")]
        public ColorStyle ColorStyle1
        {
            // A new GrainColorsStyleModel has all thirty slots null. Code that builds one for
            // saving must fill each slot it wants written, because null slots are left out of the
            // XML.
            get;
            set;
        }
        [XmlElement("ColorStyle2")]
        public ColorStyle ColorStyle2
        {
            get;
            set;
        }
        [XmlElement("ColorStyle3")]
        public ColorStyle ColorStyle3
        {
            get;
            set;
        }
        [XmlElement("ColorStyle4")]
        public ColorStyle ColorStyle4
        {
            get;
            set;
        }
        [XmlElement("ColorStyle5")]
        public ColorStyle ColorStyle5
        {
            get;
            set;
        }
        [XmlElement("ColorStyle6")]
        public ColorStyle ColorStyle6
        {
            get;
            set;
        }
        [XmlElement("ColorStyle7")]
        public ColorStyle ColorStyle7
        {
            get;
            set;
        }
        [XmlElement("ColorStyle8")]
        public ColorStyle ColorStyle8
        {
            get;
            set;
        }
        [XmlElement("ColorStyle9")]
        public ColorStyle ColorStyle9
        {
            get;
            set;
        }
        [XmlElement("ColorStyle10")]
        public ColorStyle ColorStyle10
        {
            get;
            set;
        }
        [XmlElement("ColorStyle11")]
        public ColorStyle ColorStyle11
        {
            get;
            set;
        }
        [XmlElement("ColorStyle12")]
        public ColorStyle ColorStyle12
        {
            get;
            set;
        }
        [XmlElement("ColorStyle13")]
        public ColorStyle ColorStyle13
        {
            get;
            set;
        }
        [XmlElement("ColorStyle14")]
        public ColorStyle ColorStyle14
        {
            get;
            set;
        }
        [XmlElement("ColorStyle15")]
        public ColorStyle ColorStyle15
        {
            get;
            set;
        }
        [XmlElement("ColorStyle16")]
        public ColorStyle ColorStyle16
        {
            get;
            set;
        }

        /// <summary>
        /// Slots 17 to 30 follow the same pattern as 1 to 16, with no gap in the numbering.
        /// </summary>
        [XmlElement("ColorStyle17")]
        public ColorStyle ColorStyle17
        {
            get;
            set;
        }
        [XmlElement("ColorStyle18")]
        public ColorStyle ColorStyle18
        {
            get;
            set;
        }
        [XmlElement("ColorStyle19")]
        public ColorStyle ColorStyle19
        {
            get;
            set;
        }
        [XmlElement("ColorStyle20")]
        public ColorStyle ColorStyle20
        {
            get;
            set;
        }
        [XmlElement("ColorStyle21")]
        public ColorStyle ColorStyle21
        {
            get;
            set;
        }
        [XmlElement("ColorStyle22")]
        public ColorStyle ColorStyle22
        {
            get;
            set;
        }
        [XmlElement("ColorStyle23")]
        public ColorStyle ColorStyle23
        {
            get;
            set;
        }
        [XmlElement("ColorStyle24")]
        public ColorStyle ColorStyle24
        {
            get;
            set;
        }
        [XmlElement("ColorStyle25")]
        public ColorStyle ColorStyle25
        {
            get;
            set;
        }
        [XmlElement("ColorStyle26")]
        public ColorStyle ColorStyle26
        {
            get;
            set;
        }
        [XmlElement("ColorStyle27")]
        public ColorStyle ColorStyle27
        {
            get;
            set;
        }
        [XmlElement("ColorStyle28")]
        public ColorStyle ColorStyle28
        {
            get;
            set;
        }
        [XmlElement("ColorStyle29")]
        public ColorStyle ColorStyle29
        {
            get;
            set;
        }
        [XmlElement("ColorStyle30")]
        public ColorStyle ColorStyle30
        {
            get;
            set;
        }
        /// <summary>
        /// ColorStyle holds just two ints, both 0 in a new instance. Because it is nested, outside
        /// code names it GrainColorsStyleModel.ColorStyle.
        /// </summary>
        public class ColorStyle
        {
            /// <summary>
            /// 颜色样式
            /// </summary>
            public int pointColor { get; set; }
            /// <summary>
            /// 点样式
            /// </summary>
            public int pointStyle { get; set; }
        }
    }
}
