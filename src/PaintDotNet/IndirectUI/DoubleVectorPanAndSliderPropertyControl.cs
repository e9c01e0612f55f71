/*
 * Edits a two-component double vector through three linked views: a pan box that shows an optional
 * underlay image, and one slider row each for X and Y. A change in any view becomes a whole new
 * vector that goes through SetPropertyValueFromUI. The pan box's point is first clamped to the
 * property's range, and each slider replaces only its own component. OnUpdateFromProperty pushes
 * the property value back into all three views and sets whether the reset button is enabled. The
 * underlay bitmap is made once in the constructor and disposed with the control.
 */
using PaintDotNet.Controls;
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
    /// A two-component vector: a box that shows the underlay image (when the dialog gives one)
    /// with a cross at the value, where -1 and +1 are the image's edges and 0 its centre
    /// (clicking or dragging in the box moves it), and a slider with an up-down box for each
    /// of X and Y, and a button that puts the default value back.
    /// </summary>
    [PropertyControlInfo(typeof(DoubleVectorProperty), PropertyControlType.PanAndSlider, IsDefault = true)]
    internal sealed class DoubleVectorPanAndSliderPropertyControl
        : LabeledPropertyControl<Vector2Double, DoubleVectorProperty>
    {
        /// <summary>
        /// Its Position holds the property value itself, not a clamped copy; only drawing limits it
        /// to the -1..+1 image area.
        /// </summary>
        private readonly PanBox panBox;
        private readonly ComponentSlider xSlider;
        private readonly ComponentSlider ySlider;
        private readonly PdnPushButton resetButton;

        public DoubleVectorPanAndSliderPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            int decimalPlaces = this.DecimalPlaces;
            // Either setting being false hides the up-down boxes on both rows.
            bool showUpDown = this.ShowUpDown && this.ShowUpDownControl;

            // The underlay is this control's own bitmap (converted or cloned in CreateUnderlay)
            // and is disposed in Dispose.
            this.panBox = new PanBox { Name = "panBox", Underlay = CreateUnderlay(propInfo) };
            // A drag can go past the image's edges and give components beyond ±1, so the point is
            // clamped to MinValue..MaxValue before it is written; with X limited to -1..1, a point
            // left of the image that maps to -1.4 is stored as -1.
            this.panBox.PositionChanged += (s, e) => SetPropertyValueFromUI(Clamp(this.panBox.Position));
            this.Controls.Add(this.panBox);

            this.xSlider = new ComponentSlider(this, "X", this.Property.MinValue.X, this.Property.MaxValue.X, decimalPlaces, this.SliderSmallChangeX, this.SliderLargeChangeX, this.UpDownIncrementX, showUpDown);
            this.ySlider = new ComponentSlider(this, "Y", this.Property.MinValue.Y, this.Property.MaxValue.Y, decimalPlaces, this.SliderSmallChangeY, this.SliderLargeChangeY, this.UpDownIncrementY, showUpDown);
            // Each slider writes only its own component and takes the other from the current
            // property value, not from the other slider.
            this.xSlider.ValueChanged += (s, x) => SetPropertyValueFromUI(new Vector2Double(x, this.Property.Value.Y));
            this.ySlider.ValueChanged += (s, y) => SetPropertyValueFromUI(new Vector2Double(this.Property.Value.X, y));

            this.resetButton = AddResetButton(this.ShowResetButton);

            // Left until every view and the reset button exist, so the first refresh can reach all
            // of them.
            OnPropertyValueChanged();
        }

        /// <summary>
        /// Values outside 0..8 are pulled in: 12 becomes 8 and -1 becomes 0.
        /// </summary>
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

        /// <summary>
        /// The image drawn under the pan box (the StaticImageUnderlay setting: a bitmap source,
        /// such as the effect's source bitmap, or an image).
        /// </summary>
        private static Image? CreateUnderlay(PropertyControlInfo controlInfo)
        {
            // A missing or null setting gives null here, which the switch turns into no underlay.
            object? underlay = controlInfo.ControlProperties[ControlInfoPropertyNames.StaticImageUnderlay.ToString()]?.Value;

            // A bitmap source is converted to a GDI+ image and an Image is cloned, so the control
            // disposes its own copy and never the caller's; any other type gives no underlay.
            return underlay switch
            {
                IBitmapSource bitmapSource => bitmapSource.ToGdipBitmap(),
                Image image => (Image)image.Clone(),
                _ => null,
            };
        }

        /// <summary>
        /// Clamps each component to its own range, so (1.3, -0.2) with both ranges -1..1 gives (1,
        /// -0.2).
        /// </summary>
        private Vector2Double Clamp(Vector2Double value)
        {
            return new Vector2Double(
                Math.Clamp(value.X, this.Property.MinValue.X, this.Property.MaxValue.X),
                Math.Clamp(value.Y, this.Property.MinValue.Y, this.Property.MaxValue.Y));
        }

        protected override void OnUpdateFromProperty()
        {
            Vector2Double value = this.Property.Value;
            // Setting Position only repaints; PositionChanged is raised from TrackTo alone, so
            // refreshing from the property writes nothing back.
            this.panBox.Position = value;
            this.xSlider.SetValue(value.X);
            this.ySlider.SetValue(value.Y);
            // Enabled only for an editable property whose value differs from its default.
            this.resetButton.Enabled = !this.Property.ReadOnly && value != this.Property.DefaultValue;
        }

        protected override bool OnFirstSelect() => this.xSlider.Focus();

        /// <summary>
        /// The box is 140 logical units high and narrows to leave room for the 23-unit square reset
        /// button at its top right; the X and Y rows follow below it, and the bottom of the Y row
        /// is returned.
        /// </summary>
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
                // Only the underlay made in CreateUnderlay is disposed here.
                this.panBox.Underlay?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The box: the underlay fitted into it, keeping its shape, and a cross at Position
        /// (-1 to +1 across the image; a value beyond that is drawn at the edge).
        /// </summary>
        private sealed class PanBox
            : TrackingControl
        {
            /// <summary>
            /// Not clamped; OnPaint limits the drawn cross to the image area.
            /// </summary>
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
                // One pixel less in each direction, so the image area ends on the same pixels as
                // the border drawn at the end of OnPaint.
                var client = new RectangleF(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
                // With no image, a zero-sized image or a collapsed client area, the whole area is
                // used, which avoids dividing by a zero size.
                if (this.Underlay is null || this.Underlay.Width <= 0 || this.Underlay.Height <= 0 || client.Width <= 0 || client.Height <= 0)
                {
                    return client;
                }

                // The smaller ratio keeps the image's shape. Example: a 199x139 area and a 400x200
                // image give scale 0.4975, so the image is 199x99.5, drawn 19.75 pixels down.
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

                // Maps -1 to the left edge, 0 to the centre and +1 to the right edge: with left 0
                // and width 199, X 0.5 gives 1.5 * 199 / 2 = 149.25. Values beyond ±1 stay on the
                // edge.
                float x = bounds.Left + ((float)(Math.Clamp(this.position.X, -1.0, 1.0) + 1.0) * bounds.Width / 2);
                float y = bounds.Top + ((float)(Math.Clamp(this.position.Y, -1.0, 1.0) + 1.0) * bounds.Height / 2);
                // r is the ring's radius; each tick runs from r out to 2r.
                float r = LogicalToDeviceUnits(6);

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using var outer = new Pen(Color.Black, 3);
                using var inner = new Pen(this.Enabled ? Color.White : SystemColors.GrayText, 1);
                // A 3-pixel black stroke with a 1-pixel white or grey one over it keeps the cross
                // visible on both light and dark images.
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

            /// <summary>
            /// Inverts the mapping in OnPaint: with left 0 and width 199, a pointer at x 149.25
            /// gives (2 * 149.25 / 199) - 1 = 0.5. Points outside the image give values beyond ±1.
            /// </summary>
            protected override void TrackTo(Point pt)
            {
                RectangleF bounds = GetImageBounds();
                // A collapsed area would divide by zero, so the point is ignored.
                if (bounds.Width <= 0 || bounds.Height <= 0)
                {
                    return;
                }

                this.Position = new Vector2Double(
                    (2.0 * (pt.X - bounds.Left) / bounds.Width) - 1.0,
                    (2.0 * (pt.Y - bounds.Top) / bounds.Height) - 1.0);
                // Raised on every tracked point, even when Position did not change.
                this.PositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
