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
/// A 3x2 affine matrix of float values for row vectors: a point (x, y) maps to
/// (x * M11 + y * M21 + M31, x * M12 + y * M22 + M32). The six fields lie in the order M11, M12,
/// M21, M22, M31 (OffsetX), M32 (OffsetY), the layout of a Direct2D D2D_MATRIX_3X2_F and of System.Numerics.Matrix3x2, so it may be reinterpreted as either.
/// A product a * b applies a first and then b.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
[TypeConverter(typeof(ParsableTypeConverter<Matrix3x2Float>))]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix3x2Float>))]
[DebuggerDisplay("{m11}, {m12}, {m21}, {m22}, {m31}, {m32}")]
public struct Matrix3x2Float
    : IEquatable<Matrix3x2Float>,
      IFormattable,
      IParsable<Matrix3x2Float>
{
    internal float m11;
    internal float m12;
    internal float m21;
    internal float m22;
    internal float m31;
    internal float m32;

    public static Matrix3x2Float Identity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new Matrix3x2Float(1, 0, 0, 1, 0, 0);
    }

    /// <summary>
    /// The identity as a field, for passing by reference (<c>in</c>) without a copy.
    /// </summary>
    public static readonly Matrix3x2Float IdentityV = Identity;

    public static object BoxedIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedIdentity;
    }

    /// <summary>Narrows each entry to float.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix3x2Float(Matrix3x2Double m) => new Matrix3x2Float((float)m.m11, (float)m.m12, (float)m.m21, (float)m.m22, (float)m.m31, (float)m.m32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix3x2Float(System.Numerics.Matrix3x2 m) => new Matrix3x2Float(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator System.Numerics.Matrix3x2(Matrix3x2Float m) => new System.Numerics.Matrix3x2(m.m11, m.m12, m.m21, m.m22, m.m31, m.m32);


    public float M11
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m11;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m11 = value;
    }

    public float M12
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m12;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m12 = value;
    }

    public float M21
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m21;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m21 = value;
    }

    public float M22
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m22;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m22 = value;
    }

    public float M31
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m31;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m31 = value;
    }

    public float M32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m32;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m32 = value;
    }

    /// <summary>The horizontal translation; the same field as <see cref="M31"/>.</summary>
    public float OffsetX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m31;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m31 = value;
    }

    /// <summary>The vertical translation; the same field as <see cref="M32"/>.</summary>
    public float OffsetY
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

    public readonly bool IsFinite
    {
        get => float.IsFinite(m11) && float.IsFinite(m12) && float.IsFinite(m21) && float.IsFinite(m22) && float.IsFinite(m31) && float.IsFinite(m32);
    }

    /// <summary>The determinant of the 2x2 part; translation does not change it.</summary>
    public readonly float Determinant
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (m11 * m22) - (m12 * m21);
    }

    /// <summary>A matrix can be inverted when its determinant is finite and not zero.</summary>
    public readonly bool HasInverse
    {
        get
        {
            float det = Determinant;
            return det != 0 && float.IsFinite(det);
        }
    }

    /// <summary>
    /// The matrix that undoes this one: m * m.Inverse is the identity. Throws
    /// <see cref="InvalidOperationException"/> when <see cref="HasInverse"/> is false.
    /// </summary>
    public readonly Matrix3x2Float Inverse
    {
        get
        {
            float det = Determinant;
            if (det == 0 || !float.IsFinite(det))
            {
                throw new InvalidOperationException("The matrix is not invertible");
            }

            float invDet = 1 / det;
            float i11 = m22 * invDet;
            float i12 = -m12 * invDet;
            float i21 = -m21 * invDet;
            float i22 = m11 * invDet;
            // The translation of the inverse sends (m31, m32) back to the origin.
            float i31 = -((m31 * i11) + (m32 * i21));
            float i32 = -((m31 * i12) + (m32 * i22));
            return new Matrix3x2Float(i11, i12, i21, i22, i31, i32);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix3x2Float(float m11, float m12, float m21, float m22, float m31, float m32)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.m31 = m31;
        this.m32 = m32;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Translation(float dx, float dy) => new Matrix3x2Float(1, 0, 0, 1, dx, dy);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Translation(Vector2Float offset) => Translation(offset.x, offset.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Translation(Point2Float offset) => Translation(offset.x, offset.y);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Scaling(float scale) => Scaling(scale, scale);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Scaling(float scaleX, float scaleY) => new Matrix3x2Float(scaleX, 0, 0, scaleY, 0, 0);

    /// <summary>Scales about (centerX, centerY), which stays where it is.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float ScalingAt(float scaleX, float scaleY, float centerX, float centerY) =>
        new Matrix3x2Float(scaleX, 0, 0, scaleY, centerX - (scaleX * centerX), centerY - (scaleY * centerY));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float ScalingAt(float scaleX, float scaleY, Point2Float center) => ScalingAt(scaleX, scaleY, center.x, center.y);

    /// <summary>
    /// Rotation by <paramref name="angle"/> degrees, clockwise on a y-down surface. Multiples of 90
    /// degrees give exact 0 and ±1 entries.
    /// </summary>
    public static Matrix3x2Float Rotation(float angle)
    {
        GetSinCos(angle, out float sin, out float cos);
        return new Matrix3x2Float(cos, sin, -sin, cos, 0, 0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Rotation(float angle, Point2Float center) => RotationAt(angle, center.x, center.y);

    /// <summary>Rotation by <paramref name="angle"/> degrees about (centerX, centerY).</summary>
    public static Matrix3x2Float RotationAt(float angle, float centerX, float centerY)
    {
        GetSinCos(angle, out float sin, out float cos);
        float dx = (centerX * (1 - cos)) + (centerY * sin);
        float dy = (centerY * (1 - cos)) - (centerX * sin);
        return new Matrix3x2Float(cos, sin, -sin, cos, dx, dy);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float RotationAt(float angle, Point2Float center) => RotationAt(angle, center.x, center.y);

    /// <summary>Skew by angleX degrees along x and angleY degrees along y.</summary>
    public static Matrix3x2Float Skewing(float angleX, float angleY) =>
        new Matrix3x2Float(1, float.Tan(DegreesToRadians(angleY)), float.Tan(DegreesToRadians(angleX)), 1, 0, 0);

    /// <summary>Skew about (centerX, centerY), which stays where it is.</summary>
    public static Matrix3x2Float SkewingAt(float angleX, float angleY, float centerX, float centerY)
    {
        float tanX = float.Tan(DegreesToRadians(angleX));
        float tanY = float.Tan(DegreesToRadians(angleY));
        return new Matrix3x2Float(1, tanY, tanX, 1, -centerY * tanX, -centerX * tanY);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float SkewingAt(float angleX, float angleY, Point2Float center) => SkewingAt(angleX, angleY, center.x, center.y);

    /// <summary>The product a * b: the transform that applies a, then b.</summary>
    public static Matrix3x2Float operator *(in Matrix3x2Float a, in Matrix3x2Float b) => new Matrix3x2Float(
        (a.m11 * b.m11) + (a.m12 * b.m21),
        (a.m11 * b.m12) + (a.m12 * b.m22),
        (a.m21 * b.m11) + (a.m22 * b.m21),
        (a.m21 * b.m12) + (a.m22 * b.m22),
        (a.m31 * b.m11) + (a.m32 * b.m21) + b.m31,
        (a.m31 * b.m12) + (a.m32 * b.m22) + b.m32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix3x2Float Multiply(in Matrix3x2Float a, in Matrix3x2Float b) => a * b;

    /// <summary>Maps a point, translation included.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly Point2Float Transform(Point2Float point) => new Point2Float(
        (point.x * m11) + (point.y * m21) + m31,
        (point.x * m12) + (point.y * m22) + m32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly Point2Float Transform(float x, float y) => Transform(new Point2Float(x, y));

    /// <summary>Maps a vector: a displacement, so the translation does not apply.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly Vector2Float Transform(Vector2Float vector) => new Vector2Float(
        (vector.x * m11) + (vector.y * m21),
        (vector.x * m12) + (vector.y * m22));

    /// <summary>The bounds of the four transformed corners. Empty stays empty.</summary>
    public readonly RectFloat Transform(RectFloat rect)
    {
        if (rect.IsEmpty)
        {
            return rect;
        }

        Point2Float p1 = Transform(new Point2Float(rect.Left, rect.Top));
        Point2Float p2 = Transform(new Point2Float(rect.Right, rect.Top));
        Point2Float p3 = Transform(new Point2Float(rect.Left, rect.Bottom));
        Point2Float p4 = Transform(new Point2Float(rect.Right, rect.Bottom));
        return RectFloat.FromEdges(
            float.Min(float.Min(p1.x, p2.x), float.Min(p3.x, p4.x)),
            float.Min(float.Min(p1.y, p2.y), float.Min(p3.y, p4.y)),
            float.Max(float.Max(p1.x, p2.x), float.Max(p3.x, p4.x)),
            float.Max(float.Max(p1.y, p2.y), float.Max(p3.y, p4.y)));
    }

    public readonly bool Equals(Matrix3x2Float other) => this == other;

    public readonly bool Equals(in Matrix3x2Float other) => this == other;

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(in Matrix3x2Float a, in Matrix3x2Float b) =>
        a.m11 == b.m11 && a.m12 == b.m12 &&
        a.m21 == b.m21 && a.m22 == b.m22 &&
        a.m31 == b.m31 && a.m32 == b.m32;

    public static bool operator !=(in Matrix3x2Float a, in Matrix3x2Float b) => !(a == b);

    public override readonly int GetHashCode() => HashCodeUtil.CombineHashCodes(
        m11.GetHashCode(), m12.GetHashCode(),
        m21.GetHashCode(), m22.GetHashCode(),
        m31.GetHashCode(), m32.GetHashCode());

    public static Matrix3x2Float Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

    public static Matrix3x2Float Parse(string source, IFormatProvider? provider) =>
        TryParse(source, provider, out Matrix3x2Float result) ? result : throw new FormatException();

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Matrix3x2Float result) =>
        TryParse(s, TypeConverterHelper.InvariantEnglishUS, out result);

    /// <summary>
    /// Reads the text that ToString writes: the word "Identity", or the six values M11, M12, M21,
    /// M22, M31, M32.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Matrix3x2Float result)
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
            else if (float.TryParse(first, provider, out float m11)
                && th.TryParseNextToken(provider, out float m12)
                && th.TryParseNextToken(provider, out float m21)
                && th.TryParseNextToken(provider, out float m22)
                && th.TryParseNextToken(provider, out float m31)
                && th.TryParseNextToken(provider, out float m32)
                && th.TryLastTokenRequired())
            {
                result = new Matrix3x2Float(m11, m12, m21, m22, m31, m32);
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

    private static float DegreesToRadians(float degrees) => degrees * (float.Pi / 180);

    /// <summary>
    /// Sine and cosine of an angle in degrees, exact at multiples of 90 so that quarter turns
    /// keep pixel-aligned results.
    /// </summary>
    private static void GetSinCos(float degrees, out float sin, out float cos)
    {
        float normalized = degrees % 360;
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

        float radians = DegreesToRadians(degrees);
        sin = float.Sin(radians);
        cos = float.Cos(radians);
    }

    private static readonly object boxedIdentity = Identity;
}
