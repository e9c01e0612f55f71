/*
 * Supplies the double-valued settings and conversions for the shared slider control. Each Get
 * override reads a control property and falls back to the default named in its attribute. The two
 * conversions move values between the property's double and the up-down box's decimal.
 */
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(DoubleProperty), PropertyControlType.Slider, IsDefault = true)]
    internal sealed class DoubleSliderPropertyControl
        : SliderPropertyControl<double, DoubleProperty>
    {
        public DoubleSliderPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
        }

        /// <summary>
        /// The digits shown after the point (at most 8); the slider moves in steps of the last.
        /// </summary>
        [PropertyControlProperty(DefaultValue = 2)]
        public int DecimalPlaces => Math.Clamp(GetControlPropertyValue(ControlInfoPropertyNames.DecimalPlaces, 2), 0, 8);

        [PropertyControlProperty(DefaultValue = 1.0)]
        public double SliderSmallChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderSmallChange, 1.0);

        [PropertyControlProperty(DefaultValue = 5.0)]
        public double SliderLargeChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderLargeChange, 5.0);

        [PropertyControlProperty(DefaultValue = 0.01)]
        public double UpDownIncrement => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrement, 0.01);

        /// <summary>
        /// A decimal-places setting of 12 arrives here as 8, and a negative one as 0, through the
        /// clamp in DecimalPlaces.
        /// </summary>
        protected override int GetDecimalPlaces() => this.DecimalPlaces;

        protected override double GetUpDownIncrement() => this.UpDownIncrement;

        protected override double GetSliderSmallChange() => this.SliderSmallChange;

        protected override double GetSliderLargeChange() => this.SliderLargeChange;

        protected override decimal ToDecimal(double value)
        {
            // The up-down box holds decimals; the widest ranges are cut to what it can show.
            return (decimal)Math.Clamp(value, -1e28, 1e28);
        }

        /// <summary>
        /// Converting back to double can drop digits beyond double's precision of about 15 to 17
        /// significant figures.
        /// </summary>
        protected override double FromDecimal(decimal value) => (double)value;
    }
}
