/*
 * Builds the settings dialog page that shows a diagnostics report and lets the user copy it.
 * OnCreatePropertyCollection calls GetInfoText once, so the text shows values as of page creation,
 * not as of when it is read or copied. OnCreateConfigUI then shows that text as a multiline box
 * and turns the second property into a button. OnPropertyValueChanged copies the stored text to
 * the clipboard whenever the button property reports a change.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Clipboard;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace PaintDotNet.Settings.UI
{
    /// <summary>
    /// The diagnostics page: what the program knows about itself and the system it runs on (its
    /// version and install, the operating system and runtime, the processor and memory, the
    /// language and display scale), read-only, with a button that copies it to the clipboard.
    /// It edits no settings, as its section registers none.
    /// </summary>
    internal sealed class DiagnosticsSettingsPage
        : IndirectUISettingsDialogPage
    {
        private enum PropertyNames
        {
            InfoText,
            CopyToClipboard,
        }

        public DiagnosticsSettingsPage(DiagnosticsSettingsSection section)
            : base(section)
        {
        }

        /// <summary>
        /// Each line is formatted with the invariant culture, so digits and separators read the
        /// same under any user locale. The final line uses Append, not AppendLine, so the text has
        /// no trailing newline.
        /// </summary>
        private string GetInfoText()
        {
            AppInfoService appInfo = AppInfoService.Instance;
            GCMemoryInfo memoryInfo = GC.GetGCMemoryInfo();
            UIScaleFactor uiScaleFactor = UIScaleFactor.Current;

            StringBuilder builder = new StringBuilder();
            builder.AppendLine(CultureInfo.InvariantCulture, $"Application: {PdnInfo.FullAppName}");
            builder.AppendLine(CultureInfo.InvariantCulture, $"Install type: {appInfo.InstallType}");
            builder.AppendLine(CultureInfo.InvariantCulture, $"Install directory: {appInfo.InstallDirectory}");
            builder.AppendLine(CultureInfo.InvariantCulture, $"OS: {RuntimeInformation.OSDescription} ({RuntimeInformation.OSArchitecture})");
            builder.AppendLine(CultureInfo.InvariantCulture, $"Runtime: {RuntimeInformation.FrameworkDescription} ({RuntimeInformation.ProcessArchitecture})");
            builder.AppendLine(CultureInfo.InvariantCulture, $"Processors: {Environment.ProcessorCount}");
            // Integer division by 1048576 truncates. For example, 17179869184 bytes gives 16384
            // MB, and 1.5 MB would show as 1 MB.
            builder.AppendLine(CultureInfo.InvariantCulture, $"Memory: {memoryInfo.TotalAvailableMemoryBytes / (1024 * 1024)} MB");
            builder.AppendLine(CultureInfo.InvariantCulture, $"Language: {this.Section.AppSettings.UI.Language.Value.Name}");
            // P0 multiplies the scale by 100 and rounds to a whole percent. A scale of 1.5 shows
            // as "150 %" under the invariant culture.
            builder.Append(CultureInfo.InvariantCulture, $"DPI: {uiScaleFactor.Dpi} ({uiScaleFactor.Scale:P0})");
            return builder.ToString();
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // The Int32 value of CopyToClipboard is never read; only its change callback matters.
            // The info text is computed here, once, when the collection is built.
            List<Property> properties =
            [
                new StringProperty(PropertyNames.InfoText, GetInfoText(), StringProperty.MaxMaxLength, true),
                new Int32Property(PropertyNames.CopyToClipboard, 0),
            ];

            return new PropertyCollection(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            ControlInfo configUI = base.OnCreateConfigUI(properties);

            configUI.SetPropertyControlValue(PropertyNames.InfoText, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.Diagnostics.InfoText.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.InfoText, ControlInfoPropertyNames.Multiline, true);

            configUI.SetPropertyControlType(PropertyNames.CopyToClipboard, PropertyControlType.Button);
            // An empty display name leaves no label beside the button, so only ButtonText
            // identifies it.
            configUI.SetPropertyControlValue(PropertyNames.CopyToClipboard, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.CopyToClipboard, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("SettingsDialog.Diagnostics.CopyToClipboard.ButtonText"));

            return configUI;
        }

        protected override void OnPropertyValueChanged(Property property, object? newValue)
        {
            // Properties are named by their enum member's ToString(), so the same string
            // identifies the button here.
            if (property.Name == PropertyNames.CopyToClipboard.ToString())
            {
                // This copies the property's stored value rather than calling GetInfoText again,
                // so the clipboard gets exactly the text on screen, even if memory or DPI has
                // changed since.
                PdnClipboard.Instance.SetText((string)GetProperty(PropertyNames.InfoText).Value);
            }

            // The base handler runs after the copy for every property, the button included.
            base.OnPropertyValueChanged(property, newValue);
        }
    }
}
