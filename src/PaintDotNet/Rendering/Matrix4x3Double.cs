/*
 * Stores a 4x3 matrix of doubles in twelve fields and exposes them through properties, a
 * row/column indexer, parsing and formatting. Identity, NaN, equality, hashing, IsFinite and
 * IsIdentity are all forwarded to one shared Matrix4x3Math<double, Matrix4x3Double> instance held
 * in a nested static class. Parsing accepts either the word Identity or twelve numbers in field
 * order. ToString hands the same twelve values, in the same order, to TokenizerHelper. A float
 * matrix converts to this type implicitly, because every float can be represented exactly as a
 * double.
 */
namespace PaintDotNet.Rendering;

using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.Buffers;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

/// <summary>
/// Represents a transformation matrix that can be used with 3D points stored as a 4x1 homogeneous column matrix.
/// <para>This is the affine transformation subset of a full 4x4 matrix, where the last column ([0, 0, 0, 1]) is
/// omitted. This type supports affine transformations (linear transformations + translations) and omits projective
/// transformations (everything else, such as perspective projections)</para>
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Matrix4x3Double>))]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix4x3Double>))]
[DebuggerDisplay("{m11},{m12},{m13}, {m21},{m22},{m23}, {m31},{m32},{m33}, {m41},{m42},{m43}")]
public partial struct Matrix4x3Double
    : IMatrix4x3<double>,
      IParsable<Matrix4x3Double>
{
    /// <summary>
    /// Holds the one helper instance that every forwarding member below shares, so no member builds
    /// its own.
    /// </summary>
    private static class Matrix4x3DoubleMath
    {
        public static readonly Matrix4x3Math<double, Matrix4x3Double> Instance
            = new Matrix4x3Math<double, Matrix4x3Double>();
    }

    /// <summary>
    /// The twelve elements are in row-major order. The indexer treats the struct as twelve
    /// consecutive doubles, so the declaration order must stay m11, m12, m13, m21, … m43, and no
    /// other instance field may be added.
    /// </summary>
    internal double m11;
    internal double m12;
    internal double m13;
    internal double m21;
    internal double m22;
    internal double m23;
    internal double m31;
    internal double m32;
    internal double m33;
    internal double m41;
    internal double m42;
    internal double m43;

    /// <summary>
    /// The value is boxed once during type initialization. Callers that need an object then reuse
    /// this one box instead of allocating a new box on each call.
    /// </summary>
    private static readonly object boxedIdentity = Identity;
    public static object BoxedIdentity => boxedIdentity;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix4x3Double(
        double m11, double m12, double m13,
        double m21, double m22, double m23,
        double m31, double m32, double m33,
        double m41, double m42, double m43)
    {
        this.m11 = m11; this.m12 = m12; this.m13 = m13;
        this.m21 = m21; this.m22 = m22; this.m23 = m23;
        this.m31 = m31; this.m32 = m32; this.m33 = m33;
        this.m41 = m41; this.m42 = m42; this.m43 = m43;
    }

    public static Matrix4x3Double Identity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3DoubleMath.Instance.CreateIdentity();
    }

    /// <summary>
    /// Sets all twelve elements to NaN. Equals still reports two such matrices as equal, because
    /// EqualsByRef compares the elements with double.Equals, which treats NaN as equal to NaN.
    /// </summary>
    public static Matrix4x3Double NaN
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3DoubleMath.Instance.Create(
            double.NaN, double.NaN, double.NaN,
            double.NaN, double.NaN, double.NaN,
            double.NaN, double.NaN, double.NaN,
            double.NaN, double.NaN, double.NaN);
    }

    public double M11
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m11;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m11 = value;
    }

    public double M12
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m12;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m12 = value;
    }

    public double M13
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m13;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m13 = value;
    }

    public double M21
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m21;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m21 = value;
    }

    public double M22
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m22;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m22 = value;
    }

    public double M23
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m23;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m23 = value;
    }

    public double M31
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m31;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m31 = value;
    }

    public double M32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m32;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m32 = value;
    }

    public double M33
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m33;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m33 = value;
    }

    public double M41
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m41;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m41 = value;
    }

    public double M42
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m42;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m42 = value;
    }

    public double M43
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.m43;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.m43 = value;
    }

    /// <summary>
    /// Turns (row, column) into the flat index row * 3 + column over the twelve fields viewed as a
    /// span. For example, [3, 1] gives 3 * 3 + 1 = 10, which is m42. Only the flat index is
    /// range-checked: results outside 0..11 throw IndexOutOfRangeException, but [0, 3] gives 3 and
    /// reaches m21.
    /// </summary>
    public double this[int row, int column]
    {
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Matrix4x3Double, double>()[row * 3 + column];
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Matrix4x3Double, double>()[row * 3 + column] = value;
    }

    public readonly bool IsFinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3DoubleMath.Instance.IsFinite(in this);
    }

    public readonly bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x3DoubleMath.Instance.IsIdentity(in this);
    }

    #region Equality

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Matrix4x3Double other) => Equals(in other);

    /// <summary>
    /// Priority 1 makes the compiler pick this by-reference overload whenever both overloads fit,
    /// which avoids copying the 96-byte struct. The by-value overload forwards here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in Matrix4x3Double other) => Matrix4x3DoubleMath.Instance.EqualsByRef(in this, in other);

    /// <summary>
    /// Leaves the type check on obj to EquatableUtil. NotNullWhen(true) tells nullability analysis
    /// that a true result means obj was not null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<Matrix4x3Double, object?>(this, obj);

    /// <summary>
    /// Both operands are passed by reference, so the twelve elements are not copied.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in Matrix4x3Double a, in Matrix4x3Double b) => Matrix4x3DoubleMath.Instance.OperatorEqualityByRef(in a, in b);
    #endregion

    /// <summary>
    /// Combines the hash codes of all twelve elements in field order through
    /// HashCodeUtil.CombineHashCodes. Matrices that EqualsByRef finds equal element by element
    /// therefore get the same hash.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => Matrix4x3DoubleMath.Instance.GetHashCodeByRef(in this);

    /// <summary>
    /// Widening each float to double is exact, so nothing is lost and the conversion can be
    /// implicit. The reverse conversion in Matrix4x3Float is explicit because it rounds.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix4x3Double(in Matrix4x3Float matrix)
    {
        return Matrix4x3DoubleMath.Instance.Create(
            (double)matrix.M11, (double)matrix.M12, (double)matrix.M13,
            (double)matrix.M21, (double)matrix.M22, (double)matrix.M23,
            (double)matrix.M31, (double)matrix.M32, (double)matrix.M33,
            (double)matrix.M41, (double)matrix.M42, (double)matrix.M43);
    }

    /// <summary>
    /// Uses TypeConverterHelper.InvariantEnglishUS as the provider, the same default the
    /// two-argument TryParse uses.
    /// </summary>
    public static Matrix4x3Double Parse(string source)
    {
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    /// <summary>
    /// Throws a FormatException with no message whenever TryParse fails, including when source is
    /// null.
    /// </summary>
    public static Matrix4x3Double Parse(string source, IFormatProvider provider)
    {
        if (!TryParse(source, provider, out var result))
        {
            throw new FormatException();
        }

        return result;
    }

    public static bool TryParse(
        [NotNullWhen(true)] string? source,
        [MaybeNullWhen(false)] out Matrix4x3Double result)
    {
        return TryParse(source, TypeConverterHelper.InvariantEnglishUS, out result);
    }

    /// <summary>
    /// Accepts either the exact, case-sensitive token Identity or twelve numeric tokens in the
    /// order m11, m12, m13, m21, … m43. After either form, TryLastTokenRequired must also succeed.
    /// Otherwise result is default and the method returns false.
    /// </summary>
    public static bool TryParse(
        [NotNullWhen(true)] string? source,
        IFormatProvider provider,
        [MaybeNullWhen(false)] out Matrix4x3Double result)
    {
        // A null source is reported as a failure instead of being thrown, which matches the
        // NotNullWhen(true) annotation.
        if (source is null)
        {
            result = default;
            return false;
        }

        Matrix4x3Double matrix;
        var tokenizer = new TokenizerHelper(source, provider);
        if (tokenizer.TryNextTokenRequired(out string identityOrM11))
        {
            if (identityOrM11 == "Identity")
            {
                matrix = Identity;
            }
            else
            {
                // The first token has already been read, so it is parsed directly and the other
                // eleven come from TryParseNextToken. The && chain stops at the first missing or
                // non-numeric token. Example: the tokens 1 0 0 0 1 0 0 0 1 5 6 7 give m11 = m22 =
                // m33 = 1, m41 = 5, m42 = 6 and m43 = 7.
                if (double.TryParse(identityOrM11, provider, out double m11)
                    && tokenizer.TryParseNextToken(provider, out double m12)
                    && tokenizer.TryParseNextToken(provider, out double m13)
                    && tokenizer.TryParseNextToken(provider, out double m21)
                    && tokenizer.TryParseNextToken(provider, out double m22)
                    && tokenizer.TryParseNextToken(provider, out double m23)
                    && tokenizer.TryParseNextToken(provider, out double m31)
                    && tokenizer.TryParseNextToken(provider, out double m32)
                    && tokenizer.TryParseNextToken(provider, out double m33)
                    && tokenizer.TryParseNextToken(provider, out double m41)
                    && tokenizer.TryParseNextToken(provider, out double m42)
                    && tokenizer.TryParseNextToken(provider, out double m43))
                {
                    matrix = new Matrix4x3Double(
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

            // Runs after both branches. The parsed matrix is returned only if the tokenizer
            // accepts this end check.
            if (tokenizer.TryLastTokenRequired())
            {
                result = matrix;
                return true;
            }
        }

        // Reached when the first token is missing or the end check fails.
        result = default;
        return false;
    }

    /// <summary>
    /// Passes a null format and a null provider, leaving both choices to
    /// TokenizerHelper.ConvertToString.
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
    /// Writes the elements in the same order TryParse reads them, m11 through m43.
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
