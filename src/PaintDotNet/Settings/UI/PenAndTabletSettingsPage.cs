/*
 * Builds the pen and tablet settings page. Its property collection holds three entries: the
 * pointer-input toggle taken from app settings, an integer property shown as a button that opens
 * the Windows pen settings, and a string shown as static text that holds a message when no raw
 * pointer devices are found. Once the window handle exists, a raw pointer device change source is
 * created and registered to it. WndProc feeds window messages to that source, and each reported
 * change refreshes the message. The source is freed when the handle is destroyed or the page is
 * disposed.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.IndirectUI;
using PaintDotNet.Input;
using PaintDotNet.Interop;
using PaintDotNet.PropertySystem;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static PaintDotNet.IndirectUI.ControlInfoPropertyNames;
using static PaintDotNet.IndirectUI.PropertyControlType;
using static PaintDotNet.Input.InputFactoryExtensions;
using static PaintDotNet.Resources.PdnResources;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Settings.UI;

internal sealed class PenAndTabletSettingsPage
    : IndirectUISettingsDialogPage
{
    /// <summary>
    /// Resolved once for the type and reused on every refresh of the message.
    /// </summary>
    private static readonly string noPointerDevicesDetectedText = GetString("SettingsDialog.PenAndTablet.NoDevicesDetected.Text");

    /// <summary>
    /// Member names serve as property names; OnPropertyValueChanged matches them through ToString.
    /// </summary>
    private enum PropertyNames
    {
        OpenWindowsPenAndInkSettings,
        NoDevicesDetected
    }

    private readonly PenAndTabletSettingsSection section;

    /// <summary>
    /// Null before the handle is created and after it is destroyed, which is why WndProc checks it.
    /// </summary>
    private IRawPointerDeviceChangeEventSource? rawPointerDeviceChangeEventSource;

    public PenAndTabletSettingsPage(PenAndTabletSettingsSection section)
        : base(section)
    {
        this.section = section;
    }

    protected override void Dispose(bool disposing)
    {
        // Covers disposal while the handle still exists, since OnHandleDestroyed is the other
        // place the source is freed.
        DisposableUtil.Free(ref rawPointerDeviceChangeEventSource, disposing);

        base.Dispose(disposing);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        // Registration needs Handle, so the source can only be made here, and a new one is made
        // each time the handle is recreated.
        rawPointerDeviceChangeEventSource = InputFactory.Instance.CreateRawPointerDeviceChangeEventSource();
        rawPointerDeviceChangeEventSource.Register(Handle);
        
        rawPointerDeviceChangeEventSource.RawPointerDeviceChanged += OnRawPointerDeviceChanged;

        // The property starts as an empty string, so the current device list sets the first text.
        UpdateNoDevicesDetectedText();

        base.OnHandleCreated(e);
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        DisposableUtil.Free(ref rawPointerDeviceChangeEventSource);

        base.OnHandleDestroyed(e);
    }

    protected override void WndProc(ref Message m)
    {
        // Unsafe.As reinterprets the Message reference as a Win32Message in place, which relies on
        // both structs sharing one layout; a handled message skips base processing.
        if (rawPointerDeviceChangeEventSource is not null && rawPointerDeviceChangeEventSource.ProcessMessage(ref Unsafe.As<Message, Win32Message>(ref m)))
        {
            // This Message was handled
            return;
        }

        base.WndProc(ref m);
    }

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // The integer property backs the button set up in OnCreateConfigUI, and its value change
        // is what OnPropertyValueChanged reacts to.
        List<Property> props = [
            CreatePropertyFromAppSetting(Section.AppSettings.PenAndTablet.EnablePointerInput),
            new Int32Property(PropertyNames.OpenWindowsPenAndInkSettings, 0)
        ];

        var rawPointerDevices = InputFactory.Instance.GetRawPointerDevices();
        var noDevicesDetected = !rawPointerDevices.Any();
        // Left empty here; UpdateNoDevicesDetectedText fills it once the handle exists.
        props.Add(new StringProperty(PropertyNames.NoDevicesDetected, string.Empty));

        return new PropertyCollection(props);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
    {
        ControlInfo configUI = base.OnCreateConfigUI(properties);
        var enablePointerInput = Section.AppSettings.PenAndTablet.EnablePointerInput;
        var enablePointerInputPropertyControl = configUI.FindControlForPropertyName(enablePointerInput.Path).NotNull("configUI.FindControlForPropertyName(enablePointerInput.Path)");
        // Blanking the title leaves the description and footnote as the toggle's text.
        enablePointerInputPropertyControl.ControlProperties[Title].Value = string.Empty;
        enablePointerInputPropertyControl.ControlProperties[Description].Value = GetString("SettingsDialog.PenAndTablet.EnablePointerInput.Description");
        enablePointerInputPropertyControl.ControlProperties[Footnote].Value = GetString("SettingsDialog.PenAndTablet.EnablePointerInput.Footnote");
        configUI.SetPropertyControlValue(
            PropertyNames.NoDevicesDetected,
            Title,
            string.Empty);

        // Shows the string as a label, which shows nothing while devices are present.
        configUI.SetPropertyControlType(
            PropertyNames.NoDevicesDetected,
            StaticText);

        configUI.SetPropertyControlType(
            PropertyNames.OpenWindowsPenAndInkSettings,
            PropertyControlType.Button);

        configUI.SetPropertyControlValue(
            PropertyNames.OpenWindowsPenAndInkSettings,
            Title,
            string.Empty);

        configUI.SetPropertyControlValue(
            PropertyNames.OpenWindowsPenAndInkSettings,
            ButtonText,
            GetString("SettingsDialog.PenAndTablet.OpenWindowsPenAndInkSettings.ButtonText"));

        return configUI;
    }

    /// <summary>
    /// Every change, whether a device was added or removed, triggers a full recount.
    /// </summary>
    private void OnRawPointerDeviceChanged(object? sender, EventArgs e)
    {
        UpdateNoDevicesDetectedText();
    }

    private void UpdateNoDevicesDetectedText()
    {
        var rawPointerDevices = InputFactory.Instance.GetRawPointerDevices();
        // With two devices Any is true and the text is empty; with zero devices the resource
        // message is shown.
        var noDevicesDetected = !rawPointerDevices.Any();
        var text = noDevicesDetected ? noPointerDevicesDetectedText : string.Empty;

        var property = GetProperty(PropertyNames.NoDevicesDetected);
        property.Value = text;
    }

    protected override void OnPropertyValueChanged(Property property, object? newValue)
    {
        if (property.Name == PropertyNames.OpenWindowsPenAndInkSettings.ToString())
        {
            // The ms-settings:pen URI opens the pen page of Windows Settings.
            ShellService.Instance.LaunchUrl(this, "ms-settings:pen");
        }

        // Base handling still runs for every property, including the button.
        base.OnPropertyValueChanged(property, newValue);
    }
}
