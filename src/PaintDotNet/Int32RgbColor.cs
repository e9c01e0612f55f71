using PaintDotNet.Imaging;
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
            ColorHsv96Float hsv = new ColorRgb96Float(this.Red / 255f, this.Green / 255f, this.Blue / 255f).ToHsv();
            return new Int32HsvColor((int)Math.Round(hsv.Hue) % 360, (int)Math.Round(hsv.Saturation), (int)Math.Round(hsv.Value));
        }

        public readonly bool Equals(Int32RgbColor other) => this.Red == other.Red && this.Green == other.Green && this.Blue == other.Blue;

        public override readonly bool Equals(object? obj) => obj is Int32RgbColor other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(this.Red, this.Green, this.Blue);

        public static bool operator ==(Int32RgbColor lhs, Int32RgbColor rhs) => lhs.Equals(rhs);

        public static bool operator !=(Int32RgbColor lhs, Int32RgbColor rhs) => !lhs.Equals(rhs);

        public override readonly string ToString() => $"(R={this.Red}, G={this.Green}, B={this.Blue})";
    }
}
