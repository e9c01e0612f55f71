/*
 * Edits a ManagedColorProperty through a hue/saturation wheel, vertical saturation, value and
 * alpha gradient sliders, red/green/blue/alpha numeric boxes, and a swatch that
 * OnPropertyValueChanged fills. Each user edit runs through SetPropertyValueFromHsv or
 * SetPropertyValueFromRgba, which push the new color into every other child control and write the
 * property. OnPropertyValueChanged takes the same path in the other direction when the property
 * changes. Two counters share the re-entrancy work: changingStack makes the handlers ignore change
 * events raised by the control's own updates, and inOnPropertyValueChanged stops the property from
 * being written back while it is being read. OnLayout places everything by hand: the numeric
 * column is right-aligned, and the wheel and sliders are centered in the space to its left.
 */
using PaintDotNet.Collections;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The attribute pairs this control with ManagedColorProperty and the ColorWheel control type.
    /// </summary>
    [PropertyControlInfo(typeof(ManagedColorProperty), PropertyControlType.ColorWheel)]
    internal sealed class ManagedColorWheelPropertyControl
        : PropertyControl<ManagedColor, ManagedColorProperty>
    {
        /// <summary>
        /// Nonzero while code is pushing values into child controls. Every handler acts only when
        /// it is zero, so programmatic sets of redNud.Value, slider values or the wheel color do
        /// not start another round of SetPropertyValueFromRgba. Without it, each set would re-enter
        /// and write the property from half-updated controls.
        /// </summary>
        private int changingStack = 0;

        private HeadingLabel header;
        private ColorWheelControl hsvColorWheel;
        private ColorGradientControl valueSlider;
        private ColorGradientControl saturationSlider;
        private ColorGradientControl alphaSlider;
        private ColorRectangleControl colorRectangle;
        private PdnLabel redLabel;
        private PdnNumericUpDown redNud;
        private PdnLabel greenLabel;
        private PdnNumericUpDown greenNud;
        private PdnLabel blueLabel;
        private PdnNumericUpDown blueNud;
        private PdnLabel alphaLabel;
        private PdnNumericUpDown alphaNud;
        private PdnPushButton resetButton;
        private PdnLabel description;

        public ManagedColorWheelPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Paired with ResumeLayout(false) at the end, so building and adding the children does
            // not run OnLayout repeatedly. Passing false also forces no immediate layout pass.
            SuspendLayout();

            this.header = new HeadingLabel();
            this.header.Name = "header";
            this.header.RightMargin = 0;
            this.header.Text = this.DisplayName;
            this.header.ShowLine = ShowHeaderLine;

            this.colorRectangle = new ColorRectangleControl();
            this.colorRectangle.Name = "colorRectangle";
            this.colorRectangle.TabStop = false;
            this.colorRectangle.TabIndex = 0;
            // The swatch is display-only. Its color is set only in OnPropertyValueChanged.
            this.colorRectangle.IsInteractive = false;

            this.hsvColorWheel = new ColorWheelControl();
            this.hsvColorWheel.Name = "hsvColorWheel";
            // The wheel carries hue and saturation in Color1. The handler takes the whole HSV
            // value from it.
            this.hsvColorWheel.Color1Changed += new EventHandler(this.OnHsvColorWheelColorChanged);
            this.hsvColorWheel.TabStop = false;
            this.hsvColorWheel.TabIndex = 1;

            this.saturationSlider = new ColorGradientControl();
            this.saturationSlider.Name = "saturationSlider";
            // The handlers treat slider values as 0-255 and convert them to the 0-100 HSV
            // percentages.
            this.saturationSlider.Orientation = Orientation.Vertical;
            this.saturationSlider.ValueChanged += new IndexEventHandler(this.OnSaturationSliderValueChanged);
            this.saturationSlider.TabStop = false;
            this.saturationSlider.TabIndex = 2;

            this.valueSlider = new ColorGradientControl();
            this.valueSlider.Name = "valueSlider";
            this.valueSlider.Orientation = Orientation.Vertical;
            this.valueSlider.ValueChanged += new IndexEventHandler(this.OnValueSliderValueChanged);
            this.valueSlider.TabStop = false;
            this.valueSlider.TabIndex = 3;

            this.alphaSlider = new ColorGradientControl();
            this.alphaSlider.Count = 1;
            this.alphaSlider.Name = "alphaSlider";
            // The gradient starts as transparent to white. SetPropertyValueFromRgba replaces
            // MaxColor with the current color made opaque.
            this.alphaSlider.MaxColor = SrgbColors.White;
            this.alphaSlider.MinColor = SrgbColors.Transparent;
            this.alphaSlider.Orientation = Orientation.Vertical;
            this.alphaSlider.ValueChanged += new IndexEventHandler(this.OnAlphaSliderValueChanged);
            // Visibility is decided again below, once ShowAlpha has been read.
            this.alphaSlider.Visible = false;
            this.alphaSlider.TabStop = false;
            this.alphaSlider.TabIndex = 4;

            this.redLabel = new PdnLabel();
            this.redLabel.Name = "redLabel";
            this.redLabel.AutoSize = true;
            this.redLabel.Text = PdnResources.GetString("ColorsForm.RedLabel.Text");

            this.redNud = new PdnNumericUpDown();
            this.redNud.Name = "redNud";
            // The 0-255 range matches a byte channel, so the (byte) casts in the handlers never
            // wrap values that come from these boxes.
            this.redNud.Minimum = 0;
            this.redNud.Maximum = 255;
            this.redNud.TextAlign = HorizontalAlignment.Right;
            this.redNud.ValueChanged += new EventHandler(this.OnRedNudValueChanged);
            this.redNud.TabIndex = 5;

            this.greenLabel = new PdnLabel();
            this.greenLabel.Name = "greenLabel";
            this.greenLabel.AutoSize = true;
            this.greenLabel.Text = PdnResources.GetString("ColorsForm.GreenLabel.Text");

            this.greenNud = new PdnNumericUpDown();
            this.greenNud.Name = "greenNud";
            this.greenNud.Minimum = 0;
            this.greenNud.Maximum = 255;
            this.greenNud.TextAlign = HorizontalAlignment.Right;
            this.greenNud.ValueChanged += new EventHandler(this.OnGreenNudValueChanged);
            this.greenNud.TabIndex = 6;

            this.blueLabel = new PdnLabel();
            this.blueLabel.Name = "blueLabel";
            this.blueLabel.AutoSize = true;
            this.blueLabel.Text = PdnResources.GetString("ColorsForm.BlueLabel.Text");

            this.blueNud = new PdnNumericUpDown();
            this.blueNud.Name = "blueNud";
            this.blueNud.Minimum = 0;
            this.blueNud.Maximum = 255;
            this.blueNud.TextAlign = HorizontalAlignment.Right;
            this.blueNud.ValueChanged += new EventHandler(this.OnBlueNudValueChanged);
            this.blueNud.TabIndex = 7;

            this.alphaLabel = new PdnLabel();
            this.alphaLabel.Name = "alphaLabel";
            this.alphaLabel.AutoSize = true;
            this.alphaLabel.Text = PdnResources.GetString("ColorsForm.AlphaLabel.Text");
            this.alphaLabel.Visible = false;

            this.alphaNud = new PdnNumericUpDown();
            this.alphaNud.Name = "alphaNud";
            this.alphaNud.Minimum = 0;
            this.alphaNud.Maximum = 255;
            this.alphaNud.TextAlign = HorizontalAlignment.Right;
            this.alphaNud.ValueChanged += new EventHandler(this.OnAlphaNudValueChanged);
            this.alphaNud.TabIndex = 7;
            this.alphaNud.Visible = false;

            this.resetButton = new PdnPushButton();
            this.resetButton.AutoSize = true;
            this.resetButton.Name = "resetButton";
            this.resetButton.Click += new EventHandler(this.OnResetButtonClick);
            this.resetButton.Image = UIImageResource.Get("Icons.ResetIcon").ScaledImage;
            this.resetButton.Width = 1;
            this.resetButton.Visible = ShowResetButton;
            ToolTip.SetToolTip(this.resetButton, PdnResources.GetString("Form.ResetButton.Text").RemoveMnemonic());
            this.resetButton.TabIndex = 8;

            this.description = new PdnLabel();
            this.description.Name = "description";
            this.description.Text = this.Description;

            // Turn off alpha controls if this property doesn't want alpha
            bool showAlpha = ShowAlpha;
            this.alphaSlider.Visible = showAlpha;
            this.alphaNud.Visible = showAlpha;
            this.alphaLabel.Visible = showAlpha;
            // AutoSize follows visibility, so hidden alpha controls do not size themselves.
            // OnLayout also forces them to zero size when alpha is hidden.
            this.alphaSlider.AutoSize = showAlpha;
            this.alphaNud.AutoSize = showAlpha;
            this.alphaLabel.AutoSize = showAlpha;

            Controls.AddRange(
                new Control[]
                {
                    header,
                    hsvColorWheel,
                    saturationSlider,
                    valueSlider,
                    alphaSlider,
                    colorRectangle,
                    redLabel,
                    redNud,
                    greenLabel,
                    greenNud,
                    blueLabel,
                    blueNud,
                    alphaLabel,
                    alphaNud,
                    resetButton,
                    description
                });

            ResumeLayout(false);
        }

        /// <summary>
        /// Read from the control properties on every access. The cast throws if the stored value is
        /// not a bool.
        /// </summary>
        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowHeaderLine => (bool)ControlInfo.ControlProperties[ControlInfoPropertyNames.ShowHeaderLine].Value;

        /// <summary>
        /// Only the Show mode exposes alpha. In any other mode, SetPropertyValueFromRgba forces
        /// alpha to 255 and the alpha controls stay hidden.
        /// </summary>
        private bool ShowAlpha => Property.AlphaMode == ManagedColorPropertyAlphaMode.Show;

        /// <summary>
        /// The getter reads alphaNud, which SetPropertyValueFromHsv uses to keep the current alpha
        /// while hue, saturation or value change.
        /// </summary>
        private byte Alpha
        {
            get
            {
                return (byte)this.alphaNud.Value;
            }

            // Setting either control raises its ValueChanged. When changingStack is zero, that
            // handler writes the property, so callers outside a guarded section also cause a
            // property write.
            set
            {
                this.alphaNud.Value = value;
                this.alphaSlider.Value = value;
                PerformLayout();
            }
        }

        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowResetButton => (bool)ControlInfo.ControlProperties[ControlInfoPropertyNames.ShowResetButton].Value;

        /// <summary>
        /// The default is assigned only when the comparison reports the values as different, so a
        /// click on an already-default color writes nothing.
        /// </summary>
        private void OnResetButtonClick(object sender, EventArgs e)
        {
            if (this.Property.Value != this.Property.DefaultValue)
            {
                this.Property.Value = this.Property.DefaultValue;
            }
        }

        /// <summary>
        /// Every handler follows the same pattern: act only when changingStack is zero, and raise
        /// it around the update so the cascade of child-control events it causes is ignored.
        /// </summary>
        private void OnHsvColorWheelColorChanged(object sender, EventArgs e)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                Int32HsvColor hsv = hsvColorWheel.Color1;
                SetPropertyValueFromHsv(hsv);

                --changingStack;
            }
        }

        private void OnValueSliderValueChanged(object sender, IndexEventArgs ce)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                Int32HsvColor hsv = hsvColorWheel.Color1;
                // Converts slider units to an integer percentage. For example, slider 128 gives
                // 12800 / 255 = 50. SetPropertyValueFromHsv then sets the slider back to 50 * 255
                // / 100 = 127.
                hsv.Value = ((this.valueSlider.Value * 100) / 255);
                SetPropertyValueFromHsv(hsv);

                --changingStack;
            }
        }

        private void OnAlphaSliderValueChanged(object sender, IndexEventArgs ce)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                // Red, green and blue come from the numeric boxes, which already mirror the
                // current color. Only alpha comes from the slider.
                SetPropertyValueFromRgba(
                    (int)redNud.Value,
                    (int)greenNud.Value,
                    (int)blueNud.Value,
                    this.alphaSlider.Value);

                --changingStack;
            }
        }

        private void OnSaturationSliderValueChanged(object sender, IndexEventArgs ce)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                Int32HsvColor hsv = hsvColorWheel.Color1;
                // Same scaling as the value slider: 255 maps to 100, 0 maps to 0, and 64 maps to
                // 6400 / 255 = 25.
                hsv.Saturation = ((this.saturationSlider.Value * 100) / 255);
                SetPropertyValueFromHsv(hsv);

                --changingStack;
            }
        }

        private void OnRedNudValueChanged(object sender, EventArgs e)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                // The edited channel is read from the sender. The other three come from their
                // boxes, so only one channel changes.
                SetPropertyValueFromRgba(
                    (int)((PdnNumericUpDown)sender).Value,
                    (int)this.greenNud.Value,
                    (int)this.blueNud.Value,
                    (byte)this.alphaNud.Value);

                --changingStack;
            }
        }

        private void OnGreenNudValueChanged(object sender, EventArgs e)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                SetPropertyValueFromRgba(
                    (int)this.redNud.Value,
                    (int)((PdnNumericUpDown)sender).Value,
                    (int)this.blueNud.Value,
                    (byte)this.alphaNud.Value);

                --changingStack;
            }
        }

        private void OnBlueNudValueChanged(object sender, EventArgs e)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                SetPropertyValueFromRgba(
                    (int)this.redNud.Value,
                    (int)this.greenNud.Value,
                    (int)((PdnNumericUpDown)sender).Value,
                    (byte)this.alphaNud.Value);

                --changingStack;
            }
        }

        private void OnAlphaNudValueChanged(object sender, EventArgs e)
        {
            if (changingStack == 0)
            {
                ++changingStack;

                SetPropertyValueFromRgba(
                    (int)this.redNud.Value,
                    (int)this.greenNud.Value,
                    (int)this.blueNud.Value,
                    (byte)((PdnNumericUpDown)sender).Value);

                --changingStack;
            }
        }

        /// <summary>
        /// Callers must pass values in 0-255: the (byte) casts wrap rather than clamp, so 256 would
        /// become 0. The method builds the color, mirrors it into the RGBA boxes and alpha slider,
        /// and writes the property unless a property-change notification is in progress. It then
        /// derives HSV for the wheel and the saturation and value sliders, and sets their
        /// gradients.
        /// </summary>
        private void SetPropertyValueFromRgba(int red, int green, int blue, int alpha)
        {
            ColorBgra32 color;
            if (ShowAlpha)
            {
                color = ColorBgra32.FromBgra((byte)blue, (byte)green, (byte)red, (byte)alpha);
            }
            else
            {
                // With alpha hidden, the color is always opaque, whatever alpha the caller passed.
                color = ColorBgra32.FromBgra((byte)blue, (byte)green, (byte)red, 255);
            }

            // The alpha slider fades from its transparent MinColor to the current color at full
            // opacity.
            alphaSlider.MaxColor = color with { A = 255 };

            // Each control is set only when its value differs, so unchanged controls raise no
            // ValueChanged events.
            if (redNud.Value != color.R)
            {
                redNud.Value = color.R;
            }

            if (greenNud.Value != color.G)
            {
                greenNud.Value = color.G;
            }

            if (blueNud.Value != color.B)
            {
                blueNud.Value = color.B;
            }

            if (alphaNud.Value != color.A)
            {
                alphaNud.Value = color.A;
            }

            if (alphaSlider.Value != color.A)
            {
                alphaSlider.Value = color.A;
            }

            // While OnPropertyValueChanged is reflecting the property into the UI, writing back is
            // skipped. Otherwise the property would be overwritten during its own change
            // notification with the 8-bit, possibly alpha-forced copy.
            if (inOnPropertyValueChanged == 0)
            {
                using (Property.InternalUseAsWritable())
                {
                    var colorRgba128 = (ColorRgba128Float)color;
                    // The existing ColorContext is kept. Only the color components are replaced,
                    // after widening the 8-bit color to float RGBA.
                    Property.Value = ManagedColor.Create(colorRgba128, Property.Value.ColorContext);
                }
            }

            // HSV is recomputed from 8-bit RGB. When called from SetPropertyValueFromHsv, this can
            // differ from the requested HSV; for a gray, RGB carries no hue at all. That caller
            // overwrites the wheel and sliders afterwards.
            var rgb = new Int32RgbColor(color.R, color.G, color.B);
            var hsv = rgb.ToHsv();

            this.hsvColorWheel.Color1 = hsv;

            // Percent to slider units. For example, Value 50 gives 50 * 255 / 100 = 127, and 100
            // gives 255.
            this.valueSlider.Value = hsv.Value * 255 / 100;
            this.saturationSlider.Value = hsv.Saturation * 255 / 100;

            // The value slider's gradient keeps the current hue and saturation and runs from Value
            // 0, which is black, to full Value.
            var valueSliderMinHsv = hsv;
            valueSliderMinHsv.Value = 0;

            var valueSliderMaxHsv = hsv;
            valueSliderMaxHsv.Value = 100;

            valueSlider.MinColor = valueSliderMinHsv.ToColorBgra32();
            valueSlider.MaxColor = valueSliderMaxHsv.ToColorBgra32();

            // The saturation slider's gradient runs from the unsaturated gray at the current value
            // to the fully saturated color at the current hue.
            var saturationSliderMinHsv = hsv;
            saturationSliderMinHsv.Saturation = 0;

            var saturationSliderMaxHsv = hsv;
            saturationSliderMaxHsv.Saturation = 100;

            saturationSlider.MinColor = saturationSliderMinHsv.ToColorBgra32();
            saturationSlider.MaxColor = saturationSliderMaxHsv.ToColorBgra32();

            this.QueueUpdate(ControlUpdateAction.Layout);
        }

        /// <summary>
        /// Converts to RGB and runs the RGB path with the alpha from alphaNud. It then restores the
        /// wheel and sliders to the exact HSV requested, because the RGB path recomputed them from
        /// rounded RGB. For example, dragging saturation to 0 on red gives gray RGB. Without the
        /// restore, the wheel would take whatever hue ToHsv reports for gray, and raising
        /// saturation again would no longer return to red, since the handlers read their base HSV
        /// from the wheel.
        /// </summary>
        private void SetPropertyValueFromHsv(Int32HsvColor hsv)
        {
            Int32RgbColor rgb = hsv.ToRgb();
            this.SetPropertyValueFromRgba(rgb.Red, rgb.Green, rgb.Blue, this.Alpha);

            if (this.hsvColorWheel.Color1 != hsv)
            {
                this.hsvColorWheel.Color1 = hsv;
            }

            if (this.valueSlider.Value != (hsv.Value * 255 / 100))
            {
                this.valueSlider.Value = (hsv.Value * 255 / 100);
            }

            if (this.saturationSlider.Value != (hsv.Saturation * 255 / 100))
            {
                this.saturationSlider.Value = (hsv.Saturation * 255 / 100);
            }

            // The gradients are rebuilt from the requested HSV, replacing the ones built from the
            // round-tripped RGB.
            Int32HsvColor valueSliderMinHsv = hsv;
            valueSliderMinHsv.Value = 0;
            Int32HsvColor valueSliderMaxHsv = hsv;
            valueSliderMaxHsv.Value = 100;
            this.valueSlider.MinColor = valueSliderMinHsv.ToColorBgra32();
            this.valueSlider.MaxColor = valueSliderMaxHsv.ToColorBgra32();

            Int32HsvColor saturationSliderMinHsv = hsv;
            saturationSliderMinHsv.Saturation = 0;
            Int32HsvColor saturationSliderMaxHsv = hsv;
            saturationSliderMaxHsv.Saturation = 100;
            this.saturationSlider.MinColor = saturationSliderMinHsv.ToColorBgra32();
            this.saturationSlider.MaxColor = saturationSliderMaxHsv.ToColorBgra32();

            this.QueueUpdate(ControlUpdateAction.Layout);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Both paddings are 4 DIPs scaled to pixels, so at 150% scale each is 6 px.
            int outerPadding = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            int innerPadding = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);

            Size clientSize = this.ClientSize;
            // The header spans the full width, with its height taken from its preferred size at
            // that width.
            header.SetBounds(0, 0, clientSize.Width, header.GetPreferredSize(new Size(clientSize.Width, 0)).Height);

            if (ShowResetButton)
            {
                resetButton.PerformLayout();
            }
            else
            {
                // A hidden reset button gets zero size, so its width cannot widen the numeric
                // column below.
                resetButton.Size = new Size(0, 0);
            }

            if (ShowAlpha)
            {
                alphaSlider.PerformLayout();
                alphaNud.PerformLayout();
                alphaLabel.PerformLayout();
            }
            else
            {
                alphaSlider.Size = new Size(0, 0);
                alphaNud.Size = new Size(0, 0);
                alphaLabel.Size = new Size(0, 0);
            }

            // The numeric column is at least 50 DIPs wide, or as wide as the reset button if that
            // is wider. At 150% scale that is 75 px unless the button exceeds it.
            int textBoxWidths = Math.Max(UIScaleFactor.Current.ConvertDipsToPixelsInt(50), resetButton.Width);

            redNud.PerformLayout();
            redNud.Width = textBoxWidths;
            // Each box is flush with the right edge, and the first row sits below the header. Its
            // label goes to the left with innerPadding between them and is centered vertically: a
            // box 23 px tall with a 15 px label gives a 4 px offset.
            redNud.Location = new Point(clientSize.Width - redNud.Width, header.Bottom + outerPadding);
            redLabel.PerformLayout();
            redLabel.Location = new Point(
                redNud.Left - redLabel.Width - innerPadding,
                redNud.Top + (redNud.Height - redLabel.Height) / 2);

            greenNud.PerformLayout();
            greenNud.Width = textBoxWidths;
            // Each following row starts below the taller of the previous box and its label, plus
            // outerPadding.
            greenNud.Location = new Point(clientSize.Width - greenNud.Width, Math.Max(redNud.Bottom, redLabel.Bottom) + outerPadding);
            greenLabel.PerformLayout();
            greenLabel.Location = new Point(
                greenNud.Left - greenLabel.Width - innerPadding,
                greenNud.Top + (greenNud.Height - greenLabel.Height) / 2);

            blueNud.PerformLayout();
            blueNud.Width = textBoxWidths;
            blueNud.Location = new Point(clientSize.Width - blueNud.Width, Math.Max(greenNud.Bottom, greenLabel.Bottom) + outerPadding);
            blueLabel.PerformLayout();
            blueLabel.Location = new Point(
                blueNud.Left - blueLabel.Width - innerPadding,
                blueNud.Top + (blueNud.Height - blueLabel.Height) / 2);

            alphaNud.PerformLayout();
            alphaNud.Width = textBoxWidths;
            alphaNud.Location = new Point(clientSize.Width - alphaNud.Width, Math.Max(blueNud.Bottom, blueLabel.Bottom) + outerPadding);
            alphaLabel.PerformLayout();
            alphaLabel.Location = new Point(
                alphaNud.Left - alphaLabel.Width - innerPadding,
                alphaNud.Top + (alphaNud.Height - alphaLabel.Height) / 2);

            // Now that we know where the text boxes are going to be, adjust the size and position of the reset button
            resetButton.Location = new Point(
                clientSize.Width - resetButton.Width,
                ShowAlpha ? Math.Max(alphaNud.Bottom, alphaLabel.Bottom) + outerPadding : Math.Max(blueNud.Bottom, blueLabel.Bottom) + outerPadding);

            resetButton.Width = Math.Max(resetButton.Width, textBoxWidths);

            // Now position the wheel and sliders
            int rightColumn = MathUtil.Min(redLabel.Left, greenLabel.Left, blueLabel.Left, alphaLabel.Left);
            // The wheel area spans from x = 0 to the leftmost label of the numeric column.
            int leftColumn = 0;
            int width = (rightColumn - leftColumn);

            colorRectangle.Top = header.Bottom + outerPadding;
            // The wheel starts right at the header bottom, without padding, and is made 2 DIPs
            // larger than the column height below.
            hsvColorWheel.Top = header.Bottom;
            // The wheel area reaches down to the last row of the right column: the blue row, the
            // alpha row if shown, or the reset button if shown, since that button is placed below
            // both.
            int wheelBottom = blueNud.Bottom;

            if (ShowAlpha)
            {
                wheelBottom = alphaNud.Bottom;
            }

            if (ShowResetButton)
            {
                wheelBottom = resetButton.Bottom;
            }

            // The column height drives the square wheel size and the slider heights. The sliders
            // lose outerPadding because they start that far below the header.
            int height = (wheelBottom - hsvColorWheel.Top);
            colorRectangle.Size = UIScaleFactor.Current.ConvertDipsToPixelsInt(new Size(28, 28));
            hsvColorWheel.Size = new Size(height + UIScaleFactor.Current.ConvertDipsToPixelsInt(2), height + UIScaleFactor.Current.ConvertDipsToPixelsInt(2));

            saturationSlider.Top = header.Bottom + outerPadding;
            saturationSlider.Size = new Size(UIScaleFactor.Current.ConvertDipsToPixelsInt(20), height - outerPadding);
            valueSlider.Top = header.Bottom + outerPadding;
            valueSlider.Size = new Size(UIScaleFactor.Current.ConvertDipsToPixelsInt(20), height - outerPadding);
            alphaSlider.Top = header.Bottom + outerPadding;
            alphaSlider.Size = new Size(UIScaleFactor.Current.ConvertDipsToPixelsInt(20), height - outerPadding);
            int totalControlWidth =
                colorRectangle.Width + innerPadding +
                hsvColorWheel.Width + innerPadding +
                saturationSlider.Width + innerPadding +
                valueSlider.Width + innerPadding +
                alphaSlider.Width;
            // Centers the row of controls in the wheel area. For example, a width of 300 with a
            // total of 240 gives left = 30. If the total exceeds the width, left goes negative and
            // the row starts past the left edge.
            int left = leftColumn + ((width - totalControlWidth) / 2);

            colorRectangle.Left = left;
            hsvColorWheel.Left = colorRectangle.Right + innerPadding;
            saturationSlider.Left = hsvColorWheel.Right + innerPadding;
            valueSlider.Left = saturationSlider.Right + innerPadding;
            alphaSlider.Left = valueSlider.Right + innerPadding;

            // The description sits below the wheel, with a 2 DIP gap only when it has text.
            description.Location = new Point(
                0,
                (string.IsNullOrEmpty(this.Description) ? 0 : UIScaleFactor.Current.ConvertDipsToPixelsInt(2)) + hsvColorWheel.Bottom);

            description.Width = clientSize.Width;
            // With no description text, the height is 0, so the control ends exactly at the wheel
            // bottom.
            description.Height = string.IsNullOrEmpty(this.Description) ? 0 : description.GetPreferredSize(new Size(clientSize.Width, 1)).Height;
            // The control's own height is set to fit its content. The width is kept as given.
            ClientSize = new Size(clientSize.Width, description.Bottom);

            base.OnLayout(e);
        }

        protected override void OnPropertyReadOnlyChanged()
        {
            // Every child is enabled or disabled together to follow the property's read-only
            // state. A layout update is then queued.
            header.Enabled = !Property.ReadOnly;
            hsvColorWheel.Enabled = !Property.ReadOnly;
            valueSlider.Enabled = !Property.ReadOnly;
            saturationSlider.Enabled = !Property.ReadOnly;
            alphaSlider.Enabled = !Property.ReadOnly;
            colorRectangle.Enabled = !Property.ReadOnly;
            redNud.Enabled = !Property.ReadOnly;
            redLabel.Enabled = !Property.ReadOnly;
            greenNud.Enabled = !Property.ReadOnly;
            greenLabel.Enabled = !Property.ReadOnly;
            blueNud.Enabled = !Property.ReadOnly;
            blueLabel.Enabled = !Property.ReadOnly;
            alphaNud.Enabled = !Property.ReadOnly;
            alphaLabel.Enabled = !Property.ReadOnly;
            resetButton.Enabled = !Property.ReadOnly;
            description.Enabled = !Property.ReadOnly;

            this.QueueUpdate(ControlUpdateAction.Layout);
        }

        /// <summary>
        /// Nonzero while OnPropertyValueChanged runs. SetPropertyValueFromRgba checks it to skip
        /// writing the property.
        /// </summary>
        private int inOnPropertyValueChanged = 0;
        protected override void OnPropertyValueChanged()
        {
            // Both counters rise. changingStack mutes the child-control handlers, and
            // inOnPropertyValueChanged blocks the property write. The finally block lowers them
            // even if reading the color throws; otherwise every later user edit would be ignored.
            ++inOnPropertyValueChanged;
            ++changingStack;

            try
            {
                // The property is read as 8-bit BGRA in its own color context. Alpha is passed
                // through even when hidden, and SetPropertyValueFromRgba then forces it to 255.
                ColorBgra32 color = Property.Value.GetBgra32(Property.Value.ColorContext);
                this.SetPropertyValueFromRgba(color.R, color.G, color.B, color.A);

                if (ShowAlpha)
                {
                    // The swatch shows transparency only when alpha is exposed. Otherwise it shows
                    // the color made opaque.
                    colorRectangle.RectangleColor = color;
                }
                else
                {
                    colorRectangle.RectangleColor = color with { A = 255 };
                }
            }
            finally
            {
                --changingStack;
                --inOnPropertyValueChanged;
            }
        }

        protected override bool OnFirstSelect()
        {
            // Initial focus goes to the red box, the first control in the numeric column.
            redNud.Select();
            return true;
        }
    }
}
