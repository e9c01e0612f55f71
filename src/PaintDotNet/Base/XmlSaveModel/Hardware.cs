/*
 * Names of the microscope, objective and magnification changer as strings, plus a public field for
 * camera settings. That field stays null unless assigned.
 */
using PaintDotNet.Base.SettingModel;

namespace PaintDotNet.Base.XmlSaveModel
{
    public class Hardware
    {
        /// <summary>
        /// 显微镜型号
        /// </summary>
        public string microscope { get; set; }

        /// <summary>
        /// 物镜型号
        /// </summary>
        public string objective { get; set; }

        /// <summary>
        /// 变倍镜型号
        /// </summary>
        public string magnificationChanger { get; set; }

        public CameraParamModel cameraParamModel;
    }

}
