using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Windows.Forms;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The property controls of the control types that PropertyControlType names and that no
    /// other control class serves: a pan box with X and Y sliders for a two-component vector (an
    /// offset or a centre), a roll ball with sliders for a three-component one (the turn, tilt
    /// direction and tilt of a plane), a colour wheel for a colour packed in a whole number
    /// (0xRRGGBB), a button that draws a new random seed, and a push button that changes a
    /// number for the page that holds it.
    /// </summary>
    internal static class MorePropertyControls
    {
        /// <summary>
        /// One component of a vector: its name, a track bar and an up-down box over [min, max].
        /// The track bar works in steps of 10^-decimalPlaces.
        /// </summary>
        private sealed class ComponentSlider
        {
            private readonly Label label;
            private readonly TrackBar slider;
            private readonly NumericUpDown upDown;
            private readonly decimal scale;

            public ComponentSlider(Control owner, string name, double min, double max, int decimalPlaces, double smallChange, double largeChange, double upDownIncrement, bool showUpDown)
            {
                this.scale = StandardPropertyControls.SliderScale(decimalPlaces);
                this.label = new Label { Name = name + "Label", Text = name, AutoSize = true, UseMnemonic = false };
                this.slider = new TrackBar { Name = name + "Slider", AutoSize = false, TickStyle = TickStyle.None };
                this.upDown = StandardPropertyControls.CreateUpDown(name + "UpDown", min, max, decimalPlaces, upDownIncrement);
                this.upDown.Visible = showUpDown;

                StandardPropertyControls.SetSliderRange(this.slider, this.upDown.Minimum, this.upDown.Maximum, smallChange, largeChange, this.scale);

                this.slider.ValueChanged += (s, e) => this.ValueChanged?.Invoke(this, (double)(this.slider.Value / this.scale));
                this.upDown.ValueChanged += (s, e) => this.ValueChanged?.Invoke(this, (double)this.upDown.Value);

                owner.Controls.Add(this.label);
                owner.Controls.Add(this.slider);
                owner.Controls.Add(this.upDown);
            }

            public event EventHandler<double>? ValueChanged;

            public void SetValue(double value)
            {
                StandardPropertyControls.ShowSliderValue(this.slider, this.upDown, (decimal)Math.Clamp(value, -1e28, 1e28), this.scale);
            }

            public bool Focus() => this.slider.Focus();

            public int Layout(Control owner, int top, int width, int padding)
            {
                int labelWidth = owner.LogicalToDeviceUnits(16);
                int upDownWidth = this.upDown.Visible ? owner.LogicalToDeviceUnits(70) : 0;
                int height = Math.Max(this.slider.PreferredSize.Height, this.upDown.PreferredHeight);

                this.label.SetBounds(0, top + ((this.upDown.PreferredHeight - this.label.PreferredHeight) / 2), labelWidth, this.label.PreferredHeight);
                if (this.upDown.Visible)
                {
                    this.upDown.SetBounds(width - upDownWidth, top, upDownWidth, this.upDown.PreferredHeight);
                }

                int sliderRight = this.upDown.Visible ? width - upDownWidth - padding : width;
                this.slider.SetBounds(labelWidth + padding, top, Math.Max(0, sliderRight - labelWidth - padding), this.slider.PreferredSize.Height);
                return top + height;
            }
        }

        /// <summary>
        /// The image that a control draws under its pan box or ball (the StaticImageUnderlay
        /// setting: a bitmap source, such as the effect's source bitmap, or an image).
        /// </summary>
        private static Image? CreateUnderlay(PropertyControlInfo controlInfo)
        {
            object? underlay = controlInfo.ControlProperties[ControlInfoPropertyNames.StaticImageUnderlay.ToString()]?.Value;

            return underlay switch
            {
                IBitmapSource bitmapSource => bitmapSource.ToGdipBitmap(),
                Image image => (Image)image.Clone(),
                _ => null,
            };
        }

        /// <summary>
        /// A two-component vector: a box that shows the underlay image (when the dialog gives one)
        /// with a cross at the value, where -1 and +1 are the image's edges and 0 its centre
        /// (clicking or dragging in the box moves it), and a slider with an up-down box for each
        /// of X and Y, and a button that puts the default value back.
        /// </summary>
        [PropertyControlInfo(typeof(DoubleVectorProperty), PropertyControlType.PanAndSlider, IsDefault = true)]
        public sealed class DoubleVectorPanAndSliderPropertyControl
            : StandardPropertyControls.LabeledPropertyControl<Vector2Double, DoubleVectorProperty>
        {
            private readonly PanBox panBox;
            private readonly ComponentSlider xSlider;
            private readonly ComponentSlider ySlider;
            private readonly Button resetButton;

            public DoubleVectorPanAndSliderPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                int decimalPlaces = this.DecimalPlaces;
                bool showUpDown = this.ShowUpDown && this.ShowUpDownControl;

                this.panBox = new PanBox { Name = "panBox", Underlay = CreateUnderlay(propInfo) };
                this.panBox.PositionChanged += (s, e) => SetPropertyValueFromUI(Clamp(this.panBox.Position));
                this.Controls.Add(this.panBox);

                this.xSlider = new ComponentSlider(this, "X", this.Property.MinValue.X, this.Property.MaxValue.X, decimalPlaces, this.SliderSmallChangeX, this.SliderLargeChangeX, this.UpDownIncrementX, showUpDown);
                this.ySlider = new ComponentSlider(this, "Y", this.Property.MinValue.Y, this.Property.MaxValue.Y, decimalPlaces, this.SliderSmallChangeY, this.SliderLargeChangeY, this.UpDownIncrementY, showUpDown);
                this.xSlider.ValueChanged += (s, x) => SetPropertyValueFromUI(new Vector2Double(x, this.Property.Value.Y));
                this.ySlider.ValueChanged += (s, y) => SetPropertyValueFromUI(new Vector2Double(this.Property.Value.X, y));

                this.resetButton = AddResetButton(this.ShowResetButton);

                OnPropertyValueChanged();
            }

            [PropertyControlProperty(DefaultValue = 2)]
            public int DecimalPlaces => Math.Clamp(GetControlPropertyValue(ControlInfoPropertyNames.DecimalPlaces, 2), 0, 8);

            /// <summary>
            /// The up-down boxes show when both this and ShowUpDownControl are true (effects set
            /// either name).
            /// </summary>
            [PropertyControlProperty(DefaultValue = true)]
            public bool ShowUpDown => GetControlPropertyValue(ControlInfoPropertyNames.ShowUpDown, true);

            [PropertyControlProperty(DefaultValue = true)]
            public bool ShowUpDownControl => GetControlPropertyValue(ControlInfoPropertyNames.ShowUpDownControl, true);

            [PropertyControlProperty(DefaultValue = true)]
            public bool ShowResetButton => GetControlPropertyValue(ControlInfoPropertyNames.ShowResetButton, true);

            [PropertyControlProperty(DefaultValue = 0.05)]
            public double SliderSmallChangeX => GetControlPropertyValue(ControlInfoPropertyNames.SliderSmallChangeX, 0.05);

            [PropertyControlProperty(DefaultValue = 0.25)]
            public double SliderLargeChangeX => GetControlPropertyValue(ControlInfoPropertyNames.SliderLargeChangeX, 0.25);

            [PropertyControlProperty(DefaultValue = 0.01)]
            public double UpDownIncrementX => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrementX, 0.01);

            [PropertyControlProperty(DefaultValue = 0.05)]
            public double SliderSmallChangeY => GetControlPropertyValue(ControlInfoPropertyNames.SliderSmallChangeY, 0.05);

            [PropertyControlProperty(DefaultValue = 0.25)]
            public double SliderLargeChangeY => GetControlPropertyValue(ControlInfoPropertyNames.SliderLargeChangeY, 0.25);

            [PropertyControlProperty(DefaultValue = 0.01)]
            public double UpDownIncrementY => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrementY, 0.01);

            private Vector2Double Clamp(Vector2Double value)
            {
                return new Vector2Double(
                    Math.Clamp(value.X, this.Property.MinValue.X, this.Property.MaxValue.X),
                    Math.Clamp(value.Y, this.Property.MinValue.Y, this.Property.MaxValue.Y));
            }

            protected override void OnUpdateFromProperty()
            {
                Vector2Double value = this.Property.Value;
                this.panBox.Position = value;
                this.xSlider.SetValue(value.X);
                this.ySlider.SetValue(value.Y);
                this.resetButton.Enabled = !this.Property.ReadOnly && value != this.Property.DefaultValue;
            }

            protected override bool OnFirstSelect() => this.xSlider.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int boxHeight = LogicalToDeviceUnits(140);
                int buttonSize = LogicalToDeviceUnits(23);
                this.panBox.SetBounds(0, top, Math.Max(0, this.resetButton.Visible ? width - buttonSize - padding : width), boxHeight);
                this.resetButton.SetBounds(width - buttonSize, top, buttonSize, buttonSize);

                int y = this.panBox.Bottom + padding;
                y = this.xSlider.Layout(this, y, width, padding) + padding;
                return this.ySlider.Layout(this, y, width, padding);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.panBox.Underlay?.Dispose();
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// The box: the underlay fitted into it, keeping its shape, and a cross at Position
            /// (-1 to +1 across the image; a value beyond that is drawn at the edge).
            /// </summary>
            private sealed class PanBox
                : StandardPropertyControls.TrackingControl
            {
                private Vector2Double position;

                public event EventHandler? PositionChanged;

                public Image? Underlay { get; set; }

                public Vector2Double Position
                {
                    get => this.position;

                    set
                    {
                        if (this.position != value)
                        {
                            this.position = value;
                            Invalidate();
                        }
                    }
                }

                /// <summary>
                /// Where the image is drawn: the underlay's shape fitted into the client area, or
                /// the whole area when there is no underlay.
                /// </summary>
                private RectangleF GetImageBounds()
                {
                    var client = new RectangleF(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
                    if (this.Underlay is null || this.Underlay.Width <= 0 || this.Underlay.Height <= 0 || client.Width <= 0 || client.Height <= 0)
                    {
                        return client;
                    }

                    float scale = Math.Min(client.Width / this.Underlay.Width, client.Height / this.Underlay.Height);
                    float width = this.Underlay.Width * scale;
                    float height = this.Underlay.Height * scale;
                    return new RectangleF((client.Width - width) / 2, (client.Height - height) / 2, width, height);
                }

                protected override void OnPaint(PaintEventArgs e)
                {
                    base.OnPaint(e);
                    Graphics g = e.Graphics;
                    RectangleF bounds = GetImageBounds();

                    using (var background = new SolidBrush(SystemColors.ControlDark))
                    {
                        g.FillRectangle(background, this.ClientRectangle);
                    }

                    if (this.Underlay is not null)
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                        g.DrawImage(this.Underlay, bounds);
                    }

                    float x = bounds.Left + ((float)(Math.Clamp(this.position.X, -1.0, 1.0) + 1.0) * bounds.Width / 2);
                    float y = bounds.Top + ((float)(Math.Clamp(this.position.Y, -1.0, 1.0) + 1.0) * bounds.Height / 2);
                    float r = LogicalToDeviceUnits(6);

                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    using var outer = new Pen(Color.Black, 3);
                    using var inner = new Pen(this.Enabled ? Color.White : SystemColors.GrayText, 1);
                    foreach (Pen pen in new[] { outer, inner })
                    {
                        g.DrawEllipse(pen, x - r, y - r, 2 * r, 2 * r);
                        g.DrawLine(pen, x - (2 * r), y, x - r, y);
                        g.DrawLine(pen, x + r, y, x + (2 * r), y);
                        g.DrawLine(pen, x, y - (2 * r), x, y - r);
                        g.DrawLine(pen, x, y + r, x, y + (2 * r));
                    }

                    g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
                }

                protected override void TrackTo(Point pt)
                {
                    RectangleF bounds = GetImageBounds();
                    if (bounds.Width <= 0 || bounds.Height <= 0)
                    {
                        return;
                    }

                    this.Position = new Vector2Double(
                        (2.0 * (pt.X - bounds.Left) / bounds.Width) - 1.0,
                        (2.0 * (pt.Y - bounds.Top) / bounds.Height) - 1.0);
                    this.PositionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A three-component vector of angles in degrees, as the rotate/zoom effect's roll: X the
        /// turn in the picture's plane, Y the direction of the tilt's axis, Z the tilt. The ball
        /// shows the tilt as a point at angle Y (counterclockwise from the right) and at a distance
        /// from the centre that grows with Z from its minimum (centre) to its maximum (rim);
        /// dragging in it sets both. A slider with an up-down box sets each of X, Y and Z.
        /// </summary>
        [PropertyControlInfo(typeof(DoubleVector3Property), PropertyControlType.RollBallAndSliders, IsDefault = true)]
        public sealed class DoubleVector3RollBallAndSlidersPropertyControl
            : StandardPropertyControls.LabeledPropertyControl<Vector3Double, DoubleVector3Property>
        {
            private readonly RollBall ball;
            private readonly ComponentSlider xSlider;
            private readonly ComponentSlider ySlider;
            private readonly ComponentSlider zSlider;
            private readonly Button resetButton;

            public DoubleVector3RollBallAndSlidersPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                int decimalPlaces = this.DecimalPlaces;
                Vector3Double min = this.Property.MinValue;
                Vector3Double max = this.Property.MaxValue;

                this.ball = new RollBall { Name = "ball" };
                this.ball.TiltChanged += (s, e) => OnBallTiltChanged();
                this.Controls.Add(this.ball);

                this.xSlider = new ComponentSlider(this, "X", min.X, max.X, decimalPlaces, 1.0, 10.0, 1.0, true);
                this.ySlider = new ComponentSlider(this, "Y", min.Y, max.Y, decimalPlaces, 1.0, 10.0, 1.0, true);
                this.zSlider = new ComponentSlider(this, "Z", min.Z, max.Z, decimalPlaces, 1.0, 10.0, 1.0, true);
                this.xSlider.ValueChanged += (s, x) => SetPropertyValueFromUI(new Vector3Double(x, this.Property.Value.Y, this.Property.Value.Z));
                this.ySlider.ValueChanged += (s, y) => SetPropertyValueFromUI(new Vector3Double(this.Property.Value.X, y, this.Property.Value.Z));
                this.zSlider.ValueChanged += (s, z) => SetPropertyValueFromUI(new Vector3Double(this.Property.Value.X, this.Property.Value.Y, z));

                this.resetButton = AddResetButton(true);

                OnPropertyValueChanged();
            }

            [PropertyControlProperty(DefaultValue = 2)]
            public int DecimalPlaces => Math.Clamp(GetControlPropertyValue(ControlInfoPropertyNames.DecimalPlaces, 2), 0, 8);

            private void OnBallTiltChanged()
            {
                Vector3Double min = this.Property.MinValue;
                Vector3Double max = this.Property.MaxValue;
                double direction = StandardPropertyControls.FitAngleToRange(this.ball.Direction, min.Y, max.Y);
                double tilt = min.Z + (this.ball.Distance * (max.Z - min.Z));
                SetPropertyValueFromUI(new Vector3Double(
                    this.Property.Value.X,
                    direction,
                    Math.Clamp(tilt, min.Z, max.Z)));
            }

            protected override void OnUpdateFromProperty()
            {
                Vector3Double value = this.Property.Value;
                Vector3Double min = this.Property.MinValue;
                Vector3Double max = this.Property.MaxValue;

                this.ball.SetTilt(value.Y, max.Z > min.Z ? (value.Z - min.Z) / (max.Z - min.Z) : 0.0);
                this.xSlider.SetValue(value.X);
                this.ySlider.SetValue(value.Y);
                this.zSlider.SetValue(value.Z);
                this.resetButton.Enabled = !this.Property.ReadOnly && value != this.Property.DefaultValue;
            }

            protected override bool OnFirstSelect() => this.xSlider.Focus();

            protected override int OnLayoutBody(int top, int width, int padding)
            {
                int ballSize = LogicalToDeviceUnits(100);
                int buttonSize = LogicalToDeviceUnits(23);
                this.ball.SetBounds(0, top, ballSize, ballSize);
                this.resetButton.SetBounds(width - buttonSize, top, buttonSize, buttonSize);

                int y = this.ball.Bottom + padding;
                y = this.xSlider.Layout(this, y, width, padding) + padding;
                y = this.ySlider.Layout(this, y, width, padding) + padding;
                return this.zSlider.Layout(this, y, width, padding);
            }

            /// <summary>
            /// The ball: a circle with a point at Direction (degrees, counterclockwise from the
            /// right) and Distance (0 the centre, 1 the rim).
            /// </summary>
            private sealed class RollBall
                : StandardPropertyControls.DialControl
            {
                private double direction;
                private double distance;

                public event EventHandler? TiltChanged;

                public double Direction => this.direction;

                public double Distance => this.distance;

                public void SetTilt(double direction, double distance)
                {
                    this.direction = direction;
                    this.distance = Math.Clamp(distance, 0.0, 1.0);
                    Invalidate();
                }

                protected override void PaintDial(Graphics g, Pen pen, PointF center, int diameter)
                {
                    double radians = this.direction * Math.PI / 180.0;
                    float radius = (float)(this.distance * diameter / 2.0);
                    PointF point = new PointF(
                        center.X + (float)(Math.Cos(radians) * radius),
                        center.Y - (float)(Math.Sin(radians) * radius));

                    g.DrawLine(pen, center.X - 2, center.Y, center.X + 2, center.Y);
                    g.DrawLine(pen, center.X, center.Y - 2, center.X, center.Y + 2);
                    g.DrawLine(pen, center, point);
                    float r = LogicalToDeviceUnits(4);
                    g.DrawEllipse(pen, point.X - r, point.Y - r, 2 * r, 2 * r);
                }

                protected override void TrackTo(Point pt)
                {
                    double radius = (Math.Min(this.ClientSize.Width, this.ClientSize.Height) - 2) / 2.0;
                    if (radius <= 0)
                    {
                        return;
                    }

                    double dx = pt.X - (this.ClientSize.Width / 2.0);
                    double dy = (this.ClientSize.Height / 2.0) - pt.Y;
                    this.direction = (dx == 0 && dy == 0) ? this.direction : Math.Atan2(dy, dx) * 180.0 / Math.PI;
                    this.distance = Math.Min(1.0, Math.Sqrt((dx * dx) + (dy * dy)) / radius);
                    Invalidate();
                    this.TiltChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A colour held in a whole number as 0xRRGGBB: the hue and saturation wheel, a slider for
        /// the brightness, a swatch of the colour and an up-down box for each of red, green and
        /// blue.
        /// </summary>
        [PropertyControlInfo(typeof(Int32Property), PropertyControlType.ColorWheel)]
        public sealed class Int32ColorWheelPropertyControl
            : StandardPropertyControls.LabeledPropertyControl<int, Int32Property>
        {
            private readonly PaintDotNet.Controls.ColorRectangleControl swatch;
            private readonly PaintDotNet.Controls.ColorWheelControl wheel;
            private readonly PaintDotNet.Controls.ColorGradientControl valueSlider;
            private readonly NumericUpDown[] channelUpDowns;
            private readonly Label[] channelLabels;

            public Int32ColorWheelPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                this.swatch = new PaintDotNet.Controls.ColorRectangleControl { Name = "swatch", TabStop = false, IsInteractive = false };
                this.wheel = new PaintDotNet.Controls.ColorWheelControl { Name = "wheel", TabStop = false };
                this.valueSlider = new PaintDotNet.Controls.ColorGradientControl { Name = "valueSlider", Orientation = Orientation.Vertical, TabStop = false };
                this.wheel.Color1Changed += (s, e) => OnHsvChanged();
                this.valueSlider.ValueChanged += (s, e) => OnHsvChanged();
                this.Controls.Add(this.swatch);
                this.Controls.Add(this.wheel);
                this.Controls.Add(this.valueSlider);

                string[] names = { "R", "G", "B" };
                this.channelUpDowns = new NumericUpDown[names.Length];
                this.channelLabels = new Label[names.Length];
                for (int i = 0; i < names.Length; ++i)
                {
                    this.channelLabels[i] = new Label { Name = names[i] + "Label", Text = names[i], AutoSize = true, UseMnemonic = false };
                    this.channelUpDowns[i] = new NumericUpDown { Name = names[i] + "UpDown", Minimum = 0, Maximum = 255, TextAlign = HorizontalAlignment.Right };
                    this.channelUpDowns[i].ValueChanged += (s, e) => SetPropertyValueFromUI(ToInt24((int)this.channelUpDowns[0].Value, (int)this.channelUpDowns[1].Value, (int)this.channelUpDowns[2].Value));
                    this.Controls.Add(this.channelLabels[i]);
                    this.Controls.Add(this.channelUpDowns[i]);
                }

                OnPropertyValueChanged();
            }

            private static int ToInt24(int red, int green, int blue) => (red << 16) | (green << 8) | blue;

            private void OnHsvChanged()
            {
                Int32HsvColor hsv = this.wheel.Color1;
                hsv.Value = this.valueSlider.Value * 100 / 255;
                Int32RgbColor rgb = hsv.ToRgb();
                SetPropertyValueFromUI(ToInt24(rgb.Red, rgb.Green, rgb.Blue));
            }

            protected override void OnUpdateFromProperty()
            {
                int value = this.Property.Value;
                var rgb = new Int32RgbColor((value >> 16) & 0xff, (value >> 8) & 0xff, value & 0xff);
                Int32HsvColor hsv = rgb.ToHsv();

                this.swatch.RectangleColor = ColorBgra32.FromBgra((byte)rgb.Blue, (byte)rgb.Green, (byte)rgb.Red, 255);
                this.wheel.Color1 = hsv;
                this.valueSlider.Value = hsv.Value * 255 / 100;
                this.valueSlider.MinColor = new Int32HsvColor(hsv.Hue, hsv.Saturation, 0).ToColorBgra32();
                this.valueSlider.MaxColor = new Int32HsvColor(hsv.Hue, hsv.Saturation, 100).ToColorBgra32();
                this.channelUpDowns[0].Value = rgb.Red;
                this.channelUpDowns[1].Value = rgb.Green;
                this.channelUpDowns[2].Value = rgb.Blue;
            }

            protected override bool OnFirstSelect() => this.channelUpDowns[0].Focus();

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
                    this.channelLabels[i].SetBounds(left, y + ((height - this.channelLabels[i].PreferredHeight) / 2), labelWidth, this.channelLabels[i].PreferredHeight);
                    this.channelUpDowns[i].SetBounds(left + labelWidth + padding, y, upDownWidth, height);
                    y += height + padding;
                }

                return Math.Max(top + wheelSize, y);
            }
        }

        /// <summary>
        /// A button that draws a new random value within the property's range (another than the
        /// one it holds, where the range has another): the "randomize" button of the effects that
        /// scatter from a seed. The button shows ButtonText, or else the Description.
        /// </summary>
        [PropertyControlInfo(typeof(Int32Property), PropertyControlType.EntropyControl)]
        public sealed class Int32EntropyPropertyControl
            : StandardPropertyControls.Int32ButtonControlBase
        {
            public Int32EntropyPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                UpdateButtonText();
            }

            protected override void OnButtonClick() => SetPropertyValueFromUI(NextSeed(this.Property.Value, this.Property.MinValue, this.Property.MaxValue, Random.Shared));

            protected override bool ShowDescriptionBelow => this.ButtonText.Length > 0;

            /// <summary>
            /// A value drawn in [min, max] other than current, unless the range holds no other.
            /// </summary>
            internal static int NextSeed(int current, int min, int max, Random random)
            {
                if (min >= max)
                {
                    return min;
                }

                int next = (int)random.NextInt64(min, (long)max + 1);
                return next != current ? next : (next == max ? min : next + 1);
            }

            private void UpdateButtonText()
            {
                SetButtonText(this.ButtonText.Length > 0 ? this.ButtonText : this.Description);
            }

            protected override void OnDescriptionChanged()
            {
                UpdateButtonText();
                base.OnDescriptionChanged();
            }
        }
        /// <summary>
        /// A push button showing ButtonText: each press changes the value (one more, back to the
        /// minimum past the maximum), so that the page that holds the property acts on its
        /// change (copying a text, opening a system page).
        /// </summary>
        [PropertyControlInfo(typeof(Int32Property), PropertyControlType.Button)]
        public sealed class Int32ButtonPropertyControl
            : StandardPropertyControls.Int32ButtonControlBase
        {
            public Int32ButtonPropertyControl(PropertyControlInfo propInfo)
                : base(propInfo)
            {
                SetButtonText(this.ButtonText);
            }

            protected override void OnButtonClick() => IncrementValue();
        }
    }
}
