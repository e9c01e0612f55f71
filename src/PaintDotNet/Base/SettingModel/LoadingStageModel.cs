/*
 * Holds stage settings: stepping and trip values per axis, port, Bps and odd-even check settings,
 * a device model, a selected work speed, and an Items list of LSpeed, ZSpeed and SChecked entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class LoadingStageModel
    {
        /// <summary>
        /// The stepping and trip values are strings, so any numeric use has to parse them and
        /// handle empty or malformed text; TripRest, by contrast, is an int.
        /// </summary>
        [XmlElement("SteppingX")]
        public string SteppingX { get; set; }
        [XmlElement("SteppingY")]
        public string SteppingY { get; set; }
        [XmlElement("SteppingZ")]
        public string SteppingZ { get; set; }

        [XmlElement("TripX")]
        public string TripX { get; set; }
        [XmlElement("TripY")]
        public string TripY { get; set; }
        [XmlElement("TripNavWin")]
        public string TripNavWin { get; set; }

        [XmlElement("TripRest")]
        public int TripRest { get; set; }

        [XmlElement("BaseSetPort")]
        public string BaseSetPort { get; set; }

        [XmlElement("BaseSetBps")]
        public int BaseSetBps { get; set; }

        [XmlElement("BaseSetOddEvenCheck")]
        public string BaseSetOddEvenCheck { get; set; }

        [XmlElement("DeviceModel")]
        public string DeviceModel { get; set; }

        [XmlElement("WorkSpeedSelect")]
        public int WorkSpeedSelect{ get; set; }

        [XmlArray("Items")]
        public List<Item> items { get; set; }

        /// <summary>
        /// SChecked is an int, not a bool, so the model accepts any integer here.
        /// </summary>
        public class Item
        {
            [XmlElement("LSpeed")]
            public int LSpeed;
            [XmlElement("ZSpeed")]
            public int ZSpeed;
            [XmlElement("SChecked")]
            public int SChecked;
        }
    }
}
