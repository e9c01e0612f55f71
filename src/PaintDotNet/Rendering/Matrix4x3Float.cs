/*
 * Stores a 4x3 matrix of floats in twelve fields, mirroring Matrix4x3Double member for member.
 * Construction of Identity and NaN, equality, hashing, IsFinite and IsIdentity go through a single
 * Matrix4x3Math<float, Matrix4x3Float> instance kept in a nested static class. Text input is
 * either the word Identity or twelve numbers in field order, and ToString emits the fields in that
 * same order. Converting from a double matrix is explicit because each element is narrowed and may
 * round.
 */
namespace PaintDotNet.Rendering;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

/// <summary>
/// Represents a transformation matrix that can be used with 3D points stored as a 4x1 homogeneous column matrix.
/// <para>This is the affine transformation subset of a full 4x4 matrix, where the last column ([0, 0, 0, 1]) is
/// omitted. This type supports affine transformations (linear transformations + translations) and omits projective
/// transformations (everything else, such as perspective projections)</para>
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Matrix4x3Float>))]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix4x3Float>))]
[DebuggerDisplay("{m11},{m12},{m13}, {m21},{m22},{m23}, {m31},{m32},{m33}, {m41},{m42},{m43}")]
public partial struct Matrix4x3Float
    : IMatrix4x3<float>,
      IParsable<Matrix4x3Float>
{
    /// <summary>
    /// Keeps the shared generic helper for float matrices. Every forwarding member below uses this
    /// one instance.
    /// </summary>
    private static class Matrix4x3FloatMath
    {
        public static readonly Matrix4x3Math<float, Matrix4x3Float> Instance
            = new Matrix4x3Math<float, Matrix4x3Float>();
    }

    /// <summary>
    /// Row-major element storage. The indexer reads these as a span of twelve floats, so the
    /// declaration order m11 … m43 is part of how the indexer works, and adding an instance field
    /// would shift the indexes.
    /// </summary>
    internal float m11;
    internal float m12;
    internal float m13;
    internal float m21;
    internal float m22;
    internal float m23;
    internal float m31;
    internal float m32;
    internal float m33;
    internal float m41;
    internal float m42;
    internal float m43;

    /// <summary>
    /// Boxed once when the type is initialized. BoxedIdentity hands back this same object each
    /// time, so callers do not box Identity again.
    /// </summary>
    private static readonly object boxedIdentity = Identity;
    public static object BoxedIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedIdentity;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix4x3Float(
        float m11, float m12, float m13,
        float m21, float m22, float m23,
        float m31, float m32, float m33,
        float m41, float m42, float m43)
    {
        this.m11 = m11; this.m12 = m12; this.m13 = m13;
        this.m21 = m21; this.m22 = m22; this.m23 = m23;
        this.m31 = m31; this.m32 = m32; this.m33 = m33;
        this.m41 = m41; this.m42 = m42; this.m43 = m43;
    }

    public static Matrix4x3Float Identity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3FloatMath.Instance.CreateIdentity();
    }

    /// <summary>
    /// Sets every element to NaN. Equals treats two NaN matrices as equal, because EqualsByRef uses
    /// float.Equals, which considers NaN equal to NaN.
    /// </summary>
    public static Matrix4x3Float NaN
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3FloatMath.Instance.Create(
            float.NaN, float.NaN, float.NaN,
            float.NaN, float.NaN, float.NaN,
            float.NaN, float.NaN, float.NaN,
            float.NaN, float.NaN, float.NaN);
    }

    public float M11
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m11;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m11 = value;
    }

    public float M12
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m12;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m12 = value;
    }

    public float M13
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m13;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m13 = value;
    }

    public float M21
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m21;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m21 = value;
    }

    public float M22
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m22;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m22 = value;
    }

    public float M23
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m23;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m23 = value;
    }

    public float M31
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m31;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m31 = value;
    }

    public float M32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m32;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m32 = value;
    }

    public float M33
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m33;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m33 = value;
    }

    public float M41
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m41;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m41 = value;
    }

    public float M42
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m42;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m42 = value;
    }

    public float M43
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m43;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m43 = value;
    }

    /// <summary>
    /// Computes row * 3 + column over the struct viewed as twelve floats. For example, [2, 2] gives
    /// 2 * 3 + 2 = 8, which is m33. The span checks only that flat index: anything outside 0..11
    /// throws IndexOutOfRangeException, while [1, 4] gives 7 and reaches m32.
    /// </summary>
    public float this[int row, int column]
    {
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Matrix4x3Float, float>()[row * 3 + column];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Matrix4x3Float, float>()[row * 3 + column] = value;
    }

    public readonly bool IsFinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3FloatMath.Instance.IsFinite(in this);
    }

    public readonly bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3FloatMath.Instance.IsIdentity(in this);
    }

    #region Equality

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Matrix4x3Float other) => Equals(in other);

    /// <summary>
    /// With priority 1, a call that could bind to either Equals overload binds to this by-reference
    /// one, which avoids copying 48 bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in Matrix4x3Float other) => Matrix4x3FloatMath.Instance.EqualsByRef(in this, in other);

    /// <summary>
    /// EquatableUtil handles the object check. A true result guarantees obj was not null, as
    /// NotNullWhen(true) declares.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<Matrix4x3Float, object?>(this, obj);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in Matrix4x3Float a, in Matrix4x3Float b) => Matrix4x3FloatMath.Instance.OperatorEqualityByRef(in a, in b);
    #endregion

    /// <summary>
    /// Feeds all twelve element hash codes, in field order, to HashCodeUtil.CombineHashCodes, so
    /// hashing agrees with the element-by-element EqualsByRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => Matrix4x3FloatMath.Instance.GetHashCodeByRef(in this);

    /// <summary>
    /// Each double is cast to float and rounded to the nearest float. Values beyond float's range
    /// become infinity, and NaN stays NaN. For this reason the conversion is explicit, unlike the
    /// exact float-to-double one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix4x3Float(in Matrix4x3Double matrix)
    {
        return Matrix4x3FloatMath.Instance.Create(
            (float)matrix.M11, (float)matrix.M12, (float)matrix.M13,
            (float)matrix.M21, (float)matrix.M22, (float)matrix.M23,
            (float)matrix.M31, (float)matrix.M32, (float)matrix.M33,
            (float)matrix.M41, (float)matrix.M42, (float)matrix.M43);
    }

    /// <summary>
    /// Defaults the provider to TypeConverterHelper.InvariantEnglishUS, as the two-argument
    /// TryParse also does.
    /// </summary>
    public static Matrix4x3Float Parse(string source)
    {
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    /// <summary>
    /// Turns any TryParse failure, null input included, into a FormatException with no message.
    /// </summary>
    public static Matrix4x3Float Parse(string source, IFormatProvider provider)
    {
        if (!TryParse(source, provider, out var result))
        {
            throw new FormatException();
        }

        return result;
    }

    public static bool TryParse(
        [NotNullWhen(true)] string? source,
        [MaybeNullWhen(false)] out Matrix4x3Float result)
    {
        return TryParse(source, TypeConverterHelper.InvariantEnglishUS, out result);
    }

    /// <summary>
    /// Reads either the case-sensitive word Identity or twelve float tokens in field order. In both
    /// cases TryLastTokenRequired must succeed before true is returned. Every failure leaves result
    /// at default.
    /// </summary>
    public static bool TryParse(
        [NotNullWhen(true)] string? source,
        IFormatProvider provider,
        [MaybeNullWhen(false)] out Matrix4x3Float result)
    {
        // Null input fails here without creating a tokenizer.
        if (source is null)
        {
            result = default;
            return false;
        }

        Matrix4x3Float matrix;
        var tokenizer = new TokenizerHelper(source, provider);
        if (tokenizer.TryNextTokenRequired(out string identityOrM11))
        {
            if (identityOrM11 == "Identity")
            {
                matrix = Identity;
            }
            else
            {
                // The already-read first token goes through float.TryParse, and the remaining
                // eleven go through TryParseNextToken. Parsing halts at the first token that is
                // missing or does not parse. Example: 2 0 0 0 2 0 0 0 2 10 20 30 yields a matrix
                // with 2 on the diagonal and m41 = 10, m42 = 20, m43 = 30.
                if (float.TryParse(identityOrM11, provider, out float m11)
                    && tokenizer.TryParseNextToken(provider, out float m12)
                    && tokenizer.TryParseNextToken(provider, out float m13)
                    && tokenizer.TryParseNextToken(provider, out float m21)
                    && tokenizer.TryParseNextToken(provider, out float m22)
                    && tokenizer.TryParseNextToken(provider, out float m23)
                    && tokenizer.TryParseNextToken(provider, out float m31)
                    && tokenizer.TryParseNextToken(provider, out float m32)
                    && tokenizer.TryParseNextToken(provider, out float m33)
                    && tokenizer.TryParseNextToken(provider, out float m41)
                    && tokenizer.TryParseNextToken(provider, out float m42)
                    && tokenizer.TryParseNextToken(provider, out float m43))
                {
                    matrix = new Matrix4x3Float(
                        m11, m12, m13,
                        m21, m22, m23,
                        m31, m32, m33,
                        m41, m42, m43);
                }
                else
                {
                    result = default;
                    return false;
                }
            }

            // Applied to both the Identity branch and the numeric branch. The matrix is returned
            // only when the tokenizer passes this final check.
            if (tokenizer.TryLastTokenRequired())
            {
                result = matrix;
                return true;
            }
        }

        // Reached when no first token was found or the final check failed.
        result = default;
        return false;
    }

    /// <summary>
    /// Supplies a null format and a null provider, so TokenizerHelper.ConvertToString decides how
    /// to format.
    /// </summary>
    public override readonly string ToString()
    {
        return ToString(null, null);
    }

    public readonly string ToString(IFormatProvider? provider)
    {
        return ToString(null, provider);
    }

    /// <summary>
    /// Emits the fields m11 through m43 in the order TryParse expects them.
    /// </summary>
    public readonly string ToString(string? format, IFormatProvider? provider)
    {
        return TokenizerHelper.ConvertToString(
            format,
            provider,
            m11, m12, m13,
            m21, m22, m23,
            m31, m32, m33,
            m41, m42, m43);
    }
}
