/*
 * Grain boundary detection settings saved as XML under ROOT. They mix int switches and selectors
 * with double sigma and cell sizes, and cloneModel provides a detached copy.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GrainBoundryDectModel
    {
        public int grainApplygrainboundaries { get; set; }
        public int grainColor { get; set; }
        public double sigma { get; set; }
        public int m_iStandardImage { get; set; }
        public int iConnect { get; set; }
        public int dark { get; set; }
        public int smooth_type { get; set; }
        public int enhance { get; set; }
        public double cell1_size { get; set; }
        public double cell2_size { get; set; }
        public GrainBoundryDectModel cloneModel()
        {
            // This copies all ten properties. They are ints and doubles, so the clone shares
            // nothing with this instance, and a property added later must be copied here too.
            GrainBoundryDectModel gbdm = new GrainBoundryDectModel();
            gbdm.grainApplygrainboundaries = grainApplygrainboundaries;
            gbdm.grainColor = grainColor;
            gbdm.sigma = sigma;
            gbdm.m_iStandardImage = m_iStandardImage;
            gbdm.iConnect = iConnect;
            gbdm.dark = dark;
            gbdm.smooth_type = smooth_type;
            gbdm.enhance = enhance;
            gbdm.cell1_size = cell1_size;
            gbdm.cell2_size = cell2_size;
            return gbdm;
        }

    }
}
