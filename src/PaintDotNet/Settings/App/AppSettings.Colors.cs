using PaintDotNet.Imaging;

namespace PaintDotNet.Settings.App;

internal sealed partial class AppSettings
{
    internal sealed partial class CanvasSection
    {
        private SrgbColorSetting? customBorderColor;

        /// <summary>
        /// The colour around the canvas while EnableCustomBorderColor is on; mid grey by default.
        /// </summary>
        public SrgbColorSetting CustomBorderColor => this.customBorderColor!;

        partial void AddColorSettings()
        {
            this.customBorderColor = AddSetting(new SrgbColorSetting(GetSettingPath(nameof(CustomBorderColor)), SettingScope.CurrentUser, (SrgbColor)ColorBgr24.FromInt24(0x808080)));
        }
    }
}
