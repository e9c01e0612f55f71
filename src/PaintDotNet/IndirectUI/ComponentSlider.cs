/*
 * Creates a label, a track bar and an up-down box inside an owner control, and reports edits from
 * either input control as one double event. Values come in through SetValue, which passes them
 * with both controls to PropertyControlUtil.ShowSliderValue. The owner places the row by calling
 * Layout, which returns the top for the next row.
 */
using PaintDotNet.Controls;
using System;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// One component of a vector: its name, a track bar and an up-down box over [min, max].
    /// The track bar works in steps of 10^-decimalPlaces.
    /// </summary>
    internal sealed class ComponentSlider
    {
        private readonly PdnLabel label;
        private readonly TrackBar slider;
        private readonly PdnNumericUpDown upDown;
        private readonly decimal scale;

        public ComponentSlider(Control owner, string name, double min, double max, int decimalPlaces, double smallChange, double largeChange, double upDownIncrement, bool showUpDown)
        {
            this.scale = PropertyControlUtil.SliderScale(decimalPlaces);
            this.label = new PdnLabel { Name = name + "Label", Text = name, AutoSize = true, UseMnemonic = false };
            this.slider = new TrackBar { Name = name + "Slider", AutoSize = false, TickStyle = TickStyle.None };
            this.upDown = PropertyControlUtil.CreateUpDown(name + "UpDown", min, max, decimalPlaces, upDownIncrement);
            this.upDown.Visible = showUpDown;

            // The track bar's range is taken from the up-down box's bounds, so both controls cover
            // the same interval.
            PropertyControlUtil.SetSliderRange(this.slider, this.upDown.Minimum, this.upDown.Maximum, smallChange, largeChange, this.scale);

            // The track bar reports an integer position, so it is divided by scale: a position of
            // 125 with a scale of 100 reports 1.25.
            this.slider.ValueChanged += (s, e) => this.ValueChanged?.Invoke(this, (double)(this.slider.Value / this.scale));
            this.upDown.ValueChanged += (s, e) => this.ValueChanged?.Invoke(this, (double)this.upDown.Value);

            owner.Controls.Add(this.label);
            owner.Controls.Add(this.slider);
            owner.Controls.Add(this.upDown);
        }

        public event EventHandler<double>? ValueChanged;

        public void SetValue(double value)
        {
            // Values beyond ±1e28 are clamped first because a larger double cannot be converted to
            // decimal.
            PropertyControlUtil.ShowSliderValue(this.slider, this.upDown, (decimal)Math.Clamp(value, -1e28, 1e28), this.scale);
        }

        public bool Focus() => this.slider.Focus();

        public int Layout(Control owner, int top, int width, int padding)
        {
            int labelWidth = owner.LogicalToDeviceUnits(16);
            int upDownWidth = this.upDown.Visible ? owner.LogicalToDeviceUnits(70) : 0;
            int height = Math.Max(this.slider.PreferredSize.Height, this.upDown.PreferredHeight);

            // The label is centred on the up-down box's height so its text lines up with the
            // box's.
            this.label.SetBounds(0, top + ((this.upDown.PreferredHeight - this.label.PreferredHeight) / 2), labelWidth, this.label.PreferredHeight);
            if (this.upDown.Visible)
            {
                this.upDown.SetBounds(width - upDownWidth, top, upDownWidth, this.upDown.PreferredHeight);
            }

            int sliderRight = this.upDown.Visible ? width - upDownWidth - padding : width;
            // The slider fills what the label and the up-down box leave: width 300 and padding 4
            // at 100% scale put the box at 230 and give the slider x 20 and width 206.
            this.slider.SetBounds(labelWidth + padding, top, Math.Max(0, sliderRight - labelWidth - padding), this.slider.PreferredSize.Height);
            return top + height;
        }
    }
}
