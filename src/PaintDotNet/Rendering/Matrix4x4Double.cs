using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering;

[Serializable]
[DebuggerDisplay("{m11},{m12},{m13},{m14}, {m21},{m22},{m23},{m24}, {m31},{m32},{m33},{m34}, {m41},{m42},{m43},{m44}")]
[TypeConverter(typeof(ParsableTypeConverter<Matrix4x4Double>))]
[ValueSerializer(typeof(ParsableValueSerializer<Matrix4x4Double>))]
public partial struct Matrix4x4Double
    : IMatrix4x4<double>,
      IMatrix<double>,
      IEquatable<Matrix4x4Double>,
      IFormattable,
      IParsable<Matrix4x4Double>
{
    /// <summary>
    /// Field order is load-bearing: the indexer, the math table lambdas and ToString all assume
    /// m11..m44 lie in row-major sequence. Reordering, inserting or removing a field would silently
    /// shift every indexed access.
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

    /// <summary>
    /// Gets the cached boxed object of <see cref="Identity"/>.
    /// </summary>
    public static object BoxedIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => boxedIdentity;
    }

    /// <summary>
    /// Boxing Identity once lets callers that need an object, such as a default value in a property
    /// system, share one instance instead of allocating a new box on every access.
    /// </summary>
    private static readonly object boxedIdentity = Identity;

    /// <summary>
    /// Gets the Identity <see cref="Matrix4x4Double"/> value.
    /// </summary>
    public static Matrix4x4Double Identity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4DoubleMath.Instance.CreateIdentity();
    }

    /// <summary>
    /// Gets the NaN <see cref="Matrix4x4Double"/> value.
    /// </summary>    
    public static Matrix4x4Double NaN
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4DoubleMath.Instance.Create(
            m11: double.NaN,
            m12: double.NaN,
            m13: double.NaN,
            m14: double.NaN,
            m21: double.NaN,
            m22: double.NaN,
            m23: double.NaN,
            m24: double.NaN,
            m31: double.NaN,
            m32: double.NaN,
            m33: double.NaN,
            m34: double.NaN,
            m41: double.NaN,
            m42: double.NaN,
            m43: double.NaN,
            m44: double.NaN);
    }

    /// <summary>
    /// Gets or sets the matrix element on the 1st row and 1st column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M11
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m11;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m11 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 1st row and 2nd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M12
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m12;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m12 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 1st row and 3rd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M13
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m13;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m13 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 1st row and 4th column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M14
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m14;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m14 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 2nd row and 1st column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M21
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m21;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m21 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 2nd row and 2nd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M22
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m22;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m22 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 2nd row and 3rd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M23
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m23;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m23 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 2nd row and 4th column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M24
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m24;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m24 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 3rd row and 1st column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M31
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m31;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m31 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 3rd row and 2nd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m32;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m32 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 3rd row and 3rd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M33
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m33;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m33 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 3rd row and 4th column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M34
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m34;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m34 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 4th row and 1st column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M41
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m41;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m41 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 4th row and 2nd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M42
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m42;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m42 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 4th row and 3rd column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M43
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m43;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m43 = value;
    }

    /// <summary>
    /// Gets or sets the matrix element on the 4th row and 4th column of this
    /// <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public double M44
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => m44;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => m44 = value;
    }

    /// <summary>
    /// Allows indexing into this matrix to obtain a given element, in row-major order.
    /// </summary>
    public double this[int row, int column]
    {
        // Reinterprets this struct as 16 contiguous doubles, so the index depends on the fields
        // staying in their declared row-major order. Only the combined index is checked by the
        // span, not row and column one by one. For example, [2, 3] maps to 2*4+3 = 11, which is
        // m34. [0, 5] maps to 5 and silently reads m21. Only an index outside 0..15 throws.
        readonly get => MemoryMarshal
            .CreateReadOnlySpan(in this, 1)
            .Cast<Matrix4x4Double, double>()
            [(row * 4) + column];

        // Writes through the same reinterpretation as the getter, so the same row-major mapping
        // and combined-index check apply.
        set => MemoryMarshal
            .CreateSpan(ref this, 1)
            .Cast<Matrix4x4Double, double>()
            [(row * 4) + column] = value;
    }

    /// <summary>
    /// Gets a value that indicates whether all values in the current
    /// <see cref="Matrix4x4Double"/> instance have finite values.
    /// Specifically, it tests for <see cref="double.NaN"/>,
    /// <see cref="double.PositiveInfinity"/>, and
    /// <see cref="double.NegativeInfinity"/>.
    /// </summary>
    public readonly bool IsFinite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4DoubleMath.Instance.IsFinite(in this);
    }

    /// <summary>
    /// Gets a value that indicates whether this <see cref="Matrix4x4Double"/> instance
    /// is the identity matrix.
    /// </summary>
    public readonly bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4DoubleMath.Instance.IsIdentity(in this);
    }

    /// <summary>
    /// Gets a value that indicates whether this <see cref="Matrix4x4Double"/> instance
    /// has a mathematical inverse.
    /// </summary>
    public readonly bool HasInverse
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4DoubleMath.Instance.HasInverse(in this);
    }

    /// <summary>
    /// Gets the mathematical inverse of this <see cref="Matrix4x4Double"/> instance.
    /// </summary>
    public readonly Matrix4x4Double Inverse
    {
        // Whether this is meaningful for a singular matrix is decided by the helper. Check
        // HasInverse first when the matrix may not be invertible.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Matrix4x4DoubleMath.Instance.GetInverse(in this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Matrix4x4Double"/> structure.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Matrix4x4Double(
        double m11,
        double m12,
        double m13,
        double m14,
        double m21,
        double m22,
        double m23,
        double m24,
        double m31,
        double m32,
        double m33,
        double m34,
        double m41,
        double m42,
        double m43,
        double m44)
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
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(Matrix4x4Double other)
    {
        // Forwards to the in overload. OverloadResolutionPriority makes callers bind to that
        // overload, which avoids copying the 128-byte struct.
        return Equals(in other);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in Matrix4x4Double other)
    {
        return Matrix4x4DoubleMath.Instance.EqualsByRef(in this, in other);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals(
        [NotNullWhen(true)] object? obj)
    {
        // Boxed comparison is delegated so that it matches the typed Equals. A non-matrix or null
        // obj is not equal.
        return EquatableUtil.Equals(this, obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(in Matrix4x4Double a, in Matrix4x4Double b)
    {
        // Operator equality goes through a separate helper entry from Equals. Keep the two in mind
        // when relying on how NaN elements compare.
        return Matrix4x4DoubleMath.Instance.OperatorEqualityByRef(in a, in b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        // The hash comes from the same helper as equality, so the two stay consistent for equal
        // values.
        return Matrix4x4DoubleMath.Instance.GetHashCodeByRef(in this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix4x4(in Matrix4x4Double matrix)
    {
        // Goes through Matrix4x4Float, so every element is narrowed from double to float.
        // Precision is lost and values beyond float range become infinity, which is why this
        // direction is explicit.
        return (Matrix4x4Float)matrix;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix4x4Double(in Matrix4x4 matrix)
    {
        // Widening from float to double is exact, so this direction can be implicit. It reuses the
        // Matrix4x4Float conversion rather than copying the elements a second time.
        Matrix4x4Float matrixFloat = matrix;
        return matrixFloat;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator Matrix4x4Double(in Matrix4x4Float matrix)
    {
        return Matrix4x4DoubleMath.Instance.Create(
            matrix.M11,
            matrix.M12,
            matrix.M13,
            matrix.M14,
            matrix.M21,
            matrix.M22,
            matrix.M23,
            matrix.M24,
            matrix.M31,
            matrix.M32,
            matrix.M33,
            matrix.M34,
            matrix.M41,
            matrix.M42,
            matrix.M43,
            matrix.M44);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static explicit operator Matrix4x4Double(in Matrix3x2Double matrix)
    {
        // Embeds a 2D affine matrix with the translation in the fourth row, matching the
        // row-vector layout where OffsetX and OffsetY sit in the last row. Z passes through
        // unchanged, and w stays 1 for points.
        return new Matrix4x4Double(
            matrix.M11, matrix.M12, 0, 0,
            matrix.M21, matrix.M22, 0, 0,
            0, 0, 1, 0,
            matrix.OffsetX, matrix.OffsetY, 0, 1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double operator *(
        in Matrix4x4Double a,
        in Matrix4x4Double b)
    {
        // The product is a and then b as one transform; matrix multiplication is not commutative,
        // so the operand order matters.
        return Multiply(in a, in b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double Multiply(
        in Matrix4x4Double a,
        in Matrix4x4Double b)
    {
        return Matrix4x4DoubleMath.Instance.Transform(in a, in b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double Perspective(
        double depth)
    {
        // The depth value is passed straight to the helper; no range check happens here.
        return Matrix4x4DoubleMath.Instance.CreatePerspective(depth);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationX(
        double angleX)
    {
        // Takes an angle, while the ByRadians variant takes radians. Pick the one that matches the
        // caller's unit.
        return Matrix4x4DoubleMath.Instance.CreateRotationX(angleX);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationXByRadians(
        double radX)
    {
        return Matrix4x4DoubleMath.Instance.CreateRotationXByRadians(radX);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationY(
        double angleY)
    {
        return Matrix4x4DoubleMath.Instance.CreateRotationY(angleY);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationYByRadians(
        double radY)
    {
        return Matrix4x4DoubleMath.Instance.CreateRotationYByRadians(radY);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationZ(
        double angleZ)
    {
        return Matrix4x4DoubleMath.Instance.CreateRotationZ(angleZ);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationZByRadians(
        double radZ)
    {
        return Matrix4x4DoubleMath.Instance.CreateRotationZByRadians(radZ);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationArbitraryAxis(
        double axisX,
        double axisY,
        double axisZ,
        double angle)
    {
        // The axis components are passed unchanged. Any normalization of the axis is left to the
        // helper.
        return Matrix4x4DoubleMath.Instance.CreateRotationArbitraryAxis(axisX, axisY, axisZ, angle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double RotationArbitraryAxisByRadians(
        double axisX,
        double axisY,
        double axisZ,
        double radians)
    {
        return Matrix4x4DoubleMath.Instance.CreateRotationArbitraryAxisByRadians(axisX, axisY, axisZ, radians);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double Scaling(
        double scaleX,
        double scaleY,
        double scaleZ)
    {
        return Matrix4x4DoubleMath.Instance.CreateScaling(scaleX, scaleY, scaleZ);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Matrix4x4Double Translation(
        double dx,
        double dy,
        double dz)
    {
        return Matrix4x4DoubleMath.Instance.CreateTranslation(dx, dy, dz);
    }

    public static Matrix4x4Double Parse(string source)
    {
        // Defaults to an invariant culture so that text written by ToString with the same provider
        // parses back regardless of the user's culture settings.
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    public static Matrix4x4Double Parse(string source, IFormatProvider? provider)
    {
        if (!TryParse(source, provider, out var result))
        {
            // TryParse reports no reason for failure, so this exception carries none either.
            throw new FormatException();
        }

        return result;
    }
    
    /// <summary>
    /// Uses the same invariant default as Parse(string).
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? source, [MaybeNullWhen(false)] out Matrix4x4Double result)
    {
        return TryParse(source, TypeConverterHelper.InvariantEnglishUS, out result);
    }
    
    public static bool TryParse([NotNullWhen(true)] string? source, IFormatProvider? provider, [MaybeNullWhen(false)] out Matrix4x4Double result)
    {
        if (source is null)
        {
            // On failure the result is the default all-zero matrix, not Identity, so callers must
            // check the return value.
            result = default;
            return false;
        }

        var helper = new TokenizerHelper(source, provider);

        if (!helper.TryNextTokenRequired(out var firstToken))
        {
            result = default;
            return false;
        }

        Matrix4x4Double resultToReturn;

        // The keyword is matched with ordinal, case-sensitive string equality, so "identity" is
        // not accepted and falls through to numeric parsing, which then fails.
        if (firstToken == "Identity")
        {
            resultToReturn = Identity;
        }
        else
        {
            // All 16 numbers are required in row-major order. The || chain stops at the first
            // token that is missing or not a number, and the partly read values are discarded.
            if (!double.TryParse(firstToken, provider, out var m11)
                || !helper.TryParseNextToken<double>(provider, out var m12)
                || !helper.TryParseNextToken<double>(provider, out var m13)
                || !helper.TryParseNextToken<double>(provider, out var m14)
                || !helper.TryParseNextToken<double>(provider, out var m21)
                || !helper.TryParseNextToken<double>(provider, out var m22)
                || !helper.TryParseNextToken<double>(provider, out var m23)
                || !helper.TryParseNextToken<double>(provider, out var m24)
                || !helper.TryParseNextToken<double>(provider, out var m31)
                || !helper.TryParseNextToken<double>(provider, out var m32)
                || !helper.TryParseNextToken<double>(provider, out var m33)
                || !helper.TryParseNextToken<double>(provider, out var m34)
                || !helper.TryParseNextToken<double>(provider, out var m41)
                || !helper.TryParseNextToken<double>(provider, out var m42)
                || !helper.TryParseNextToken<double>(provider, out var m43)
                || !helper.TryParseNextToken<double>(provider, out var m44))
            {
                result = default;
                return false;
            }

            resultToReturn = new(m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, m41, m42, m43, m44);
        }

        // Rejects input with anything after the last expected token, for example a 17th number or
        // text after "Identity".
        if (!helper.TryLastTokenRequired())
        {
            result = default;
            return false;
        }

        result = resultToReturn;
        return true;
    }

    public override readonly string ToString()
    {
        // A null format and null provider are passed on to the tokenizer helper. Calling ToString
        // with the invariant provider gives the form that Parse(string) reads back.
        return ToString(null, null);
    }
    
    public readonly string ToString(IFormatProvider? provider)
    {
        return ToString(null, provider);
    }

    public readonly string ToString(string? format, IFormatProvider? provider)
    {
        // Emits the elements in the same row-major order that TryParse expects, so the two stay
        // symmetric.
        return TokenizerHelper.ConvertToString(
            format,
            provider,
            [m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, m41, m42, m43, m44]);
    }

    private static class Matrix4x4DoubleMath
    {
        /// <summary>
        /// The shared math helper receives the identity matrix, a fill-with-one-value factory, and
        /// accessors. The table accessors use the same row*4+column layout as the indexer, so both
        /// must agree. For example, row 3, column 0 is slot 12, which is m41.
        /// </summary>
        public static readonly Matrix4x4Math<double, Matrix4x4Double> Instance = 
            new(
                new Matrix4x4Double(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1),
                static (mat, num) => new(num, num, num, num, num, num, num, num, num, num, num, num, num, num, num, num),
                static (table, mat, row, column) => table.mem[(row * 4) + column] = mat[row, column],
                static (table, row, column) => table.mem[(row * 4) + column],
                static (mat, row, column) => mat[row, column],
                static (mat, row, column, value) => mat[row, column] = value);
    }
}
