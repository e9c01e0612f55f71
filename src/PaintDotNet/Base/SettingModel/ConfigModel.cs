/*
 * Stores the application-wide settings as one flat XML document under ROOT, with one child element
 * per member. It covers image naming, units and rulers, style and startup choices, reset switches,
 * stage movement directions, saving and compression options, and nested models for naming rules,
 * custom text and calipers. The XmlSerializer only sets members found in the file, so missing ones
 * keep the type defaults of 0, null or false. CaptureSaveMode and CaptureHasRoler have no
 * XmlElement attribute, so they are written under their own property names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class ConfigModel
    {
        [XmlElement("Language")]
        public int Language { get; set; }

        [XmlElement("CurrentName")]
        public string CurrentName { get; set; }

        [XmlElement("customTxt")]
        public string customTxt { get; set; }

        [XmlElement("NamePrefix")]
        public string NamePrefix { get; set; }

        [XmlElement("NameFormat")]
        public string NameFormat { get; set; }

        [XmlElement("NumberNum")]
        public int NumberNum{ get; set; }

        [XmlElement("NameStatus")]
        public int NameStatus { get; set; }

        [XmlElement("ContinueNum")]
        public int ContinueNum { get; set; }

        [XmlElement("CharZ1")]
        public string CharZ1 { get; set; }

        [XmlElement("CharZ2")]
        public string CharZ2 { get; set; }

        [XmlElement("DotPitchId")]
        public int DotPitchId { get; set; }

        [XmlElement("Camera")]
        public int Camera { get; set; }

        [XmlElement("SystemReset")]
        public int SystemReset { get; set; }

        [XmlElement("RulerId")]
        public int RulerId { get; set; }

        [XmlElement("Unit")]
        public int Unit { get; set; }

        [XmlElement("Watermark")]
        public string Watermark { get; set; }

        [XmlElement("WorkType")]
        public string WorkType { get; set; }

        [XmlElement("RulerStyle")]
        public string RulerStyle { get; set; }

        [XmlElement("LabelStyle")]
        public string LabelStyle { get; set; }

        [XmlElement("MeasurementStyle")]
        public string MeasurementStyle { get; set; }

        [XmlElement("StartImgStatus")]
        public int StartImgStatus { get; set; }

        [XmlElement("DefaultStartImg")]
        public string DefaultStartImg { get; set; }

        [XmlElement("StartImg")]
        public string StartImg { get; set; }

        [XmlElement("NormalOperation")]
        public string NormalOperation { get; set; }

        [XmlElement("GeneralAnalysis")]
        public string GeneralAnalysis { get; set; }

        [XmlElement("DedicatedAnalysis")]
        public string DedicatedAnalysis { get; set; }

        [XmlElement("AddZEN")]
        public int AddZEN { get; set; }

        [XmlElement("AddAxioVision")]
        public int AddAxioVision { get; set; }

        /// <summary>
        /// The reset switches are plain ints with no range check in this model, and a missing
        /// element reads back as 0.
        /// </summary>
        [XmlElement("LabelInformationReset")]
        public int LabelInformationReset { get; set; }

        [XmlElement("MeasurementInformationReset")]
        public int MeasurementInformationReset { get; set; }

        [XmlElement("LogReset")]
        public int LogReset { get; set; }

        [XmlElement("ShortcutBarReset")]
        public int ShortcutBarReset { get; set; }

        [XmlElement("ToolbarReset")]
        public int ToolbarReset { get; set; }

        [XmlElement("HotKeyReset")]
        public int HotKeyReset { get; set; }

        [XmlElement("BinaryParameter")]
        public string BinaryParameter { get; set; }

        [XmlElement("ZMovementDirection")]
        public int ZMovementDirection { get; set; }

        [XmlElement("XLeftMovementDirection")]
        public int XLeftMovementDirection { get; set; }

        /// <summary>
        /// Stored files contain the element text XRighttMovementDirection, and
        /// YRighttMovementDirection below, exactly as written, so these attribute strings must stay
        /// unchanged; the properties may be renamed only if the strings are kept.
        /// </summary>
        [XmlElement("XRighttMovementDirection")]
        public int XRighttMovementDirection { get; set; }

        [XmlElement("YLeftMovementDirection")]
        public int YLeftMovementDirection { get; set; }

        [XmlElement("YRighttMovementDirection")]
        public int YRighttMovementDirection { get; set; }

        /// <summary>
        /// These Whether flags are ints, so a file may hold any integer; nothing in the model
        /// limits them to 0 and 1.
        /// </summary>
        [XmlElement("WhetherGenerateConfig")]
        public int WhetherGenerateConfig { get; set; }

        [XmlElement("WhetherCloseAfterSave")]
        public int WhetherCloseAfterSave { get; set; }

        [XmlElement("WhetherSaveGridData")]
        public int WhetherSaveGridData { get; set; }

        [XmlElement("WhetherLabelMeasureInsert")]
        public int WhetherLabelMeasureInsert { get; set; }

        [XmlElement("PhaseInsert")]
        public int PhaseInsert { get; set; }

        [XmlElement("WhetherCompression")]
        public int WhetherCompression { get; set; }

        /// <summary>
        /// Because this is a decimal, the ratio reads back exactly as written in the XML, e.g. 0.85
        /// returns as 0.85 with no binary rounding.
        /// </summary>
        [XmlElement("CompressionRatio")]
        public decimal CompressionRatio { get; set; }

        [XmlElement("TimeLag")]
        public int TimeLag { get; set; }

        [XmlElement("StepLength")]
        public int StepLength { get; set; }

        [XmlElement("ProjectCodeNum")]
        public int ProjectCodeNum { get; set; }

        [XmlElement("GridName")]
        public string GridName { get; set; }

        [XmlElement("MarkpointWidth")]
        public int MarkpointWidth { get; set; }

        /// <summary>
        /// XmlElement on a list writes each NamingMethod as its own repeated LstNaming element
        /// directly under ROOT with no wrapper, unlike the XmlArray lists elsewhere.
        /// </summary>
        [XmlElement("LstNaming")]
        public List<NamingMethod> LstNaming{ get; set; }

        /// <summary>
        /// Despite the Lst prefix this holds a single CustomTxtModel, written as one nested
        /// LstCustomTxt element.
        /// </summary>
        [XmlElement("LstCustomTxt")]
        public CustomTxtModel LstCustomTxt{ get; set; }

        [XmlElement("Txt1")]
        public string Txt1 { get; set; }

        [XmlElement("Txt2")]
        public string Txt2 { get; set; }

        [XmlElement("Txt3")]
        public string Txt3 { get; set; }

        /// <summary>
        /// Written as a calipersSetModel child element of ROOT; when it is null the serializer
        /// leaves the element out.
        /// </summary>
        [XmlElement("calipersSetModel")]
        public CalipersSetModel calipersSetModel { get; set; }

        /// <summary>
        /// 图片保存模式
        /// </summary>
        public int CaptureSaveMode { get; set; }

        /// <summary>
        /// 图片是否有标尺
        /// </summary>
        public bool CaptureHasRoler { get; set; }
    }
}
