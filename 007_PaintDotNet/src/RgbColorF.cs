using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet
{
    /// <summary>
    /// A colour as red, green and blue, each from 0 to 1 (what HsvColorF.ToRgbColorF gives).
    /// </summary>
    public readonly struct RgbColorF
        : IEquatable<RgbColorF>
    {
        public double Red { get; }

        public double Green { get; }

        public double Blue { get; }

        public RgbColorF(double red, double green, double blue)
        {
            Validate.Begin()
                .IsFinite(red, nameof(red))
                .IsValueInRange(red, 0, 1, nameof(red))
                .IsFinite(green, nameof(green))
                .IsValueInRange(green, 0, 1, nameof(green))
                .IsFinite(blue, nameof(blue))
                .IsValueInRange(blue, 0, 1, nameof(blue))
                .Check();

            this.Red = red;
            this.Green = green;
            this.Blue = blue;
        }

        public bool Equals(RgbColorF other) => this.Red == other.Red && this.Green == other.Green && this.Blue == other.Blue;

        public override bool Equals(object? obj) => obj is RgbColorF other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(this.Red, this.Green, this.Blue);

        public static bool operator ==(RgbColorF lhs, RgbColorF rhs) => lhs.Equals(rhs);

        public static bool operator !=(RgbColorF lhs, RgbColorF rhs) => !lhs.Equals(rhs);

        public override string ToString() => $"(R={this.Red}, G={this.Green}, B={this.Blue})";
    }
}
