/*
 * Holds a mutable 5x4 matrix of doubles as twenty fields in row-major order. Identity, finiteness,
 * equality, hashing and conversion from a 4x4 matrix are handed to one shared generic math helper,
 * which is built for this type with two delegates. Text goes through a tokenizer helper: parsing
 * takes either the word "Identity" or exactly twenty numbers read row by row, and ToString writes
 * the fields in that same order. The indexer reads the struct as a span of twenty doubles, so it
 * depends on the fields being laid out in declaration order.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using PaintDotNet.Rendering;

namespace PaintDotNet.Rendering;

/// <summary>
/// Represents a 5x4 matrix of <see cref="double"/> values.
/// </summary>
[Serializable]
[TypeConverter(typeof(ParsableTypeConverter<Matrix5x4Double>))]
[DebuggerDisplay($"{{{nameof(m11)}}},{{{nameof(m12)}}},{{{nameof(m13)}}},{{{nameof(m14)}}}, {{{nameof(m21)}}},{{{nameof(m22)}}},{{{nameof(m23)}}},{{{nameof(m24)}}}, {{{nameof(m31)}}},{{{nameof(m32)}}},{{{nameof(m33)}}},{{{nameof(m34)}}}, {{{nameof(m41)}}},{{{nameof(m42)}}},{{{nameof(m43)}}},{{{nameof(m44)}}}, {{{nameof(m51)}}},{{{nameof(m52)}}},{{{nameof(m53)}}},{{{nameof(m54)}}}")]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix5x4Double>))]
public struct Matrix5x4Double
    : IMatrix5x4<double>,
        IEquatable<Matrix5x4Double>,
        IFormattable,
        IParsable<Matrix5x4Double>
{
    /// <summary>
    /// Holds the single helper instance for this type. It is static readonly, so it is built once,
    /// when the nested class is first used, and shared by every member below.
    /// </summary>
    private static class Matrix5x4DoubleMath
    {
        /// <summary>
        /// The from delegate copies all 20 elements unchanged. The fromVector2Tuple delegate puts
        /// the two 2-component vectors in the top-left 2x2 block and puts 1.0 at m33 and m44,
        /// leaving everything else zero, including the translation row.
        /// </summary>
        public static readonly Matrix5x4Math<double, Matrix5x4Double> Instance = new Matrix5x4Math<double, Matrix5x4Double>(
            new GenericDoubleMath(),
            from: static m => new Matrix5x4Double(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44, m.M51, m.M52, m.M53, m.M54),
            fromVector2Tuple: static v => new Matrix5x4Double(v.X.X, v.X.Y, 0.0, 0.0, v.Y.X, v.Y.Y, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0));
    }

    /// <summary>
    /// Boxed once during type initialization, so BoxedIdentity hands out the same object on each
    /// call instead of boxing a new copy each time.
    /// </summary>
    private static readonly object boxedIdentity = Identity;

    /// <summary>
    /// The fields are declared m11 through m54, row by row. A struct's default layout is
    /// sequential, so this order is also the memory order the indexer relies on. Reordering these
    /// declarations would change which element this[row, column] reaches.
    /// </summary>
    internal double m11;
    internal double m12;
    internal double m13;
    internal double m14;
    internal double m21;
    internal double m22;
    internal double m23;
    internal double m24;
    internal double m31;
    internal double m32;
    internal double m33;
    internal double m34;
    internal double m41;
    internal double m42;
    internal double m43;
    internal double m44;
    internal double m51;
    internal double m52;
    internal double m53;
    internal double m54;

    public static object BoxedIdentity { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => boxedIdentity; }

    /// <summary>
    /// A new value is built by the helper's CreateIdentity on every access. Changing the returned
    /// copy does not affect later reads.
    /// </summary>
    public static Matrix5x4Double Identity { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Matrix5x4DoubleMath.Instance.CreateIdentity(); }

    /// <summary>
    /// Sets all twenty elements, including the bottom row, to NaN through the helper's Create.
    /// </summary>
    public static Matrix5x4Double NaN { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Matrix5x4DoubleMath.Instance.Create(
        double.NaN, double.NaN, double.NaN, double.NaN,
        double.NaN, double.NaN, double.NaN, double.NaN,
        double.NaN, double.NaN, double.NaN, double.NaN,
        double.NaN, double.NaN, double.NaN, double.NaN,
        double.NaN, double.NaN, double.NaN, double.NaN
    ); }

    /// <summary>
    /// The getters are marked readonly, so they can be called on in parameters and readonly fields
    /// without the compiler making a defensive copy. The setters change this instance in place.
    /// </summary>
    public double M11 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m11; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m11 = value; }
    public double M12 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m12; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m12 = value; }
    public double M13 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m13; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m13 = value; }
    public double M14 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m14; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m14 = value; }
    public double M21 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m21; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m21 = value; }
    public double M22 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m22; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m22 = value; }
    public double M23 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m23; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m23 = value; }
    public double M24 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m24; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m24 = value; }
    public double M31 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m31; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m31 = value; }
    public double M32 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m32; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m32 = value; }
    public double M33 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m33; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m33 = value; }
    public double M34 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m34; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m34 = value; }
    public double M41 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m41; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m41 = value; }
    public double M42 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m42; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m42 = value; }
    public double M43 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m43; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m43 = value; }
    public double M44 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m44; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m44 = value; }
    public double M51 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m51; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m51 = value; }
    public double M52 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m52; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m52 = value; }
    public double M53 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m53; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m53 = value; }
    public double M54 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => this.m54; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => this.m54 = value; }

    /// <summary>
    /// Passes this by in reference, so the 160-byte struct (20 × 8 bytes) is not copied for the
    /// check.
    /// </summary>
    public readonly bool IsFinite { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Matrix5x4DoubleMath.Instance.IsFinite(in this); }

    public readonly bool IsIdentity { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Matrix5x4DoubleMath.Instance.IsIdentity(in this); }

    public double this[int row, int column]
    {
        // The flat index is row * 4 + column, starting from zero. For example, (2, 3) gives 11,
        // which is m34, and (4, 3) gives 19, which is m54. Only the final index is bounds-checked
        // by the span: (0, 4) gives 4 and reads m21, while (5, 0) gives 20 and throws
        // IndexOutOfRangeException.
        readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<Matrix5x4Double, double>()[row * 4 + column];
        // The span is made over ref this, so the write lands in this instance and not in a copy.
        set => MemoryMarshal.CreateSpan(ref this, 1).Cast<Matrix5x4Double, double>()[row * 4 + column] = value;
    }

    /// <summary>
    /// Takes the arguments in the same row-major order as the fields: four per row, five rows.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix5x4Double(
        double m11, double m12, double m13, double m14,
        double m21, double m22, double m23, double m24,
        double m31, double m32, double m33, double m34,
        double m41, double m42, double m43, double m44,
        double m51, double m52, double m53, double m54)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m13 = m13;
        this.m14 = m14;

        this.m21 = m21;
        this.m22 = m22;
        this.m23 = m23;
        this.m24 = m24;

        this.m31 = m31;
        this.m32 = m32;
        this.m33 = m33;
        this.m34 = m34;

        this.m41 = m41;
        this.m42 = m42;
        this.m43 = m43;
        this.m44 = m44;

        this.m51 = m51;
        this.m52 = m52;
        this.m53 = m53;
        this.m54 = m54;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix5x4Double(in Matrix4x4Double matrix4x4)
    {
        // Replaces the whole struct at once with the helper's From4x4 result, which is one way to
        // fully set every field in a struct constructor.
        this = Matrix5x4DoubleMath.Instance.From4x4(in matrix4x4);
    }

    /// <summary>
    /// The by-value overload only forwards to the in overload, so both compare the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Matrix5x4Double other) => Equals(in other);

    /// <summary>
    /// OverloadResolutionPriority(1) makes the compiler choose this in overload when both would
    /// fit, which avoids copying the argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in Matrix5x4Double other) => Matrix5x4DoubleMath.Instance.EqualsByRef(in this, in other);

    /// <summary>
    /// NotNullWhen(true) tells nullable analysis that obj is not null whenever this returns true.
    /// The comparison itself is left to EquatableUtil.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals<Matrix5x4Double, object>(this, obj);

    /// <summary>
    /// Takes both operands by in reference. It uses the helper's OperatorEqualityByRef, a separate
    /// entry point from the EqualsByRef used by Equals.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in Matrix5x4Double a, in Matrix5x4Double b) => Matrix5x4DoubleMath.Instance.OperatorEqualityByRef(in a, in b);

    /// <summary>
    /// Defined as the exact negation of ==, so the two operators always give opposite answers.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(in Matrix5x4Double a, in Matrix5x4Double b) => !(a == b);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => Matrix5x4DoubleMath.Instance.GetHashCodeByRef(in this);

    /// <summary>
    /// Each float element is widened to double, and that widening is exact. This conversion is
    /// still declared explicit, so callers must write the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix5x4Double(in Matrix5x4Float matrix)
    {
        return Matrix5x4DoubleMath.Instance.Create(
            matrix.M11, matrix.M12, matrix.M13, matrix.M14,
            matrix.M21, matrix.M22, matrix.M23, matrix.M24,
            matrix.M31, matrix.M32, matrix.M33, matrix.M34,
            matrix.M41, matrix.M42, matrix.M43, matrix.M44,
            matrix.M51, matrix.M52, matrix.M53, matrix.M54
        );
    }

    /// <summary>
    /// Uses TypeConverterHelper.InvariantEnglishUS instead of the current culture, so the same text
    /// gives the same matrix on any machine.
    /// </summary>
    public static Matrix5x4Double Parse(string source)
    {
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    public static Matrix5x4Double Parse(string source, IFormatProvider? provider)
    {
        // TryParse does all the work here. Any failure, including a null source, ends in a
        // FormatException that carries no message.
        if (TryParse(source, provider, out var result))
        {
            return result;
        }
        else
        {
            throw new FormatException();
        }
    }

    /// <summary>
    /// This provider-less TryParse also defaults to InvariantEnglishUS, matching Parse(string).
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? source, [MaybeNullWhen(false)] out Matrix5x4Double result)
    {
        return TryParse(source, TypeConverterHelper.InvariantEnglishUS, out result);
    }

    /// <summary>
    /// Steps: reject null, read the first token, take either the Identity keyword or twenty
    /// numbers, then require that the tokenizer's final check succeeds. Every failure path sets
    /// result to default, which is the all-zero matrix and not Identity.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? source, IFormatProvider? provider, [MaybeNullWhen(false)] out Matrix5x4Double result)
    {
        if (source is null)
        {
            result = default;
            return false;
        }

        TokenizerHelper helper = new(source, provider);

        // Returns false when no first token can be read, for example on an empty string.
        if (!helper.TryNextTokenRequired(out string? s0))
        {
            result = default;
            return false;
        }

        Matrix5x4Double matrix;

        // String == compares ordinally and is case-sensitive, so "identity" falls through to
        // double.TryParse and fails.
        if (s0 == "Identity")
        {
            matrix = Identity;
        }
        else if
        (
            double.TryParse(s0, provider, out double i11) &&
            helper.TryParseNextToken<double>(provider, out double i12) &&
            helper.TryParseNextToken<double>(provider, out double i13) &&
            helper.TryParseNextToken<double>(provider, out double i14) &&

            helper.TryParseNextToken<double>(provider, out double i21) &&
            helper.TryParseNextToken<double>(provider, out double i22) &&
            helper.TryParseNextToken<double>(provider, out double i23) &&
            helper.TryParseNextToken<double>(provider, out double i24) &&

            helper.TryParseNextToken<double>(provider, out double i31) &&
            helper.TryParseNextToken<double>(provider, out double i32) &&
            helper.TryParseNextToken<double>(provider, out double i33) &&
            helper.TryParseNextToken<double>(provider, out double i34) &&

            helper.TryParseNextToken<double>(provider, out double i41) &&
            helper.TryParseNextToken<double>(provider, out double i42) &&
            helper.TryParseNextToken<double>(provider, out double i43) &&
            helper.TryParseNextToken<double>(provider, out double i44) &&

            helper.TryParseNextToken<double>(provider, out double i51) &&
            helper.TryParseNextToken<double>(provider, out double i52) &&
            helper.TryParseNextToken<double>(provider, out double i53) &&
            helper.TryParseNextToken<double>(provider, out double i54)        )
        {
            // Reached only when all twenty numbers parse. The && chain stops at the first failure,
            // so input with just nineteen numbers returns false.
            matrix = new Matrix5x4Double(i11, i12, i13, i14, i21, i22, i23, i24, i31, i32, i33, i34, i41, i42, i43, i44, i51, i52, i53, i54);
        }
        else
        {
            result = default;
            return false;
        }

        // The Identity and numeric paths both go through this final check. Whatever extra-input
        // rule TryLastTokenRequired enforces therefore applies to both forms.
        if (helper.TryLastTokenRequired())
        {
            result = matrix;
            return true;
        }
        else
        {
            result = default;
            return false;
        }
    }

    /// <summary>
    /// Passes a null format and a null provider, unlike Parse, which substitutes
    /// InvariantEnglishUS. What a null provider means is left to TokenizerHelper.ConvertToString.
    /// </summary>
    public override readonly string ToString() => ToString(null, null);
    public readonly string ToString(IFormatProvider? provider) => ToString(null, provider);

    public readonly string ToString(string? format, IFormatProvider? provider)
    {
        // Writes all twenty elements in row-major order, the same order TryParse reads them. It
        // never writes the Identity keyword, even for an identity matrix.
        return TokenizerHelper.ConvertToString(format, provider, this.m11, this.m12, this.m13, this.m14, this.m21, this.m22, this.m23, this.m24, this.m31, this.m32, this.m33, this.m34, this.m41, this.m42, this.m43, this.m44, this.m51, this.m52, this.m53, this.m54);
    }
}
