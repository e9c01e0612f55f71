/*
 * Holds an HSV colour in whole numbers and converts it to RGB through the floating-point
 * ColorHsv96Float. Saturation and value are clamped to 0–100, but the hue is passed through as
 * given. Equality and hashing compare the three numbers exactly, so hues 0 and 360 compare unequal
 * even though they name the same colour.
 */
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet
{
    /// <summary>
    /// A colour as whole hue (degrees, 0 to 360), saturation and value (percent, 0 to 100), as the
    /// colour wheel and its sliders edit it.
    /// </summary>
    public struct Int32HsvColor
        : IEquatable<Int32HsvColor>
    {
        public int Hue { get; set; }

        public int Saturation { get; set; }

        public int Value { get; set; }

        public Int32HsvColor(int hue, int saturation, int value)
        {
            this.Hue = hue;
            this.Saturation = saturation;
            this.Value = value;
        }

        public readonly Int32RgbColor ToRgb()
        {
            // Out-of-range inputs are clamped first: S = 150 and V = -5 convert as S = 100 and V =
            // 0, which gives black.
            ColorRgb96Float rgb = new ColorHsv96Float(this.Hue, Math.Clamp(this.Saturation, 0, 100), Math.Clamp(this.Value, 0, 100)).ToRgb();
            return new Int32RgbColor(ToByte(rgb.R), ToByte(rgb.G), ToByte(rgb.B));
        }

        /// <summary>
        /// Treats each component as a fraction of 1. For example, 0.5 × 255 = 127.5, which
        /// Math.Round rounds to the even 128.
        /// </summary>
        private static int ToByte(double value) => (int)Math.Round(value * 255.0);

        public readonly ColorBgra32 ToColorBgra32()
        {
            Int32RgbColor rgb = ToRgb();
            // The result is always fully opaque.
            return ColorBgra32.FromBgra((byte)rgb.Blue, (byte)rgb.Green, (byte)rgb.Red, 255);
        }

        public readonly bool Equals(Int32HsvColor other) => this.Hue == other.Hue && this.Saturation == other.Saturation && this.Value == other.Value;

        public override readonly bool Equals(object? obj) => obj is Int32HsvColor other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(this.Hue, this.Saturation, this.Value);

        public static bool operator ==(Int32HsvColor lhs, Int32HsvColor rhs) => lhs.Equals(rhs);

        public static bool operator !=(Int32HsvColor lhs, Int32HsvColor rhs) => !lhs.Equals(rhs);

        public override readonly string ToString() => $"(H={this.Hue}, S={this.Saturation}, V={this.Value})";
    }
}
