/*
 * Stores customer and device details as strings with no XML attributes, so each property is
 * written under its own name as a child element of ROOT.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.SettingModel
{
    [XmlRoot("ROOT")]
    public class UserInfoModel
    {
        public string CompanyName { get; set; }

        public string Province { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        public string Contact { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Logo { get; set; }

        public string Model { get; set; }

        public string SN { get; set; }

        public string Camera { get; set; }

        public string Interface { get; set; }
    }
}
