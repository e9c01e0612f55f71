/*
 * Edits a colour packed into an integer as 0xRRGGBB. It offers a hue and saturation wheel, a
 * vertical brightness slider running 0..255, and an up-down box for each of red, green and blue. A
 * wheel or slider change joins the wheel's hue and saturation with the slider's brightness,
 * converts them to RGB and packs the result. An up-down change packs all three boxes.
 * OnUpdateFromProperty unpacks the value and refreshes every view, recolouring the slider's ends
 * for the current hue and saturation. HSV brightness runs 0..100 while the slider runs 0..255, so
 * values are rescaled in both directions.
 */
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using System;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A colour held in a whole number as 0xRRGGBB: the hue and saturation wheel, a slider for
    /// the brightness, a swatch of the colour and an up-down box for each of red, green and
    /// blue.
    /// </summary>
    [PropertyControlInfo(typeof(Int32Property), PropertyControlType.ColorWheel)]
    internal sealed class Int32ColorWheelPropertyControl
        : LabeledPropertyControl<int, Int32Property>
    {
        private readonly ColorRectangleControl swatch;
        private readonly ColorWheelControl wheel;
        private readonly ColorGradientControl valueSlider;
        private readonly PdnNumericUpDown[] channelUpDowns;
        private readonly PdnLabel[] channelLabels;

        public Int32ColorWheelPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.swatch = new ColorRectangleControl { Name = "swatch", TabStop = false, IsInteractive = false };
            this.wheel = new ColorWheelControl { Name = "wheel", TabStop = false };
            this.valueSlider = new ColorGradientControl { Name = "valueSlider", Orientation = Orientation.Vertical, TabStop = false };
            this.wheel.Color1Changed += (s, e) => OnHsvChanged();
            this.valueSlider.ValueChanged += (s, e) => OnHsvChanged();
            this.Controls.Add(this.swatch);
            this.Controls.Add(this.wheel);
            this.Controls.Add(this.valueSlider);

            string[] names = { "R", "G", "B" };
            this.channelUpDowns = new PdnNumericUpDown[names.Length];
            this.channelLabels = new PdnLabel[names.Length];
            for (int i = 0; i < names.Length; ++i)
            {
                this.channelLabels[i] = new PdnLabel { Name = names[i] + "Label", Text = names[i], AutoSize = true, UseMnemonic = false };
                this.channelUpDowns[i] = new PdnNumericUpDown { Name = names[i] + "UpDown", Minimum = 0, Maximum = 255, TextAlign = HorizontalAlignment.Right };
                // Every box reads all three channels, so changing one keeps the other two: R 255,
                // G 128, B 0 packs to 0xFF8000, which is 16744448.
                this.channelUpDowns[i].ValueChanged += (s, e) => SetPropertyValueFromUI(ToInt24((int)this.channelUpDowns[0].Value, (int)this.channelUpDowns[1].Value, (int)this.channelUpDowns[2].Value));
                this.Controls.Add(this.channelLabels[i]);
                this.Controls.Add(this.channelUpDowns[i]);
            }

            OnPropertyValueChanged();
        }

        /// <summary>
        /// Expects each channel in 0..255, which the up-down boxes enforce; the channels are
        /// shifted and OR-ed without masking.
        /// </summary>
        private static int ToInt24(int red, int green, int blue) => (red << 16) | (green << 8) | blue;

        private void OnHsvChanged()
        {
            Int32HsvColor hsv = this.wheel.Color1;
            // Integer rescale from 0..255 to 0..100: slider 128 gives 12800 / 255 = 50, and 255
            // gives 100.
            hsv.Value = this.valueSlider.Value * 100 / 255;
            Int32RgbColor rgb = hsv.ToRgb();
            SetPropertyValueFromUI(ToInt24(rgb.Red, rgb.Green, rgb.Blue));
        }

        protected override void OnUpdateFromProperty()
        {
            int value = this.Property.Value;
            // Masking keeps only the low 24 bits, so anything in the top byte is ignored.
            var rgb = new Int32RgbColor((value >> 16) & 0xff, (value >> 8) & 0xff, value & 0xff);
            Int32HsvColor hsv = rgb.ToHsv();

            // Arguments go blue, green, red, alpha; alpha 255 makes the swatch opaque.
            this.swatch.RectangleColor = ColorBgra32.FromBgra((byte)rgb.Blue, (byte)rgb.Green, (byte)rgb.Red, 255);
            this.wheel.Color1 = hsv;
            // The reverse rescale truncates: brightness 50 gives 12750 / 100 = 127, so slider 128
            // becomes 127 after a round trip.
            this.valueSlider.Value = hsv.Value * 255 / 100;
            // The gradient runs from this hue and saturation at zero brightness to full
            // brightness.
            this.valueSlider.MinColor = new Int32HsvColor(hsv.Hue, hsv.Saturation, 0).ToColorBgra32();
            this.valueSlider.MaxColor = new Int32HsvColor(hsv.Hue, hsv.Saturation, 100).ToColorBgra32();
            this.channelUpDowns[0].Value = rgb.Red;
            this.channelUpDowns[1].Value = rgb.Green;
            this.channelUpDowns[2].Value = rgb.Blue;
        }

        protected override bool OnFirstSelect() => this.channelUpDowns[0].Focus();

        /// <summary>
        /// Swatch, wheel and slider sit in one row, with the R, G and B rows in a column to their
        /// right. The larger of the wheel's bottom and the end of the last row is returned.
        /// </summary>
        protected override int OnLayoutBody(int top, int width, int padding)
        {
            int wheelSize = LogicalToDeviceUnits(128);
            int swatchSize = LogicalToDeviceUnits(40);
            int sliderWidth = LogicalToDeviceUnits(20);

            this.swatch.SetBounds(0, top, swatchSize, swatchSize);
            this.wheel.SetBounds(this.swatch.Right + padding, top, wheelSize, wheelSize);
            this.valueSlider.SetBounds(this.wheel.Right + padding, top, sliderWidth, wheelSize);

            int left = this.valueSlider.Right + (2 * padding);
            int labelWidth = LogicalToDeviceUnits(16);
            int upDownWidth = LogicalToDeviceUnits(56);
            int y = top;
            for (int i = 0; i < this.channelUpDowns.Length; ++i)
            {
                int height = this.channelUpDowns[i].PreferredHeight;
                // Each label is centred vertically on its up-down box.
                this.channelLabels[i].SetBounds(left, y + ((height - this.channelLabels[i].PreferredHeight) / 2), labelWidth, this.channelLabels[i].PreferredHeight);
                this.channelUpDowns[i].SetBounds(left + labelWidth + padding, y, upDownWidth, height);
                y += height + padding;
            }

            // y includes the padding after the last row.
            return Math.Max(top + wheelSize, y);
        }
    }
}
