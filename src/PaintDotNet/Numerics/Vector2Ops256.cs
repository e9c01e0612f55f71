/*
 * Provides element-wise double and long arithmetic over 256-bit vectors behind the IVector2Ops
 * contract, so generic numeric code written once against that contract can run on four 64-bit
 * lanes. Every member is static, and nearly every one forwards straight to one Vector256 operator
 * or method. Pow instead goes through the shared generic helper with this struct as its ops type,
 * and MultiplyAddNegatedEstimate goes through VectorUtil. The two-component Create overloads
 * repeat their pair across the lanes, so one vector carries the same (x, y) twice. Comparison
 * members return per-lane masks that feed ConditionalSelect and the bitwise members, while the All
 * and Any members reduce a comparison over all four lanes to a bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

/// <summary>
/// The struct passes itself as the first type argument, so generic code can reach these static
/// members through the type parameter. It has no fields, so it carries no state and any instance is
/// interchangeable.
/// </summary>
internal readonly struct Vector2Ops256 : IVector2Ops<Vector2Ops256, Vector256<double>, Vector256<long>>
{
    /// <summary>
    /// Read as doubles, each all-ones lane is a NaN, so this value is only meaningful as a bit
    /// mask, for example as a ConditionalSelect condition that takes every bit from the left
    /// operand.
    /// </summary>
    public static Vector256<double> AllBitsSetF64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector256<double>.AllBitsSet;
    }

    /// <summary>
    /// Each lane is -1 as a long and has the same bits as AllBitsSetF64, so AsDouble and AsInt64
    /// turn one into the other.
    /// </summary>
    public static Vector256<long> AllBitsSetI64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector256<long>.AllBitsSet;
    }

    /// <summary>
    /// Lanes hold 1.0, which is not the bit pattern of OneI64, so AsDouble(OneI64) does not yield
    /// 1.0; getting numeric 1.0 from OneI64 takes ConvertToDouble.
    /// </summary>
    public static Vector256<double> OneF64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector256<double>.One;
    }

    public static Vector256<long> OneI64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector256<long>.One;
    }

    /// <summary>
    /// ZeroF64 and ZeroI64 share the all-zero bit pattern, so reinterpreting either with AsDouble
    /// or AsInt64 yields the other.
    /// </summary>
    public static Vector256<double> ZeroF64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector256<double>.Zero;
    }

    public static Vector256<long> ZeroI64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector256<long>.Zero;
    }

    /// <summary>
    /// Clears the sign bit of each lane, so -3.5 becomes 3.5 and -0.0 becomes +0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Abs(Vector256<double> vector)
        => Vector256.Abs(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Abs(Vector256<long> vector)
        => Vector256.Abs(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Add(Vector256<double> left, Vector256<double> right)
        => left + right;

    /// <summary>
    /// Lanes add modulo 2^64 with no overflow check, so long.MaxValue + 1 gives long.MinValue.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Add(Vector256<long> left, Vector256<long> right)
        => left + right;

    /// <summary>
    /// Computes left &amp; ~right bit by bit. With a comparison mask as right, this zeroes the
    /// masked lanes: lanes &lt;1.0, 2.0, 3.0, 4.0&gt; with a mask set in lanes 1 and 3 give
    /// &lt;1.0, 0, 3.0, 0&gt;.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> AndNot(Vector256<double> left, Vector256<double> right)
        => Vector256.AndNot(left, right);

    /// <summary>
    /// Same bit rule on longs: AndNot(12, 10) is 1100 &amp; 0101, which gives 4.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> AndNot(Vector256<long> left, Vector256<long> right)
        => Vector256.AndNot(left, right);

    /// <summary>
    /// Reinterprets the 256 bits without any numeric conversion, so 1.0 does not become 1; use
    /// ConvertToInt64 when the integer value is wanted.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> AsInt64(Vector256<double> vector)
        => Vector256.AsInt64(vector);

    /// <summary>
    /// Performs the reverse bit reinterpretation, which the long-condition ConditionalSelect below
    /// relies on to apply an integer mask to double lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> AsDouble(Vector256<long> vector)
        => Vector256.AsDouble(vector);

    /// <summary>
    /// Works on raw IEEE bits, so ANDing with a comparison mask keeps the masked lanes and zeroes
    /// the rest.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> BitwiseAnd(Vector256<double> left, Vector256<double> right)
        => Vector256.BitwiseAnd(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> BitwiseAnd(Vector256<long> left, Vector256<long> right)
        => Vector256.BitwiseAnd(left, right);

    /// <summary>
    /// Works on raw bits as well. ORing an all-ones mask lane into any double yields the all-ones
    /// NaN pattern in that lane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> BitwiseOr(Vector256<double> left, Vector256<double> right)
        => Vector256.BitwiseOr(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> BitwiseOr(Vector256<long> left, Vector256<long> right)
        => Vector256.BitwiseOr(left, right);

    /// <summary>
    /// Rounds each lane toward positive infinity, so -2.3 becomes -2.0 and 2.1 becomes 3.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Ceiling(Vector256<double> value)
        => Vector256.Ceiling(value);

    /// <summary>
    /// Limits each lane to its min..max range: lanes 5, -5, 2 and 0 with min 0 and max 3 give 3, 0,
    /// 2 and 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Clamp(Vector256<double> value, Vector256<double> min, Vector256<double> max)
        => Vector256.Clamp(value, min, max);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Clamp(Vector256<long> value, Vector256<long> min, Vector256<long> max)
        => Vector256.Clamp(value, min, max);

    /// <summary>
    /// The Native form leaves the result for NaN and signed-zero lanes to the hardware, so in those
    /// cases it can differ from Clamp between machines.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> ClampNative(Vector256<double> value, Vector256<double> min, Vector256<double> max)
        => Vector256.ClampNative(value, min, max);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> ClampNative(Vector256<long> value, Vector256<long> min, Vector256<long> max)
        => Vector256.ClampNative(value, min, max);

    /// <summary>
    /// Selects bit by bit, taking each result bit from left where the condition bit is 1 and from
    /// right where it is 0. The condition should therefore be a full-lane mask such as a comparison
    /// result, because a partial mask mixes the bits of both operands.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> ConditionalSelect(Vector256<double> condition, Vector256<double> left, Vector256<double> right)
        => Vector256.ConditionalSelect(condition, left, right);

    /// <summary>
    /// Lets a mask built from long comparisons choose between double lanes. AsDouble only relabels
    /// the bits, so a lane that is -1 as a long still takes the whole left lane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> ConditionalSelect(Vector256<long> condition, Vector256<double> left, Vector256<double> right)
        => Vector256.ConditionalSelect(Vector256.AsDouble(condition), left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> ConditionalSelect(Vector256<long> condition, Vector256<long> left, Vector256<long> right)
        => Vector256.ConditionalSelect(condition, left, right);

    /// <summary>
    /// Truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> ConvertToInt64(Vector256<double> vector)
        => Vector256.ConvertToInt64(vector);

    /// <summary>
    /// In-range values truncate just as with ConvertToInt64, but the hardware decides the result
    /// for NaN or values outside the long range, so those lanes can differ from ConvertToInt64.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> ConvertToInt64Native(Vector256<double> vector)
        => Vector256.ConvertToInt64Native(vector);

    /// <summary>
    /// Longs beyond 2^53 lose precision, so 9007199254740993 converts to 9007199254740992.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> ConvertToDouble(Vector256<long> vector)
        => Vector256.ConvertToDouble(vector);

    /// <summary>
    /// Copies only the sign bit, so CopySign(3.0, -0.0) gives -3.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> CopySign(Vector256<double> value, Vector256<double> sign)
        => Vector256.CopySign(value, sign);

    /// <summary>
    /// CopySign(5, -1) gives -5 and CopySign(-5, 0) gives 5, because zero counts as non-negative
    /// here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> CopySign(Vector256<long> value, Vector256<long> sign)
        => Vector256.CopySign(value, sign);

    /// <summary>
    /// Inputs are in radians, so degree values go through DegreesToRadians first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Cos(Vector256<double> vector)
        => Vector256.Cos(vector);

    /// <summary>
    /// Broadcasts one value to all four lanes, so it acts on both halves of a vector made by
    /// Create(e0, e1) alike.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Create(double value)
        => Vector256.Create(value);

    /// <summary>
    /// Lays the pair out as &lt;e0, e1, e0, e1&gt;. Create(3.0, 4.0) gives &lt;3, 4, 3, 4&gt;, so
    /// each 128-bit half holds the same two-component value and every lane-wise operation treats
    /// both halves the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Create(double e0, double e1)
        => Vector256.Create(e0, e1, e0, e1);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Create(long value)
        => Vector256.Create(value);

    /// <summary>
    /// Uses the same duplicated layout for longs: Create(7, -2) gives &lt;7, -2, 7, -2&gt;.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Create(long e0, long e1)
        => Vector256.Create(e0, e1, e0, e1);

    /// <summary>
    /// Sets lane 0 and zeroes lanes 1 to 3. CreateScalar(5.0) gives &lt;5, 0, 0, 0&gt;, which is
    /// not the duplicated layout that Create produces.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> CreateScalar(double value)
        => Vector256.CreateScalar(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> CreateScalar(long value)
        => Vector256.CreateScalar(value);

    /// <summary>
    /// Only lane 0 is defined and the other three lanes hold unspecified values, so callers must
    /// read lane 0 alone or overwrite the rest.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> CreateScalarUnsafe(double value)
        => Vector256.CreateScalarUnsafe(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> CreateScalarUnsafe(long value)
        => Vector256.CreateScalarUnsafe(value);

    /// <summary>
    /// Multiplies by π/180, so 180.0 becomes π and 90.0 becomes π/2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> DegreesToRadians(Vector256<double> degrees)
        => Vector256.DegreesToRadians(degrees);

    /// <summary>
    /// Double lanes follow IEEE rules with no exception: 1.0 / 0.0 gives +∞ and 0.0 / 0.0 gives
    /// NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Divide(Vector256<double> left, Vector256<double> right)
        => left / right;

    /// <summary>
    /// Integer lanes divide with truncation toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Divide(Vector256<long> left, Vector256<long> right)
        => left / right;

    /// <summary>
    /// Sums the products of all four lanes. For two vectors built by Create(e0, e1), the result is
    /// therefore twice the two-component dot product: Create(3, 4) with itself gives 9 + 16 + 9 +
    /// 16 = 50, not 25.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Dot(Vector256<double> left, Vector256<double> right)
        => Vector256.Dot(left, right);

    /// <summary>
    /// Applies the same four-lane sum to longs: Create(1, 2) dotted with Create(3, 4) gives 3 + 8 +
    /// 3 + 8 = 22.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Dot(Vector256<long> left, Vector256<long> right)
        => Vector256.Dot(left, right);

    /// <summary>
    /// Returns a mask with all bits set in each lane that compares equal and zero elsewhere. A NaN
    /// lane never compares equal, while +0.0 and -0.0 do.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Equals(Vector256<double> left, Vector256<double> right)
        => Vector256.Equals(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Equals(Vector256<long> left, Vector256<long> right)
        => Vector256.Equals(left, right);

    /// <summary>
    /// Returns true only if all four lanes are equal, so a NaN in any lane makes it false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAll(Vector256<double> left, Vector256<double> right)
        => Vector256.EqualsAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAll(Vector256<long> left, Vector256<long> right)
        => Vector256.EqualsAll(left, right);

    /// <summary>
    /// Returns true if at least one lane is equal. When both operands use the duplicated Create
    /// layout, a single matching component is enough.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAny(Vector256<double> left, Vector256<double> right)
        => Vector256.EqualsAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAny(Vector256<long> left, Vector256<long> right)
        => Vector256.EqualsAny(left, right);

    /// <summary>
    /// Raises e to each lane, so Exp(0) gives 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Exp(Vector256<double> vector)
        => Vector256.Exp(vector);

    /// <summary>
    /// Rounds toward negative infinity, so -2.3 becomes -3.0 and 2.9 becomes 2.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Floor(Vector256<double> vector)
        => Vector256.Floor(vector);

    /// <summary>
    /// Computes left * right + addend with a single rounding, so the result can differ in the last
    /// bit from Add(Multiply(left, right), addend).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> FusedMultiplyAdd(Vector256<double> left, Vector256<double> right, Vector256<double> addend)
        => Vector256.FusedMultiplyAdd(left, right, addend);

    /// <summary>
    /// Any comparison involving a NaN lane is false, so GreaterThan and LessThanOrEqual are not
    /// complements when NaN is present.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> GreaterThan(Vector256<double> left, Vector256<double> right)
        => Vector256.GreaterThan(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> GreaterThan(Vector256<long> left, Vector256<long> right)
        => Vector256.GreaterThan(left, right);

    /// <summary>
    /// Requires left &gt; right in all four lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAll(Vector256<double> left, Vector256<double> right)
        => Vector256.GreaterThanAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAll(Vector256<long> left, Vector256<long> right)
        => Vector256.GreaterThanAll(left, right);

    /// <summary>
    /// Requires left &gt; right in at least one lane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAny(Vector256<double> left, Vector256<double> right)
        => Vector256.GreaterThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAny(Vector256<long> left, Vector256<long> right)
        => Vector256.GreaterThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> GreaterThanOrEqual(Vector256<double> left, Vector256<double> right)
        => Vector256.GreaterThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> GreaterThanOrEqual(Vector256<long> left, Vector256<long> right)
        => Vector256.GreaterThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAll(Vector256<double> left, Vector256<double> right)
        => Vector256.GreaterThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAll(Vector256<long> left, Vector256<long> right)
        => Vector256.GreaterThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAny(Vector256<double> left, Vector256<double> right)
        => Vector256.GreaterThanOrEqualAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAny(Vector256<long> left, Vector256<long> right)
        => Vector256.GreaterThanOrEqualAny(left, right);

    /// <summary>
    /// Computes sqrt(x² + y²) per lane, so x = 3 and y = 4 give 5. This pairs lanes of two separate
    /// vectors and is not the length of a vector built by Create(e0, e1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Hypot(Vector256<double> x, Vector256<double> y)
        => Vector256.Hypot(x, y);

    /// <summary>
    /// Marks lanes holding NaN, the only value that is unequal to itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> IsNaN(Vector256<double> vector)
        => Vector256.IsNaN(vector);

    /// <summary>
    /// Tests the sign bit, so -0.0 counts as negative and +0.0 does not.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> IsNegative(Vector256<double> vector)
        => Vector256.IsNegative(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> IsNegative(Vector256<long> vector)
        => Vector256.IsNegative(vector);

    /// <summary>
    /// Also tests the sign bit, so +0.0 counts as positive.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> IsPositive(Vector256<double> vector)
        => Vector256.IsPositive(vector);

    /// <summary>
    /// Zero counts as positive for longs, because its sign bit is clear.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> IsPositive(Vector256<long> vector)
        => Vector256.IsPositive(vector);

    /// <summary>
    /// Marks only +∞ lanes, so -∞ and NaN lanes give zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> IsPositiveInfinity(Vector256<double> vector)
        => Vector256.IsPositiveInfinity(vector);

    /// <summary>
    /// Marks both +0.0 and -0.0 lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> IsZero(Vector256<double> vector)
        => Vector256.IsZero(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> IsZero(Vector256<long> vector)
        => Vector256.IsZero(vector);

    /// <summary>
    /// Blends each lane by amount, so x = 2, y = 6 and amount = 0.25 give 3. An amount outside 0 to
    /// 1 extrapolates rather than clamping.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Lerp(Vector256<double> x, Vector256<double> y, Vector256<double> amount)
        => Vector256.Lerp(x, y, amount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> LessThan(Vector256<double> left, Vector256<double> right)
        => Vector256.LessThan(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> LessThan(Vector256<long> left, Vector256<long> right)
        => Vector256.LessThan(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAll(Vector256<double> left, Vector256<double> right)
        => Vector256.LessThanAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAll(Vector256<long> left, Vector256<long> right)
        => Vector256.LessThanAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAny(Vector256<double> left, Vector256<double> right)
        => Vector256.LessThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAny(Vector256<long> left, Vector256<long> right)
        => Vector256.LessThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> LessThanOrEqual(Vector256<double> left, Vector256<double> right)
        => Vector256.LessThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> LessThanOrEqual(Vector256<long> left, Vector256<long> right)
        => Vector256.LessThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAll(Vector256<double> left, Vector256<double> right)
        => Vector256.LessThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAll(Vector256<long> left, Vector256<long> right)
        => Vector256.LessThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAny(Vector256<double> left, Vector256<double> right)
        => Vector256.LessThanOrEqualAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAny(Vector256<long> left, Vector256<long> right)
        => Vector256.LessThanOrEqualAny(left, right);

    /// <summary>
    /// Takes the natural log per lane, so Log(1) gives 0, zero gives -∞ and negative lanes give
    /// NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Log(Vector256<double> vector)
        => Vector256.Log(vector);

    /// <summary>
    /// Takes the base-2 log per lane, so Log2(8) gives 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Log2(Vector256<double> vector)
        => Vector256.Log2(vector);

    /// <summary>
    /// Returns NaN when either lane is NaN and treats +0.0 as greater than -0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Max(Vector256<double> left, Vector256<double> right)
        => Vector256.Max(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Max(Vector256<long> left, Vector256<long> right)
        => Vector256.Max(left, right);

    /// <summary>
    /// Keeps the lane with the larger absolute value, so -5 against 3 gives -5.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MaxMagnitude(Vector256<double> left, Vector256<double> right)
        => Vector256.MaxMagnitude(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MaxMagnitude(Vector256<long> left, Vector256<long> right)
        => Vector256.MaxMagnitude(left, right);

    /// <summary>
    /// When one operand's lane is NaN, the Number form returns the other operand's lane instead of
    /// propagating NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MaxMagnitudeNumber(Vector256<double> left, Vector256<double> right)
        => Vector256.MaxMagnitudeNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MaxMagnitudeNumber(Vector256<long> left, Vector256<long> right)
        => Vector256.MaxMagnitudeNumber(left, right);

    /// <summary>
    /// Leaves NaN and signed-zero handling to the hardware, so those lanes can differ from Max
    /// between machines.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MaxNative(Vector256<double> left, Vector256<double> right)
        => Vector256.MaxNative(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MaxNative(Vector256<long> left, Vector256<long> right)
        => Vector256.MaxNative(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MaxNumber(Vector256<double> left, Vector256<double> right)
        => Vector256.MaxNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MaxNumber(Vector256<long> left, Vector256<long> right)
        => Vector256.MaxNumber(left, right);

    /// <summary>
    /// Propagates NaN like Max and treats -0.0 as less than +0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Min(Vector256<double> left, Vector256<double> right)
        => Vector256.Min(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Min(Vector256<long> left, Vector256<long> right)
        => Vector256.Min(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MinMagnitude(Vector256<double> left, Vector256<double> right)
        => Vector256.MinMagnitude(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MinMagnitude(Vector256<long> left, Vector256<long> right)
        => Vector256.MinMagnitude(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MinMagnitudeNumber(Vector256<double> left, Vector256<double> right)
        => Vector256.MinMagnitudeNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MinMagnitudeNumber(Vector256<long> left, Vector256<long> right)
        => Vector256.MinMagnitudeNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MinNative(Vector256<double> left, Vector256<double> right)
        => Vector256.MinNative(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MinNative(Vector256<long> left, Vector256<long> right)
        => Vector256.MinNative(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MinNumber(Vector256<double> left, Vector256<double> right)
        => Vector256.MinNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> MinNumber(Vector256<long> left, Vector256<long> right)
        => Vector256.MinNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Multiply(Vector256<double> left, Vector256<double> right)
        => left * right;

    /// <summary>
    /// Keeps the low 64 bits of each product, so overflow wraps silently.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Multiply(Vector256<long> left, Vector256<long> right)
        => left * right;

    /// <summary>
    /// May or may not fuse depending on the hardware, so results can differ in the last bit between
    /// machines, unlike FusedMultiplyAdd.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MultiplyAddEstimate(Vector256<double> left, Vector256<double> right, Vector256<double> addend)
        => Vector256.MultiplyAddEstimate(left, right, addend);

    /// <summary>
    /// Unlike the neighbouring members, this one is routed through VectorUtil rather than
    /// Vector256.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MultiplyAddNegatedEstimate(Vector256<double> left, Vector256<double> right, Vector256<double> addend)
        => VectorUtil.MultiplyAddNegatedEstimate(left, right, addend);

    /// <summary>
    /// Flips the sign bit of double lanes, so 0.0 becomes -0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Negate(Vector256<double> vector)
        => Vector256.Negate(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Negate(Vector256<long> vector)
        => Vector256.Negate(vector);

    /// <summary>
    /// Flips every bit. On double lanes this is not numeric negation, for example 0.0 becomes the
    /// all-ones NaN pattern.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> OnesComplement(Vector256<double> vector)
        => Vector256.OnesComplement(vector);

    /// <summary>
    /// On longs ~5 gives -6, the same as -x - 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> OnesComplement(Vector256<long> vector)
        => Vector256.OnesComplement(vector);

    /// <summary>
    /// Passes this struct as the ops type, so every operation the helper performs through that type
    /// parameter runs on these four-lane members.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Pow(Vector256<double> x, Vector256<double> y)
        => Vector2OpsHelpers.Pow<Vector2Ops256, Vector256<double>, Vector256<long>>(x, y);

    /// <summary>
    /// Multiplies by 180/π, so π becomes 180.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> RadiansToDegress(Vector256<double> radians)
        => Vector256.RadiansToDegrees(radians);

    /// <summary>
    /// Rounds halves to even, so 2.5 becomes 2.0 and 3.5 becomes 4.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Round(Vector256<double> vector)
        => Vector256.Round(vector);

    /// <summary>
    /// With MidpointRounding.AwayFromZero, 2.5 becomes 3.0 and -2.5 becomes -3.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Round(Vector256<double> vector, MidpointRounding mode)
        => Vector256.Round(vector, mode);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Sin(Vector256<double> vector)
        => Vector256.Sin(vector);

    /// <summary>
    /// Returns both results from one call, which avoids calling Sin and Cos separately.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (Vector256<double> Sin, Vector256<double> Cos) SinCos(Vector256<double> vector)
        => Vector256.SinCos(vector);

    /// <summary>
    /// Negative lanes give NaN, while -0.0 stays -0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Sqrt(Vector256<double> vector)
        => Vector256.Sqrt(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Subtract(Vector256<double> left, Vector256<double> right)
        => left - right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Subtract(Vector256<long> left, Vector256<long> right)
        => left - right;

    /// <summary>
    /// Drops the fraction toward zero, so -2.7 becomes -2.0 and 2.7 becomes 2.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Truncate(Vector256<double> left)
        => Vector256.Truncate(left);

    /// <summary>
    /// XORs raw bits, so XOR with Create(-0.0) flips only the sign bit and negates every lane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Xor(Vector256<double> left, Vector256<double> right)
        => left ^ right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> Xor(Vector256<long> left, Vector256<long> right)
        => left ^ right;
}
