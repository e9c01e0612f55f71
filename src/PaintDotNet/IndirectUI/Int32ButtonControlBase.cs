/*
 * Shows a whole-number property as a push button under its heading and leaves what a click does to
 * the subclass through OnButtonClick. The caption is set only through SetButtonText.
 * OnUpdateFromProperty is empty, so the button never reflects the value by itself. Layout gives
 * the button its preferred size, at least 75 logical units wide and no wider than the row.
 */
using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A whole number shown as a button under the heading (ButtonText names it), which the
    /// subclass's OnButtonClick answers.
    /// </summary>
    internal abstract class Int32ButtonControlBase
        : LabeledPropertyControl<int, Int32Property>
    {
        private readonly PdnPushButton button;

        protected Int32ButtonControlBase(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.button = new PdnPushButton { Name = "button", AutoSize = true };
            this.button.Click += (s, e) => OnButtonClick();
            this.Controls.Add(this.button);
        }

        [PropertyControlProperty(DefaultValue = "")]
        public string ButtonText => GetControlPropertyValue(ControlInfoPropertyNames.ButtonText, string.Empty);

        protected void SetButtonText(string text)
        {
            this.button.Text = text;
        }

        protected abstract void OnButtonClick();

        /// <summary>
        /// One more, back to the minimum past the maximum.
        /// </summary>
        protected void IncrementValue()
        {
            int value = this.Property.Value;
            // Counts up and wraps: with range 0..2 the values go 0, 1, 2, 0. A value at or above
            // the maximum always goes to the minimum.
            SetPropertyValueFromUI(value >= this.Property.MaxValue ? this.Property.MinValue : value + 1);
        }

        protected override void OnUpdateFromProperty()
        {
        }

        protected override bool OnFirstSelect() => this.button.Focus();

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            Size size = this.button.GetPreferredSize(Size.Empty);
            // Widened to 75 logical units for a short caption, then limited to the available
            // width.
            this.button.SetBounds(0, top, Math.Min(width, Math.Max(size.Width, LogicalToDeviceUnits(75))), size.Height);
            return this.button.Bottom;
        }
    }
}
