#nullable enable

using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using static System.Runtime.CompilerServices.Unsafe;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Represents a single 32-bit floating-point-per-channel premultiplied (alpha) ARGB pixel.
    /// </summary>
    [Serializable]
    public struct ColorPrgba128Float
        : INaturalPixelInfo<ColorPrgba128Float>
    {
        /// <summary>
        /// The declaration order r, g, b, a is the memory layout that the Unsafe.As casts to and
        /// from Vector4 and ColorRgba128Float rely on, so X maps to R and W to A. Reordering,
        /// adding or removing a field silently scrambles those casts.
        /// </summary>
        internal float r; // esteblish field order
        internal float g;
        internal float b;
        internal float a;

        /// <summary>
        /// Gets the pixel color that has all of its components set to zero.
        /// </summary>
        public static ColorPrgba128Float Transparent => default;

        /// <summary>
        /// Gets or sets the red component.
        /// </summary>
        /// <remarks>
        /// This value is in the range <c>[0, A]</c>.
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
        /// This value is in the range <c>[0, A]</c>.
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
        /// This value is in the range <c>[0, A]</c>.
        /// </remarks>
        public float B
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.b;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.b = value;
        }

        /// <summary>
        /// Gets or sets the alpha component.
        /// </summary>
        /// <remarks>
        /// This value is in the range <c>[0, 1]</c>.
        /// </remarks>
        public float A
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.a;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.a = value;
        }

        /// <summary>
        /// Constructs a <see cref="ColorPrgba128Float"/> from its component values.
        /// </summary>
        /// <param name="r"> The premultiplied red component. Valid in the range <c>[0, 1]</c>.</param>
        /// <param name="g"> The premultiplied green component. Valid in the range <c>[0, 1]</c>.</param>
        /// <param name="b"> The premultiplied blue component. Valid in the range <c>[0, 1]</c>.</param>
        /// <param name="a"> The alpha component. Valid in the range <c>[0, 1]</c>.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorPrgba128Float(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Tests whether the provided object has the same field values as this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(ColorPrgba128Float other)
        {
            // float.Equals treats NaN as equal to NaN, unlike ==, so a pixel holding NaN still
            // equals itself and stays consistent with GetHashCode.
            return this.r.Equals(other.r)
              && this.g.Equals(other.g)
              && this.b.Equals(other.b)
              && this.a.Equals(other.a);
        }

        /// <summary>
        /// Whether the rhs object has the same type, and's fields values are the same as this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Test of tow objects are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(ColorPrgba128Float lhs, ColorPrgba128Float rhs) => lhs.Equals(rhs);

        /// <summary>
        /// Tests for inequality.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(ColorPrgba128Float lhs, ColorPrgba128Float rhs) => !(lhs == rhs);

        /// <summary>
        /// Gets a hash code suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash mixes the same four float hashes that Equals compares, so equal pixels hash
            // alike.
            return HashCodeUtil.CombineHashCodes(
              this.r.GetHashCode(),
              this.g.GetHashCode(),
              this.b.GetHashCode(),
              this.a.GetHashCode());
        }

        /// <summary>
        /// Converts an 8-bit BGRA color to a 32-bit floating-point premultiplied-alpha ARGB color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPbgra32 color)
        {
            // Each channel maps independently from 8 bits into [0, 1] without reordering or
            // scaling by alpha; the source is already premultiplied, so the result stays
            // premultiplied.
            return new ColorPrgba128Float(
                ColorComponentUtil.Convert8UTo32F(color.r),
                ColorComponentUtil.Convert8UTo32F(color.g),
                ColorComponentUtil.Convert8UTo32F(color.b),
                ColorComponentUtil.Convert8UTo32F(color.a));
        }

        /// <summary>
        /// Converts a 16-bit BGRA color to a 32-bit floating-point premultiplied-alpha ARGB color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPbgra64 color)
        {
            // Same per-channel mapping as the 8-bit case, from the 16-bit range into [0, 1].
            return new ColorPrgba128Float(
                ColorComponentUtil.Convert16UTo32F(color.r),
                ColorComponentUtil.Convert16UTo32F(color.g),
                ColorComponentUtil.Convert16UTo32F(color.b),
                ColorComponentUtil.Convert16UTo32F(color.a));
        }

        /// <summary>
        /// Converts an 8-bit RGBA color to a 32-bit floating-point premultiplied-alpha ARGB color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPrgba32 color)
        {
            return new ColorPrgba128Float(
                ColorComponentUtil.Convert8UTo32F(color.r),
                ColorComponentUtil.Convert8UTo32F(color.g),
                ColorComponentUtil.Convert8UTo32F(color.b),
                ColorComponentUtil.Convert8UTo32F(color.a));
        }

        /// <summary>
        /// Converts a 16-bit RGBA color to a 32-bit floating-point premultiplied-alpha ARGB color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator ColorPrgba128Float(ColorPrgba64 color)
        {
            return new ColorPrgba128Float(
                ColorComponentUtil.Convert16UTo32F(color.r),
                ColorComponentUtil.Convert16UTo32F(color.g),
                ColorComponentUtil.Convert16UTo32F(color.b),
                ColorComponentUtil.Convert16UTo32F(color.a));
        }

        /// <summary>
        /// Converts a 32-bit unpremultiplied ARGB color to a 32-bit floating-point premultiplied-alpha ARGB color.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator ColorPrgba128Float(ColorRgba128Float color) => As<ColorRgba128Float, ColorPrgba128Float>(ref color);

        /// <summary>
        /// Converts a color into a Vector4.
        /// </summary>
        /// <remarks>
        /// This cast is done without modifying the data, so you will want to
        /// use <see cref="Vector4" /> that communicates a premultiplied color.
        /// </remarks>
        public static implicit operator Vector4(ColorPrgba128Float color) => As<ColorPrgba128Float, Vector4>(ref color);

        /// <summary>
        /// Converts a Vector4 into a color.
        /// </summary>
        /// <remarks>
        /// This cast is done without modifying the data, so you will want to
        /// only do it if you are working with premultiplied color values.
        /// </remarks>
        public static explicit operator ColorPrgba128Float(Vector4 vector) => As<Vector4, ColorPrgba128Float>(ref vector);

        /// <summary>
        /// Returns a 32-bit floating-point ARGB color from this premultiplied one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ColorRgba128Float ToUnpremultiplied()
        {
            // Zero alpha has no recoverable color, and dividing would give infinity or NaN, so it
            // yields all zeros.
            if (a == 0)
            {
                return new ColorRgba128Float(0, 0, 0, 0);
            }
            else
            {
                // The reciprocal is taken once in double precision and reused for all three
                // channels. For example, a = 0.5 and r = 0.25 give alphaInv = 2 and r = 0.5.
                var alphaInv = 1.0 / a;
                // Alpha passes through unchanged; only the color channels are divided by it.
                return new ColorRgba128Float(
                    (float)(this.r * alphaInv),
                    (float)(this.g * alphaInv),
                    (float)(this.b * alphaInv),
                    this.a);
            }
        }

        /// <summary>
        /// Returns the string representation of this color.
        /// </summary>
        /// <remarks>
        /// Over values are expressed as <c>"R:xx.xxx G:xx.xxx B:xx.xxx A:xx.xxx"</c>
        /// </remarks>
        public override string ToString()
        {
            return string.Format("R:{0:F3} G:{1:F3} B:{2:F3} A:{3:F3}", this.r, this.g, this.b, this.a);
        }

        /// <summary>
        /// Four 4-byte floats make 16 bytes, which must stay in step with the field list and
        /// BitsPerPixel.
        /// </summary>
        int INaturalPixelInfo.BytesPerPixel => 16;

        int IPixelInfo.BitsPerPixel => 128;

        PixelFormat IPixelInfo.PixelFormat => PixelFormats.Prgba128Float;
    }
}
