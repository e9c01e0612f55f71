/*
 * Maps an XML settings file of grid styles: XmlSerializer turns ROOT into this class and each
 * repeated GridStyleList element into one GridStyle with name, counts, line width, spacing, color,
 * placement and blank value.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class GrainSizePointCountingMethodModel
    {
        [XmlElement("GridStyleList")]
        public List<GridStyle> GridStyleList { get; set; }

        public class GridStyle
        {
            /// <summary>
            /// Spacing and blank are stored under gridSpacing_rulevalue and blank_rulevalue, not
            /// gridSpacing and blank as in the other grid style classes here, so those two values
            /// do not carry over between their XML files.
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
            public int gridSpacing_rulevalue { get; set; }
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
            public int blank_rulevalue { get; set; }
        }
    }
}
