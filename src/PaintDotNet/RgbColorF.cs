/*
 * Holds three colour channels that are checked once, at construction, to be finite and within 0 to
 * 1. Because the struct is read-only with get-only properties, those checks hold for its whole
 * life.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet
{
    /// <summary>
    /// A colour as red, green and blue, each from 0 to 1 (what HsvColorF.ToRgbColorF gives).
    /// </summary>
    public readonly struct RgbColorF
    {
        public double Red { get; }

        public double Green { get; }

        public double Blue { get; }

        public RgbColorF(double red, double green, double blue)
        {
            // All six checks are chained and Check runs last, before any property is assigned. A
            // channel such as 1.5 or NaN is rejected there.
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
    }
}
