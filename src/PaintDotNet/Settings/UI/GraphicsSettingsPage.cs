/*
 * Builds the graphics page of the settings dialog from two setting-backed properties plus three
 * label-only string properties, and keeps an info line of text current. The info text is computed
 * off the UI thread by GetInfoTextLines whenever the handle is created or a relevant setting
 * changes, and a version counter lets only the newest request write its result. Changing the
 * rendering GPU also resets the effects GPU default quality, and the base class then writes each
 * changed value back into AppSettings.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Gpu;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PaintDotNet.Settings.UI
{
    internal sealed partial class GraphicsSettingsPage
        : IndirectUISettingsDialogPage
    {
        /// <summary>
        /// Bumped once per UpdateInfoText call; a finished request whose number no longer matches
        /// is stale and is dropped.
        /// </summary>
        private int infoTextsAsyncVersion;

        /// <summary>
        /// Names of the string properties that back the labels and hold no app setting.
        /// </summary>
        private enum PropertyNames
        {
            InfoTextLine1,
            Whitespace1,
            RenderingDeviceLabel,
        }

        public GraphicsSettingsPage(GraphicsSettingsSection section)
            : base(section)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            Property enableHardwareAccelerationForUIProperty = CreatePropertyFromAppSetting(
                Section.AppSettings.Graphics.EnableHardwareAccelerationForUI);

            Property renderingGpuChoiceProperty = CreatePropertyFromAppSetting(
                Section.AppSettings.Graphics.RenderingGpuChoice);

            // The three string properties sit between the two setting-backed properties; their
            // texts are set up in OnCreateConfigUI and, for InfoTextLine1, in UpdateInfoText.
            List<Property> properties =
            [
                enableHardwareAccelerationForUIProperty,
                new StringProperty(PropertyNames.InfoTextLine1, string.Empty),
                new StringProperty(PropertyNames.Whitespace1, string.Empty),
                new StringProperty(PropertyNames.RenderingDeviceLabel, string.Empty),
                renderingGpuChoiceProperty,
            ];

            // No rules, so no property enables or disables another here.
            List<PropertyCollectionRule> rules = [];
            return new PropertyCollection(properties, rules);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            ControlInfo configUI = base.OnCreateConfigUI(properties);

            var egsi = Section.AppSettings.Graphics.EnableHardwareAccelerationForUI;

            // The checkbox shows no display name of its own, only the description and footnote
            // texts.
            configUI.SetPropertyControlValue(egsi.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(egsi.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Graphics.EnableHardwareAccelerationForUI.Description"));
            configUI.SetPropertyControlValue(egsi.Path, ControlInfoPropertyNames.Footnote, PdnResources.GetString("SettingsDialog.Graphics.EnableHardwareAccelerationForUI.Footnote"));

            // Blank name and description, so the label shows just the property's string value,
            // which UpdateInfoText fills in.
            configUI.SetPropertyControlType(PropertyNames.InfoTextLine1, PropertyControlType.Label);
            configUI.SetPropertyControlValue(PropertyNames.InfoTextLine1, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.InfoTextLine1, ControlInfoPropertyNames.Description, string.Empty);

            // An empty label that only adds vertical space.
            configUI.SetPropertyControlType(PropertyNames.Whitespace1, PropertyControlType.Label);
            configUI.SetPropertyControlValue(PropertyNames.Whitespace1, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Whitespace1, ControlInfoPropertyNames.Description, string.Empty);

            // This label carries the heading and description for the GPU choice, so the choice
            // control below has its own texts blanked and the heading appears only once.
            configUI.SetPropertyControlType(PropertyNames.RenderingDeviceLabel, PropertyControlType.Label);
            configUI.SetPropertyControlValue(PropertyNames.RenderingDeviceLabel, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.Graphics.RenderingGpuChoice.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.RenderingDeviceLabel, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Graphics.RenderingGpuChoice.Description"));

            var rgcs = Section.AppSettings.Graphics.RenderingGpuChoice;
            configUI.SetPropertyControlValue(rgcs.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(rgcs.Path, ControlInfoPropertyNames.Description, string.Empty);
            configUI.SetPropertyControlValue(rgcs.Path, ControlInfoPropertyNames.Footnote, string.Empty);

            // The loop below needs the control for the GPU choice setting to name its values.
            var propInfo = configUI.FindControlForPropertyName(rgcs.Path).NotNull("configUI.FindControlForPropertyName(renderingGpuChoice.Path)");

            // Each choice from GpuChoice.GetChoices gets the text from its GetDisplayName as its
            // shown name.
            foreach (var gpuChoice in GpuChoice.GetChoices())
            {
                propInfo!.SetValueDisplayName(gpuChoice, gpuChoice.GetDisplayName());
            }

            return configUI;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Runs before the base handler so the info text request starts as soon as the handle,
            // which UpdateInfoText may read, exists.
            UpdateInfoText();
            base.OnHandleCreated(e);
        }

        protected override void OnPropertyValueChanged(
            Property property,
            object newValue)
        {
            // Either setting changes which GPU the info text describes, so it is recomputed.
            if (property.Name == Section.AppSettings.Graphics.EnableHardwareAccelerationForUI.Path
                || property.Name == Section.AppSettings.Graphics.EnableUseGpuOfDisplayWithWindow.Path)
            {
                UpdateInfoText();
            }
            else if (property.Name == Section.AppSettings.Graphics.RenderingGpuChoice.Path)
            {
                // A GPU change overwrites the effects GPU default quality with the level
                // GetDefaultQualityLevelGpu gives for the newly chosen GPU.
                int newDefaultQuality = AppSettings.EffectsSection.GetDefaultQualityLevelGpu(
                    (GpuChoice)newValue);

                Section.AppSettings.Effects.DefaultQualityLevelGpu.Value = newDefaultQuality;
            }

            // The base page then writes newValue into the matching AppSettings setting, so the
            // effects quality above is written before the GPU choice itself.
            base.OnPropertyValueChanged(property, newValue);
        }

        /// <summary>
        /// Holds the computed info text; equality, hashing and ToString all look only at Line1.
        /// </summary>
        private readonly struct InfoTextLines
                : IEquatable<InfoTextLines>
        {
            public string? Line1 { get; init; }

            /// <summary>
            /// Returns the line at the given position counting only non-null lines, e.g. index 0
            /// gives Line1 when Line1 is non-null.
            /// </summary>
            public string? this[int nonNullLineIndex]
            {
                get
                {
                    int nonNullLineNum = 0;

                    for (int i = 0; i <= 2; ++i)
                    {
                        var line = GetLineAbsolute(i);

                        if (line is not null)
                        {
                            if (nonNullLineNum == nonNullLineIndex)
                            {
                                return line;
                            }

                            ++nonNullLineNum;
                        }
                    }

                    return null;
                }
            }

            private string? GetLineAbsolute(int index)
            {
                return index switch
                {
                    0 => Line1,
                    _ => throw new IndexOutOfRangeException(),
                };
            }

            /// <summary>
            /// Gives e.g. "InfoTextLines { Line1 = abc }"; PrintMembers returns true, so a space
            /// always comes before the closing brace.
            /// </summary>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(nameof(InfoTextLines));
                builder.Append(" { ");
                if (PrintMembers(builder))
                {
                    builder.Append(' ');
                }
                builder.Append('}');
                return builder.ToString();
            }

            private bool PrintMembers(StringBuilder builder)
            {
                builder.Append($"Line1 = ");
                builder.Append(Line1);

                return true;
            }

            public static bool operator !=(InfoTextLines left, InfoTextLines right) => !(left == right);

            public static bool operator ==(InfoTextLines left, InfoTextLines right) => left.Equals(right);

            public override int GetHashCode() => EqualityComparer<string?>.Default.GetHashCode(Line1);

            public override bool Equals(object? obj) => obj is InfoTextLines other && Equals(other);

            public bool Equals(InfoTextLines other) => EqualityComparer<string?>.Default.Equals(Line1, other.Line1);
        }
        /// <summary>
        /// Inputs are read on the UI thread before the await, and ConfigureAwait(true) resumes
        /// there, so the property is set on the UI thread.
        /// </summary>
        private async void UpdateInfoText()
        {
            // Prefers the main form's handle, then the containing form's, then this control's own.
            nint hwnd = Program.Instance?.MainForm?.Handle ?? (this.FindForm()?.Handle ?? Handle);
            // Reads the page's property, which may hold an uncommitted value, while the other flag
            // comes straight from the app setting.
            bool enableHWAcceleration = (bool)GetProperty(Section.AppSettings.Graphics.EnableHardwareAccelerationForUI.Path).Value;
            bool enableUseGpuOfDisplayWithWindow = Section.AppSettings.Graphics.EnableUseGpuOfDisplayWithWindow.Value;

            int requestVersion = Interlocked.Increment(ref infoTextsAsyncVersion);

            InfoTextLines infoTextLines = await GetInfoTextLinesAsync(hwnd, enableHWAcceleration, enableUseGpuOfDisplayWithWindow).ConfigureAwait(true);

            // If e.g. requests 1 and 2 overlap and 1 finishes last, the counter is 2, so request
            // 1's result is thrown away.
            if (requestVersion != this.infoTextsAsyncVersion)
            {
                return;
            }

            // The page may have closed while the work ran.
            if (IsDisposed)
            {
                return;
            }

            // A null first line shows as an empty label.
            GetProperty(PropertyNames.InfoTextLine1).Value = infoTextLines[0] ?? string.Empty;
        }

        private Task<InfoTextLines> GetInfoTextLinesAsync(
            nint hwnd,
            bool enableHWAcceleration,
            bool enableUseGpuOfDisplayWithWindow)
        {
            // GetInfoTextLines runs on a thread-pool thread, so the UI stays responsive while it
            // works.
            return Task.Run(() => GetInfoTextLines(hwnd, enableHWAcceleration, enableUseGpuOfDisplayWithWindow));
        }
    }
}
