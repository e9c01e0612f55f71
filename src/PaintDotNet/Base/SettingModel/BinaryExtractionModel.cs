/*
 * Binary extraction settings saved as XML under ROOT. They cover a threshold interval, three
 * start/end gray-value pairs, and switches for auto threshold, boundary removal, hole filling and
 * debris removal with an area range. There are also int selectors for binary style, phase color,
 * target and the binary check state. cloneModel gives a detached copy for editing without touching
 * the stored instance.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// BinaryExtraction序列化反序列化
    /// </summary>
    [XmlRoot("ROOT")]
    public class BinaryExtractionModel
    {
        /// <summary>
        /// 阀值区间
        /// </summary>
        public int ColorInterval
        {
            // None of these properties has an XmlElement attribute, so each element takes the
            // property name exactly. Renaming a property changes the XML, and older files would
            // then load that value as 0 or false.
            get;
            set;
        }
        /// <summary>
        /// 颜色灰度1开始值
        /// </summary>
        public int ColorOneStart
        {
            // The model stores each start/end pair exactly as given. Any ordering or bounds are
            // left to the code that fills it.
            get;
            set;
        }
        /// <summary>
        /// 颜色灰度1最终值
        /// </summary>
        public int ColorOneEnd { get; set; }
        /// <summary>
        ///颜色灰度2开始值
        /// </summary>
        public int ColorTwoStart
        {
            get;
            set;
        }
        /// <summary>
        ///颜色灰度2最终值
        /// </summary>
        public int ColorTwoEnd
        {
            get;
            set;
        }
        /// <summary>
        ///颜色灰度3开始值
        /// </summary>
        public int ColorThreeStart
        {
            get;
            set;
        }
        /// <summary>
        ///颜色灰度3最终值
        /// </summary>
        public int ColorThreeEnd
        {
            get;
            set;
        }
        /// <summary>
        ///是否自动选择阀值
        /// </summary>
        public bool AutoThreshold
        {
            get;
            set;
        }
        /// <summary>
        ///是否删除边界物
        /// </summary>
        public bool DeleteBoundaryObject
        {
            get;
            set;
        }
        /// <summary>
        ///是否填孔
        /// </summary>
        public bool HoleFilling
        {
            get;
            set;
        }
        /// <summary>
        ///是否除杂物
        /// </summary>
        public bool DebrisRemoval
        {
            get;
            set;
        }
        /// <summary>
        ///杂物面积开始值
        /// </summary>
        public int DebrisAreaStart
        {
            get;
            set;
        }
        /// <summary>
        ///杂物面积最终值
        /// </summary>
        public int DebrisAreaEnd
        {
            get;
            set;
        }
        /// <summary>
        ///选择黑白二值式
        /// </summary>
        public int BinaryStyle
        {
            get;
            set;
        }
        /// <summary>
        ///物相颜色
        /// </summary>
        public int PhaseColor
        {
            get;
            set;
        }
        /// <summary>
        ///提取选择
        /// </summary>
        public int TargetSelection
        {
            get;
            set;
        }
        /// <summary>
        ///黑白二值是否选中
        /// </summary>
        public int BinaryCheckFlag
        {
            // BinaryCheckFlag records a checked state but is an int, so readers compare it to a
            // number rather than testing a bool.
            get;
            set;
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <returns></returns>
        public BinaryExtractionModel cloneModel()
        {
            // All 17 properties are ints or bools, so this member-by-member copy shares no state
            // with the source. A property added to the class must also be copied here, or clones
            // will carry 0 or false for it.
            BinaryExtractionModel bem = new BinaryExtractionModel();

            bem.ColorInterval = ColorInterval;
            bem.ColorOneStart = ColorOneStart;
            bem.ColorOneEnd = ColorOneEnd;
            bem.ColorTwoStart = ColorTwoStart;
            bem.ColorTwoEnd = ColorTwoEnd;
            bem.ColorThreeStart = ColorThreeStart;
            bem.ColorThreeEnd = ColorThreeEnd;
            bem.AutoThreshold = AutoThreshold;
            bem.DeleteBoundaryObject = DeleteBoundaryObject;
            bem.HoleFilling = HoleFilling;
            bem.DebrisRemoval = DebrisRemoval;
            bem.DebrisAreaStart = DebrisAreaStart;
            bem.DebrisAreaEnd = DebrisAreaEnd;
            bem.BinaryStyle = BinaryStyle;
            bem.PhaseColor = PhaseColor;
            bem.TargetSelection = TargetSelection;
            bem.BinaryCheckFlag = BinaryCheckFlag;
            return bem;
        }
    }
}
