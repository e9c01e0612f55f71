using PaintDotNet.Display;
using PaintDotNet.Dxgi;
using PaintDotNet.Resources;
using PaintDotNet.Runtime;
using System;
using System.Globalization;

namespace PaintDotNet.Settings.UI
{
    internal sealed partial class ColorManagementSettingsPage
    {
        /// <summary>
        /// The status under the heading: the colour mode of the display that shows the main
        /// window, whether the user interface is drawn by the GPU, whether battery saver is on,
        /// and from these the swap chain format the window presents with and whether advanced
        /// colour is in use. An FP16 (scRGB) swap chain needs hardware acceleration, the setting,
        /// an advanced-colour display and battery saver off; otherwise the window presents
        /// 8-bit sRGB. The setting is read-only while hardware acceleration is off, as it then
        /// has no effect. Runs on a pool thread.
        /// </summary>
        private StatusInfo GetStatusInfo(bool enableHWAcceleration)
        {
            AdvancedColorKind advancedColorKind = this.displayInformation?.AdvancedColorInfo?.CurrentAdvancedColorKind
                ?? AdvancedColorKind.StandardDynamicRange;

            bool isBatterySaverEnabled;
            try
            {
                isBatterySaverEnabled = PowerManagement.IsBatterySaverEnabled;
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
            {
                isBatterySaverEnabled = false;
            }

            bool enableWindowsAdvancedColor = this.Section.AppSettings.Graphics.EnableWindowsAdvancedColor.Value;
            bool isAdvancedColorActive = enableHWAcceleration
                && enableWindowsAdvancedColor
                && advancedColorKind.IsAdvanced()
                && !isBatterySaverEnabled;

            DxgiFormat swapChainFormat = isAdvancedColorActive ? DxgiFormat.R16G16B16A16_Float : DxgiFormat.B8G8R8A8_UNorm;

            string kindName = advancedColorKind.ToString();
            string displayModeText = PdnResources.GetString("AdvancedColorKind." + kindName) ?? kindName;

            StatusInfo info = new StatusInfo
            {
                EnableWindowsAdvancedColorIsReadOnly = !enableHWAcceleration,
                ShowAdvancedColorTestImage = isAdvancedColorActive,
            };

            info.StatusLinesText.Add(FormatStatusLine("DisplayMode", "Display color mode: {0}", displayModeText));
            info.StatusLinesText.Add(FormatStatusLine("HardwareAcceleration", "Hardware acceleration: {0}", GetOnOffText(enableHWAcceleration)));
            info.StatusLinesText.Add(FormatStatusLine("BatterySaver", "Battery saver: {0}", GetOnOffText(isBatterySaverEnabled)));
            info.StatusLinesText.Add(FormatStatusLine("SwapChainFormat", "Swap chain format: {0}", GetSwapChainFormatName(swapChainFormat)));
            info.StatusLinesText.Add(FormatStatusLine("AdvancedColor", "Advanced color: {0}", GetOnOffText(isAdvancedColorActive)));

            return info;
        }

        private static string FormatStatusLine(string name, string defaultFormat, string value)
        {
            string format = PdnResources.GetString($"SettingsDialog.ColorManagement.Status.{name}.Format") ?? defaultFormat;
            return string.Format(CultureInfo.CurrentCulture, format, value);
        }

        private static string GetOnOffText(bool value)
        {
            return value
                ? PdnResources.GetString("SettingsDialog.ColorManagement.Status.On") ?? "on"
                : PdnResources.GetString("SettingsDialog.ColorManagement.Status.Off") ?? "off";
        }
    }
}
