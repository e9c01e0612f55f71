/*
 * Edits a boolean property with one check box whose caption follows the description and display
 * name through the two change overrides. Clicks reach the property through SetPropertyValueFromUI,
 * and the property reaches the box through OnUpdateFromProperty. The constructor calls
 * OnPropertyValueChanged only after the box is created and added, because the overrides use the
 * box.
 */
using PaintDotNet.PropertySystem;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(BooleanProperty), PropertyControlType.CheckBox, IsDefault = true)]
    internal sealed class BooleanCheckBoxPropertyControl
        : LabeledPropertyControl<bool, BooleanProperty>
    {
        private readonly CheckBox checkBox;

        public BooleanCheckBoxPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // AutoSize is off because OnLayoutBody sets the bounds, and mnemonics are off so an
            // ampersand in the text is shown as written.
            this.checkBox = new CheckBox { Name = "checkBox", AutoSize = false, UseMnemonic = false, Text = this.CheckBoxText };
            this.checkBox.CheckedChanged += (s, e) => SetPropertyValueFromUI(this.checkBox.Checked);
            this.Controls.Add(this.checkBox);
            OnPropertyValueChanged();
        }

        /// <summary>
        /// The text beside the box: the description, or the display name when there is none.
        /// </summary>
        private string CheckBoxText => this.Description.Length > 0 ? this.Description : this.DisplayName;

        /// <summary>
        /// The description is already the caption when it is present, so it is not drawn a second
        /// time below.
        /// </summary>
        protected override bool ShowDescriptionBelow => false;

        protected override void OnDescriptionChanged()
        {
            this.checkBox.Text = this.CheckBoxText;
            base.OnDescriptionChanged();
        }

        protected override void OnDisplayNameChanged()
        {
            this.checkBox.Text = this.CheckBoxText;
            base.OnDisplayNameChanged();
        }

        protected override void OnUpdateFromProperty()
        {
            // CheckedChanged fires only when the state actually changes, so echoing the property's
            // value back does not call SetPropertyValueFromUI again.
            this.checkBox.Checked = this.Property.Value;
        }

        protected override bool OnFirstSelect() => this.checkBox.Focus();

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            int height = this.checkBox.GetPreferredSize(new Size(width, 0)).Height;
            this.checkBox.SetBounds(0, top, width, height);
            return this.checkBox.Bottom;
        }
    }
}
