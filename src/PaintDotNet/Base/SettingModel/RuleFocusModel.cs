/***
 * 规则对焦配置对应的实体类
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class RuleFocusModel
    {
        /// <summary>
        /// Each entry is written as its own ModelList element under ROOT, with no wrapping element.
        /// </summary>
        [XmlElement("ModelList")]
        public List<RuleFocusDetailsModel> ModelList { get; set; }

        public class RuleFocusDetailsModel
        {
            /// <summary>
            /// XmlSerializer creates each entry through this constructor, so TimeLag and StepLength
            /// stay at 100 whenever a file lacks those elements.
            /// </summary>
            public RuleFocusDetailsModel() //必须
            {
                TimeLag = 100;
                StepLength = 100;
            }

            /// <summary>
            /// Chains to the parameterless constructor so that the same defaults are in place
            /// before the id and name are set.
            /// </summary>
            public RuleFocusDetailsModel(int id, string name) : this()
            {
                this.RuleId = id;
                this.RuleName = name;
            }

            [XmlElement("RuleId")]
            public int RuleId { get; set; }

            [XmlElement("RuleName")]
            public string RuleName { get; set; }

            [XmlElement("TimeLag")]
            public int TimeLag { get; set; }

            [XmlElement("StepLength")]
            public double StepLength { get; set; }
        }
    }
}
