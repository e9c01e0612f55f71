using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// An angle in degrees: a dial whose hand points at the angle (counterclockwise from the
    /// right, as on the unit circle; dragging in it turns the hand) beside an up-down box. An
    /// angle from the dial is brought into the property's range by whole turns where it can be.
    /// </summary>
    [PropertyControlInfo(typeof(DoubleProperty), PropertyControlType.AngleChooser)]
    internal sealed class DoubleAngleChooserPropertyControl
        : LabeledPropertyControl<double, DoubleProperty>
    {
        private readonly AngleDial dial;
        private readonly PdnNumericUpDown upDown;

        public DoubleAngleChooserPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            this.dial = new AngleDial { Name = "dial" };
            this.upDown = PropertyControlUtil.CreateUpDown("upDown", this.Property.MinValue, this.Property.MaxValue, this.DecimalPlaces, this.UpDownIncrement);

            this.dial.AngleChanged += (s, e) => SetPropertyValueFromUI(PropertyControlUtil.FitAngleToRange(this.dial.Angle, this.Property.MinValue, this.Property.MaxValue));
            this.upDown.ValueChanged += (s, e) => SetPropertyValueFromUI((double)this.upDown.Value);
            this.Controls.Add(this.dial);
            this.Controls.Add(this.upDown);
            OnPropertyValueChanged();
        }

        [PropertyControlProperty(DefaultValue = 2)]
        public int DecimalPlaces => Math.Clamp(GetControlPropertyValue(ControlInfoPropertyNames.DecimalPlaces, 2), 0, 8);

        /// <summary>
        /// DoubleSliderPropertyControl declares this setting for a DoubleProperty too, and the
        /// property's control info holds one default for it, so both declare the same.
        /// </summary>
        [PropertyControlProperty(DefaultValue = 0.01)]
        public double UpDownIncrement => GetControlPropertyValue(ControlInfoPropertyNames.UpDownIncrement, 0.01);

        protected override void OnUpdateFromProperty()
        {
            this.dial.Angle = this.Property.Value;
            this.upDown.Value = Math.Clamp((decimal)Math.Clamp(this.Property.Value, -1e28, 1e28), this.upDown.Minimum, this.upDown.Maximum);
        }

        protected override bool OnFirstSelect() => this.upDown.Focus();

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            int dialSize = LogicalToDeviceUnits(64);
            this.dial.SetBounds(0, top, dialSize, dialSize);
            int upDownWidth = LogicalToDeviceUnits(70);
            this.upDown.SetBounds(Math.Max(dialSize + padding, width - upDownWidth), top, upDownWidth, this.upDown.PreferredHeight);
            return top + Math.Max(dialSize, this.upDown.PreferredHeight);
        }

        /// <summary>
        /// The dial: a circle with a hand at Angle (degrees, counterclockwise from the right).
        /// </summary>
        private sealed class AngleDial
            : DialControl
        {
            private double angle;

            public event EventHandler? AngleChanged;

            public double Angle
            {
                get => this.angle;

                set
                {
                    if (this.angle != value)
                    {
                        this.angle = value;
                        Invalidate();
                    }
                }
            }

            protected override void PaintDial(Graphics g, Pen pen, PointF center, int diameter)
            {
                double radians = this.angle * Math.PI / 180.0;
                PointF tip = new PointF(
                    center.X + (float)(Math.Cos(radians) * diameter / 2.0),
                    center.Y - (float)(Math.Sin(radians) * diameter / 2.0));

                g.DrawLine(pen, center, tip);
            }

            protected override void TrackTo(Point pt)
            {
                double dx = pt.X - (this.ClientSize.Width / 2.0);
                double dy = (this.ClientSize.Height / 2.0) - pt.Y;
                if (dx == 0 && dy == 0)
                {
                    return;
                }

                this.Angle = Math.Atan2(dy, dx) * 180.0 / Math.PI;
                this.AngleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
