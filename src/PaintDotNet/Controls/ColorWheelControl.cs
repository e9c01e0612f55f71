using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// The hue and saturation wheel: hue runs around the circle (0 degrees to the right, counter-
    /// clockwise), saturation from the grey centre out to the rim; it is drawn at full value. A
    /// click or drag picks the hue and saturation under the mouse and keeps the value of
    /// <see cref="Color1"/>, which is marked by a small ring.
    /// </summary>
    internal sealed class ColorWheelControl
        : IndirectUI.TrackingControl
    {
        private Int32HsvColor color1 = new(0, 0, 100);
        private Bitmap? wheelBitmap;

        public event EventHandler? Color1Changed;

        public Int32HsvColor Color1
        {
            get => this.color1;

            set
            {
                if (this.color1 != value)
                {
                    this.color1 = value;
                    Invalidate();
                    this.Color1Changed?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.wheelBitmap?.Dispose();
                this.wheelBitmap = null;
            }

            base.Dispose(disposing);
        }

        private int MarkerRadius => UIScaleFactor.Current.ConvertDipsToPixelsInt(4);

        /// <summary>
        /// The wheel's centre and radius: the largest circle in the client area, less the marker's
        /// room so that it stays inside at the rim.
        /// </summary>
        private (PointF Center, float Radius) GetWheelGeometry()
        {
            Size size = this.ClientSize;
            float radius = Math.Max(0, (Math.Min(size.Width, size.Height) / 2.0f) - this.MarkerRadius - 1);
            return (new PointF(size.Width / 2.0f, size.Height / 2.0f), radius);
        }

        private Bitmap CreateWheelBitmap(int diameter)
        {
            int[] pixels = new int[diameter * diameter];
            double radius = diameter / 2.0;

            for (int y = 0; y < diameter; ++y)
            {
                for (int x = 0; x < diameter; ++x)
                {
                    double dx = (x + 0.5) - radius;
                    double dy = radius - (y + 0.5);
                    double distance = Math.Sqrt((dx * dx) + (dy * dy));

                    if (distance > radius)
                    {
                        continue;
                    }

                    double hue = Math.Atan2(dy, dx) * 180.0 / Math.PI;

                    if (hue < 0)
                    {
                        hue += 360.0;
                    }

                    int saturation = (int)Math.Round(Math.Min(1.0, distance / radius) * 100.0);
                    Int32RgbColor rgb = new Int32HsvColor((int)Math.Round(hue) % 360, saturation, 100).ToRgb();
                    // the rim's last pixel is blended by its coverage, for a smooth edge
                    int alpha = (int)Math.Round(Math.Clamp((radius - distance) * 255.0, 0, 255));
                    pixels[(y * diameter) + x] = (alpha << 24) | (rgb.Red << 16) | (rgb.Green << 8) | rgb.Blue;
                }
            }

            Bitmap bitmap = new(diameter, diameter, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, diameter, diameter), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            try
            {
                for (int y = 0; y < diameter; ++y)
                {
                    Marshal.Copy(pixels, y * diameter, data.Scan0 + (y * data.Stride), diameter);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return bitmap;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            (PointF center, float radius) = GetWheelGeometry();
            int diameter = (int)(radius * 2);

            if (diameter > 0)
            {
                if (this.wheelBitmap is null || this.wheelBitmap.Width != diameter)
                {
                    this.wheelBitmap?.Dispose();
                    this.wheelBitmap = CreateWheelBitmap(diameter);
                }

                float left = center.X - (diameter / 2.0f);
                float top = center.Y - (diameter / 2.0f);

                if (this.Enabled)
                {
                    e.Graphics.DrawImage(this.wheelBitmap, left, top, diameter, diameter);
                }
                else
                {
                    ControlPaint.DrawImageDisabled(e.Graphics, this.wheelBitmap, (int)left, (int)top, this.BackColor);
                }

                // the marker: where the colour's hue and saturation lie
                double angle = this.color1.Hue * Math.PI / 180.0;
                double distance = Math.Clamp(this.color1.Saturation, 0, 100) / 100.0 * (diameter / 2.0);
                float markerX = (float)(center.X + (Math.Cos(angle) * distance));
                float markerY = (float)(center.Y - (Math.Sin(angle) * distance));
                int markerRadius = this.MarkerRadius;

                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawEllipse(Pens.Black, markerX - markerRadius, markerY - markerRadius, 2 * markerRadius, 2 * markerRadius);
                e.Graphics.DrawEllipse(Pens.White, markerX - markerRadius + 1, markerY - markerRadius + 1, (2 * markerRadius) - 2, (2 * markerRadius) - 2);
            }

            base.OnPaint(e);
        }

        protected override void TrackTo(Point point)
        {
            (PointF center, float radius) = GetWheelGeometry();

            if (radius <= 0)
            {
                return;
            }

            double dx = point.X - center.X;
            double dy = center.Y - point.Y;
            double hue = Math.Atan2(dy, dx) * 180.0 / Math.PI;

            if (hue < 0)
            {
                hue += 360.0;
            }

            double distance = Math.Min(1.0, Math.Sqrt((dx * dx) + (dy * dy)) / radius);
            this.Color1 = new Int32HsvColor((int)Math.Round(hue) % 360, (int)Math.Round(distance * 100.0), this.color1.Value);
        }
    }
}
