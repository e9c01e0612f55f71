/*
 * Holds the same grid style layout as the banded tissue dialog model under its own type:
 * XmlSerializer maps ROOT to this class and every repeated GridStyleList element to one GridStyle.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GrainSizeArbitrationLawModel
    {
        [XmlElement("GridStyleList")]
        public List<GridStyle> GridStyleList { get; set; }

        public class GridStyle
        {
            /// <summary>
            /// Unattributed properties are read and written as elements named exactly after the
            /// property, so renaming one stops existing files from filling it and leaves it at its
            /// default of null, 0 or false.
            /// </summary>
            public string gridName { get; set; }
            /// <summary>
            /// 横行数
            /// </summary>
            public int hNumber { get; set; }
            /// <summary>
            /// 竖行数
            /// </summary>
            public int vNumber { get; set; }
            /// <summary>
            /// 网格线宽度
            /// </summary>
            public int gridWidth { get; set; }
            /// <summary>
            /// 网格间距
            /// </summary>
            public int gridSpacing { get; set; }
            /// <summary>
            /// 网格线颜色
            /// </summary>
            public int gridColor { get; set; }
            /// <summary>
            /// 网格位于整幅图片/网格区域中
            /// </summary>
            public bool wholePicture { get; set; }
            /// <summary>
            /// 网格空白区域值
            /// </summary>
            public int blank { get; set; }
        }
    }
}
