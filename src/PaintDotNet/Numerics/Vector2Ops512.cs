/*
 * Supplies the 512-bit implementation of a vector operations contract that generic code reaches
 * through static members. Each Vector512<double> holds eight doubles and each Vector512<long>
 * holds eight longs. Nearly every member forwards to one System.Runtime.Intrinsics.Vector512 call
 * or one C# vector operator, so results match that library lane for lane. Two members go
 * elsewhere: MultiplyAddNegatedEstimate calls VectorUtil, and Pow calls Vector2OpsHelpers with
 * this struct as its ops type argument. The struct has no fields, so its members share no state
 * and can be called in any order.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Every member is static and there are no fields, so the struct serves as a type argument, as
    /// Pow below shows. AggressiveInlining on each one-line member lets the JIT remove the
    /// forwarding call, so generic callers compile down to the underlying vector operations.
    /// </summary>
    internal readonly struct Vector2Ops512 : IVector2Ops<Vector2Ops512, Vector512<double>, Vector512<long>>
    {
        #region Constants
        /// <summary>
        /// A lane with all 64 bits set is the "true" value that the comparison methods below
        /// produce and that ConditionalSelect consumes. Read as a double, that bit pattern is a
        /// NaN, so it works as a mask and not as a number.
        /// </summary>
        public static Vector512<double> AllBitsSetF64 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Vector512<double>.AllBitsSet; }
        public static Vector512<long> AllBitsSetI64 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Vector512<long>.AllBitsSet; }
        /// <summary>
        /// OneF64 is 1.0 in all eight lanes and OneI64 is the integer 1 in all eight lanes. They
        /// are different bit patterns, so passing one through AsInt64 or AsDouble does not yield
        /// the other.
        /// </summary>
        public static Vector512<double> OneF64 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Vector512<double>.One; }
        public static Vector512<long> OneI64 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Vector512<long>.One; }
        /// <summary>
        /// Zero has all bits clear. As a double each lane is +0.0, and as a mask each lane means
        /// false.
        /// </summary>
        public static Vector512<double> ZeroF64 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Vector512<double>.Zero; }
        public static Vector512<long> ZeroI64 { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => Vector512<long>.Zero; }
        #endregion

        #region Methods
        /// <summary>
        /// The double overload makes each lane non-negative, so -3.5 becomes 3.5 and -0.0 becomes
        /// +0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Abs(Vector512<double> vector) => Vector512.Abs(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Abs(Vector512<long> vector) => Vector512.Abs(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Add(Vector512<double> left, Vector512<double> right) => left + right;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Add(Vector512<long> left, Vector512<long> right) => left + right;
        /// <summary>
        /// AndNot computes left &amp; ~right bit by bit, so the second argument is the one
        /// inverted. AndNot(x, mask) keeps x only in lanes where mask is zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> AndNot(Vector512<double> left, Vector512<double> right) => Vector512.AndNot(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> AndNot(Vector512<long> left, Vector512<long> right) => Vector512.AndNot(left, right);
        /// <summary>
        /// AsInt64 and AsDouble reinterpret the same 512 bits without converting any value, so 1.0
        /// read through AsInt64 is 0x3FF0000000000000, not 1. ConvertToInt64 and ConvertToDouble
        /// are the methods that carry the numeric value across.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> AsInt64(Vector512<double> vector) => Vector512.AsInt64(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> AsDouble(Vector512<long> vector) => Vector512.AsDouble(vector);
        /// <summary>
        /// On double vectors these operate on raw IEEE bits. Combined with comparison masks they
        /// keep or zero whole lanes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> BitwiseAnd(Vector512<double> left, Vector512<double> right) => Vector512.BitwiseAnd(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> BitwiseAnd(Vector512<long> left, Vector512<long> right) => Vector512.BitwiseAnd(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> BitwiseOr(Vector512<double> left, Vector512<double> right) => Vector512.BitwiseOr(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> BitwiseOr(Vector512<long> left, Vector512<long> right) => Vector512.BitwiseOr(left, right);
        /// <summary>
        /// Ceiling rounds each lane toward positive infinity, so 1.2 gives 2.0 and -1.2 gives -1.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Ceiling(Vector512<double> value) => Vector512.Ceiling(value);
        /// <summary>
        /// Clamp takes the larger of value and min, then the smaller of that and max, so value 12
        /// with min 0 and max 10 gives 10. The Native overloads leave NaN and signed-zero handling
        /// to the platform instruction rather than to IEEE rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Clamp(Vector512<double> value, Vector512<double> min, Vector512<double> max) => Vector512.Clamp(value, min, max);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Clamp(Vector512<long> value, Vector512<long> min, Vector512<long> max) => Vector512.Clamp(value, min, max);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> ClampNative(Vector512<double> value, Vector512<double> min, Vector512<double> max) => Vector512.ClampNative(value, min, max);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> ClampNative(Vector512<long> value, Vector512<long> min, Vector512<long> max) => Vector512.ClampNative(value, min, max);
        /// <summary>
        /// ConditionalSelect takes each bit from left where the condition bit is set and from right
        /// where it is clear. An all-ones lane therefore picks left's lane, and an all-zeros lane
        /// picks right's. A partial bit pattern mixes bits from both operands.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> ConditionalSelect(Vector512<double> condition, Vector512<double> left, Vector512<double> right) => Vector512.ConditionalSelect(condition, left, right);
        /// <summary>
        /// The long condition is reinterpreted as doubles. This lets a mask from an integer
        /// comparison, such as GreaterThan on Vector512&lt;long&gt;, choose between double lanes.
        /// No values change because the selection is purely bitwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> ConditionalSelect(Vector512<long> condition, Vector512<double> left, Vector512<double> right) => Vector512.ConditionalSelect(Vector512.AsDouble(condition), left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> ConditionalSelect(Vector512<long> condition, Vector512<long> left, Vector512<long> right) => Vector512.ConditionalSelect(condition, left, right);
        /// <summary>
        /// ConvertToInt64 truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        /// ConvertToInt64Native lets out-of-range and NaN lanes take whatever the platform
        /// instruction returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> ConvertToInt64(Vector512<double> vector) => Vector512.ConvertToInt64(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> ConvertToInt64Native(Vector512<double> vector) => Vector512.ConvertToInt64Native(vector);
        /// <summary>
        /// Each long becomes the nearest double. Magnitudes above 2^53 can lose low bits, so 2^53 +
        /// 1 comes out as 2^53.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> ConvertToDouble(Vector512<long> vector) => Vector512.ConvertToDouble(vector);
        /// <summary>
        /// CopySign keeps value's magnitude and takes the sign from sign in each lane. For doubles,
        /// CopySign(3.0, -0.0) gives -3.0; for longs, CopySign(5, -1) gives -5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> CopySign(Vector512<double> value, Vector512<double> sign) => Vector512.CopySign(value, sign);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> CopySign(Vector512<long> value, Vector512<long> sign) => Vector512.CopySign(value, sign);
        /// <summary>
        /// Cos and Sin take radians per lane. Degrees must pass through DegreesToRadians first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Cos(Vector512<double> vector) => Vector512.Cos(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Create(double value) => Vector512.Create(value);
        /// <summary>
        /// The pair (e0, e1) fills lanes 0 and 1 and is repeated in lanes 2–3, 4–5 and 6–7.
        /// Create(1, 2) therefore holds 1,2,1,2,1,2,1,2, four copies of one two-element vector.
        /// Create(value) instead fills all eight lanes with the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Create(double e0, double e1) => Vector512.Create(e0, e1, e0, e1, e0, e1, e0, e1);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Create(long value) => Vector512.Create(value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Create(long e0, long e1) => Vector512.Create(e0, e1, e0, e1, e0, e1, e0, e1);
        /// <summary>
        /// CreateScalar puts value in lane 0 and zeroes lanes 1 through 7. CreateScalarUnsafe also
        /// sets lane 0 but leaves the other seven lanes undefined, so only lane 0 of its result is
        /// meaningful.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> CreateScalar(double value) => Vector512.CreateScalar(value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> CreateScalar(long value) => Vector512.CreateScalar(value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> CreateScalarUnsafe(double value) => Vector512.CreateScalarUnsafe(value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> CreateScalarUnsafe(long value) => Vector512.CreateScalarUnsafe(value);
        /// <summary>
        /// DegreesToRadians multiplies each lane by π/180, so 180 gives π.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> DegreesToRadians(Vector512<double> degrees) => Vector512.DegreesToRadians(degrees);
        /// <summary>
        /// Division is done lane by lane. For doubles, dividing by zero yields an infinity or NaN
        /// rather than an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Divide(Vector512<double> left, Vector512<double> right) => left / right;
        /// <summary>
        /// Long division truncates toward zero, so -7 / 2 gives -3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Divide(Vector512<long> left, Vector512<long> right) => left / right;
        /// <summary>
        /// Dot multiplies all eight lanes and sums them into one scalar. With the repeated pairs
        /// from Create(e0, e1), each pair is counted four times: Create(1, 2) dotted with Create(3,
        /// 4) gives 4 × (1·3 + 2·4) = 44, not 11.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static double Dot(Vector512<double> left, Vector512<double> right) => Vector512.Dot(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static long Dot(Vector512<long> left, Vector512<long> right) => Vector512.Dot(left, right);
        /// <summary>
        /// Equals returns a per-lane mask, all bits set where equal and zero elsewhere. For doubles
        /// a NaN lane never compares equal, even to itself, while +0.0 equals -0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Equals(Vector512<double> left, Vector512<double> right) => Vector512.Equals(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Equals(Vector512<long> left, Vector512<long> right) => Vector512.Equals(left, right);
        /// <summary>
        /// The All and Any forms reduce across all eight lanes to one bool. EqualsAll is true only
        /// when every lane matches, and EqualsAny is true when at least one lane matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool EqualsAll(Vector512<double> left, Vector512<double> right) => Vector512.EqualsAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool EqualsAll(Vector512<long> left, Vector512<long> right) => Vector512.EqualsAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool EqualsAny(Vector512<double> left, Vector512<double> right) => Vector512.EqualsAny(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool EqualsAny(Vector512<long> left, Vector512<long> right) => Vector512.EqualsAny(left, right);
        /// <summary>
        /// Exp raises e to each lane, so 0 gives 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Exp(Vector512<double> vector) => Vector512.Exp(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Floor(Vector512<double> vector) => Vector512.Floor(vector);
        /// <summary>
        /// FusedMultiplyAdd computes left × right + addend with a single rounding per lane.
        /// MultiplyAddEstimate below may round the product and the sum separately, so the two
        /// methods can differ in the last bit.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> FusedMultiplyAdd(Vector512<double> left, Vector512<double> right, Vector512<double> addend) => Vector512.FusedMultiplyAdd(left, right, addend);
        /// <summary>
        /// Comparisons return all-ones or zero lanes. For doubles, any comparison with a NaN lane
        /// is false, so that lane becomes zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> GreaterThan(Vector512<double> left, Vector512<double> right) => Vector512.GreaterThan(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> GreaterThan(Vector512<long> left, Vector512<long> right) => Vector512.GreaterThan(left, right);
        /// <summary>
        /// A single NaN lane makes GreaterThanAll false on the double overload, and it cannot make
        /// GreaterThanAny true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanAll(Vector512<double> left, Vector512<double> right) => Vector512.GreaterThanAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanAll(Vector512<long> left, Vector512<long> right) => Vector512.GreaterThanAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanAny(Vector512<double> left, Vector512<double> right) => Vector512.GreaterThanAny(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanAny(Vector512<long> left, Vector512<long> right) => Vector512.GreaterThanAny(left, right);
        /// <summary>
        /// For doubles, GreaterThanOrEqual is not the complement of LessThan: on a NaN lane both
        /// return zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> GreaterThanOrEqual(Vector512<double> left, Vector512<double> right) => Vector512.GreaterThanOrEqual(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> GreaterThanOrEqual(Vector512<long> left, Vector512<long> right) => Vector512.GreaterThanOrEqual(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanOrEqualAll(Vector512<double> left, Vector512<double> right) => Vector512.GreaterThanOrEqualAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanOrEqualAll(Vector512<long> left, Vector512<long> right) => Vector512.GreaterThanOrEqualAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanOrEqualAny(Vector512<double> left, Vector512<double> right) => Vector512.GreaterThanOrEqualAny(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool GreaterThanOrEqualAny(Vector512<long> left, Vector512<long> right) => Vector512.GreaterThanOrEqualAny(left, right);
        /// <summary>
        /// Hypot gives the square root of x² + y² per lane, so x 3 and y 4 give 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Hypot(Vector512<double> x, Vector512<double> y) => Vector512.Hypot(x, y);
        /// <summary>
        /// IsNaN marks NaN lanes with all ones, and that mask can drive ConditionalSelect to
        /// replace them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> IsNaN(Vector512<double> vector) => Vector512.IsNaN(vector);
        /// <summary>
        /// The double overload tests the sign bit, so -0.0 counts as negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> IsNegative(Vector512<double> vector) => Vector512.IsNegative(vector);
        /// <summary>
        /// For longs only values below zero are marked, so 0 is not negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> IsNegative(Vector512<long> vector) => Vector512.IsNegative(vector);
        /// <summary>
        /// The double overload marks lanes whose sign bit is clear, so +0.0 counts as positive and
        /// -0.0 does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> IsPositive(Vector512<double> vector) => Vector512.IsPositive(vector);
        /// <summary>
        /// For longs zero counts as positive, since only values below zero are excluded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> IsPositive(Vector512<long> vector) => Vector512.IsPositive(vector);
        /// <summary>
        /// Only lanes equal to +∞ are marked; -∞ and NaN give zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> IsPositiveInfinity(Vector512<double> vector) => Vector512.IsPositiveInfinity(vector);
        /// <summary>
        /// On doubles both +0.0 and -0.0 count as zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> IsZero(Vector512<double> vector) => Vector512.IsZero(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> IsZero(Vector512<long> vector) => Vector512.IsZero(vector);
        /// <summary>
        /// Lerp blends x toward y by amount per lane, so x 2, y 10 and amount 0.25 give 4. An
        /// amount outside 0 to 1 extrapolates past the endpoints.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Lerp(Vector512<double> x, Vector512<double> y, Vector512<double> amount) => Vector512.Lerp(x, y, amount);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> LessThan(Vector512<double> left, Vector512<double> right) => Vector512.LessThan(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> LessThan(Vector512<long> left, Vector512<long> right) => Vector512.LessThan(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanAll(Vector512<double> left, Vector512<double> right) => Vector512.LessThanAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanAll(Vector512<long> left, Vector512<long> right) => Vector512.LessThanAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanAny(Vector512<double> left, Vector512<double> right) => Vector512.LessThanAny(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanAny(Vector512<long> left, Vector512<long> right) => Vector512.LessThanAny(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> LessThanOrEqual(Vector512<double> left, Vector512<double> right) => Vector512.LessThanOrEqual(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> LessThanOrEqual(Vector512<long> left, Vector512<long> right) => Vector512.LessThanOrEqual(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanOrEqualAll(Vector512<double> left, Vector512<double> right) => Vector512.LessThanOrEqualAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanOrEqualAll(Vector512<long> left, Vector512<long> right) => Vector512.LessThanOrEqualAll(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanOrEqualAny(Vector512<double> left, Vector512<double> right) => Vector512.LessThanOrEqualAny(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool LessThanOrEqualAny(Vector512<long> left, Vector512<long> right) => Vector512.LessThanOrEqualAny(left, right);
        /// <summary>
        /// Log is the natural logarithm: 0 gives -∞ and a negative lane gives NaN. Log2 of 8 is 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Log(Vector512<double> vector) => Vector512.Log(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Log2(Vector512<double> vector) => Vector512.Log2(vector);
        /// <summary>
        /// On doubles, Max and Min return NaN if either lane is NaN and rank -0.0 below +0.0. The
        /// Number variants return the other operand when one lane is NaN. The Native variants leave
        /// both cases to the platform instruction. For longs the NaN rules do not apply.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Max(Vector512<double> left, Vector512<double> right) => Vector512.Max(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Max(Vector512<long> left, Vector512<long> right) => Vector512.Max(left, right);
        /// <summary>
        /// MaxMagnitude picks the operand with the larger absolute value and keeps its sign, so
        /// comparing -5 and 3 gives -5. The Number variant prefers a non-NaN operand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MaxMagnitude(Vector512<double> left, Vector512<double> right) => Vector512.MaxMagnitude(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MaxMagnitude(Vector512<long> left, Vector512<long> right) => Vector512.MaxMagnitude(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MaxMagnitudeNumber(Vector512<double> left, Vector512<double> right) => Vector512.MaxMagnitudeNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MaxMagnitudeNumber(Vector512<long> left, Vector512<long> right) => Vector512.MaxMagnitudeNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MaxNative(Vector512<double> left, Vector512<double> right) => Vector512.MaxNative(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MaxNative(Vector512<long> left, Vector512<long> right) => Vector512.MaxNative(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MaxNumber(Vector512<double> left, Vector512<double> right) => Vector512.MaxNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MaxNumber(Vector512<long> left, Vector512<long> right) => Vector512.MaxNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Min(Vector512<double> left, Vector512<double> right) => Vector512.Min(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Min(Vector512<long> left, Vector512<long> right) => Vector512.Min(left, right);
        /// <summary>
        /// MinMagnitude picks the smaller absolute value, so comparing -5 and 3 gives 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MinMagnitude(Vector512<double> left, Vector512<double> right) => Vector512.MinMagnitude(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MinMagnitude(Vector512<long> left, Vector512<long> right) => Vector512.MinMagnitude(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MinMagnitudeNumber(Vector512<double> left, Vector512<double> right) => Vector512.MinMagnitudeNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MinMagnitudeNumber(Vector512<long> left, Vector512<long> right) => Vector512.MinMagnitudeNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MinNative(Vector512<double> left, Vector512<double> right) => Vector512.MinNative(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MinNative(Vector512<long> left, Vector512<long> right) => Vector512.MinNative(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MinNumber(Vector512<double> left, Vector512<double> right) => Vector512.MinNumber(left, right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> MinNumber(Vector512<long> left, Vector512<long> right) => Vector512.MinNumber(left, right);
        /// <summary>
        /// Multiplication is done lane by lane with no horizontal mixing. It differs from Dot,
        /// which reduces to one scalar.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Multiply(Vector512<double> left, Vector512<double> right) => left * right;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Multiply(Vector512<long> left, Vector512<long> right) => left * right;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MultiplyAddEstimate(Vector512<double> left, Vector512<double> right, Vector512<double> addend) => Vector512.MultiplyAddEstimate(left, right, addend);
        /// <summary>
        /// This is the one arithmetic member routed to VectorUtil instead of Vector512, so its
        /// rounding behavior is whatever that helper gives.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> MultiplyAddNegatedEstimate(Vector512<double> left, Vector512<double> right, Vector512<double> addend) => VectorUtil.MultiplyAddNegatedEstimate(left, right, addend);
        /// <summary>
        /// Negate flips the sign of each lane. For doubles, 0.0 becomes -0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Negate(Vector512<double> vector) => Vector512.Negate(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Negate(Vector512<long> vector) => Vector512.Negate(vector);
        /// <summary>
        /// OnesComplement inverts every bit. On a mask it swaps true and false lanes; on doubles it
        /// produces bit patterns, not negated numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> OnesComplement(Vector512<double> vector) => Vector512.OnesComplement(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> OnesComplement(Vector512<long> vector) => Vector512.OnesComplement(vector);
        /// <summary>
        /// Pow is not taken from Vector512. It is composed in Vector2OpsHelpers, which receives
        /// this struct as its ops type together with the 512-bit double and long vector types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Pow(Vector512<double> x, Vector512<double> y) => Vector2OpsHelpers.Pow<Vector2Ops512, Vector512<double>, Vector512<long>>(x, y);
        /// <summary>
        /// Converts each lane from radians to degrees, so π gives 180.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> RadiansToDegress(Vector512<double> radians) => Vector512.RadiansToDegrees(radians);
        /// <summary>
        /// Without a mode, halves round to even, so 2.5 gives 2 and 3.5 gives 4. The overload with
        /// MidpointRounding lets callers choose another rule, for example AwayFromZero, which turns
        /// 2.5 into 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Round(Vector512<double> vector) => Vector512.Round(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Round(Vector512<double> vector, MidpointRounding mode) => Vector512.Round(vector, mode);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Sin(Vector512<double> vector) => Vector512.Sin(vector);
        /// <summary>
        /// SinCos returns both results from one call on radian inputs, as a tuple whose items are
        /// named Sin and Cos.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static (Vector512<double> Sin, Vector512<double> Cos) SinCos(Vector512<double> vector) => Vector512.SinCos(vector);
        /// <summary>
        /// The square root of a negative lane is NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Sqrt(Vector512<double> vector) => Vector512.Sqrt(vector);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Subtract(Vector512<double> left, Vector512<double> right) => left - right;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Subtract(Vector512<long> left, Vector512<long> right) => left - right;
        /// <summary>
        /// Truncate drops the fraction toward zero, so -1.7 gives -1.0 and 1.7 gives 1.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Truncate(Vector512<double> left) => Vector512.Truncate(left);
        /// <summary>
        /// On double vectors Xor works on raw bits. For example, xor with a vector of -0.0 flips
        /// the sign of every lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<double> Xor(Vector512<double> left, Vector512<double> right) => left ^ right;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]public static Vector512<long> Xor(Vector512<long> left, Vector512<long> right) => left ^ right;
        #endregion
    }
}
