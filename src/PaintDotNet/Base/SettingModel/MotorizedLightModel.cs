using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// 电动光模型类
    /// </summary>
    [XmlRoot("ROOT")]
    public class MotorizedLightModel
    {
        /// <summary>
        /// 串口名称
        /// </summary>
        [XmlElement("PortName")]
        public string PortName { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [XmlElement("BaudRate")]
        public int BaudRate { get; set; }

        /// <summary>
        /// 电动光类型（透射电动光TransLamp或反射电动光ReflectLamp）
        /// </summary>
        [XmlElement("LightType")]
        public string LightType { get; set; }
    }
}
