/*
 * Holds two list containers for saved shapes, each with an integer bounding box: one holds
 * TopLVMModel views, the other ViewModel views, which add a CombineMode string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel.LVMModel
{
    [XmlRoot("ROOT")]
    public class LabelOrMeasureListModel
    {
        /// <summary>
        /// The box is split into four ints, so RectangleF coordinates must be cast before they are
        /// stored here, and a value such as 10.7 loses its fraction.
        /// </summary>
        public int RectangleFX { get; set; }
        public int RectangleFY { get; set; }
        public int RectangleFW { get; set; }
        public int RectangleFH { get; set; }
        [XmlArray("Views")]
        public List<TopLVMModel> Views { get; set; }
    }

    public class ViewModel: TopLVMModel
    {
        public string CombineMode;
    }

    [XmlRoot("ROOT")]
    public class ViewListModel
    {
        public int RectangleFX { get; set; }
        public int RectangleFY { get; set; }
        public int RectangleFW { get; set; }
        public int RectangleFH { get; set; }
        [XmlArray("Views")]
        public List<ViewModel> Views { get; set; }
    }
}
