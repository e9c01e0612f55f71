/***
* dac电压
*/
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    /// <summary>
    /// Serial-port settings for the DAC voltage controller, saved under a "ROOT" element.
    /// </summary>
    [XmlRoot("ROOT")]
    public class VoltageModel
    {
        /// <summary>
        /// 端口
        /// </summary>
        [XmlElement("PortName")]
        public string PortName { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [XmlElement("BaudRate")]
        public int BaudRate { get; set; }

        /// <summary>
        /// 手控器类型
        /// </summary>
        [XmlElement("Controls")]
        public string Controls { get; set; }

        /// <summary>
        /// 初始电压
        /// </summary>
        [XmlElement("DefaultVoltage")]
        public decimal DefaultVoltage { get; set; }

        /// <summary>
        /// EC11电压调整步长(arrow controller)
        /// </summary>
        [XmlElement("EC11Stepping")]
        public decimal EC11Stepping { get; set; }

        /// <summary>
        /// 按钮电压调整步长(button voltage controller)
        /// </summary>
        [XmlElement("ButtonStepping")]
        public decimal ButtonStepping { get; set; }

        /// <summary>
        /// 电压值列表
        /// </summary>
        [XmlArray("Items")]
        public List<Item> items { get; set; }

        /// <summary>
        /// Voltage is a public field; XmlSerializer serializes it the same way it would a property.
        /// Each entry is written inside the Items wrapper element. The list order is the order
        /// stored in the file.
        /// </summary>
        public class Item
        {
            /// <summary>
            /// 电压
            /// </summary>
            [XmlElement("Voltage")]
            public decimal Voltage;
        }
    }
}
