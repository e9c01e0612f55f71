/*
 * Builds the dialog in stages set by the base class. Create checks its arguments and packs them
 * into a Context record. The base constructor hands that record to OnBeforeConstructor, which
 * fills the fields before the base makes the initial token from the properties. The constructor
 * body then builds the controls, applies the window properties and subscribes to every property's
 * ValueChanged. From then on, each property change copies the dialog's values into the token,
 * except while the dialog is itself being loaded from a token, which a counter marks.
 */
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// The dialog of an effect described by properties: the controls that the effect's ControlInfo
    /// describes (made by ControlInfo.CreateWinFormsControl), then OK and Cancel. Every change the
    /// user makes goes into the dialog's own copy of the properties and from there into the token,
    /// so the effect previews it at once. The window's title, whether it can be resized, and its
    /// help text come from the window properties (CreateWindowProperties; the effect may change
    /// them in OnCustomizeConfigUIWindowProperties).
    /// </summary>
    internal sealed class PropertyBasedEffectConfigForm<TEffect>
        : EffectConfigForm<TEffect, PropertyBasedEffectConfigToken>,
          IPropertyBasedEffectConfigForm<PropertyBasedEffectConfigForm<TEffect>>
        where TEffect : class, IEffect<PropertyBasedEffectConfigToken>
    {
        /// <summary>
        /// The names of the window properties.
        /// </summary>
        public enum WindowPropertyNames
        {
            WindowTitle,
            WindowIsSizable,
            WindowHelpContentType,
            WindowHelpContent,
        }

        /// <summary>
        /// Assigned in OnBeforeConstructor, which the base constructor calls before this
        /// constructor's body runs. The null! initializer runs earlier still, so it never
        /// overwrites the real value.
        /// </summary>
        private PropertyCollection properties = null!;
        private ControlInfo configUI = null!;
        private PropertyCollection windowProperties = null!;
        private readonly Control configUIControl;
        private readonly Panel configUIPanel;
        private readonly Button okButton;
        private readonly Button cancelButton;
        /// <summary>
        /// Above zero while values are being copied in from the token. It is a counter rather than
        /// a flag, so suppression stays on until the outermost nested update ends.
        /// </summary>
        private int updatingFromTokenCount;

        private sealed record Context(PropertyCollection Properties, ControlInfo ConfigUI, PropertyCollection WindowProperties);

        private PropertyBasedEffectConfigForm(Context context)
            : base(context)
        {
            // Layout is held off while the controls are added, then done once at the end.
            SuspendLayout();

            this.configUIControl = this.configUI.CreateWinFormsControl();
            this.configUIPanel = new Panel { Name = "configUIPanel", AutoScroll = true };
            this.configUIPanel.Controls.Add(this.configUIControl);

            this.okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            this.cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;

            this.Controls.Add(this.configUIPanel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);

            // A missing or empty title leaves the form's existing Text as it is.
            string title = (string?)this.windowProperties[WindowPropertyNames.WindowTitle.ToString()]?.Value ?? string.Empty;
            if (title.Length > 0)
            {
                this.Text = title;
            }

            // The pattern fails for a missing property or any value other than true, so the dialog
            // stays fixed-size by default.
            if (this.windowProperties[WindowPropertyNames.WindowIsSizable.ToString()]?.Value is true)
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
                this.MaximizeBox = true;
                this.SizeGripStyle = SizeGripStyle.Show;
            }

            // Only plain-text help gets a help button; any other content type gets none.
            if (this.windowProperties[WindowPropertyNames.WindowHelpContentType.ToString()]?.Value is WindowHelpContentType.PlainText)
            {
                this.HelpButton = true;
                this.HelpButtonClicked += OnHelpButtonClicked;
            }

            foreach (Property property in this.properties)
            {
                // The handlers are removed again in OnDispose.
                property.ValueChanged += OnPropertyValueChanged;
            }

            ResumeLayout(false);
            PerformLayout();
        }

        private protected override void OnBeforeConstructor(object? context)
        {
            // Runs before the base constructor makes the initial token from the properties.
            var c = (Context)context!;
            // The values come from the Context record that Create built and the private
            // constructor passed up through base(context).
            this.properties = c.Properties;
            this.configUI = c.ConfigUI;
            this.windowProperties = c.WindowProperties;
            base.OnBeforeConstructor(context);
        }

        public static PropertyBasedEffectConfigForm<TEffect> Create(
            PropertyCollection propertyCollection,
            ControlInfo configUI,
            PropertyCollection windowProperties)
        {
            // Checked here because the constructor and OnBeforeConstructor use all three without
            // further checks.
            ArgumentNullException.ThrowIfNull(propertyCollection);
            ArgumentNullException.ThrowIfNull(configUI);
            ArgumentNullException.ThrowIfNull(windowProperties);
            return new PropertyBasedEffectConfigForm<TEffect>(new Context(propertyCollection, configUI, windowProperties));
        }

        /// <summary>
        /// Defaults: empty title, fixed size, and no help content.
        /// </summary>
        public static PropertyCollection CreateWindowProperties()
        {
            return new PropertyCollection(
                [
                    new StringProperty(WindowPropertyNames.WindowTitle, string.Empty),
                    new BooleanProperty(WindowPropertyNames.WindowIsSizable, false),
                    StaticListChoiceProperty.CreateForEnum(WindowPropertyNames.WindowHelpContentType, WindowHelpContentType.None),
                    new StringProperty(WindowPropertyNames.WindowHelpContent, string.Empty),
                ]);
        }

        protected override EffectConfigToken OnCreateInitialToken()
        {
            // Called from the base constructor, so it depends on OnBeforeConstructor having
            // already set properties.
            return new PropertyBasedEffectConfigToken(this.properties);
        }

        protected override void OnUpdateDialogFromToken(PropertyBasedEffectConfigToken token)
        {
            // Copying values raises ValueChanged. The raised counter makes OnPropertyValueChanged
            // ignore those events, so they do not echo back into the token.
            ++this.updatingFromTokenCount;

            try
            {
                this.properties.CopyCompatibleValuesFrom(token.Properties);
            }
            finally
            {
                // Done in finally so that a failed copy cannot leave change tracking switched off
                // for good.
                --this.updatingFromTokenCount;
            }
        }

        protected override void OnUpdateTokenFromDialog(PropertyBasedEffectConfigToken dstToken)
        {
            dstToken.Properties.CopyCompatibleValuesFrom(this.properties);
        }

        protected override void OnLoaded()
        {
            // The dialog is loaded from the current token, which may differ from the initial one,
            // before the first control gets focus.
            UpdateDialogFromToken();
            (this.configUIControl as IFirstSelection)?.FirstSelect();
            base.OnLoaded();
        }

        private void OnPropertyValueChanged(object? sender, EventArgs e)
        {
            // Outside a token load, each edit goes straight into the token so the effect can
            // preview it.
            if (this.updatingFromTokenCount == 0)
            {
                UpdateTokenFromDialog();
            }
        }

        private void OnHelpButtonClicked(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling stops the form's usual help mode, in which the cursor changes. The help
            // text is shown in a message box under the dialog's title instead.
            e.Cancel = true;
            string help = (string?)this.windowProperties[WindowPropertyNames.WindowHelpContent.ToString()]?.Value ?? string.Empty;
            MessageBox.Show(this, help, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The controls stand in a scrolling panel as wide as the dialog; OK and Cancel sit below it
        /// on the right. The dialog grows to fit the controls, up to three quarters of the screen's
        /// height.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Layout can run before the constructor has made the controls; nothing is placed until
            // they exist.
            if (this.configUIControl is not null)
            {
                int margin = LogicalToDeviceUnits(8);
                // The width never drops below 282 logical units, and the margins are 8 logical
                // units, both scaled for DPI.
                int width = Math.Max(this.ClientSize.Width, LogicalToDeviceUnits(282));
                int innerWidth = width - (2 * margin);

                this.configUIControl.Width = innerWidth;
                Size preferred = this.configUIControl.GetPreferredSize(new Size(innerWidth, 0));
                // The height is the larger of the preferred height at this width and the current
                // height.
                this.configUIControl.Size = new Size(innerWidth, Math.Max(preferred.Height, this.configUIControl.Height));

                // Example: with a working area 1000 pixels high, the panel may be at most 750
                // pixels high; taller controls then scroll inside it.
                int maxPanelHeight = (Screen.FromControl(this).WorkingArea.Height * 3) / 4;
                int panelHeight = Math.Min(this.configUIControl.Height, maxPanelHeight);
                this.configUIPanel.SetBounds(margin, margin, innerWidth, panelHeight);

                Size buttonSize = this.cancelButton.GetPreferredSize(Size.Empty);
                // Both buttons take Cancel's preferred size, widened to at least 75 logical units.
                buttonSize.Width = Math.Max(buttonSize.Width, LogicalToDeviceUnits(75));
                int buttonTop = this.configUIPanel.Bottom + margin;
                this.cancelButton.SetBounds(width - margin - buttonSize.Width, buttonTop, buttonSize.Width, buttonSize.Height);
                this.okButton.SetBounds(this.cancelButton.Left - margin - buttonSize.Width, buttonTop, buttonSize.Width, buttonSize.Height);

                // A fixed dialog is resized to end just below the buttons; a sizable one keeps
                // whatever size the user gives it.
                if (this.FormBorderStyle != FormBorderStyle.Sizable)
                {
                    this.ClientSize = new Size(width, this.cancelButton.Bottom + margin);
                }
            }

            base.OnLayout(levent);
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Property property in this.properties)
                {
                    // The properties collection is handed in from outside and may outlive the
                    // form, so the handlers are removed here.
                    property.ValueChanged -= OnPropertyValueChanged;
                }
            }

            base.OnDispose(disposing);
        }
    }
}
