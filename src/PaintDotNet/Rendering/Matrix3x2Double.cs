using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

/// <summary>
/// A 3x2 affine matrix of double values for row vectors: a point (x, y) maps to
/// (x * M11 + y * M21 + M31, x * M12 + y * M22 + M32). The six fields lie in the order M11, M12,
/// M21, M22, M31 (OffsetX), M32 (OffsetY), as in a WPF Matrix.
/// A product a * b applies a first and then b.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
[TypeConverter(typeof(ParsableTypeConverter<Matrix3x2Double>))]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix3x2Double>))]
[DebuggerDisplay("{m11}, {m12}, {m21}, {m22}, {m31}, {m32}")]
public struct Matrix3x2Double
    : IEquatable<Matrix3x2Double>,
      IFormattable,
      IParsable<Matrix3x2Double>
{
    internal double m11;
    internal double m12;
    internal double m21;
    internal double m22;
    internal double m31;
    internal double m32;

    public static Matrix3x2Double Identity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Matrix3x2Double(1, 0, 0, 1, 0, 0);
    }

    public static object BoxedIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedIdentity;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix3x2Double(Matrix3x2Float m) => new Matrix3x2Double(m.m11, m.m12, m.m21, m.m22, m.m31, m.m32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix3x2Double(System.Windows.Media.Matrix m) => new Matrix3x2Double(m.M11, m.M12, m.M21, m.M22, m.OffsetX, m.OffsetY);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Windows.Media.Matrix(Matrix3x2Double m) => new System.Windows.Media.Matrix(m.m11, m.m12, m.m21, m.m22, m.m31, m.m32);


    public double M11
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m11;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m11 = value;
    }

    public double M12
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m12;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m12 = value;
    }

    public double M21
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m21;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m21 = value;
    }

    public double M22
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m22;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m22 = value;
    }

    public double M31
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m31;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m31 = value;
    }

    public double M32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m32;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m32 = value;
    }

    /// <summary>The horizontal translation; the same field as <see cref="M31"/>.</summary>
    public double OffsetX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m31;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m31 = value;
    }

    /// <summary>The vertical translation; the same field as <see cref="M32"/>.</summary>
    public double OffsetY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m32;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m32 = value;
    }

    /// <summary>Exact comparison with <see cref="Identity"/>.</summary>
    public readonly bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1 && m31 == 0 && m32 == 0;
    }

    /// <summary>True when the matrix only translates (its 2x2 part is the identity).</summary>
    public readonly bool IsTranslationOnly
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1;
    }

    /// <summary>True when the matrix only translates, and by whole numbers of pixels.</summary>
    public readonly bool IsIntegerTranslation
    {
        get => IsTranslationOnly && Math.Floor(m31) == m31 && Math.Floor(m32) == m32;
    }

    /// <summary>The translation (<see cref="OffsetX"/>, <see cref="OffsetY"/>) as a vector.</summary>
    public Vector2Double Offset
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => new Vector2Double(m31, m32);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            m31 = value.X;
            m32 = value.Y;
        }
    }

    public readonly bool IsFinite
    {
        get => double.IsFinite(m11) && double.IsFinite(m12) && double.IsFinite(m21) && double.IsFinite(m22) && double.IsFinite(m31) && double.IsFinite(m32);
    }

    /// <summary>The determinant of the 2x2 part; translation does not change it.</summary>
    public readonly double Determinant
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (m11 * m22) - (m12 * m21);
    }

    /// <summary>A matrix can be inverted when its determinant is finite and not zero.</summary>
    public readonly bool HasInverse
    {
        get
        {
            double det = Determinant;
            return det != 0 && double.IsFinite(det);
        }
    }

    /// <summary>
    /// The matrix that undoes this one: m * m.Inverse is the identity. Throws
    /// <see cref="InvalidOperationException"/> when <see cref="HasInverse"/> is false.
    /// </summary>
    public readonly Matrix3x2Double Inverse
    {
        get
        {
            double det = Determinant;
            if (det == 0 || !double.IsFinite(det))
            {
                throw new InvalidOperationException("The matrix is not invertible");
            }

            double invDet = 1 / det;
            double i11 = m22 * invDet;
            double i12 = -m12 * invDet;
            double i21 = -m21 * invDet;
            double i22 = m11 * invDet;
            // The translation of the inverse sends (m31, m32) back to the origin.
            double i31 = -((m31 * i11) + (m32 * i21));
            double i32 = -((m31 * i12) + (m32 * i22));
            return new Matrix3x2Double(i11, i12, i21, i22, i31, i32);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix3x2Double(double m11, double m12, double m21, double m22, double m31, double m32)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.m31 = m31;
        this.m32 = m32;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Translation(double dx, double dy) => new Matrix3x2Double(1, 0, 0, 1, dx, dy);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Translation(Vector2Double offset) => Translation(offset.x, offset.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Translation(Point2Double offset) => Translation(offset.x, offset.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Scaling(double scale) => Scaling(scale, scale);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Scaling(double scaleX, double scaleY) => new Matrix3x2Double(scaleX, 0, 0, scaleY, 0, 0);

    /// <summary>Scales about (centerX, centerY), which stays where it is.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double ScalingAt(double scaleX, double scaleY, double centerX, double centerY) =>
        new Matrix3x2Double(scaleX, 0, 0, scaleY, centerX - (scaleX * centerX), centerY - (scaleY * centerY));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double ScalingAt(double scaleX, double scaleY, Point2Double center) => ScalingAt(scaleX, scaleY, center.x, center.y);

    /// <summary>
    /// Rotation by <paramref name="angle"/> degrees, clockwise on a y-down surface. Multiples of 90
    /// degrees give exact 0 and ±1 entries.
    /// </summary>
    public static Matrix3x2Double Rotation(double angle)
    {
        GetSinCos(angle, out double sin, out double cos);
        return new Matrix3x2Double(cos, sin, -sin, cos, 0, 0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Rotation(double angle, Point2Double center) => RotationAt(angle, center.x, center.y);

    /// <summary>Rotation by <paramref name="angle"/> degrees about (centerX, centerY).</summary>
    public static Matrix3x2Double RotationAt(double angle, double centerX, double centerY)
    {
        GetSinCos(angle, out double sin, out double cos);
        double dx = (centerX * (1 - cos)) + (centerY * sin);
        double dy = (centerY * (1 - cos)) - (centerX * sin);
        return new Matrix3x2Double(cos, sin, -sin, cos, dx, dy);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double RotationAt(double angle, Point2Double center) => RotationAt(angle, center.x, center.y);

    /// <summary>Skew by angleX degrees along x and angleY degrees along y.</summary>
    public static Matrix3x2Double Skewing(double angleX, double angleY) =>
        new Matrix3x2Double(1, double.Tan(DegreesToRadians(angleY)), double.Tan(DegreesToRadians(angleX)), 1, 0, 0);

    /// <summary>Skew about (centerX, centerY), which stays where it is.</summary>
    public static Matrix3x2Double SkewingAt(double angleX, double angleY, double centerX, double centerY)
    {
        double tanX = double.Tan(DegreesToRadians(angleX));
        double tanY = double.Tan(DegreesToRadians(angleY));
        return new Matrix3x2Double(1, tanY, tanX, 1, -centerY * tanX, -centerX * tanY);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double SkewingAt(double angleX, double angleY, Point2Double center) => SkewingAt(angleX, angleY, center.x, center.y);

    /// <summary>The product a * b: the transform that applies a, then b.</summary>
    public static Matrix3x2Double operator *(in Matrix3x2Double a, in Matrix3x2Double b) => new Matrix3x2Double(
        (a.m11 * b.m11) + (a.m12 * b.m21),
        (a.m11 * b.m12) + (a.m12 * b.m22),
        (a.m21 * b.m11) + (a.m22 * b.m21),
        (a.m21 * b.m12) + (a.m22 * b.m22),
        (a.m31 * b.m11) + (a.m32 * b.m21) + b.m31,
        (a.m31 * b.m12) + (a.m32 * b.m22) + b.m32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Double Multiply(in Matrix3x2Double a, in Matrix3x2Double b) => a * b;

    /// <summary>Maps a point, translation included.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly Point2Double Transform(Point2Double point) => new Point2Double(
        (point.x * m11) + (point.y * m21) + m31,
        (point.x * m12) + (point.y * m22) + m32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly Point2Double Transform(double x, double y) => Transform(new Point2Double(x, y));

    /// <summary>Maps a vector: a displacement, so the translation does not apply.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly Vector2Double Transform(Vector2Double vector) => new Vector2Double(
        (vector.x * m11) + (vector.y * m21),
        (vector.x * m12) + (vector.y * m22));

    /// <summary>The bounds of the four transformed corners. Empty stays empty.</summary>
    public readonly RectDouble Transform(RectDouble rect)
    {
        if (rect.IsEmpty)
        {
            return rect;
        }

        Point2Double p1 = Transform(new Point2Double(rect.Left, rect.Top));
        Point2Double p2 = Transform(new Point2Double(rect.Right, rect.Top));
        Point2Double p3 = Transform(new Point2Double(rect.Left, rect.Bottom));
        Point2Double p4 = Transform(new Point2Double(rect.Right, rect.Bottom));
        return RectDouble.FromEdges(
            double.Min(double.Min(p1.x, p2.x), double.Min(p3.x, p4.x)),
            double.Min(double.Min(p1.y, p2.y), double.Min(p3.y, p4.y)),
            double.Max(double.Max(p1.x, p2.x), double.Max(p3.x, p4.x)),
            double.Max(double.Max(p1.y, p2.y), double.Max(p3.y, p4.y)));
    }

    public readonly bool Equals(Matrix3x2Double other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(in Matrix3x2Double a, in Matrix3x2Double b) =>
        a.m11 == b.m11 && a.m12 == b.m12 &&
        a.m21 == b.m21 && a.m22 == b.m22 &&
        a.m31 == b.m31 && a.m32 == b.m32;

    public static bool operator !=(in Matrix3x2Double a, in Matrix3x2Double b) => !(a == b);

    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(
        m11.GetHashCode(), m12.GetHashCode(),
        m21.GetHashCode(), m22.GetHashCode(),
        m31.GetHashCode(), m32.GetHashCode());

    public static Matrix3x2Double Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

    public static Matrix3x2Double Parse(string source, IFormatProvider? provider) =>
        TryParse(source, provider, out Matrix3x2Double result) ? result : throw new FormatException();

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Matrix3x2Double result) =>
        TryParse(s, TypeConverterHelper.InvariantEnglishUS, out result);

    /// <summary>
    /// Reads the text that ToString writes: the word "Identity", or the six values M11, M12, M21,
    /// M22, M31, M32.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Matrix3x2Double result)
    {
        if (s is null)
        {
            result = default;
            return false;
        }

        TokenizerHelper th = new(s, provider);
        if (th.TryNextTokenRequired(out string first))
        {
            if (first == "Identity")
            {
                if (th.TryLastTokenRequired())
                {
                    result = Identity;
                    return true;
                }
            }
            else if (double.TryParse(first, provider, out double m11)
                && th.TryParseNextToken(provider, out double m12)
                && th.TryParseNextToken(provider, out double m21)
                && th.TryParseNextToken(provider, out double m22)
                && th.TryParseNextToken(provider, out double m31)
                && th.TryParseNextToken(provider, out double m32)
                && th.TryLastTokenRequired())
            {
                result = new Matrix3x2Double(m11, m12, m21, m22, m31, m32);
                return true;
            }
        }

        result = default;
        return false;
    }

    public override readonly string ToString() => ToString(null, null);

    public readonly string ToString(IFormatProvider? provider) => ToString(null, provider);

    public readonly string ToString(string? format, IFormatProvider? provider)
    {
        if (IsIdentity)
        {
            return "Identity";
        }

        return TokenizerHelper.ConvertToString(format, provider, m11, m12, m21, m22, m31, m32);
    }

    private static double DegreesToRadians(double degrees) => degrees * (double.Pi / 180);

    /// <summary>
    /// Sine and cosine of an angle in degrees, exact at multiples of 90 so that quarter turns
    /// keep pixel-aligned results.
    /// </summary>
    private static void GetSinCos(double degrees, out double sin, out double cos)
    {
        double normalized = degrees % 360;
        if (normalized < 0)
        {
            normalized += 360;
        }

        switch (normalized)
        {
            case 0: sin = 0; cos = 1; return;
            case 90: sin = 1; cos = 0; return;
            case 180: sin = 0; cos = -1; return;
            case 270: sin = -1; cos = 0; return;
        }

        double radians = DegreesToRadians(degrees);
        sin = double.Sin(radians);
        cos = double.Cos(radians);
    }

    private static readonly object boxedIdentity = Identity;
}
