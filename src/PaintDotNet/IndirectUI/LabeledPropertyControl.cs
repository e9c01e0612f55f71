using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Lays out heading, body and description top-down and keeps the control's height fitted
    /// to them; the body is the subclass's.
    /// </summary>
    internal abstract class LabeledPropertyControl<TValue, TProperty>
        : PropertyControl<TValue, TProperty>
        where TProperty : Property<TValue>
    {
        private readonly HeadingLabel header;
        private readonly PdnLabel description;
        private bool isUpdatingFromProperty;

        protected LabeledPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.header = new HeadingLabel { Name = "header", RightMargin = 0, ShowLine = this.ShowHeaderLine };
            this.description = new PdnLabel { Name = "description", AutoSize = false, UseMnemonic = false };
            this.Controls.Add(this.header);
            this.Controls.Add(this.description);
            UpdateHeaderAndDescription();
        }

        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowHeaderLine => GetControlPropertyValue(ControlInfoPropertyNames.ShowHeaderLine, true);

        /// <summary>
        /// True while the controls are being set from the property's value, so that their
        /// change events do not write it back.
        /// </summary>
        protected bool IsUpdatingFromProperty => this.isUpdatingFromProperty;

        protected T GetControlPropertyValue<T>(ControlInfoPropertyNames name, T defaultValue)
        {
            object? value = this.ControlInfo.ControlProperties[name.ToString()]?.Value;

            if (value is T t)
            {
                return t;
            }

            // A number may be given as another numeric type (an int step for a real slider).
            if (value is IConvertible && (typeof(T) == typeof(int) || typeof(T) == typeof(double)))
            {
                try
                {
                    return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Sets the property's value from the user's input; a value the property refuses leaves
        /// the controls showing the property's own.
        /// </summary>
        protected void SetPropertyValueFromUI(TValue value)
        {
            if (this.isUpdatingFromProperty || this.Property.ReadOnly)
            {
                return;
            }

            try
            {
                this.Property.Value = value;
            }
            catch (ArgumentOutOfRangeException)
            {
                OnPropertyValueChanged();
            }
        }

        /// <summary>
        /// Adds the button that puts the property's default value back.
        /// </summary>
        protected PdnPushButton AddResetButton(bool visible)
        {
            var resetButton = new PdnPushButton { Name = "resetButton", Image = UIImageResource.Get("Icons.ResetIcon").ScaledImage, AutoSize = false, Visible = visible };
            resetButton.Click += (s, e) => SetPropertyValueFromUI(this.Property.DefaultValue);
            this.ToolTip.SetToolTip(resetButton, PdnResources.GetString("Form.ResetButton.Text").RemoveMnemonic());
            this.Controls.Add(resetButton);
            return resetButton;
        }

        protected sealed override void OnPropertyValueChanged()
        {
            this.isUpdatingFromProperty = true;

            try
            {
                OnUpdateFromProperty();
            }
            finally
            {
                this.isUpdatingFromProperty = false;
            }
        }

        protected abstract void OnUpdateFromProperty();

        protected override void OnPropertyReadOnlyChanged()
        {
            bool enabled = !this.Property.ReadOnly;
            foreach (Control control in this.Controls)
            {
                control.Enabled = enabled;
            }
        }

        protected override void OnDisplayNameChanged()
        {
            UpdateHeaderAndDescription();
            PerformLayout();
            base.OnDisplayNameChanged();
        }

        protected override void OnDescriptionChanged()
        {
            UpdateHeaderAndDescription();
            PerformLayout();
            base.OnDescriptionChanged();
        }

        /// <summary>
        /// False where the body shows the description itself.
        /// </summary>
        protected virtual bool ShowDescriptionBelow => true;

        private void UpdateHeaderAndDescription()
        {
            this.header.Text = this.DisplayName;
            this.header.Visible = !string.IsNullOrEmpty(this.DisplayName);
            this.description.Text = this.Description;
            this.description.Visible = ShowDescriptionBelow && !string.IsNullOrEmpty(this.Description);
        }

        /// <summary>
        /// Places the body's controls from y = top across the given width; returns the bottom.
        /// </summary>
        protected abstract int OnLayoutBody(int top, int width, int padding);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int padding = LogicalToDeviceUnits(4);
            int width = this.ClientSize.Width;
            int y = 0;

            if (this.header.Visible)
            {
                int height = this.header.GetPreferredSize(new Size(width, 0)).Height;
                this.header.SetBounds(0, y, width, height);
                y = this.header.Bottom + padding;
            }

            y = OnLayoutBody(y, width, padding);

            if (this.description.Visible)
            {
                int height = this.description.GetPreferredSize(new Size(width, 0)).Height;
                this.description.SetBounds(0, y + padding, width, height);
                y = this.description.Bottom;
            }

            this.ClientSize = new Size(width, y);
            base.OnLayout(levent);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            OnPropertyValueChanged();
            base.OnHandleCreated(e);
        }
    }
}
