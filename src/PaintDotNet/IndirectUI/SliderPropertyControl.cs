/*
 * Serves as a generic base for scalar properties edited with a track bar beside an up-down box.
 * Subclasses supply the decimal places, the increments and the conversions to and from decimal.
 * The integer track bar holds the value multiplied by the scale, and the up-down holds it
 * directly. A change in either converts back through FromDecimal and goes through
 * SetPropertyValueFromUI. OnUpdateFromProperty shows the property value in both and sets whether
 * the reset button is enabled.
 */
using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using System;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A track bar beside an up-down box over the property's range, with a button that puts the
    /// default value back. The track bar works in steps of 10^-DecimalPlaces.
    /// </summary>
    internal abstract class SliderPropertyControl<TValue, TProperty>
        : LabeledPropertyControl<TValue, TProperty>
        where TValue : struct, IComparable<TValue>
        where TProperty : ScalarProperty<TValue>
    {
        private readonly TrackBar slider;
        private readonly PdnNumericUpDown upDown;
        private readonly PdnPushButton resetButton;

        protected SliderPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.slider = new TrackBar { Name = "slider", AutoSize = false, TickStyle = TickStyle.None };
            this.upDown = new PdnNumericUpDown { Name = "upDown", TextAlign = HorizontalAlignment.Right };

            int decimalPlaces = GetDecimalPlaces();
            // The track bar position is the value times this scale: with a scale of 100, a
            // position of 150 means 1.5.
            decimal scale = PropertyControlUtil.SliderScale(decimalPlaces);
            decimal min = ToDecimal(this.Property.MinValue);
            decimal max = ToDecimal(this.Property.MaxValue);

            this.upDown.DecimalPlaces = decimalPlaces;
            this.upDown.Minimum = min;
            this.upDown.Maximum = max;
            // The up-down increment is converted from double to decimal here.
            this.upDown.Increment = (decimal)GetUpDownIncrement();

            PropertyControlUtil.SetSliderRange(this.slider, min, max, GetSliderSmallChange(), GetSliderLargeChange(), scale);
            // With tick marks on, one is drawn per large change.
            if (this.SliderShowTickMarks)
            {
                this.slider.TickStyle = TickStyle.BottomRight;
                this.slider.TickFrequency = this.slider.LargeChange;
            }

            // A hidden up-down takes no room in layout, so the slider gets its width.
            this.upDown.Visible = this.ShowUpDownControl;

            this.slider.ValueChanged += (s, e) => SetPropertyValueFromUI(FromDecimal(this.slider.Value / scale));
            this.upDown.ValueChanged += (s, e) => SetPropertyValueFromUI(FromDecimal(this.upDown.Value));

            this.Controls.Add(this.slider);
            this.Controls.Add(this.upDown);
            this.resetButton = AddResetButton(this.ShowResetButton);
            OnPropertyValueChanged();
        }

        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowUpDownControl => GetControlPropertyValue(ControlInfoPropertyNames.ShowUpDownControl, true);

        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowResetButton => GetControlPropertyValue(ControlInfoPropertyNames.ShowResetButton, true);

        [PropertyControlProperty(DefaultValue = false)]
        public bool SliderShowTickMarks => GetControlPropertyValue(ControlInfoPropertyNames.SliderShowTickMarks, false);

        protected abstract int GetDecimalPlaces();

        protected abstract double GetUpDownIncrement();

        protected abstract double GetSliderSmallChange();

        protected abstract double GetSliderLargeChange();

        protected abstract decimal ToDecimal(TValue value);

        protected abstract TValue FromDecimal(decimal value);

        protected override void OnUpdateFromProperty()
        {
            decimal value = ToDecimal(this.Property.Value);
            // The scale is rebuilt from the up-down's decimal places, which the constructor set
            // from GetDecimalPlaces, so it matches the scale used there.
            PropertyControlUtil.ShowSliderValue(this.slider, this.upDown, value, PropertyControlUtil.SliderScale(this.upDown.DecimalPlaces));
            // Enabled only for an editable property whose value differs from its default by
            // CompareTo.
            this.resetButton.Enabled = !this.Property.ReadOnly && this.Property.Value.CompareTo(this.Property.DefaultValue) != 0;
        }

        protected override bool OnFirstSelect()
        {
            return this.slider.Focus();
        }

        /// <summary>
        /// Fills the row from the right: a square reset button as high as the up-down, then the
        /// 70-unit up-down, then the slider gets what is left. With width 300, button 23, padding 6
        /// and up-down 70, the button sits at 277, the up-down at 201 and the slider is 195 wide.
        /// </summary>
        protected override int OnLayoutBody(int top, int width, int padding)
        {
            int upDownWidth = this.upDown.Visible ? LogicalToDeviceUnits(70) : 0;
            int buttonWidth = this.resetButton.Visible ? this.upDown.PreferredHeight : 0;
            int right = width;

            if (this.resetButton.Visible)
            {
                this.resetButton.SetBounds(right - buttonWidth, top, buttonWidth, this.upDown.PreferredHeight);
                right -= buttonWidth + padding;
            }

            if (this.upDown.Visible)
            {
                this.upDown.SetBounds(right - upDownWidth, top, upDownWidth, this.upDown.PreferredHeight);
                right -= upDownWidth + padding;
            }

            int sliderHeight = this.slider.PreferredSize.Height;
            this.slider.SetBounds(0, top, Math.Max(0, right), sliderHeight);
            // Uses the up-down's preferred height even when it is hidden.
            return top + Math.Max(sliderHeight, this.upDown.PreferredHeight);
        }
    }
}
