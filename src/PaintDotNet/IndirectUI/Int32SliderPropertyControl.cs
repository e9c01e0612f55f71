/*
 * Gives the generic slider whole-number steps: no decimal places, increments read from the control
 * settings (small 1, large 5, up-down 1 by default), and plain conversion to and from decimal.
 */
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(Int32Property), PropertyControlType.Slider, IsDefault = true)]
    internal sealed class Int32SliderPropertyControl
        : SliderPropertyControl<int, Int32Property>
    {
        public Int32SliderPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
        }

        [PropertyControlProperty(DefaultValue = 1)]
        public int SliderSmallChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderSmallChange, 1);

        [PropertyControlProperty(DefaultValue = 5)]
        public int SliderLargeChange => GetControlPropertyValue(ControlInfoPropertyNames.SliderLargeChange, 5);

        [PropertyControlProperty(DefaultValue = 1)]
        public int UpDownIncrement => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrement, 1);

        protected override int GetDecimalPlaces() => 0;

        protected override double GetUpDownIncrement() => this.UpDownIncrement;

        protected override double GetSliderSmallChange() => this.SliderSmallChange;

        protected override double GetSliderLargeChange() => this.SliderLargeChange;

        protected override decimal ToDecimal(int value) => value;

        /// <summary>
        /// Math.Round on a decimal rounds a midpoint to even, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        protected override int FromDecimal(decimal value) => (int)Math.Round(value);
    }
}
