#nullable enable

using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a single 32-bit floating-point-per-channel RGB pixel.
    /// </summary>
    [Serializable]
    public struct ColorRgb96Float
        : INaturalPixelInfo<ColorRgb96Float>
    {
        /// <summary>
        /// The fields are declared in r, g, b order, which fixes the struct layout at 12 bytes to
        /// match BytesPerPixel.
        /// </summary>
        internal float r; // esteblish field order
        internal float g;
        internal float b;

        /// <summary>
        /// Gets or sets the red component.
        /// </summary>
        /// <remarks>
        /// This value is in the range <c>[0, 1]</c>.
        /// </remarks>
        public float R
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.r;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.r = value;
        }

        /// <summary>
        /// Gets or sets the green component.
        /// </summary>
        /// <remarks>
        /// This value is in the range <c>[0, 1]</c>.
        /// </remarks>
        public float G
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.g;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.g = value;
        }

        /// <summary>
        /// Gets or sets the blue component.
        /// </summary>
        /// <remarks>
        /// This value is in the range <c>[0, 1]</c>.
        /// </remarks>
        public float B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.b;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.b = value;
        }

        /// <summary>
        /// Constructs a new <see cref="ColorRgb96Float"/> instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgb96Float(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /// <summary>
        /// Converts an 8-bit BGR pixel into an 32-bit floating-point RGB one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorRgb96Float(ColorBgr24 color)
        {
            // Each 8-bit channel is scaled into [0, 1] separately; the BGR byte order of the
            // source does not affect which field receives which channel.
            return new ColorRgb96Float(
                ByteUtil.ToScalingFloat(color.r),
                ByteUtil.ToScalingFloat(color.g),
                ByteUtil.ToScalingFloat(color.b));
        }

        /// <summary>
        /// Converts this RGB color to an HSV color.
        /// </summary>
        public ColorHsv96Float ToHsv()
        {
            float min = MathUtil.Min(this.R, this.G, this.B);
            // Value is the largest channel, and chroma C is its spread above the smallest.
            float v = MathUtil.Max(this.R, this.G, this.B);
            float h, s, C;

            C = v - min;

            // A black or gray pixel has no defined hue, so hue and saturation are both set to
            // zero. The v == 0 test also guards s = C / v against dividing by zero.
            if (v == 0 || C == 0)
            {
                h = 0;
                s = 0;
            }
            else
            {
                s = C / v;

                // Hue is measured in sextants starting from whichever channel is largest, with
                // offsets 0, 2 and 4 for red, green and blue. When two channels tie for the
                // maximum, the earlier branch wins.
                if (R == v)
                {
                    // This can be negative when B exceeds G, which is handled by the wrap below.
                    h = (G - B) / C;
                }
                else if (G == v)
                {
                    h = 2 + (B - R) / C;
                }
                else
                {
                    h = 4 + (R - G) / C;
                }
            }

            // Sextants are converted to degrees. For example, R = 1, G = 0, B = 0.5 gives C = 1
            // and h = -0.5, which becomes -30 and then 330.
            h = h * 60;
            // Only a single wrap is needed, because h is never less than -1 sextant, or -60
            // degrees, before scaling.
            if (h < 0)
            {
                h += 360;
            }

            // Hue is in [0, 360), and s and v are in [0, 1] when the inputs are in [0, 1].
            return new ColorHsv96Float(h, s, v);
        }

        /// <summary>
        /// Tests whether the provided object has the same field values as this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(ColorRgb96Float other)
        {
            // The component comparison uses float.Equals, so NaN fields compare equal here, which
            // keeps this consistent with GetHashCode.
            return this.r.Equals(other.r)
              && this.g.Equals(other.g)
              && this.b.Equals(other.b);
        }

        /// <summary>
        /// Whether the rhs object has the same type, and's fields values are the same as this object.
        /// </summary>
        public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Test of tow objects are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorRgb96Float lhs, ColorRgb96Float rhs) => lhs.Equals(rhs);

        /// <summary>
        /// Tests for inequality.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorRgb96Float lhs, ColorRgb96Float rhs) => !(lhs == rhs);

        /// <summary>
        /// Gets a hash code suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
              this.r.GetHashCode(),
              this.g.GetHashCode(),
              this.b.GetHashCode());
        }

        int INaturalPixelInfo.BytesPerPixel => 12;

        int IPixelInfo.BitsPerPixel => 96;

        PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb96Float;
    }
}
