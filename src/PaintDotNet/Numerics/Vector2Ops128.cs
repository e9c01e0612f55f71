/*
 * Supplies two-lane double and long arithmetic on 128-bit SIMD registers by forwarding each static
 * member to the matching System.Runtime.Intrinsics.Vector128 method or operator, so one Vector128
 * holds the two components of a 2D value. Generic code takes this struct as a type argument and
 * calls its static members, and Pow shows the round trip by handing Vector2Ops128 back to a shared
 * helper. The struct keeps no state, so calls need no order. Comparisons return per-lane masks of
 * all-one or all-zero bits that feed ConditionalSelect, BitwiseAnd and AndNot, while the All and
 * Any forms reduce both lanes to one bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

/// <summary>
/// Readonly and fieldless: every member is static, so an instance carries no data and the type
/// serves only as a type argument that selects these implementations.
/// </summary>
internal readonly struct Vector2Ops128
    : IVector2Ops<Vector2Ops128, Vector128<double>, Vector128<long>>
{
    /// <summary>
    /// Each lane has every bit set; read as a double that pattern is a NaN, so it works as a true
    /// mask for selects and bitwise ops, not as a number.
    /// </summary>
    public static Vector128<double> AllBitsSetF64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector128<double>.AllBitsSet;
    }

    /// <summary>
    /// Integer counterpart, -1 in each lane, the same bits a true comparison lane produces.
    /// </summary>
    public static Vector128<long> AllBitsSetI64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector128<long>.AllBitsSet;
    }

    /// <summary>
    /// Numeric (1.0, 1.0), unlike AllBitsSetF64 whose lanes are masks.
    /// </summary>
    public static Vector128<double> OneF64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector128<double>.One;
    }

    public static Vector128<long> OneI64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector128<long>.One;
    }

    /// <summary>
    /// Both lanes +0.0, which is also the all-false mask for selects.
    /// </summary>
    public static Vector128<double> ZeroF64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector128<double>.Zero;
    }

    public static Vector128<long> ZeroI64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Vector128<long>.Zero;
    }

    /// <summary>
    /// Takes the magnitude per lane, so (-3.5, 2) becomes (3.5, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Abs(Vector128<double> vector) => Vector128.Abs(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Abs(Vector128<long> vector) => Vector128.Abs(vector);

    /// <summary>
    /// Lane-wise with no mixing between lanes: (1, 2) + (10, 20) gives (11, 22).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Add(Vector128<double> left, Vector128<double> right) => left + right;

    /// <summary>
    /// Integer lanes use unchecked arithmetic, so a sum past long.MaxValue wraps to a negative
    /// value instead of throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Add(Vector128<long> left, Vector128<long> right) => left + right;

    /// <summary>
    /// Computes left &amp; ~right, with the complement on the second argument; with a comparison
    /// mask as right it zeroes the lanes where the mask is true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> AndNot(Vector128<double> left, Vector128<double> right) => Vector128.AndNot(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> AndNot(Vector128<long> left, Vector128<long> right) => Vector128.AndNot(left, right);

    /// <summary>
    /// Reinterprets the 128 bits without conversion: 1.0 yields the integer holding its IEEE 754
    /// bit pattern, not 1. ConvertToInt64 is the numeric conversion.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> AsInt64(Vector128<double> vector) => Vector128.AsInt64(vector);

    /// <summary>
    /// Reverse reinterpretation, so bits moved to the integer side for masking or bit tricks come
    /// back to double lanes unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> AsDouble(Vector128<long> vector) => Vector128.AsDouble(vector);

    /// <summary>
    /// Works on raw bits; AND with a comparison mask keeps the lanes whose mask bits are set and
    /// zeroes the others.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> BitwiseAnd(Vector128<double> left, Vector128<double> right) => Vector128.BitwiseAnd(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> BitwiseAnd(Vector128<long> left, Vector128<long> right) => Vector128.BitwiseAnd(left, right);

    /// <summary>
    /// OR of raw bits; OR-ing -0.0 into a lane sets its sign bit, turning 3.0 into -3.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> BitwiseOr(Vector128<double> left, Vector128<double> right) => Vector128.BitwiseOr(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> BitwiseOr(Vector128<long> left, Vector128<long> right) => Vector128.BitwiseOr(left, right);

    /// <summary>
    /// Rounds each lane toward positive infinity: (-1.2, 1.2) becomes (-1, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Ceiling(Vector128<double> value) => Vector128.Ceiling(value);

    /// <summary>
    /// Computed as Min(Max(value, min), max) per lane with no check that min &lt;= max: with min 5
    /// and max 2, value 0 gives Min(5, 2) = 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Clamp(Vector128<double> value, Vector128<double> min, Vector128<double> max) => Vector128.Clamp(value, min, max);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Clamp(Vector128<long> value, Vector128<long> min, Vector128<long> max) => Vector128.Clamp(value, min, max);

    /// <summary>
    /// Uses the hardware's own min and max instructions, so NaN and -0.0 lanes may come out
    /// differently on different platforms than with Clamp.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> ClampNative(Vector128<double> value, Vector128<double> min, Vector128<double> max) => Vector128.ClampNative(value, min, max);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> ClampNative(Vector128<long> value, Vector128<long> min, Vector128<long> max) => Vector128.ClampNative(value, min, max);

    /// <summary>
    /// Bitwise blend (condition &amp; left) | (~condition &amp; right); condition should be a
    /// per-lane all-ones or all-zeros mask as comparisons produce, or bits from both inputs mix.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> ConditionalSelect(Vector128<double> condition, Vector128<double> left, Vector128<double> right) => Vector128.ConditionalSelect(condition, left, right);

    /// <summary>
    /// Reinterprets an integer-side mask as double bits and selects double lanes, so comparisons on
    /// long components can choose between double values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> ConditionalSelect(Vector128<long> condition, Vector128<double> left, Vector128<double> right) => Vector128.ConditionalSelect(Vector128.AsDouble(condition), left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> ConditionalSelect(Vector128<long> condition, Vector128<long> left, Vector128<long> right) => Vector128.ConditionalSelect(condition, left, right);

    /// <summary>
    /// Numeric conversion that truncates toward zero: (2.9, -2.9) becomes (2, -2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> ConvertToInt64(Vector128<double> vector) => Vector128.ConvertToInt64(vector);

    /// <summary>
    /// Same truncation, but results for NaN and out-of-range lanes follow the hardware and may
    /// differ between platforms.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> ConvertToInt64Native(Vector128<double> vector) => Vector128.ConvertToInt64Native(vector);

    /// <summary>
    /// Numeric conversion: 3 becomes 3.0; magnitudes above 2^53 may round to the nearest
    /// representable double.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> ConvertToDouble(Vector128<long> vector) => Vector128.ConvertToDouble(vector);

    /// <summary>
    /// Magnitude from value, sign from sign per lane: value (2, -3) with sign (-1, 1) gives (-2,
    /// 3).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> CopySign(Vector128<double> value, Vector128<double> sign) => Vector128.CopySign(value, sign);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> CopySign(Vector128<long> value, Vector128<long> sign) => Vector128.CopySign(value, sign);

    /// <summary>
    /// Inputs are radians; DegreesToRadians converts angles given in degrees first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Cos(Vector128<double> vector) => Vector128.Cos(vector);

    /// <summary>
    /// Broadcasts one value to both lanes: Create(4) is (4, 4).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Create(double value) => Vector128.Create(value);

    /// <summary>
    /// e0 goes into lane 0 and e1 into lane 1, the order every lane-wise result keeps.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Create(double e0, double e1) => Vector128.Create(e0, e1);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Create(long value) => Vector128.Create(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Create(long e0, long e1) => Vector128.Create(e0, e1);

    /// <summary>
    /// Puts value in lane 0 and zeroes lane 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> CreateScalar(double value) => Vector128.CreateScalar(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> CreateScalar(long value) => Vector128.CreateScalar(value);

    /// <summary>
    /// Lane 1 is left undefined, so only lane 0 of any later result is meaningful unless lane 1
    /// gets overwritten.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> CreateScalarUnsafe(double value) => Vector128.CreateScalarUnsafe(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> CreateScalarUnsafe(long value) => Vector128.CreateScalarUnsafe(value);

    /// <summary>
    /// Multiplies by π/180: 180 becomes π, 90 becomes π/2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> DegreesToRadians(Vector128<double> degrees) => Vector128.DegreesToRadians(degrees);

    /// <summary>
    /// Division by zero follows IEEE 754 per lane: 1/0 gives +infinity and 0/0 gives NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Divide(Vector128<double> left, Vector128<double> right) => left / right;

    /// <summary>
    /// Integer lanes truncate toward zero: (7, -7) / (2, 2) gives (3, -3).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Divide(Vector128<long> left, Vector128<long> right) => left / right;

    /// <summary>
    /// Multiplies lanes and sums into one scalar: (3, 4)·(3, 4) = 9 + 16 = 25, the squared length.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Dot(Vector128<double> left, Vector128<double> right) => Vector128.Dot(left, right);

    /// <summary>
    /// Integer products and their sum wrap on overflow rather than throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Dot(Vector128<long> left, Vector128<long> right) => Vector128.Dot(left, right);

    /// <summary>
    /// Returns a mask, not a bool: equal lanes become all-one bits. NaN never equals itself, so a
    /// NaN lane gives zero bits, while -0.0 and +0.0 compare equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Equals(Vector128<double> left, Vector128<double> right) => Vector128.Equals(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Equals(Vector128<long> left, Vector128<long> right) => Vector128.Equals(left, right);

    /// <summary>
    /// True only when both lanes match; (1, NaN) compared with itself is false because of the NaN
    /// lane.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAll(Vector128<double> left, Vector128<double> right) => Vector128.EqualsAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAll(Vector128<long> left, Vector128<long> right) => Vector128.EqualsAll(left, right);

    /// <summary>
    /// True when at least one lane matches: (1, 2) against (1, 5) gives true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAny(Vector128<double> left, Vector128<double> right) => Vector128.EqualsAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsAny(Vector128<long> left, Vector128<long> right) => Vector128.EqualsAny(left, right);

    /// <summary>
    /// e raised to each lane: 0 gives 1 and 1 gives about 2.718.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Exp(Vector128<double> vector) => Vector128.Exp(vector);

    /// <summary>
    /// Rounds toward negative infinity: (-1.7, 1.7) becomes (-2, 1), where Truncate would give (-1,
    /// 1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Floor(Vector128<double> vector) => Vector128.Floor(vector);

    /// <summary>
    /// Computes left * right + addend with one rounding step, so the last bit can differ from
    /// Multiply followed by Add.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> FusedMultiplyAdd(Vector128<double> left, Vector128<double> right, Vector128<double> addend) => Vector128.FusedMultiplyAdd(left, right, addend);

    /// <summary>
    /// Per-lane mask; any comparison involving a NaN lane is false, so that lane gets zero bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> GreaterThan(Vector128<double> left, Vector128<double> right) => Vector128.GreaterThan(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> GreaterThan(Vector128<long> left, Vector128<long> right) => Vector128.GreaterThan(left, right);

    /// <summary>
    /// Both lanes must be strictly greater: (3, 5) against (2, 5) is false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAll(Vector128<double> left, Vector128<double> right) => Vector128.GreaterThanAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAll(Vector128<long> left, Vector128<long> right) => Vector128.GreaterThanAll(left, right);

    /// <summary>
    /// (3, 5) against (2, 5) is true, since lane 0 alone is enough.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAny(Vector128<double> left, Vector128<double> right) => Vector128.GreaterThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanAny(Vector128<long> left, Vector128<long> right) => Vector128.GreaterThanAny(left, right);

    /// <summary>
    /// (3, 5) against (2, 5) gives a mask that is true in both lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> GreaterThanOrEqual(Vector128<double> left, Vector128<double> right) => Vector128.GreaterThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> GreaterThanOrEqual(Vector128<long> left, Vector128<long> right) => Vector128.GreaterThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAll(Vector128<double> left, Vector128<double> right) => Vector128.GreaterThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAll(Vector128<long> left, Vector128<long> right) => Vector128.GreaterThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAny(Vector128<double> left, Vector128<double> right) => Vector128.GreaterThanOrEqualAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanOrEqualAny(Vector128<long> left, Vector128<long> right) => Vector128.GreaterThanOrEqualAny(left, right);

    /// <summary>
    /// Per-lane sqrt(x² + y²) across two vectors: x (3, 5) and y (4, 12) give (5, 13). It does not
    /// combine the two lanes of one vector.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Hypot(Vector128<double> x, Vector128<double> y) => Vector128.Hypot(x, y);

    /// <summary>
    /// Mask of NaN lanes; every other lane gets zero bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> IsNaN(Vector128<double> vector) => Vector128.IsNaN(vector);

    /// <summary>
    /// Tests the sign bit, so -0.0 counts as negative and +0.0 does not.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> IsNegative(Vector128<double> vector) => Vector128.IsNegative(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> IsNegative(Vector128<long> vector) => Vector128.IsNegative(vector);

    /// <summary>
    /// Sign bit clear, so +0.0 counts as positive.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> IsPositive(Vector128<double> vector) => Vector128.IsPositive(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> IsPositive(Vector128<long> vector) => Vector128.IsPositive(vector);

    /// <summary>
    /// Only +infinity lanes match; -infinity and NaN give zero bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> IsPositiveInfinity(Vector128<double> vector) => Vector128.IsPositiveInfinity(vector);

    /// <summary>
    /// Compares against zero, so both +0.0 and -0.0 lanes match.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> IsZero(Vector128<double> vector) => Vector128.IsZero(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> IsZero(Vector128<long> vector) => Vector128.IsZero(vector);

    /// <summary>
    /// Moves x toward y by amount per lane: x 0, y 8, amount 0.25 gives 2; amounts outside 0 to 1
    /// extrapolate.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Lerp(Vector128<double> x, Vector128<double> y, Vector128<double> amount) => Vector128.Lerp(x, y, amount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> LessThan(Vector128<double> left, Vector128<double> right) => Vector128.LessThan(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> LessThan(Vector128<long> left, Vector128<long> right) => Vector128.LessThan(left, right);

    /// <summary>
    /// Both lanes must be strictly less; a NaN in either operand makes the result false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAll(Vector128<double> left, Vector128<double> right) => Vector128.LessThanAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAll(Vector128<long> left, Vector128<long> right) => Vector128.LessThanAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAny(Vector128<double> left, Vector128<double> right) => Vector128.LessThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanAny(Vector128<long> left, Vector128<long> right) => Vector128.LessThanAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> LessThanOrEqual(Vector128<double> left, Vector128<double> right) => Vector128.LessThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> LessThanOrEqual(Vector128<long> left, Vector128<long> right) => Vector128.LessThanOrEqual(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAll(Vector128<double> left, Vector128<double> right) => Vector128.LessThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAll(Vector128<long> left, Vector128<long> right) => Vector128.LessThanOrEqualAll(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAny(Vector128<double> left, Vector128<double> right) => Vector128.LessThanOrEqualAny(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LessThanOrEqualAny(Vector128<long> left, Vector128<long> right) => Vector128.LessThanOrEqualAny(left, right);

    /// <summary>
    /// Natural logarithm per lane: 0 gives -infinity and negative lanes give NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Log(Vector128<double> vector) => Vector128.Log(vector);

    /// <summary>
    /// Base-2 logarithm per lane: 8 gives 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Log2(Vector128<double> vector) => Vector128.Log2(vector);

    /// <summary>
    /// Propagates NaN and orders -0.0 below +0.0, so Max(NaN, 1) is NaN.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Max(Vector128<double> left, Vector128<double> right) => Vector128.Max(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Max(Vector128<long> left, Vector128<long> right) => Vector128.Max(left, right);

    /// <summary>
    /// Keeps the lane with the larger absolute value and its sign: (-5, 2) against (3, -4) gives
    /// (-5, -4).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MaxMagnitude(Vector128<double> left, Vector128<double> right) => Vector128.MaxMagnitude(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MaxMagnitude(Vector128<long> left, Vector128<long> right) => Vector128.MaxMagnitude(left, right);

    /// <summary>
    /// Like MaxMagnitude, except a NaN lane loses to a number.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MaxMagnitudeNumber(Vector128<double> left, Vector128<double> right) => Vector128.MaxMagnitudeNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MaxMagnitudeNumber(Vector128<long> left, Vector128<long> right) => Vector128.MaxMagnitudeNumber(left, right);

    /// <summary>
    /// Uses the hardware instruction directly; NaN and signed-zero lanes may differ by platform.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MaxNative(Vector128<double> left, Vector128<double> right) => Vector128.MaxNative(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MaxNative(Vector128<long> left, Vector128<long> right) => Vector128.MaxNative(left, right);

    /// <summary>
    /// When one side is NaN the number wins: MaxNumber(NaN, 1) is 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MaxNumber(Vector128<double> left, Vector128<double> right) => Vector128.MaxNumber(left, right);

    /// <summary>
    /// Integers have no NaN, so this gives the same lanes as Max.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MaxNumber(Vector128<long> left, Vector128<long> right) => Vector128.MaxNumber(left, right);

    /// <summary>
    /// Mirror of Max: propagates NaN and treats -0.0 as smaller than +0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Min(Vector128<double> left, Vector128<double> right) => Vector128.Min(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Min(Vector128<long> left, Vector128<long> right) => Vector128.Min(left, right);

    /// <summary>
    /// Keeps the lane with the smaller absolute value: (-5, 2) against (3, -4) gives (3, 2).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MinMagnitude(Vector128<double> left, Vector128<double> right) => Vector128.MinMagnitude(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MinMagnitude(Vector128<long> left, Vector128<long> right) => Vector128.MinMagnitude(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MinMagnitudeNumber(Vector128<double> left, Vector128<double> right) => Vector128.MinMagnitudeNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MinMagnitudeNumber(Vector128<long> left, Vector128<long> right) => Vector128.MinMagnitudeNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MinNative(Vector128<double> left, Vector128<double> right) => Vector128.MinNative(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MinNative(Vector128<long> left, Vector128<long> right) => Vector128.MinNative(left, right);

    /// <summary>
    /// When one side is NaN the number wins: MinNumber(NaN, 1) is 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MinNumber(Vector128<double> left, Vector128<double> right) => Vector128.MinNumber(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> MinNumber(Vector128<long> left, Vector128<long> right) => Vector128.MinNumber(left, right);

    /// <summary>
    /// Lane-wise product, not a dot product: (2, 3) * (4, 5) is (8, 15).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Multiply(Vector128<double> left, Vector128<double> right) => left * right;

    /// <summary>
    /// Keeps the low 64 bits of each product, wrapping on overflow.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Multiply(Vector128<long> left, Vector128<long> right) => left * right;

    /// <summary>
    /// May run fused or as a separate multiply and add depending on hardware, so low bits can vary
    /// between machines; FusedMultiplyAdd guarantees a single rounding.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MultiplyAddEstimate(Vector128<double> left, Vector128<double> right, Vector128<double> addend) => Vector128.MultiplyAddEstimate(left, right, addend);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MultiplyAddNegatedEstimate(Vector128<double> left, Vector128<double> right, Vector128<double> addend) => VectorUtil.MultiplyAddNegatedEstimate(left, right, addend);

    /// <summary>
    /// Flips each lane's sign: 0.0 becomes -0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Negate(Vector128<double> vector) => Vector128.Negate(vector);

    /// <summary>
    /// Integer lanes wrap, so long.MinValue negates to itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Negate(Vector128<long> vector) => Vector128.Negate(vector);

    /// <summary>
    /// Inverts every bit; on a comparison mask this swaps true and false lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> OnesComplement(Vector128<double> vector) => Vector128.OnesComplement(vector);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> OnesComplement(Vector128<long> vector) => Vector128.OnesComplement(vector);

    /// <summary>
    /// Passes Vector2Ops128 and its two vector types as type arguments, so the shared helper is
    /// instantiated for this struct and 128-bit vectors.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Pow(Vector128<double> x, Vector128<double> y)
    {
        return Vector2OpsHelpers.Pow<Vector2Ops128, Vector128<double>, Vector128<long>>(x, y);
    }

    /// <summary>
    /// Multiplies by 180/π: π becomes 180.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> RadiansToDegress(Vector128<double> radians) => Vector128.RadiansToDegrees(radians);

    /// <summary>
    /// Halves round to even: (2.5, 3.5) becomes (2, 4).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Round(Vector128<double> vector) => Vector128.Round(vector);

    /// <summary>
    /// mode picks the tie rule: with AwayFromZero, (2.5, -2.5) becomes (3, -3).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Round(Vector128<double> vector, MidpointRounding mode) => Vector128.Round(vector, mode);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Sin(Vector128<double> vector) => Vector128.Sin(vector);

    /// <summary>
    /// One call yields both results, each a two-lane vector in the tuple.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (Vector128<double> Sin, Vector128<double> Cos) SinCos(Vector128<double> vector) => Vector128.SinCos(vector);

    /// <summary>
    /// Negative lanes give NaN; -0.0 stays -0.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Sqrt(Vector128<double> vector) => Vector128.Sqrt(vector);

    /// <summary>
    /// Lane-wise: (5, 7) - (2, 3) is (3, 4).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Subtract(Vector128<double> left, Vector128<double> right) => left - right;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Subtract(Vector128<long> left, Vector128<long> right) => left - right;

    /// <summary>
    /// Drops the fraction toward zero: (-1.7, 1.7) becomes (-1, 1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Truncate(Vector128<double> left) => Vector128.Truncate(left);

    /// <summary>
    /// Raw-bit XOR; with (-0.0, -0.0) it flips each lane's sign, since -0.0 has only the sign bit
    /// set.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Xor(Vector128<double> left, Vector128<double> right) => left ^ right;

    /// <summary>
    /// XOR with AllBitsSetI64 gives the same lanes as OnesComplement.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> Xor(Vector128<long> left, Vector128<long> right) => left ^ right;
}
