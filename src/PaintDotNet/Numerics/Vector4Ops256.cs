/*
 * Implements the 4-component vector operations contract over 256-bit vectors, packing two (x, y,
 * z, w) groups into the eight lanes: lanes 0 to 3 hold one group and lanes 4 to 7 the other, as
 * the four-argument Create overloads show by repeating their inputs. Each member forwards to a
 * Vector256 library routine, a VectorUtil routine or a plain operator, in float and int forms.
 * Composite conversions and Pow are written once in Vector4OpsHelpers and instantiated with this
 * struct as the ops type, so they call back into these static members. The struct has no fields,
 * so calls share no state and need no order. Comparisons yield lane masks, which feed
 * ConditionalSelect and the bitwise members.
 */
using System;
using System.Numerics;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Provides vectorized 4-component operations on Vector256.
    /// </summary>
    internal readonly struct Vector4Ops256
        : IVector4Ops<Vector4Ops256, Vector256<float>, Vector256<int>>
    {
        /// <inheritdoc/>
        public static Vector256<float> AllBitsSetF32
        {
            // Every bit of every lane is 1; read as a float this is a NaN, so it is meant as an
            // all-true lane mask for ConditionalSelect and BitwiseAnd, not as a number.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector256<float>.AllBitsSet;
        }

        /// <inheritdoc/>
        public static Vector256<int> AllBitsSetI32
        {
            // Integer form of the all-true mask: each lane reads as -1, the same bits that a true
            // lane from Equals or GreaterThan carries.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector256<int>.AllBitsSet;
        }

        /// <inheritdoc/>
        public static Vector256<float> OneF32
        {
            // Every lane holds 1.0f, whose bits read as int are 0x3F800000, so this is not
            // interchangeable with OneI32 through AsInt32.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector256<float>.One;
        }

        /// <inheritdoc/>
        public static Vector256<int> OneI32
        {
            // Every lane holds the integer 1; use ConvertToSingle, not AsSingle, to turn it into
            // 1.0f.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector256<int>.One;
        }

        /// <inheritdoc/>
        public static Vector256<float> ZeroF32
        {
            // All eight float lanes are +0.0, which has no bits set, so it also serves as an
            // all-false mask.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector256<float>.Zero;
        }

        /// <inheritdoc/>
        public static Vector256<int> ZeroI32
        {
            // All eight int lanes are 0, the all-false mask in integer form.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector256<int>.Zero;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Abs(Vector256<float> vector)
        {
            // Clears the sign bit of each lane, so -0.0 becomes +0.0 and -3.5 becomes 3.5.
            return Vector256.Abs(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Abs(Vector256<int> vector)
        {
            // Works lane by lane in two's complement; for example -7 becomes 7 and 7 stays 7.
            return Vector256.Abs(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Add(Vector256<float> left, Vector256<float> right)
        {
            // Lane-wise IEEE addition across all eight lanes, so both packed groups are summed
            // independently.
            return left + right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Add(Vector256<int> left, Vector256<int> right)
        {
            // Integer lanes wrap on overflow with no exception: int.MaxValue + 1 yields
            // int.MinValue.
            return left + right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> AndNot(Vector256<float> left, Vector256<float> right)
        {
            // Computes left AND (NOT right), so the second operand is the one inverted; a mask of
            // 0xFFFFFFFF in right clears that lane of left to zero.
            return Vector256.AndNot(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> AndNot(Vector256<int> left, Vector256<int> right)
        {
            // Same left AND NOT right order as the float overload; with left 0b1101 and right
            // 0b0100 the lane gives 0b1001.
            return Vector256.AndNot(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> AsInt32(Vector256<float> vector)
        {
            // Reinterprets bits without conversion: a lane holding 1.0f reads as 1065353216, not
            // 1. Use ConvertToInt32 for numeric conversion.
            return Vector256.AsInt32(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> AsSingle(Vector256<int> vector)
        {
            // Bit reinterpretation only; useful for turning an integer comparison mask into a
            // float mask without changing its bits.
            return Vector256.AsSingle(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> BitwiseAnd(Vector256<float> left, Vector256<float> right)
        {
            // Bitwise AND on the raw float bits; ANDing with a comparison mask zeroes the lanes
            // where the mask is false.
            return Vector256.BitwiseAnd(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> BitwiseAnd(Vector256<int> left, Vector256<int> right)
        {
            // Bitwise AND per lane; with a mask of -1 the lane passes through, with 0 it becomes
            // 0.
            return Vector256.BitwiseAnd(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> BitwiseOr(Vector256<float> left, Vector256<float> right)
        {
            // Bitwise OR on the raw float bits, usable to merge two masks or to combine disjoint
            // masked values.
            return Vector256.BitwiseOr(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> BitwiseOr(Vector256<int> left, Vector256<int> right)
        {
            // Bitwise OR per lane on the integer bits.
            return Vector256.BitwiseOr(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> BroadcastWToAll(Vector256<float> vector)
        {
            // Forwards to the VectorUtil overload of the same name; how lanes are copied within
            // and across the two halves is decided there.
            return VectorUtil.BroadcastWToAll(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> BroadcastWToAll(Vector256<int> vector)
        {
            // Integer counterpart, also forwarded to VectorUtil with the same lane behavior as the
            // float form.
            return VectorUtil.BroadcastWToAll(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Ceiling(Vector256<float> value)
        {
            // Rounds each lane toward positive infinity: 1.2 becomes 2.0 and -1.2 becomes -1.0.
            return Vector256.Ceiling(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Clamp(Vector256<float> value, Vector256<float> min, Vector256<float> max)
        {
            // Limits each lane to the range from min to max; because min and max are whole
            // vectors, each lane can use its own bounds, such as a different limit for w.
            return Vector256.Clamp(value, min, max);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Clamp(Vector256<int> value, Vector256<int> min, Vector256<int> max)
        {
            // Integer clamp per lane, with the same per-lane bounds as the float overload.
            return Vector256.Clamp(value, min, max);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ClampNative(Vector256<float> value, Vector256<float> min, Vector256<float> max)
        {
            // Platform-specific clamp: it may be faster than Clamp, but its NaN and signed-zero
            // results can differ by hardware, so use it only where those inputs cannot occur or do
            // not matter.
            return Vector256.ClampNative(value, min, max);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ClampNative(Vector256<int> value, Vector256<int> min, Vector256<int> max)
        {
            // For integer lanes there is no NaN or signed zero, so this matches Clamp in result.
            return Vector256.ClampNative(value, min, max);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConditionalSelect(Vector256<float> condition, Vector256<float> left, Vector256<float> right)
        {
            // Bitwise select: each result bit comes from left where the condition bit is 1 and
            // from right where it is 0. A full-lane mask from a comparison picks whole lanes;
            // other patterns blend bits.
            return Vector256.ConditionalSelect(condition, left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConditionalSelect(Vector256<int> condition, Vector256<float> left, Vector256<float> right)
        {
            // The integer mask is reinterpreted as float bits, not converted, so -1 lanes keep
            // every bit set and still select left.
            return Vector256.ConditionalSelect(Vector256.AsSingle(condition), left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ConditionalSelect(Vector256<int> condition, Vector256<int> left, Vector256<int> right)
        {
            // Integer bitwise select with the same per-bit rule: a condition lane of -1 takes
            // left, 0 takes right.
            return Vector256.ConditionalSelect(condition, left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ConvertFloatToNormalizedUInt16InInt32(Vector256<float> vector)
        {
            // Forwarded to VectorUtil, which owns the scaling and range handling; the result keeps
            // each value in its own 32-bit int lane.
            return VectorUtil.ConvertFloatToNormalizedUInt16InInt32(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ConvertFloatToNormalizedByteInInt32(Vector256<float> vector)
        {
            // Forwarded to VectorUtil; each value stays in a 32-bit int lane rather than being
            // packed into bytes.
            return VectorUtil.ConvertFloatToNormalizedByteInInt32(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConvertNormalizedUInt16InInt32ToFloat(Vector256<int> vector)
        {
            // Inverse direction of the UInt16 conversion, also implemented in VectorUtil.
            return VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConvertNormalizedByteInInt32ToFloat(Vector256<int> vector)
        {
            // Inverse direction of the byte conversion, implemented in VectorUtil.
            return VectorUtil.ConvertNormalizedByteInInt32ToFloat(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConvertPxyzwToXyzw(Vector256<float> pxyzw)
        {
            // The shared generic helper is instantiated with this struct and the 256-bit types, so
            // every primitive it calls resolves to a member here and handles both packed groups at
            // once.
            return Vector4OpsHelpers.ConvertPxyzwToXyzw<
                Vector4Ops256,
                Vector256<float>,
                Vector256<int>>(pxyzw);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ConvertToInt32(Vector256<float> vector)
        {
            // Numeric conversion that drops the fraction toward zero, so 2.9 becomes 2 and -2.9
            // becomes -2, unlike AsInt32, which keeps the bits.
            return Vector256.ConvertToInt32(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ConvertToInt32Native(Vector256<float> vector)
        {
            // Uses whatever the hardware conversion does for NaN and out-of-range values, so those
            // lanes can differ from ConvertToInt32; in-range values truncate the same way.
            return Vector256.ConvertToInt32Native(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConvertToSingle(Vector256<int> vector)
        {
            // Numeric int-to-float conversion per lane; integers above 2^24 in magnitude may round
            // to the nearest float.
            return Vector256.ConvertToSingle(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ConvertXyzwToPxyzw(Vector256<float> xyzw)
        {
            // Reverse of ConvertPxyzwToXyzw, built from the same generic helper and instantiated
            // with these 256-bit types.
            return Vector4OpsHelpers.ConvertXyzwToPxyzw<
                Vector4Ops256,
                Vector256<float>,
                Vector256<int>>(xyzw);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> CopySign(Vector256<float> value, Vector256<float> sign)
        {
            // Keeps the magnitude of value and takes the sign bit of sign: CopySign(3, -0.0) gives
            // -3, since the sign of negative zero is honoured.
            return Vector256.CopySign(value, sign);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> CopySign(Vector256<int> value, Vector256<int> sign)
        {
            // Integer form: CopySign(5, -1) gives -5 and CopySign(-5, 2) gives 5.
            return Vector256.CopySign(value, sign);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Cos(Vector256<float> vector)
        {
            // Lane-wise cosine in radians, computed by the library's vector approximation rather
            // than per-lane Math calls.
            return Vector256.Cos(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Create(float value)
        {
            // Broadcasts one float to all eight lanes, so both packed groups get the same x, y, z
            // and w.
            return Vector256.Create(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Create(float e0, float e1, float e2, float e3)
        {
            // The four components are written twice, so lanes 4 to 7 mirror lanes 0 to 3;
            // operations that reduce across all eight lanes, such as Dot, see each value twice.
            return Vector256.Create(e0, e1, e2, e3, e0, e1, e2, e3);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Create(int value)
        {
            // Broadcasts one integer to all eight lanes.
            return Vector256.Create(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Create(int e0, int e1, int e2, int e3)
        {
            // Integer form of the repeated four-component layout, filling both 128-bit halves with
            // e0 to e3.
            return Vector256.Create(e0, e1, e2, e3, e0, e1, e2, e3);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> CreateScalar(float value)
        {
            // Puts value in lane 0 and zeroes the other seven lanes, including all of the second
            // group.
            return Vector256.CreateScalar(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> CreateScalar(int value)
        {
            // Integer scalar: lane 0 holds value, lanes 1 to 7 are 0.
            return Vector256.CreateScalar(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> CreateScalarUnsafe(float value)
        {
            // Only lane 0 is defined; the other lanes may hold leftover register contents, so
            // callers must read or depend on lane 0 alone.
            return Vector256.CreateScalarUnsafe(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> CreateScalarUnsafe(int value)
        {
            // Integer form with the same rule that only lane 0 may be relied on.
            return Vector256.CreateScalarUnsafe(value);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> DegreesToRadians(Vector256<float> degrees)
        {
            // Multiplies each lane by pi/180, so 180 becomes pi and 90 becomes pi/2.
            return Vector256.DegreesToRadians(degrees);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Divide(Vector256<float> left, Vector256<float> right)
        {
            // IEEE division per lane; dividing by zero gives infinity or NaN rather than throwing.
            return left / right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Divide(Vector256<int> left, Vector256<int> right)
        {
            // Per-lane integer division, which truncates toward zero: 7 / 2 gives 3 and -7 / 2
            // gives -3.
            return left / right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Dot(Vector256<float> left, Vector256<float> right)
        {
            // Sums the products of all eight lanes into one float, so both packed groups
            // contribute: with each group set to (1, 2, 3, 4) by Create, the dot with itself is
            // 60, not 30.
            return Vector256.Dot(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Dot(Vector256<int> left, Vector256<int> right)
        {
            // Integer dot over all eight lanes; the sum of products wraps on overflow.
            return Vector256.Dot(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Equals(Vector256<float> left, Vector256<float> right)
        {
            // Returns a mask with all bits set in lanes that compare equal and zero elsewhere; a
            // NaN lane is never equal, even to itself, while +0.0 equals -0.0.
            return Vector256.Equals(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Equals(Vector256<int> left, Vector256<int> right)
        {
            // Integer equality mask: -1 where lanes match, 0 where they differ.
            return Vector256.Equals(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAll(Vector256<float> left, Vector256<float> right)
        {
            // True only when all eight lanes are equal, so both packed groups must match.
            return Vector256.EqualsAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAll(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; true only if every one of the eight lanes is equal.
            return Vector256.EqualsAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAny(Vector256<float> left, Vector256<float> right)
        {
            // True when at least one of the eight lanes is equal, in either group.
            return Vector256.EqualsAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAny(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; a single matching lane in either half is enough.
            return Vector256.EqualsAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Exp(Vector256<float> vector)
        {
            // Lane-wise e^x by library approximation; large inputs overflow to infinity.
            return Vector256.Exp(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Floor(Vector256<float> vector)
        {
            // Rounds each lane toward negative infinity: -1.2 becomes -2.0 and 1.8 becomes 1.0.
            return Vector256.Floor(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> FusedMultiplyAdd(Vector256<float> left, Vector256<float> right, Vector256<float> addend)
        {
            // Computes left*right + addend with a single rounding, so results can differ in the
            // last bit from a separate Multiply then Add.
            return Vector256.FusedMultiplyAdd(left, right, addend);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> GreaterThan(Vector256<float> left, Vector256<float> right)
        {
            // Ordered comparison mask; any lane with NaN on either side is false.
            return Vector256.GreaterThan(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> GreaterThan(Vector256<int> left, Vector256<int> right)
        {
            // Signed integer comparison mask: -1 where left is greater, else 0.
            return Vector256.GreaterThan(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAll(Vector256<float> left, Vector256<float> right)
        {
            // True only if left is greater in every one of the eight lanes; one NaN lane makes it
            // false.
            return Vector256.GreaterThanAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAll(Vector256<int> left, Vector256<int> right)
        {
            // Integer form across all eight lanes.
            return Vector256.GreaterThanAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAny(Vector256<float> left, Vector256<float> right)
        {
            // True if left is greater in at least one lane of either group.
            return Vector256.GreaterThanAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAny(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; one greater lane suffices.
            return Vector256.GreaterThanAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> GreaterThanOrEqual(Vector256<float> left, Vector256<float> right)
        {
            // Mask for left >= right per lane; NaN lanes yield false.
            return Vector256.GreaterThanOrEqual(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> GreaterThanOrEqual(Vector256<int> left, Vector256<int> right)
        {
            // Signed integer greater-or-equal mask.
            return Vector256.GreaterThanOrEqual(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAll(Vector256<float> left, Vector256<float> right)
        {
            // True only when every lane satisfies left >= right.
            return Vector256.GreaterThanOrEqualAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAll(Vector256<int> left, Vector256<int> right)
        {
            // Integer form over all eight lanes.
            return Vector256.GreaterThanOrEqualAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAny(Vector256<float> left, Vector256<float> right)
        {
            // True when any lane satisfies left >= right.
            return Vector256.GreaterThanOrEqualAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAny(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; any single lane suffices.
            return Vector256.GreaterThanOrEqualAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Hypot(Vector256<float> x, Vector256<float> y)
        {
            // Computes sqrt(x*x + y*y) per lane; for example x = 3 and y = 4 give 5.
            return Vector256.Hypot(x, y);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> IsNaN(Vector256<float> vector)
        {
            // Mask with all bits set in NaN lanes; the usual way to find them, since NaN fails
            // Equals with itself.
            return Vector256.IsNaN(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> IsNegative(Vector256<float> vector)
        {
            // Tests the sign bit, so -0.0 and NaNs with the sign bit set count as negative.
            return Vector256.IsNegative(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> IsNegative(Vector256<int> vector)
        {
            // Mask of lanes below zero; 0 is not negative.
            return Vector256.IsNegative(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> IsPositive(Vector256<float> vector)
        {
            // Tests for a clear sign bit, so +0.0 counts as positive and -0.0 does not.
            return Vector256.IsPositive(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> IsPositive(Vector256<int> vector)
        {
            // Integer lanes with a clear sign bit, which includes 0, so 0 yields a true lane.
            return Vector256.IsPositive(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> IsPositiveInfinity(Vector256<float> vector)
        {
            // Mask for lanes equal to +infinity only; negative infinity and NaN give false.
            return Vector256.IsPositiveInfinity(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> IsZero(Vector256<float> vector)
        {
            // Both +0.0 and -0.0 are reported as zero.
            return Vector256.IsZero(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> IsZero(Vector256<int> vector)
        {
            // Mask of lanes equal to 0.
            return Vector256.IsZero(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Lerp(Vector256<float> x, Vector256<float> y, Vector256<float> amount)
        {
            // Blends x toward y by amount per lane: x = 2, y = 10, amount = 0.25 gives 4. Amounts
            // outside 0 to 1 extrapolate, so 1.5 gives 14.
            return Vector256.Lerp(x, y, amount);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> LessThan(Vector256<float> left, Vector256<float> right)
        {
            // Ordered less-than mask; NaN lanes yield false.
            return Vector256.LessThan(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> LessThan(Vector256<int> left, Vector256<int> right)
        {
            // Signed integer less-than mask.
            return Vector256.LessThan(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAll(Vector256<float> left, Vector256<float> right)
        {
            // True only if left is less in all eight lanes.
            return Vector256.LessThanAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAll(Vector256<int> left, Vector256<int> right)
        {
            // Integer form across all eight lanes.
            return Vector256.LessThanAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAny(Vector256<float> left, Vector256<float> right)
        {
            // True if any lane has left less than right.
            return Vector256.LessThanAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAny(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; one lane suffices.
            return Vector256.LessThanAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> LessThanOrEqual(Vector256<float> left, Vector256<float> right)
        {
            // Less-or-equal mask per lane; NaN lanes yield false.
            return Vector256.LessThanOrEqual(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> LessThanOrEqual(Vector256<int> left, Vector256<int> right)
        {
            // Signed integer less-or-equal mask.
            return Vector256.LessThanOrEqual(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAll(Vector256<float> left, Vector256<float> right)
        {
            // True only if every lane satisfies left <= right.
            return Vector256.LessThanOrEqualAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAll(Vector256<int> left, Vector256<int> right)
        {
            // Integer form across all eight lanes.
            return Vector256.LessThanOrEqualAll(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAny(Vector256<float> left, Vector256<float> right)
        {
            // True if any lane satisfies left <= right.
            return Vector256.LessThanOrEqualAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAny(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; any single lane suffices.
            return Vector256.LessThanOrEqualAny(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Log(Vector256<float> vector)
        {
            // Natural logarithm per lane; 0 gives negative infinity and negative inputs give NaN.
            return Vector256.Log(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Log2(Vector256<float> vector)
        {
            // Base-2 logarithm per lane, so 8 gives 3 and 0.5 gives -1.
            return Vector256.Log2(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Max(Vector256<float> left, Vector256<float> right)
        {
            // Propagates NaN and orders -0.0 below +0.0, so Max(-0.0, +0.0) is +0.0.
            return Vector256.Max(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Max(Vector256<int> left, Vector256<int> right)
        {
            // Signed integer maximum per lane.
            return Vector256.Max(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MaxMagnitude(Vector256<float> left, Vector256<float> right)
        {
            // Picks the lane with the larger absolute value while keeping its sign:
            // MaxMagnitude(-5, 3) gives -5.
            return Vector256.MaxMagnitude(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MaxMagnitude(Vector256<int> left, Vector256<int> right)
        {
            // Integer form; MaxMagnitude(-5, 3) gives -5.
            return Vector256.MaxMagnitude(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MaxMagnitudeNumber(Vector256<float> left, Vector256<float> right)
        {
            // Like MaxMagnitude, but when one lane is NaN the other operand is returned.
            return Vector256.MaxMagnitudeNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MaxMagnitudeNumber(Vector256<int> left, Vector256<int> right)
        {
            // Integer lanes have no NaN, so this matches MaxMagnitude.
            return Vector256.MaxMagnitudeNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MaxNative(Vector256<float> left, Vector256<float> right)
        {
            // Uses the hardware maximum, whose NaN and signed-zero results are platform-specific;
            // it can differ from Max only in those cases.
            return Vector256.MaxNative(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MaxNative(Vector256<int> left, Vector256<int> right)
        {
            // Integer lanes give the same result as Max.
            return Vector256.MaxNative(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MaxNumber(Vector256<float> left, Vector256<float> right)
        {
            // Returns the non-NaN operand when one lane is NaN, unlike Max, which returns NaN.
            return Vector256.MaxNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MaxNumber(Vector256<int> left, Vector256<int> right)
        {
            // Integer lanes have no NaN, so this matches Max.
            return Vector256.MaxNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Min(Vector256<float> left, Vector256<float> right)
        {
            // Propagates NaN and treats -0.0 as smaller, so Min(+0.0, -0.0) is -0.0.
            return Vector256.Min(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Min(Vector256<int> left, Vector256<int> right)
        {
            // Signed integer minimum per lane.
            return Vector256.Min(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MinMagnitude(Vector256<float> left, Vector256<float> right)
        {
            // Picks the lane with the smaller absolute value, keeping its sign: MinMagnitude(-2,
            // 3) gives -2.
            return Vector256.MinMagnitude(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MinMagnitude(Vector256<int> left, Vector256<int> right)
        {
            // Integer form of the smaller-magnitude choice.
            return Vector256.MinMagnitude(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MinMagnitudeNumber(Vector256<float> left, Vector256<float> right)
        {
            // Returns the non-NaN operand when one side is NaN.
            return Vector256.MinMagnitudeNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MinMagnitudeNumber(Vector256<int> left, Vector256<int> right)
        {
            // Same as MinMagnitude for integers.
            return Vector256.MinMagnitudeNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MinNative(Vector256<float> left, Vector256<float> right)
        {
            // Hardware minimum; NaN and signed-zero results depend on the platform.
            return Vector256.MinNative(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MinNative(Vector256<int> left, Vector256<int> right)
        {
            // Integer lanes give the same result as Min.
            return Vector256.MinNative(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MinNumber(Vector256<float> left, Vector256<float> right)
        {
            // Ignores a NaN operand and returns the other lane.
            return Vector256.MinNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> MinNumber(Vector256<int> left, Vector256<int> right)
        {
            // Same as Min for integer lanes.
            return Vector256.MinNumber(left, right);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Multiply(Vector256<float> left, Vector256<float> right)
        {
            // Lane-wise IEEE multiplication across both packed groups.
            return left * right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Multiply(Vector256<int> left, Vector256<int> right)
        {
            // Keeps the low 32 bits of each product, so overflow wraps silently.
            return left * right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MultiplyAddEstimate(Vector256<float> left, Vector256<float> right, Vector256<float> addend)
        {
            // May be fused or split into a multiply and an add depending on hardware, so the last
            // bit of the result can vary by machine; use FusedMultiplyAdd when exact rounding
            // matters.
            return Vector256.MultiplyAddEstimate(left, right, addend);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> MultiplyAddNegatedEstimate(Vector256<float> left, Vector256<float> right, Vector256<float> addend)
        {
            // Forwarded to VectorUtil, which defines the operand order and how the negation is
            // applied.
            return VectorUtil.MultiplyAddNegatedEstimate(left, right, addend);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Negate(Vector256<float> vector)
        {
            // Flips the sign of each lane, so 0.0 becomes -0.0 and NaN stays NaN.
            return Vector256.Negate(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Negate(Vector256<int> vector)
        {
            // Two's complement negation; int.MinValue wraps to itself.
            return Vector256.Negate(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> OnesComplement(Vector256<float> vector)
        {
            // Inverts every bit; applied to a float mask it swaps true and false lanes.
            return Vector256.OnesComplement(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> OnesComplement(Vector256<int> vector)
        {
            // Bitwise NOT per lane, so 0 becomes -1 and -1 becomes 0, turning a mask into its
            // complement.
            return Vector256.OnesComplement(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Pow(Vector256<float> x, Vector256<float> y)
        {
            // Pow is built in the shared generic helper from the primitives here; this
            // instantiation binds it to 256-bit vectors so both groups are raised in one pass.
            return Vector4OpsHelpers.Pow<
                Vector4Ops256,
                Vector256<float>,
                Vector256<int>>(x, y);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> RadiansToDegress(Vector256<float> radians)
        {
            // Multiplies each lane by 180/pi, so pi becomes 180.
            return Vector256.RadiansToDegrees(radians);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Round(Vector256<float> vector)
        {
            // Rounds to nearest with ties to even: 2.5 becomes 2 and 3.5 becomes 4.
            return Vector256.Round(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Round(Vector256<float> vector, MidpointRounding mode)
        {
            // The caller picks the tie rule; with MidpointRounding.AwayFromZero, 2.5 becomes 3 and
            // -2.5 becomes -3.
            return Vector256.Round(vector, mode);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> ShuffleXyzwToZyxw(Vector256<float> vector)
        {
            // The index pattern swaps lanes 0 and 2, and 4 and 6, within each half, so (x, y, z,
            // w) becomes (z, y, x, w) in both groups while y and w stay put.
            return Vector256.Shuffle(vector, Vector256.Create(2, 1, 0, 3, 6, 5, 4, 7));
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> ShuffleXyzwToZyxw(Vector256<int> vector)
        {
            // Same per-half swap on integer lanes: lanes (10, 20, 30, 40, 50, 60, 70, 80) become
            // (30, 20, 10, 40, 70, 60, 50, 80).
            return Vector256.Shuffle(vector, Vector256.Create(2, 1, 0, 3, 6, 5, 4, 7));
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Sin(Vector256<float> vector)
        {
            // Lane-wise sine in radians by library approximation.
            return Vector256.Sin(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static (Vector256<float> Sin, Vector256<float> Cos) SinCos(Vector256<float> vector)
        {
            // Returns sine and cosine of the same input as a tuple in one call, instead of calling
            // Sin and Cos separately.
            return Vector256.SinCos(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Sqrt(Vector256<float> vector)
        {
            // Square root per lane; negative inputs give NaN and -0.0 stays -0.0.
            return Vector256.Sqrt(vector);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Subtract(Vector256<float> left, Vector256<float> right)
        {
            // Lane-wise IEEE subtraction, right taken from left.
            return left - right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Subtract(Vector256<int> left, Vector256<int> right)
        {
            // Integer subtraction wraps on overflow: int.MinValue - 1 gives int.MaxValue.
            return left - right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Truncate(Vector256<float> left)
        {
            // Drops the fraction toward zero while keeping float type: 2.7 becomes 2.0 and -2.7
            // becomes -2.0.
            return Vector256.Truncate(left);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Xor(Vector256<float> left, Vector256<float> right)
        {
            // XOR on raw float bits; XOR with a vector of -0.0 flips each sign, so 1.5 becomes
            // -1.5.
            return left ^ right;
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Xor(Vector256<int> left, Vector256<int> right)
        {
            // Bitwise XOR per lane; XOR with -1 gives the same result as OnesComplement.
            return left ^ right;
        }
    }
}
