/*
 * Edits a three-component double vector with a ball for Y and Z and one slider row per component.
 * Each edit builds a whole new vector and passes it to SetPropertyValueFromUI;
 * OnUpdateFromProperty carries the property back out to the ball, the three slider rows and the
 * reset button. OnBallTiltChanged and OnUpdateFromProperty hold inverse mappings between Z and the
 * ball's distance, so changing one of them requires changing the other to match.
 */
using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using System;
using System.Drawing;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A three-component vector of angles in degrees, as the rotate/zoom effect's roll: X the
    /// turn in the picture's plane, Y the direction of the tilt's axis, Z the tilt. The ball
    /// shows the tilt as a point at angle Y (counterclockwise from the right) and at a distance
    /// from the centre that grows with Z from its minimum (centre) to its maximum (rim);
    /// dragging in it sets both. A slider with an up-down box sets each of X, Y and Z.
    /// </summary>
    [PropertyControlInfo(typeof(DoubleVector3Property), PropertyControlType.RollBallAndSliders, IsDefault = true)]
    internal sealed class DoubleVector3RollBallAndSlidersPropertyControl
        : LabeledPropertyControl<Vector3Double, DoubleVector3Property>
    {
        private readonly RollBall ball;
        private readonly ComponentSlider xSlider;
        private readonly ComponentSlider ySlider;
        private readonly ComponentSlider zSlider;
        private readonly PdnPushButton resetButton;

        public DoubleVector3RollBallAndSlidersPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Read once: the sliders are built with this count and do not follow later changes to
            // the setting.
            int decimalPlaces = this.DecimalPlaces;
            Vector3Double min = this.Property.MinValue;
            Vector3Double max = this.Property.MaxValue;

            this.ball = new RollBall { Name = "ball" };
            this.ball.TiltChanged += (s, e) => OnBallTiltChanged();
            this.Controls.Add(this.ball);

            this.xSlider = new ComponentSlider(this, "X", min.X, max.X, decimalPlaces, 1.0, 10.0, 1.0, true);
            this.ySlider = new ComponentSlider(this, "Y", min.Y, max.Y, decimalPlaces, 1.0, 10.0, 1.0, true);
            this.zSlider = new ComponentSlider(this, "Z", min.Z, max.Z, decimalPlaces, 1.0, 10.0, 1.0, true);
            // Each handler rebuilds the vector from the property's current value and replaces only
            // its own component, so the other two keep their latest values.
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
            // The ball's direction, which Atan2 gives between -180 and 180, is passed through
            // FitAngleToRange with Y's bounds.
            double direction = PropertyControlUtil.FitAngleToRange(this.ball.Direction, min.Y, max.Y);
            // Distance maps linearly onto Z's range: with Z from 0 to 90, a point halfway to the
            // rim gives 45.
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

            // The inverse of the mapping in OnBallTiltChanged: a Z of 45 in a range of 0 to 90
            // gives 0.5, and an empty range gives 0 to avoid dividing by zero.
            this.ball.SetTilt(value.Y, max.Z > min.Z ? (value.Z - min.Z) / (max.Z - min.Z) : 0.0);
            this.xSlider.SetValue(value.X);
            this.ySlider.SetValue(value.Y);
            this.zSlider.SetValue(value.Z);
            // Reset is offered only when the property is editable and differs from its default.
            this.resetButton.Enabled = !this.Property.ReadOnly && value != this.Property.DefaultValue;
        }

        protected override bool OnFirstSelect() => this.xSlider.Focus();

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            int ballSize = LogicalToDeviceUnits(100);
            int buttonSize = LogicalToDeviceUnits(23);
            // The ball is a 100-unit square at the top left and the 23-unit reset button sits at
            // the top right; the three slider rows follow below the ball, separated by padding.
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
            : DialControl
        {
            private double direction;
            private double distance;

            public event EventHandler? TiltChanged;

            public double Direction => this.direction;

            public double Distance => this.distance;

            public void SetTilt(double direction, double distance)
            {
                this.direction = direction;
                // A Z outside its range would give a distance below 0 or above 1; clamping keeps
                // the point inside the circle.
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

                // A small cross marks the centre; a line and a circle of 4 logical units mark the
                // point.
                g.DrawLine(pen, center.X - 2, center.Y, center.X + 2, center.Y);
                g.DrawLine(pen, center.X, center.Y - 2, center.X, center.Y + 2);
                g.DrawLine(pen, center, point);
                float r = LogicalToDeviceUnits(4);
                g.DrawEllipse(pen, point.X - r, point.Y - r, 2 * r, 2 * r);
            }

            protected override void TrackTo(Point pt)
            {
                double radius = (Math.Min(this.ClientSize.Width, this.ClientSize.Height) - 2) / 2.0;
                // A control too small to have a positive radius ignores the drag.
                if (radius <= 0)
                {
                    return;
                }

                double dx = pt.X - (this.ClientSize.Width / 2.0);
                double dy = (this.ClientSize.Height / 2.0) - pt.Y;
                // At the exact centre the angle is undefined, so the old direction is kept.
                this.direction = (dx == 0 && dy == 0) ? this.direction : Math.Atan2(dy, dx) * 180.0 / Math.PI;
                // Points beyond the rim stop at 1: with a radius of 49, a drag 98 pixels from the
                // centre gives 1, not 2.
                this.distance = Math.Min(1.0, Math.Sqrt((dx * dx) + (dy * dy)) / radius);
                Invalidate();
                // Raised only after both fields are set, because the handler reads Direction and
                // Distance.
                this.TiltChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
