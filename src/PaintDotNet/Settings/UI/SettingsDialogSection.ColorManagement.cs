/*
 * Builds the Color Management page of the settings dialog: a section that registers the Windows
 * advanced-color setting and creates the page, and a page that shows that setting, a button that
 * opens the Windows display settings, footnotes and six status label rows. The page listens to the
 * UI hardware-acceleration setting, the host form's battery-saver flag and the advanced-color info
 * of the monitor under the main window, and each of these leads to UpdateStatusInfo. That method
 * builds a StatusInfo on a worker thread through GetStatusInfo, then, back on the UI thread,
 * copies its lines into the labels, sets the setting's read-only state and creates the test image
 * when first needed. Subscriptions made in the constructor, OnHandleCreated and
 * UpdateDisplayInformation are removed again in Dispose.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Controls;
using PaintDotNet.Dialogs;
using PaintDotNet.Direct2D1;
using PaintDotNet.Display;
using PaintDotNet.Dxgi;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.Settings.App;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PaintDotNet.Settings.UI
{
    internal sealed class ColorManagementSettingsSection
        : SettingsDialogSection
    {
        public ColorManagementSettingsSection(AppSettings appSettings)
            : base(appSettings, PdnResources.GetString("SettingsDialog.ColorManagement.DisplayName"), UIImageResource.Get("Icons.Settings.ColorManagement.24"))
        {
            AddSetting(this.AppSettings.Graphics.EnableWindowsAdvancedColor);
        }

        protected override TabbedDialogPage OnCreateUI()
        {
            return new ColorManagementSettingsPage(this);
        }
    }

    internal sealed partial class ColorManagementSettingsPage
        : IndirectUISettingsDialogPage,
          IOnDisplayInformationChanged,
          IOnIsAppActivatedChanged
    {
        /// <summary>
        /// Keys for the page's extra properties. StatusLine1Label through StatusLine6Label must
        /// stay consecutive and in order, because UpdateStatusInfo reaches them as StatusLine1Label
        /// + i.
        /// </summary>
        private enum PropertyNames
        {
            EnableWindowsAdvancedColorFootnote,
            OpenWindowsDisplaySettings,
            OpenWindowsDisplaySettingsFootnote,
            Whitespace1,
            StatusHeading,
            StatusLine1Label,
            StatusLine2Label,
            StatusLine3Label,
            StatusLine4Label,
            StatusLine5Label,
            StatusLine6Label,
        }

        /// <summary>
        /// Result of one status computation, built off the UI thread. StatusLinesText may hold any
        /// number of lines: missing ones are shown as blank labels, and lines past the sixth are
        /// not shown.
        /// </summary>
        private sealed record StatusInfo
        {
            public bool EnableWindowsAdvancedColorIsReadOnly { get; set; }
            public bool ShowAdvancedColorTestImage { get; set; }
            private readonly IList<string> statusLinesText = new List<string>();
            public IList<string> StatusLinesText => this.statusLinesText;
        }

        /// <summary>
        /// Information for the monitor nearest the main window, or null when there is no usable
        /// main form or monitor. While it is non-null, this page is subscribed to its
        /// AdvancedColorInfoChanged event.
        /// </summary>
        private IDisplayInformation? displayInformation = null;
        /// <summary>
        /// Created on the first status update that asks for it, then kept until Dispose frees it.
        /// </summary>
        private IIccBitmapSource? advancedColorTestImage = null;

        /// <summary>
        /// Above zero while any UpdateStatusInfo call is running, including while it awaits the
        /// worker. During that time OnPropertyValueChanged does not start another update. It is a
        /// count because async calls can overlap.
        /// </summary>
        private int updatingStatusInfoCount = 0;

        /// <summary>
        /// Must equal the number of StatusLineNLabel members in PropertyNames.
        /// </summary>
        private const int StatusLineLabelCount = 6;

        public ColorManagementSettingsPage(ColorManagementSettingsSection section)
            : base(section)
        {
            // Removed again in Dispose, so the page does not outlive its handler on the shared
            // setting.
            this.Section.AppSettings.Graphics.EnableHardwareAccelerationForUI.ValueChanged += this.OnSettingValueChanged;
        }

        /// <summary>
        /// Event unsubscription happens only when disposing. The display reference and test image
        /// are released on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Section.AppSettings.Graphics.EnableHardwareAccelerationForUI.ValueChanged -= this.OnSettingValueChanged;

                if (this.FindForm() is PdnBaseForm pdnBaseForm)
                {
                    pdnBaseForm.IsBatterySaverEnabledChanged -= this.OnSettingValueChanged;
                }

                if (this.displayInformation is not null)
                {
                    this.displayInformation.AdvancedColorInfoChanged -= this.OnDisplayInformationChanged;
                }
            }

            this.displayInformation = null;
            DisposableUtil.Free(ref this.advancedColorTestImage, disposing);

            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            if (this.FindForm() is PdnBaseForm pdnBaseForm)
            {
                // Removing before adding keeps exactly one subscription if the handle is created
                // more than once.
                pdnBaseForm.IsBatterySaverEnabledChanged -= this.OnSettingValueChanged;
                pdnBaseForm.IsBatterySaverEnabledChanged += this.OnSettingValueChanged;
            }

            // Binds to the current monitor first, so the status computed next reflects it.
            UpdateDisplayInformation();
            UpdateStatusInfo();

            base.OnHandleCreated(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Status may have changed while the page was hidden, so it is recomputed each time the
            // page is shown.
            if (this.Visible)
            {
                UpdateStatusInfo();
            }

            base.OnVisibleChanged(e);
        }

        private void OnSettingValueChanged(object? sender, EventArgs e)
        {
            UpdateStatusInfo();
        }

        /// <summary>
        /// Drops the old monitor subscription, then looks up the monitor nearest the main window
        /// and subscribes to it. If the main form is missing, disposed or has no handle,
        /// displayInformation stays null. It ends with a status refresh either way.
        /// </summary>
        private void UpdateDisplayInformation()
        {
            if (this.displayInformation is not null)
            {
                this.displayInformation.AdvancedColorInfoChanged -= this.OnDisplayInformationChanged;
            }

            this.displayInformation = null;

            if (Program.Instance?.MainForm is PdnBaseForm mainForm
                && !mainForm.IsDisposed
                && mainForm.IsHandleCreated)
            {
                // DefaultToNearest returns the closest monitor even when the window is off every
                // screen. The Null check still guards the case where no monitor is returned.
                GdiMonitor monitor = GdiMonitor.FromWindow(mainForm.Handle, GdiMonitorFromWindowOption.DefaultToNearest);

                if (monitor != GdiMonitor.Null)
                {
                    this.displayInformation = DisplayInformation.GetForMonitor(monitor);
                    this.displayInformation.AdvancedColorInfoChanged += this.OnDisplayInformationChanged;
                }
            }

            UpdateStatusInfo();
        }

        /// <summary>
        /// Display configuration may have changed, so the page rebinds to the monitor rather than
        /// only refreshing the text.
        /// </summary>
        void IOnDisplayInformationChanged.OnDisplayInformationChanged()
        {
            UpdateDisplayInformation();
        }

        /// <summary>
        /// Raised by the bound monitor when its advanced-color state changes. The monitor itself is
        /// unchanged, so a status refresh is enough.
        /// </summary>
        private void OnDisplayInformationChanged(object? sender, EventArgs e)
        {
            UpdateStatusInfo();
        }

        /// <summary>
        /// Activation is another moment when the main window's monitor may differ, so the page
        /// rebinds here too.
        /// </summary>
        void IOnIsAppActivatedChanged.OnIsAppActivatedChanged(bool isActive)
        {
            UpdateDisplayInformation();
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Order here is the order shown on the page. The button is an Int32 property starting
            // at 0. Whitespace1 and the status properties start empty and act as spacer and status
            // lines.
            PropertyCollection properties = new PropertyCollection([
                CreatePropertyFromAppSetting(this.Section.AppSettings.Graphics.EnableWindowsAdvancedColor),
                new StringProperty(
                    PropertyNames.EnableWindowsAdvancedColorFootnote,
                    PdnResources.GetString("SettingsDialog.ColorManagement.EnableWindowsAdvancedColor.Footnote")),

                new Int32Property(PropertyNames.OpenWindowsDisplaySettings, 0),
                new StringProperty (
                    PropertyNames.OpenWindowsDisplaySettingsFootnote,
                    PdnResources.GetString("SettingsDialog.ColorManagement.OpenWindowsDisplaySettings.Footnote")),

                new StringProperty(PropertyNames.Whitespace1),
                new StringProperty(PropertyNames.StatusHeading),
                new StringProperty(PropertyNames.StatusLine1Label),
                new StringProperty(PropertyNames.StatusLine2Label),
                new StringProperty(PropertyNames.StatusLine3Label),
                new StringProperty(PropertyNames.StatusLine4Label),
                new StringProperty(PropertyNames.StatusLine5Label),
                new StringProperty(PropertyNames.StatusLine6Label),
            ]);

            return properties;
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            // Captions are blanked with an empty DisplayName throughout, so each control shows
            // only its own text or description.
            ControlInfo controlInfo = base.OnCreateConfigUI(properties);

            Setting<bool> enableWindowsAdvancedColorSetting = this.Section.AppSettings.Graphics.EnableWindowsAdvancedColor;

            controlInfo.SetPropertyControlValue(enableWindowsAdvancedColorSetting.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(enableWindowsAdvancedColorSetting.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.ColorManagement.EnableWindowsAdvancedColor.Description"));

            controlInfo.SetPropertyControlType(PropertyNames.EnableWindowsAdvancedColorFootnote, PropertyControlType.Label);
            controlInfo.SetPropertyControlValue(PropertyNames.EnableWindowsAdvancedColorFootnote, ControlInfoPropertyNames.DisplayName, string.Empty);

            // As an increment button, a click changes the Int32 value, and OnPropertyValueChanged
            // treats that change as the click.
            controlInfo.SetPropertyControlType(PropertyNames.OpenWindowsDisplaySettings, PropertyControlType.IncrementButton);
            controlInfo.SetPropertyControlValue(PropertyNames.OpenWindowsDisplaySettings, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.OpenWindowsDisplaySettings, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("SettingsDialog.ColorManagement.OpenWindowsDisplaySettings.ButtonText"));

            controlInfo.SetPropertyControlType(PropertyNames.OpenWindowsDisplaySettingsFootnote, PropertyControlType.Label);
            controlInfo.SetPropertyControlValue(PropertyNames.OpenWindowsDisplaySettingsFootnote, ControlInfoPropertyNames.DisplayName, string.Empty);

            controlInfo.SetPropertyControlType(PropertyNames.Whitespace1, PropertyControlType.Label);
            controlInfo.SetPropertyControlValue(PropertyNames.Whitespace1, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.Whitespace1, ControlInfoPropertyNames.Description, string.Empty);

            controlInfo.SetPropertyControlType(PropertyNames.StatusHeading, PropertyControlType.Label);
            controlInfo.SetPropertyControlValue(PropertyNames.StatusHeading, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.ColorManagement.StatusHeading.DisplayName"));
            controlInfo.SetPropertyControlValue(PropertyNames.StatusHeading, ControlInfoPropertyNames.Description, string.Empty);

            controlInfo.SetPropertyControlType(PropertyNames.StatusLine1Label, PropertyControlType.Label);
            controlInfo.SetPropertyControlType(PropertyNames.StatusLine2Label, PropertyControlType.Label);
            controlInfo.SetPropertyControlType(PropertyNames.StatusLine3Label, PropertyControlType.Label);
            controlInfo.SetPropertyControlType(PropertyNames.StatusLine4Label, PropertyControlType.Label);
            controlInfo.SetPropertyControlType(PropertyNames.StatusLine5Label, PropertyControlType.Label);
            controlInfo.SetPropertyControlType(PropertyNames.StatusLine6Label, PropertyControlType.Label);

            controlInfo.SetPropertyControlValue(PropertyNames.StatusLine1Label, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.StatusLine2Label, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.StatusLine3Label, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.StatusLine4Label, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.StatusLine5Label, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.StatusLine6Label, ControlInfoPropertyNames.DisplayName, string.Empty);

            return controlInfo;
        }

        protected override void OnPropertyValueChanged(Property property, object? newValue)
        {
            // Property.Name is a string, so the enum member is compared through its name.
            if (property.Name == PropertyNames.OpenWindowsDisplaySettings.ToString())
            {
                // Opens the Windows display settings through the shell, with this page as the
                // owner.
                ShellService.Instance.LaunchUrl(this, "ms-settings:display");
            }
            else
            {
                // This skips the page's own label writes in UpdateStatusInfo and any change made
                // while an update is in flight. Without it, each write could start a new update.
                if (this.updatingStatusInfoCount == 0)
                {
                    UpdateStatusInfo();
                }
            }

            base.OnPropertyValueChanged(property, newValue);
        }

        /// <summary>
        /// Increments the counter and suspends layout before the await. ConfigureAwait(true)
        /// resumes on the UI thread, where properties may be changed. The IsDisposed check covers
        /// the page closing while the worker runs. The finally block still runs after that early
        /// return, so the counter and layout calls stay balanced.
        /// </summary>
        private async void UpdateStatusInfo()
        {
            this.updatingStatusInfoCount++;
            this.SuspendLayout();

            try
            {
                // The setting is read here on the UI thread, and only its value is handed to the
                // worker.
                bool enableHWAcceleration = this.Section.AppSettings.Graphics.EnableHardwareAccelerationForUI.Value;

                StatusInfo info = await GetStatusInfoAsync(enableHWAcceleration).ConfigureAwait(true);

                if (this.IsDisposed)
                {
                    return;
                }

                this.GetProperty(this.Section.AppSettings.Graphics.EnableWindowsAdvancedColor.Path).ReadOnly = info.EnableWindowsAdvancedColorIsReadOnly;

                // With four status lines, labels 1 to 4 get text and labels 5 and 6 are cleared.
                // With eight lines, the last two are not shown.
                for (int i = 0; i < StatusLineLabelCount; ++i)
                {
                    string text;

                    if (i < info.StatusLinesText.Count)
                    {
                        text = info.StatusLinesText[i];
                    }
                    else
                    {
                        text = string.Empty;
                    }

                    // Enum arithmetic: i = 2 gives StatusLine3Label.
                    PropertyNames propName = PropertyNames.StatusLine1Label + i;
                    this.GetProperty(propName).Value = text;
                }

                // Built at most once; later updates reuse the same image.
                if (info.ShowAdvancedColorTestImage && this.advancedColorTestImage is null)
                {
                    this.advancedColorTestImage = CreateAdvancedColorTestImage();
                }
            }
            finally
            {
                this.updatingStatusInfoCount--;
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Draws a filled polygon over a solid background into a square bitmap of 64 DIPs per side,
        /// converted to pixels at the current UI scale (96×96 at a factor of 1.5). It then returns
        /// the bitmap tagged with the ProPhoto RGB profile. All drawing objects are disposed by the
        /// using declarations when the method returns.
        /// </summary>
        private static PaintDotNet.Imaging.IIccBitmapSource CreateAdvancedColorTestImage()
        {
            var profile = PaintDotNet.Imaging.ColorProfiles.ProPhotoRgb;
            // Both colours are opaque. The background has red 255 and the polygon has red 172,
            // with green and blue at zero.
            var clearColor = new PaintDotNet.Imaging.ColorRgba32(255, 0, 0, 255);
            var geometryColor = new PaintDotNet.Imaging.ColorRgba32(172, 0, 0, 255);
            var uiScaleFactor = UIScaleFactor.Current;
            var size = uiScaleFactor.ConvertDipsToPixelsInt(64, 64);

            // The bitmap uses premultiplied 32-bit RGBA and is the target of the device context
            // created below.
            using var bitmap = PaintDotNet.Imaging.ImagingFactory.Instance.CreateBitmap<PaintDotNet.Imaging.ColorPrgba32>(size);
            using var factoryTicket = Direct2DFactory.Use();
            using var deviceContext = factoryTicket.Ref.CreateBitmapDeviceContext(bitmap);
            using var clearBrush = deviceContext.CreateSolidColorBrush((PaintDotNet.Imaging.ColorRgba128Float)clearColor);
            using var geometryBrush = deviceContext.CreateSolidColorBrush((PaintDotNet.Imaging.ColorRgba128Float)geometryColor);

            // All drawing must happen between BeginDraw and EndDraw. The background is filled
            // first so the polygon draws over it.
            deviceContext.BeginDraw();
            deviceContext.Clear((PaintDotNet.Imaging.ColorRgba128Float)clearColor);

            // Coordinates are fractions of the bitmap's width and height, between 0 and 1. The
            // scale transform below maps them to pixels.
            PaintDotNet.Rendering.Point2Float[] points =
            [
                new PaintDotNet.Rendering.Point2Float(0.051f, 0.601f),
                new PaintDotNet.Rendering.Point2Float(0.184f, 0.481f),
                new PaintDotNet.Rendering.Point2Float(0.366f, 0.644f),

                new PaintDotNet.Rendering.Point2Float(0.815f, 0.096f),
                new PaintDotNet.Rendering.Point2Float(0.948f, 0.216f),
                new PaintDotNet.Rendering.Point2Float(0.387f, 0.903f),
            ];

            using var geometry = factoryTicket.Ref.CreatePathGeometry();

            // One figure: it starts at the first point, runs through the other five, and Closed
            // joins the last point back to the first. The sink must be closed before the geometry
            // is filled.
            using (var sink = geometry.Open())
            {
                sink.BeginFigure(points[0], PaintDotNet.Direct2D1.FigureBegin.Filled);
                sink.AddLines(points.AsSpan(1));
                sink.EndFigure(PaintDotNet.Direct2D1.FigureEnd.Closed);
                sink.Close();
            }

            // Scales unit coordinates to pixels; in a 96-pixel bitmap, (0.5, 0.5) lands at (48,
            // 48). The transform is undone when the block ends.
            using (deviceContext.UseScaleTransform(size.Width, size.Height))
            {
                deviceContext.FillGeometry(geometry, geometryBrush);
            }

            deviceContext.EndDraw();

            return PaintDotNet.Imaging.IccBitmapSource.Create(bitmap, profile);
        }

        private Task<StatusInfo> GetStatusInfoAsync(bool enableHWAcceleration)
        {
            // Runs GetStatusInfo on the thread pool so the UI thread is not blocked. That is why
            // the acceleration flag is passed in as a plain value.
            return Task.Run(() => GetStatusInfo(enableHWAcceleration));
        }

        /// <summary>
        /// Gives readable names for the two formats matched here. Any other format falls back to
        /// its enum member name.
        /// </summary>
        private static string GetSwapChainFormatName(DxgiFormat format)
        {
            return format switch
            {
                DxgiFormat.R16G16B16A16_Float => "RGBA FP16 scRGB",
                DxgiFormat.B8G8R8A8_UNorm => "BGRA UINT8 sRGB",
                _ => format.ToString()
            };
        }
    }
}
