/*
 * Edits a string property in a text box. The box is single-line, or multi-line when the control's
 * Multiline setting is on, and in that case it accepts Enter and has a vertical scroll bar. Every
 * text change goes straight to the property, and property changes are copied back into the box.
 */
using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(StringProperty), PropertyControlType.TextBox, IsDefault = true)]
    internal sealed class StringTextBoxPropertyControl
        : LabeledPropertyControl<string, StringProperty>
    {
        private readonly PdnTextBox textBox;

        public StringTextBoxPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Read only once, so the box's mode is fixed when the control is built.
            bool multiline = this.Multiline;
            this.textBox = new PdnTextBox
            {
                Name = "textBox",
                Multiline = multiline,
                AcceptsReturn = multiline,
                ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None,
                MaxLength = this.Property.MaxLength,
            };

            this.textBox.TextChanged += (s, e) => SetPropertyValueFromUI(this.textBox.Text);
            this.Controls.Add(this.textBox);
            OnPropertyValueChanged();
        }

        [PropertyControlProperty(DefaultValue = false)]
        public bool Multiline => GetControlPropertyValue(ControlInfoPropertyNames.Multiline, false);

        protected override void OnUpdateFromProperty()
        {
            // Skipping an equal value keeps the caret and selection in place. It also avoids a
            // TextChanged that would write the same value straight back.
            if (this.textBox.Text != this.Property.Value)
            {
                this.textBox.Text = this.Property.Value;
            }
        }

        protected override bool OnFirstSelect() => this.textBox.Focus();

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            // A multi-line box is four lines tall: a PreferredHeight of 23 gives 92 pixels.
            int height = this.textBox.Multiline ? this.textBox.PreferredHeight * 4 : this.textBox.PreferredHeight;
            this.textBox.SetBounds(0, top, width, height);
            return this.textBox.Bottom;
        }
    }
}
