using System;

namespace PaintDotNet
{
    /// <summary>
    /// A colour as whole red, green and blue values from 0 to 255.
    /// </summary>
    public struct Int32RgbColor
        : IEquatable<Int32RgbColor>
    {
        public int Red { get; set; }

        public int Green { get; set; }

        public int Blue { get; set; }

        public Int32RgbColor(int red, int green, int blue)
        {
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
        }

        /// <summary>
        /// Hue in whole degrees (0 to 359), saturation and value in whole percent; a grey has hue 0.
        /// </summary>
        public readonly Int32HsvColor ToHsv()
        {
            int max = Math.Max(this.Red, Math.Max(this.Green, this.Blue));
            int min = Math.Min(this.Red, Math.Min(this.Green, this.Blue));
            int delta = max - min;

            int value = (int)Math.Round(max * 100.0 / 255.0);
            int saturation = (max == 0) ? 0 : (int)Math.Round(delta * 100.0 / max);
            double hue;

            if (delta == 0)
            {
                hue = 0;
            }
            else if (max == this.Red)
            {
                hue = 60.0 * (this.Green - this.Blue) / delta;
            }
            else if (max == this.Green)
            {
                hue = 60.0 * (2.0 + ((double)(this.Blue - this.Red) / delta));
            }
            else
            {
                hue = 60.0 * (4.0 + ((double)(this.Red - this.Green) / delta));
            }

            int intHue = (int)Math.Round(hue);
            intHue = ((intHue % 360) + 360) % 360;
            return new Int32HsvColor(intHue, saturation, value);
        }

        public readonly bool Equals(Int32RgbColor other) => this.Red == other.Red && this.Green == other.Green && this.Blue == other.Blue;

        public override readonly bool Equals(object? obj) => obj is Int32RgbColor other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(this.Red, this.Green, this.Blue);

        public static bool operator ==(Int32RgbColor lhs, Int32RgbColor rhs) => lhs.Equals(rhs);

        public static bool operator !=(Int32RgbColor lhs, Int32RgbColor rhs) => !lhs.Equals(rhs);

        public override readonly string ToString() => $"(R={this.Red}, G={this.Green}, B={this.Blue})";
    }
}
