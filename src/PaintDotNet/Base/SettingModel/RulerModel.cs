using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// The root name matches the other settings models, so the type is not stored in the file.
    /// </summary>
    [XmlRoot("ROOT")]
    public class RulerModel : ParentStyleModel
    {
        /// <summary>
        /// 刻度文字大小
        /// </summary>
        public decimal textFontSize { get; set; }
        /// <summary>
        /// 刻度文字字体
        /// </summary>
        public string textFont { get; set; }
        /// <summary>
        /// 刻度文字字体颜色
        /// </summary>
        public int textColor { get; set; }
        /// <summary>
        /// 刻度文字对齐方式
        /// </summary>
        public int textPosition { get; set; }
        /// <summary>
        /// 刻度文字粗体
        /// </summary>
        public int textBold { get; set; }
        /// <summary>
        /// 刻度文字线条颜色
        /// </summary>
        public int lineColor { get; set; }
        /// <summary>
        /// 刻度文字线条粗细
        /// </summary>
        public decimal lineWidth { get; set; }
        /// <summary>
        /// 刻度垂直线长度
        /// </summary>
        public decimal verticalLineLength { get; set; }
        /// <summary>
        /// 刻度文字高度
        /// </summary>
        public decimal textHeight { get; set; }
        /// <summary>
        /// 刻度颜色
        /// </summary>
        public int backColor { get; set; }
        /// <summary>
        /// 标尺宽度
        /// </summary>
        public decimal backgroundSize { get; set; }
        /// <summary>
        /// 标尺框颜色
        /// </summary>
        public int borderColor { get; set; }
        /// <summary>
        /// 标尺框宽度
        /// </summary>
        public decimal borderWidth { get; set; }
        /// <summary>
        /// 自动标尺刻度间隔
        /// </summary>
        public decimal autoRulerValue { get; set; }
        /// <summary>
        /// 标尺位置
        /// </summary>
        public int rulerPosition { get; set; }
        /// <summary>
        /// 标尺边
        /// </summary>
        public decimal rulerMargin { get; set; }
        /// <summary>
        /// 标尺预制
        /// </summary>
        public List<PresetRuler> presetRulers { get; set; }

        /// <summary>
        /// No defaults are set, so presetRulers is null unless the XML holds the element; an empty
        /// element gives an empty list.
        /// </summary>
        public RulerModel() 
        {
        }


        /// <summary>
        /// A preset pairs a display name with a length. Neither uniqueness of names nor a positive
        /// length is checked here.
        /// </summary>
        public class PresetRuler
        {
            /// <summary>
            /// 预制尺名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 预制尺长度
            /// </summary>
            public decimal length { get; set; }
        }
    }
}
