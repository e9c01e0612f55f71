/*
 * Maps every operation of IVector4Ops onto 128-bit vectors of four float or four int lanes, mostly
 * by handing each call to the matching Vector128 library method or operator, with a few routed to
 * VectorUtil and Vector4OpsHelpers. The struct has no fields and all members are static and
 * aggressively inlined, so generic code that takes Vector4Ops128 as its ops type compiles down to
 * direct vector instructions. Float and int overloads come in pairs: AsInt32 and AsSingle move
 * bits between them unchanged, and the comparison methods return per-lane masks of all-ones or
 * all-zeros that feed ConditionalSelect, BitwiseAnd, AndNot and Xor. No member depends on any
 * other being called first.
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
    /// The vector operations of IVector4Ops on 128-bit vectors, holding one pixel of four lanes
    /// each: the same operations as Vector4Ops256, one width down.
    /// </summary>
    internal readonly struct Vector4Ops128
        : IVector4Ops<Vector4Ops128, Vector128<float>, Vector128<int>>
    {
        /// <summary>
        /// Every bit set in every lane. Read as a float, each lane is a NaN, so this value is only
        /// useful as a mask for the bitwise and select operations, never as a number.
        /// </summary>
        public static Vector128<float> AllBitsSetF32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector128<float>.AllBitsSet;
        }

        /// <summary>
        /// Every bit set, which reads as -1 in each int lane, the same pattern the comparisons
        /// produce for a true lane.
        /// </summary>
        public static Vector128<int> AllBitsSetI32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector128<int>.AllBitsSet;
        }

        /// <summary>
        /// 1.0f in all four lanes, not a single lane with the others zero.
        /// </summary>
        public static Vector128<float> OneF32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector128<float>.One;
        }

        /// <summary>
        /// The integer 1 in every lane, as opposed to AllBitsSetI32, which is -1.
        /// </summary>
        public static Vector128<int> OneI32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector128<int>.One;
        }

        /// <summary>
        /// All lanes +0.0f, with every bit clear, so it also serves as an all-false mask.
        /// </summary>
        public static Vector128<float> ZeroF32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector128<float>.Zero;
        }

        public static Vector128<int> ZeroI32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector128<int>.Zero;
        }

        /// <summary>
        /// Returns each lane's magnitude by clearing its sign, so -0.0f becomes +0.0f and a NaN
        /// stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Abs(Vector128<float> vector)
        {
            return Vector128.Abs(vector);
        }

        /// <summary>
        /// The integer form does not check for overflow: a lane holding int.MinValue has no
        /// positive counterpart and comes back as int.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Abs(Vector128<int> vector)
        {
            return Vector128.Abs(vector);
        }

        /// <summary>
        /// Lane-wise float addition under IEEE rules; for example, adding +inf and -inf in the same
        /// lane gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Add(Vector128<float> left, Vector128<float> right)
        {
            return left + right;
        }

        /// <summary>
        /// Integer lanes wrap on overflow with no exception: int.MaxValue + 1 yields int.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Add(Vector128<int> left, Vector128<int> right)
        {
            return left + right;
        }

        /// <summary>
        /// Vector128.AndNot computes left &amp; ~right, negating the second operand rather than the
        /// first. For example, with left bits 1100 and right bits 1010 the result is 0100. Swapping
        /// the arguments changes the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> AndNot(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.AndNot(left, right);
        }

        /// <summary>
        /// Same rule as the float overload: the right operand is the one that gets complemented.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> AndNot(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.AndNot(left, right);
        }

        /// <summary>
        /// Reinterprets the bits and does no numeric conversion. For example, 1.0f becomes
        /// 1065353216 (0x3F800000), not 1. Use ConvertToInt32 for a numeric conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> AsInt32(Vector128<float> vector)
        {
            return Vector128.AsInt32(vector);
        }

        /// <summary>
        /// Bit reinterpretation in the other direction. This is how an int mask or bit pattern is
        /// handed to the float-only operations without changing a single bit.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> AsSingle(Vector128<int> vector)
        {
            return Vector128.AsSingle(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> BitwiseAnd(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.BitwiseAnd(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> BitwiseAnd(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.BitwiseAnd(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> BitwiseOr(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.BitwiseOr(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> BitwiseOr(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.BitwiseOr(left, right);
        }

        /// <summary>
        /// Hands the 128-bit float vector to VectorUtil's overload of the same name; the lane
        /// movement is decided there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> BroadcastWToAll(Vector128<float> vector)
        {
            return VectorUtil.BroadcastWToAll(vector);
        }

        /// <summary>
        /// The int counterpart, also delegated to VectorUtil.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> BroadcastWToAll(Vector128<int> vector)
        {
            return VectorUtil.BroadcastWToAll(vector);
        }

        /// <summary>
        /// Rounds each lane toward +inf: 1.2 becomes 2 and -1.5 becomes -1. The result stays a
        /// float; nothing is converted to int.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Ceiling(Vector128<float> value)
        {
            return Vector128.Ceiling(value);
        }

        /// <summary>
        /// Computes Min(Max(value, min), max) per lane, so when min exceeds max in a lane, max
        /// wins. For example, value 5, min 0 and max 3 gives 3. NaN lanes propagate through Min and
        /// Max.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Clamp(Vector128<float> value, Vector128<float> min, Vector128<float> max)
        {
            return Vector128.Clamp(value, min, max);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Clamp(Vector128<int> value, Vector128<int> min, Vector128<int> max)
        {
            return Vector128.Clamp(value, min, max);
        }

        /// <summary>
        /// Uses the platform's own min and max instructions, so lanes holding NaN or signed zeros
        /// may come out differently than with Clamp. For ordinary finite inputs the results match.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ClampNative(Vector128<float> value, Vector128<float> min, Vector128<float> max)
        {
            return Vector128.ClampNative(value, min, max);
        }

        /// <summary>
        /// Integers have no NaN or signed zero, so this gives the same results as Clamp.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ClampNative(Vector128<int> value, Vector128<int> min, Vector128<int> max)
        {
            return Vector128.ClampNative(value, min, max);
        }

        /// <summary>
        /// A bitwise select: each result bit comes from left where the condition bit is 1 and from
        /// right where it is 0. Conditions are meant to be whole-lane masks from the comparison
        /// methods. A lane with mixed bits blends the bits of both operands and yields an unrelated
        /// float.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConditionalSelect(Vector128<float> condition, Vector128<float> left, Vector128<float> right)
        {
            return Vector128.ConditionalSelect(condition, left, right);
        }

        /// <summary>
        /// Vector128.ConditionalSelect needs all three operands to have the same element type. The
        /// int mask is therefore reinterpreted as float first, which leaves its bits unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConditionalSelect(Vector128<int> condition, Vector128<float> left, Vector128<float> right)
        {
            return Vector128.ConditionalSelect(Vector128.AsSingle(condition), left, right);
        }

        /// <summary>
        /// The all-int form of the same bitwise select.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ConditionalSelect(Vector128<int> condition, Vector128<int> left, Vector128<int> right)
        {
            return Vector128.ConditionalSelect(condition, left, right);
        }

        /// <summary>
        /// Delegated to VectorUtil's 128-bit overload; the scaling and rounding of the conversion
        /// are defined there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ConvertFloatToNormalizedUInt16InInt32(Vector128<float> vector)
        {
            return VectorUtil.ConvertFloatToNormalizedUInt16InInt32(vector);
        }

        /// <summary>
        /// Also delegated to VectorUtil; it pairs with ConvertNormalizedByteInInt32ToFloat below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ConvertFloatToNormalizedByteInInt32(Vector128<float> vector)
        {
            return VectorUtil.ConvertFloatToNormalizedByteInInt32(vector);
        }

        /// <summary>
        /// The reverse of ConvertFloatToNormalizedUInt16InInt32, again handled in VectorUtil.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConvertNormalizedUInt16InInt32ToFloat(Vector128<int> vector)
        {
            return VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(vector);
        }

        /// <summary>
        /// The reverse of ConvertFloatToNormalizedByteInInt32, handled in VectorUtil.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConvertNormalizedByteInInt32ToFloat(Vector128<int> vector)
        {
            return VectorUtil.ConvertNormalizedByteInInt32ToFloat(vector);
        }

        /// <summary>
        /// Passes Vector4Ops128 as the ops type argument, so every vector call inside the generic
        /// helper resolves back into this struct's static members on 128-bit vectors.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConvertPxyzwToXyzw(Vector128<float> pxyzw)
        {
            return Vector4OpsHelpers.ConvertPxyzwToXyzw<
                Vector4Ops128,
                Vector128<float>,
                Vector128<int>>(pxyzw);
        }

        /// <summary>
        /// Truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2. This is the portable
        /// conversion, whose results for NaN and out-of-range lanes do not depend on the platform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ConvertToInt32(Vector128<float> vector)
        {
            return Vector128.ConvertToInt32(vector);
        }

        /// <summary>
        /// The native conversion follows whatever the hardware produces for NaN and out-of-range
        /// lanes, so those lanes may differ from ConvertToInt32. In-range values truncate the same
        /// way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ConvertToInt32Native(Vector128<float> vector)
        {
            return Vector128.ConvertToInt32Native(vector);
        }

        /// <summary>
        /// Ints above 2^24 in magnitude cannot all be represented exactly and are rounded. For
        /// example, 16777217 becomes 16777216.0f.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConvertToSingle(Vector128<int> vector)
        {
            return Vector128.ConvertToSingle(vector);
        }

        /// <summary>
        /// Another call through the generic helper, with this struct as the ops type, so the
        /// helper's operations run at 128-bit width.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConvertXyzwToPxyzw(Vector128<float> xyzw)
        {
            return Vector4OpsHelpers.ConvertXyzwToPxyzw<
                Vector4Ops128,
                Vector128<float>,
                Vector128<int>>(xyzw);
        }

        /// <summary>
        /// Keeps each lane's magnitude from value and takes the sign bit from sign. For example,
        /// value 3 with sign -0.0 gives -3, because a negative zero still carries a sign bit.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> CopySign(Vector128<float> value, Vector128<float> sign)
        {
            return Vector128.CopySign(value, sign);
        }

        /// <summary>
        /// The integer form applies the sign of each lane in sign to the magnitude of the matching
        /// lane in value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> CopySign(Vector128<int> value, Vector128<int> sign)
        {
            return Vector128.CopySign(value, sign);
        }

        /// <summary>
        /// Cosine of each lane, with the input in radians; pair with DegreesToRadians when working
        /// in degrees.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Cos(Vector128<float> vector)
        {
            return Vector128.Cos(vector);
        }

        /// <summary>
        /// Copies one value into all four lanes: Create(0.5f) gives (0.5, 0.5, 0.5, 0.5).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Create(float value)
        {
            return Vector128.Create(value);
        }

        /// <summary>
        /// e0 goes to lane 0, the X lane, and e3 to lane 3, the W lane. This is the same lane order
        /// the shuffle and broadcast methods in this struct rely on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Create(float e0, float e1, float e2, float e3)
        {
            return Vector128.Create(e0, e1, e2, e3);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Create(int value)
        {
            return Vector128.Create(value);
        }

        /// <summary>
        /// Same lane order as the float overload: e0 is lane 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Create(int e0, int e1, int e2, int e3)
        {
            return Vector128.Create(e0, e1, e2, e3);
        }

        /// <summary>
        /// Puts value in lane 0 and sets the other three lanes to zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> CreateScalar(float value)
        {
            return Vector128.CreateScalar(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> CreateScalar(int value)
        {
            return Vector128.CreateScalar(value);
        }

        /// <summary>
        /// Only lane 0 is defined; the upper three lanes may hold anything. Callers must ignore
        /// them or overwrite them before any operation that reads all four lanes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> CreateScalarUnsafe(float value)
        {
            return Vector128.CreateScalarUnsafe(value);
        }

        /// <summary>
        /// As with the float form, only lane 0 of the result may be relied on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> CreateScalarUnsafe(int value)
        {
            return Vector128.CreateScalarUnsafe(value);
        }

        /// <summary>
        /// Multiplies each lane by pi/180, so 180 becomes about 3.14159.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> DegreesToRadians(Vector128<float> degrees)
        {
            return Vector128.DegreesToRadians(degrees);
        }

        /// <summary>
        /// IEEE float division per lane: 1/0 gives +inf and 0/0 gives NaN, with no exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Divide(Vector128<float> left, Vector128<float> right)
        {
            return left / right;
        }

        /// <summary>
        /// Integer division truncates toward zero: -7 / 2 gives -3, not -4.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Divide(Vector128<int> left, Vector128<int> right)
        {
            return left / right;
        }

        /// <summary>
        /// Multiplies lane by lane and sums all four products into one scalar. For example,
        /// (1,2,3,4) dotted with (1,1,1,1) gives 10. A NaN in any lane makes the whole result NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Dot(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.Dot(left, right);
        }

        /// <summary>
        /// The products and their sum wrap on int overflow with no exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Dot(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.Dot(left, right);
        }

        /// <summary>
        /// Returns a mask, not a bool: lanes that compare equal become all-ones. A NaN lane never
        /// equals anything, including itself, while +0.0 and -0.0 compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Equals(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Equals(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.Equals(left, right);
        }

        /// <summary>
        /// True only if all four lanes are equal, so a vector containing a NaN is never EqualsAll
        /// to itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAll(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.EqualsAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAll(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.EqualsAll(left, right);
        }

        /// <summary>
        /// True if at least one lane pair is equal; it is false for two vectors whose lanes all
        /// differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAny(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.EqualsAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAny(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.EqualsAny(left, right);
        }

        /// <summary>
        /// e raised to each lane: 0 gives 1, and large inputs overflow to +inf.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Exp(Vector128<float> vector)
        {
            return Vector128.Exp(vector);
        }

        /// <summary>
        /// Rounds toward -inf: -1.5 becomes -2 and 1.7 becomes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Floor(Vector128<float> vector)
        {
            return Vector128.Floor(vector);
        }

        /// <summary>
        /// Computes left * right + addend with a single rounding on every platform. Results can
        /// therefore differ in the last bit from a separate Multiply followed by Add, and from
        /// MultiplyAddEstimate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> FusedMultiplyAdd(Vector128<float> left, Vector128<float> right, Vector128<float> addend)
        {
            return Vector128.FusedMultiplyAdd(left, right, addend);
        }

        /// <summary>
        /// Mask result: all-ones where left &gt; right. Any comparison involving NaN is false, so
        /// NaN lanes come out all-zeros.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> GreaterThan(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.GreaterThan(left, right);
        }

        /// <summary>
        /// Signed int comparison per lane, so -1 is less than 0 here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> GreaterThan(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.GreaterThan(left, right);
        }

        /// <summary>
        /// True only when every lane satisfies left &gt; right; one NaN lane makes it false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAll(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.GreaterThanAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAll(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.GreaterThanAll(left, right);
        }

        /// <summary>
        /// True when at least one lane satisfies left &gt; right.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAny(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.GreaterThanAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAny(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.GreaterThanAny(left, right);
        }

        /// <summary>
        /// All-ones where left &gt;= right; NaN lanes are still false, even when compared with
        /// themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> GreaterThanOrEqual(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.GreaterThanOrEqual(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> GreaterThanOrEqual(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.GreaterThanOrEqual(left, right);
        }

        /// <summary>
        /// Every lane must satisfy &gt;= for this to return true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAll(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.GreaterThanOrEqualAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAll(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.GreaterThanOrEqualAll(left, right);
        }

        /// <summary>
        /// Any single lane satisfying &gt;= is enough to return true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAny(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.GreaterThanOrEqualAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAny(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.GreaterThanOrEqualAny(left, right);
        }

        /// <summary>
        /// sqrt(x^2 + y^2) per lane: x = 3 and y = 4 give 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Hypot(Vector128<float> x, Vector128<float> y)
        {
            return Vector128.Hypot(x, y);
        }

        /// <summary>
        /// Returns a float-typed mask that is all-ones in NaN lanes. It can be passed straight to
        /// the float ConditionalSelect.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> IsNaN(Vector128<float> vector)
        {
            return Vector128.IsNaN(vector);
        }

        /// <summary>
        /// Tests the sign bit rather than comparing with zero, so -0.0 counts as negative and +0.0
        /// does not. A NaN whose sign bit is set also counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> IsNegative(Vector128<float> vector)
        {
            return Vector128.IsNegative(vector);
        }

        /// <summary>
        /// For ints this is lane &lt; 0, giving an all-ones mask in those lanes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> IsNegative(Vector128<int> vector)
        {
            return Vector128.IsNegative(vector);
        }

        /// <summary>
        /// Also a sign-bit test: +0.0 counts as positive, -0.0 does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> IsPositive(Vector128<float> vector)
        {
            return Vector128.IsPositive(vector);
        }

        /// <summary>
        /// For ints, zero counts as positive, so the mask is all-ones wherever lane &gt;= 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> IsPositive(Vector128<int> vector)
        {
            return Vector128.IsPositive(vector);
        }

        /// <summary>
        /// All-ones only in lanes holding +inf; -inf and NaN lanes are all-zeros.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> IsPositiveInfinity(Vector128<float> vector)
        {
            return Vector128.IsPositiveInfinity(vector);
        }

        /// <summary>
        /// Both +0.0 and -0.0 count as zero, because the test is a comparison rather than a check
        /// of the bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> IsZero(Vector128<float> vector)
        {
            return Vector128.IsZero(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> IsZero(Vector128<int> vector)
        {
            return Vector128.IsZero(vector);
        }

        /// <summary>
        /// Blends per lane by amount. For example, x = 2, y = 6 and amount = 0.25 give 3. Amounts
        /// outside 0..1 extrapolate rather than clamp.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Lerp(Vector128<float> x, Vector128<float> y, Vector128<float> amount)
        {
            return Vector128.Lerp(x, y, amount);
        }

        /// <summary>
        /// Mask result, all-ones where left &lt; right; NaN lanes are false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> LessThan(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.LessThan(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> LessThan(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.LessThan(left, right);
        }

        /// <summary>
        /// True only if every lane satisfies left &lt; right.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAll(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.LessThanAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAll(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.LessThanAll(left, right);
        }

        /// <summary>
        /// True if any lane satisfies left &lt; right.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAny(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.LessThanAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAny(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.LessThanAny(left, right);
        }

        /// <summary>
        /// All-ones where left &lt;= right. NaN lanes are false, so LessThanOrEqual is not the
        /// complement of GreaterThan when NaN is present.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> LessThanOrEqual(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.LessThanOrEqual(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> LessThanOrEqual(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.LessThanOrEqual(left, right);
        }

        /// <summary>
        /// Requires &lt;= in all four lanes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAll(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.LessThanOrEqualAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAll(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.LessThanOrEqualAll(left, right);
        }

        /// <summary>
        /// Any one lane satisfying &lt;= makes it true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAny(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.LessThanOrEqualAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAny(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.LessThanOrEqualAny(left, right);
        }

        /// <summary>
        /// Natural logarithm per lane: 0 gives -inf and negative inputs give NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Log(Vector128<float> vector)
        {
            return Vector128.Log(vector);
        }

        /// <summary>
        /// Base-2 logarithm: 8 gives 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Log2(Vector128<float> vector)
        {
            return Vector128.Log2(vector);
        }

        /// <summary>
        /// A NaN in either lane propagates to the result, and +0.0 is treated as greater than -0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Max(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.Max(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Max(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.Max(left, right);
        }

        /// <summary>
        /// Picks the lane with the larger absolute value but keeps its sign: (-5, 3) gives -5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MaxMagnitude(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MaxMagnitude(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MaxMagnitude(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MaxMagnitude(left, right);
        }

        /// <summary>
        /// Like MaxMagnitude, except that when exactly one lane is NaN the other, numeric lane is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MaxMagnitudeNumber(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MaxMagnitudeNumber(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MaxMagnitudeNumber(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MaxMagnitudeNumber(left, right);
        }

        /// <summary>
        /// Uses the hardware max instruction directly, so NaN and signed-zero lanes may not match
        /// Max.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MaxNative(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MaxNative(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MaxNative(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MaxNative(left, right);
        }

        /// <summary>
        /// Ignores a NaN in one operand: (NaN, 2) gives 2. Only when both lanes are NaN is the
        /// result NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MaxNumber(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MaxNumber(left, right);
        }

        /// <summary>
        /// Ints have no NaN, so this behaves like Max for the integer overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MaxNumber(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MaxNumber(left, right);
        }

        /// <summary>
        /// Mirror of Max: NaN propagates, and -0.0 is treated as less than +0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Min(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.Min(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Min(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.Min(left, right);
        }

        /// <summary>
        /// Smaller absolute value, with its sign kept: (-5, 3) gives 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MinMagnitude(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MinMagnitude(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MinMagnitude(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MinMagnitude(left, right);
        }

        /// <summary>
        /// Returns the numeric lane when the other lane is NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MinMagnitudeNumber(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MinMagnitudeNumber(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MinMagnitudeNumber(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MinMagnitudeNumber(left, right);
        }

        /// <summary>
        /// Hardware min; NaN and signed-zero lanes follow the platform, as with MaxNative.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MinNative(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MinNative(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MinNative(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MinNative(left, right);
        }

        /// <summary>
        /// (NaN, 2) gives 2; both lanes must be NaN for the result to be NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MinNumber(Vector128<float> left, Vector128<float> right)
        {
            return Vector128.MinNumber(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> MinNumber(Vector128<int> left, Vector128<int> right)
        {
            return Vector128.MinNumber(left, right);
        }

        /// <summary>
        /// IEEE multiplication per lane; 0 times inf gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Multiply(Vector128<float> left, Vector128<float> right)
        {
            return left * right;
        }

        /// <summary>
        /// Keeps only the low 32 bits of each product, so large products wrap silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Multiply(Vector128<int> left, Vector128<int> right)
        {
            return left * right;
        }

        /// <summary>
        /// May run as a fused operation or as a separate multiply and add, depending on the
        /// hardware. The last bit can therefore differ between machines; use FusedMultiplyAdd where
        /// that matters.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MultiplyAddEstimate(Vector128<float> left, Vector128<float> right, Vector128<float> addend)
        {
            return Vector128.MultiplyAddEstimate(left, right, addend);
        }

        /// <summary>
        /// Delegated to VectorUtil's 128-bit overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> MultiplyAddNegatedEstimate(Vector128<float> left, Vector128<float> right, Vector128<float> addend)
        {
            return VectorUtil.MultiplyAddNegatedEstimate(left, right, addend);
        }

        /// <summary>
        /// Flips the sign of every lane, so 0.0 becomes -0.0 and NaN remains NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Negate(Vector128<float> vector)
        {
            return Vector128.Negate(vector);
        }

        /// <summary>
        /// int.MinValue negates to itself because of two's-complement wraparound.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Negate(Vector128<int> vector)
        {
            return Vector128.Negate(vector);
        }

        /// <summary>
        /// Flips every bit of the float lanes as raw bits. The result is usually used as a mask,
        /// for example to invert a comparison result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> OnesComplement(Vector128<float> vector)
        {
            return Vector128.OnesComplement(vector);
        }

        /// <summary>
        /// Each int lane x becomes -x - 1; for example, 0 becomes -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> OnesComplement(Vector128<int> vector)
        {
            return Vector128.OnesComplement(vector);
        }

        /// <summary>
        /// Also routed through the generic helper with this struct as the ops type, so Pow is built
        /// from the operations defined here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Pow(Vector128<float> x, Vector128<float> y)
        {
            return Vector4OpsHelpers.Pow<
                Vector4Ops128,
                Vector128<float>,
                Vector128<int>>(x, y);
        }

        /// <summary>
        /// Multiplies by 180/pi, so pi becomes 180.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> RadiansToDegress(Vector128<float> radians)
        {
            return Vector128.RadiansToDegrees(radians);
        }

        /// <summary>
        /// Rounds to nearest with ties to even: 2.5 becomes 2, 3.5 becomes 4, and -0.5 becomes
        /// -0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Round(Vector128<float> vector)
        {
            return Vector128.Round(vector);
        }

        /// <summary>
        /// Lets the caller choose the tie rule; with MidpointRounding.AwayFromZero, 2.5 becomes 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Round(Vector128<float> vector, MidpointRounding mode)
        {
            return Vector128.Round(vector, mode);
        }

        /// <summary>
        /// Each index names the source lane for that position, so (2,1,0,3) swaps lanes 0 and 2 and
        /// keeps 1 and 3. For example, (1,2,3,4) becomes (3,2,1,4).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ShuffleXyzwToZyxw(Vector128<float> vector)
        {
            return Vector128.Shuffle(vector, Vector128.Create(2, 1, 0, 3));
        }

        /// <summary>
        /// Same index table applied to int lanes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> ShuffleXyzwToZyxw(Vector128<int> vector)
        {
            return Vector128.Shuffle(vector, Vector128.Create(2, 1, 0, 3));
        }

        /// <summary>
        /// Sine per lane, with the input in radians.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Sin(Vector128<float> vector)
        {
            return Vector128.Sin(vector);
        }

        /// <summary>
        /// Returns both results from one call, for callers that need sine and cosine of the same
        /// angles.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static (Vector128<float> Sin, Vector128<float> Cos) SinCos(Vector128<float> vector)
        {
            return Vector128.SinCos(vector);
        }

        /// <summary>
        /// Square root per lane: negative lanes give NaN and -0.0 stays -0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Sqrt(Vector128<float> vector)
        {
            return Vector128.Sqrt(vector);
        }

        /// <summary>
        /// Lane-wise float subtraction; inf - inf gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Subtract(Vector128<float> left, Vector128<float> right)
        {
            return left - right;
        }

        /// <summary>
        /// Wraps on overflow: int.MinValue - 1 gives int.MaxValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Subtract(Vector128<int> left, Vector128<int> right)
        {
            return left - right;
        }

        /// <summary>
        /// Drops the fraction toward zero: -1.7 becomes -1 and 1.7 becomes 1, still as floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Truncate(Vector128<float> left)
        {
            return Vector128.Truncate(left);
        }

        /// <summary>
        /// Bitwise XOR on the raw float bits. XOR with a vector of -0.0 flips only the sign bit,
        /// which negates every lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Xor(Vector128<float> left, Vector128<float> right)
        {
            return left ^ right;
        }

        /// <summary>
        /// Bitwise XOR per int lane; XOR with AllBitsSetI32 gives the same result as
        /// OnesComplement.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Xor(Vector128<int> left, Vector128<int> right)
        {
            return left ^ right;
        }
    }
}
