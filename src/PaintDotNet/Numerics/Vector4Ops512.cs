/*
 * Binds the generic four-component vector operations to 512-bit registers, so pixel code written
 * once against IVector4Ops processes sixteen float or int lanes per call. Almost every member
 * forwards one-to-one to a Vector512 static method or operator, marked for aggressive inlining so
 * the wrapper adds no call of its own. A few members go to VectorUtil. ConvertPxyzwToXyzw,
 * ConvertXyzwToPxyzw and Pow instead instantiate shared Vector4OpsHelpers code with this struct as
 * the ops type, and that code calls back into the members here. The struct has no fields and every
 * member is static, so there is no shared state and no required call order. Members taking four
 * components repeat them in each group of four lanes, while reductions such as Dot and the All/Any
 * tests span all sixteen lanes at once.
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
    /// The vector operations of IVector4Ops on 512-bit vectors, holding 4 pixels of four lanes
    /// each: the same operations as Vector4Ops256, one width up.
    /// </summary>
    internal readonly struct Vector4Ops512
        : IVector4Ops<Vector4Ops512, Vector512<float>, Vector512<int>>
    {
        /// <summary>
        /// Every bit of all sixteen lanes is set, the same pattern the float comparisons below
        /// write into lanes that compare true. Read as a float, each lane is a NaN, so this value
        /// serves as a mask for BitwiseAnd, AndNot or ConditionalSelect, not as a number.
        /// </summary>
        public static Vector512<float> AllBitsSetF32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector512<float>.AllBitsSet;
        }

        /// <summary>
        /// Integer counterpart of the full mask: each lane holds -1, which is what the integer
        /// comparisons return for true lanes and what ConditionalSelect needs in order to take a
        /// whole lane from its left argument.
        /// </summary>
        public static Vector512<int> AllBitsSetI32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector512<int>.AllBitsSet;
        }

        /// <summary>
        /// Each lane holds the number 1.0f. Unlike AllBitsSetF32, this is an arithmetic value, and
        /// its raw bits per lane are 0x3F800000.
        /// </summary>
        public static Vector512<float> OneF32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector512<float>.One;
        }

        /// <summary>
        /// Each lane holds the integer 1, not the bits of 1.0f, so AsSingle(OneI32) does not give
        /// OneF32; ConvertToSingle(OneI32) does.
        /// </summary>
        public static Vector512<int> OneI32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector512<int>.One;
        }

        /// <summary>
        /// All bits are clear, so as a float each lane is +0, and as a ConditionalSelect mask it
        /// picks the right argument in every lane.
        /// </summary>
        public static Vector512<float> ZeroF32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector512<float>.Zero;
        }

        public static Vector512<int> ZeroI32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Vector512<int>.Zero;
        }

        /// <summary>
        /// Clears the sign bit of each lane, so -3.5 becomes 3.5 and -0.0 becomes +0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Abs(Vector512<float> vector)
        {
            return Vector512.Abs(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Abs(Vector512<int> vector)
        {
            return Vector512.Abs(vector);
        }

        /// <summary>
        /// Lane by lane, so channels of different pixels never mix. For example, (1,2,3,4) plus
        /// (0.5,0.5,0.5,0.5) in one pixel gives (1.5,2.5,3.5,4.5).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Add(Vector512<float> left, Vector512<float> right)
        {
            return left + right;
        }

        /// <summary>
        /// Integer lanes wrap on overflow: int.MaxValue + 1 in a lane yields int.MinValue, with no
        /// exception and no carry into the next lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Add(Vector512<int> left, Vector512<int> right)
        {
            return left + right;
        }

        /// <summary>
        /// Computes left AND NOT right, so argument order matters. For example, AndNot(v,
        /// GreaterThan(v, ZeroF32)) zeroes the lanes where v is positive and keeps the rest
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> AndNot(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.AndNot(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> AndNot(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.AndNot(left, right);
        }

        /// <summary>
        /// Reinterprets the bits without numeric conversion: a lane holding 1.0f becomes
        /// 1065353216, not 1. ConvertToInt32 is the numeric conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> AsInt32(Vector512<float> vector)
        {
            return Vector512.AsInt32(vector);
        }

        /// <summary>
        /// The reverse bit reinterpretation, so AsSingle(AsInt32(v)) returns v bit for bit,
        /// including NaN payloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> AsSingle(Vector512<int> vector)
        {
            return Vector512.AsSingle(vector);
        }

        /// <summary>
        /// With a comparison mask, this keeps lanes that passed and zeroes the rest. For example,
        /// BitwiseAnd(v, GreaterThan(v, ZeroF32)) gives v where positive and +0 elsewhere, and NaN
        /// lanes also become 0 because they compare false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> BitwiseAnd(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.BitwiseAnd(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> BitwiseAnd(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.BitwiseAnd(left, right);
        }

        /// <summary>
        /// ORing two comparison masks gives a mask that is true in each lane where either condition
        /// held.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> BitwiseOr(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.BitwiseOr(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> BitwiseOr(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.BitwiseOr(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> BroadcastWToAll(Vector512<float> vector)
        {
            return VectorUtil.BroadcastWToAll(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> BroadcastWToAll(Vector512<int> vector)
        {
            return VectorUtil.BroadcastWToAll(vector);
        }

        /// <summary>
        /// Rounds each lane toward positive infinity: 1.2 becomes 2 and -1.5 becomes -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Ceiling(Vector512<float> value)
        {
            return Vector512.Ceiling(value);
        }

        /// <summary>
        /// The bounds are vectors, so each channel can get its own range. With min 0 and max 1, the
        /// value 1.3 becomes 1 and -0.2 becomes 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Clamp(Vector512<float> value, Vector512<float> min, Vector512<float> max)
        {
            return Vector512.Clamp(value, min, max);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Clamp(Vector512<int> value, Vector512<int> min, Vector512<int> max)
        {
            return Vector512.Clamp(value, min, max);
        }

        /// <summary>
        /// Results for NaN inputs and for -0 versus +0 follow the hardware instruction and may
        /// differ from Clamp, so use Clamp where those cases must be defined.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ClampNative(Vector512<float> value, Vector512<float> min, Vector512<float> max)
        {
            return Vector512.ClampNative(value, min, max);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ClampNative(Vector512<int> value, Vector512<int> min, Vector512<int> max)
        {
            return Vector512.ClampNative(value, min, max);
        }

        /// <summary>
        /// Selection is bitwise: each result bit comes from left where the condition bit is set and
        /// from right otherwise. Condition lanes therefore must be all ones or all zeros, as the
        /// comparisons produce, or the result blends bits of both inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConditionalSelect(Vector512<float> condition, Vector512<float> left, Vector512<float> right)
        {
            return Vector512.ConditionalSelect(condition, left, right);
        }

        /// <summary>
        /// The integer mask is reinterpreted through AsSingle, not converted, so integer comparison
        /// results can pick float lanes directly; -1 lanes take left and 0 lanes take right.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConditionalSelect(Vector512<int> condition, Vector512<float> left, Vector512<float> right)
        {
            return Vector512.ConditionalSelect(Vector512.AsSingle(condition), left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ConditionalSelect(Vector512<int> condition, Vector512<int> left, Vector512<int> right)
        {
            return Vector512.ConditionalSelect(condition, left, right);
        }

        /// <summary>
        /// The four normalized conversions here and below forward to the VectorUtil overloads of
        /// the same width. The integer side keeps one value per 32-bit lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ConvertFloatToNormalizedUInt16InInt32(Vector512<float> vector)
        {
            return VectorUtil.ConvertFloatToNormalizedUInt16InInt32(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ConvertFloatToNormalizedByteInInt32(Vector512<float> vector)
        {
            return VectorUtil.ConvertFloatToNormalizedByteInInt32(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConvertNormalizedUInt16InInt32ToFloat(Vector512<int> vector)
        {
            return VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConvertNormalizedByteInInt32ToFloat(Vector512<int> vector)
        {
            return VectorUtil.ConvertNormalizedByteInInt32ToFloat(vector);
        }

        /// <summary>
        /// The three type arguments repeat the struct's own interface arguments, so every operation
        /// inside the helper resolves back to the 512-bit members of this struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConvertPxyzwToXyzw(Vector512<float> pxyzw)
        {
            return Vector4OpsHelpers.ConvertPxyzwToXyzw<
                Vector4Ops512,
                Vector512<float>,
                Vector512<int>>(pxyzw);
        }

        /// <summary>
        /// A numeric conversion that truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ConvertToInt32(Vector512<float> vector)
        {
            return Vector512.ConvertToInt32(vector);
        }

        /// <summary>
        /// NaN and out-of-range lanes give whatever the platform instruction produces, where
        /// ConvertToInt32 gives a defined result; in-range lanes match.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ConvertToInt32Native(Vector512<float> vector)
        {
            return Vector512.ConvertToInt32Native(vector);
        }

        /// <summary>
        /// A numeric conversion, so 3 becomes 3.0f. Integers above 2^24 in magnitude may round:
        /// 16777217 becomes 16777216f.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConvertToSingle(Vector512<int> vector)
        {
            return Vector512.ConvertToSingle(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ConvertXyzwToPxyzw(Vector512<float> xyzw)
        {
            return Vector4OpsHelpers.ConvertXyzwToPxyzw<
                Vector4Ops512,
                Vector512<float>,
                Vector512<int>>(xyzw);
        }

        /// <summary>
        /// Takes the magnitude from value and only the sign bit from sign, so CopySign(3, -0.0f) is
        /// -3 even though -0.0 equals zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> CopySign(Vector512<float> value, Vector512<float> sign)
        {
            return Vector512.CopySign(value, sign);
        }

        /// <summary>
        /// Integer form: CopySign(5, -2) gives -5, and CopySign(-5, 0) gives 5 because zero counts
        /// as non-negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> CopySign(Vector512<int> value, Vector512<int> sign)
        {
            return Vector512.CopySign(value, sign);
        }

        /// <summary>
        /// Angles are in radians and computed per lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Cos(Vector512<float> vector)
        {
            return Vector512.Cos(vector);
        }

        /// <summary>
        /// Broadcasts one value to all sixteen lanes, that is, to every channel of every pixel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Create(float value)
        {
            return Vector512.Create(value);
        }

        /// <summary>
        /// The four components repeat in every group of four lanes: Create(1,2,3,4) fills lanes
        /// 0–3, 4–7, 8–11 and 12–15 each with 1,2,3,4, so per-channel constants line up with every
        /// pixel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Create(float e0, float e1, float e2, float e3)
        {
            return Vector512.Create(e0, e1, e2, e3, e0, e1, e2, e3, e0, e1, e2, e3, e0, e1, e2, e3);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Create(int value)
        {
            return Vector512.Create(value);
        }

        /// <summary>
        /// The same per-pixel repetition for integers. For example, Create(0,0,0,-1) is a mask that
        /// makes ConditionalSelect take only the w lane of each pixel from its left argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Create(int e0, int e1, int e2, int e3)
        {
            return Vector512.Create(e0, e1, e2, e3, e0, e1, e2, e3, e0, e1, e2, e3, e0, e1, e2, e3);
        }

        /// <summary>
        /// Only lane 0, the x of the first pixel, gets the value; the other fifteen lanes are zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> CreateScalar(float value)
        {
            return Vector512.CreateScalar(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> CreateScalar(int value)
        {
            return Vector512.CreateScalar(value);
        }

        /// <summary>
        /// Like CreateScalar, but the upper fifteen lanes are left undefined, so only lane 0 may be
        /// read afterward.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> CreateScalarUnsafe(float value)
        {
            return Vector512.CreateScalarUnsafe(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> CreateScalarUnsafe(int value)
        {
            return Vector512.CreateScalarUnsafe(value);
        }

        /// <summary>
        /// Multiplies each lane by π/180, so 180 becomes π.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> DegreesToRadians(Vector512<float> degrees)
        {
            return Vector512.DegreesToRadians(degrees);
        }

        /// <summary>
        /// Per-lane IEEE division: 1/0 gives +infinity, and 0/0 gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Divide(Vector512<float> left, Vector512<float> right)
        {
            return left / right;
        }

        /// <summary>
        /// Integer division truncates toward zero per lane, so -7 / 2 gives -3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Divide(Vector512<int> left, Vector512<int> right)
        {
            return left / right;
        }

        /// <summary>
        /// Sums the products over all sixteen lanes, so this is not a per-pixel dot product: two
        /// OneF32 vectors give 16, not 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Dot(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.Dot(left, right);
        }

        /// <summary>
        /// The same sixteen-lane reduction for integers, returning one scalar for the whole vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Dot(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.Dot(left, right);
        }

        /// <summary>
        /// Returns a per-lane mask. A NaN lane compares false even against itself, while -0 and +0
        /// compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Equals(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Equals(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.Equals(left, right);
        }

        /// <summary>
        /// True only if all sixteen lanes are equal, so one differing channel in any of the pixels
        /// makes it false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAll(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.EqualsAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAll(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.EqualsAll(left, right);
        }

        /// <summary>
        /// True as soon as any single lane is equal, regardless of which pixel or channel it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAny(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.EqualsAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsAny(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.EqualsAny(left, right);
        }

        /// <summary>
        /// Computes e to the power of each lane, so 0 becomes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Exp(Vector512<float> vector)
        {
            return Vector512.Exp(vector);
        }

        /// <summary>
        /// Rounds each lane toward negative infinity: -1.5 becomes -2 and 1.7 becomes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Floor(Vector512<float> vector)
        {
            return Vector512.Floor(vector);
        }

        /// <summary>
        /// Computes left*right + addend with a single rounding, so results are the same on every
        /// machine; MultiplyAddEstimate may round twice instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> FusedMultiplyAdd(Vector512<float> left, Vector512<float> right, Vector512<float> addend)
        {
            return Vector512.FusedMultiplyAdd(left, right, addend);
        }

        /// <summary>
        /// Returns a per-lane mask; a lane where either side is NaN compares false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> GreaterThan(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.GreaterThan(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> GreaterThan(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.GreaterThan(left, right);
        }

        /// <summary>
        /// The All and Any tests below span all sixteen lanes, so they answer for the four pixels
        /// together, not per pixel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAll(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.GreaterThanAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAll(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.GreaterThanAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAny(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.GreaterThanAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanAny(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.GreaterThanAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> GreaterThanOrEqual(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.GreaterThanOrEqual(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> GreaterThanOrEqual(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.GreaterThanOrEqual(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAll(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.GreaterThanOrEqualAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAll(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.GreaterThanOrEqualAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAny(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.GreaterThanOrEqualAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool GreaterThanOrEqualAny(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.GreaterThanOrEqualAny(left, right);
        }

        /// <summary>
        /// Computes sqrt(x² + y²) per lane, so x = 3 and y = 4 give 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Hypot(Vector512<float> x, Vector512<float> y)
        {
            return Vector512.Hypot(x, y);
        }

        /// <summary>
        /// Sets the mask where a lane is NaN, the lanes that Equals(v, v) leaves false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> IsNaN(Vector512<float> vector)
        {
            return Vector512.IsNaN(vector);
        }

        /// <summary>
        /// Tests the sign bit, so -0.0 counts as negative as well as -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> IsNegative(Vector512<float> vector)
        {
            return Vector512.IsNegative(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> IsNegative(Vector512<int> vector)
        {
            return Vector512.IsNegative(vector);
        }

        /// <summary>
        /// Tests for a clear sign bit, so +0.0 counts as positive.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> IsPositive(Vector512<float> vector)
        {
            return Vector512.IsPositive(vector);
        }

        /// <summary>
        /// For integers, 0 counts as positive and only values below zero fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> IsPositive(Vector512<int> vector)
        {
            return Vector512.IsPositive(vector);
        }

        /// <summary>
        /// Flags only +infinity, not -infinity or NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> IsPositiveInfinity(Vector512<float> vector)
        {
            return Vector512.IsPositiveInfinity(vector);
        }

        /// <summary>
        /// Flags both +0.0 and -0.0, because the test is an equality comparison against zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> IsZero(Vector512<float> vector)
        {
            return Vector512.IsZero(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> IsZero(Vector512<int> vector)
        {
            return Vector512.IsZero(vector);
        }

        /// <summary>
        /// Amount 0 gives x and 1 gives y; x = 2, y = 6, amount = 0.25 gives 3. Amount is a vector,
        /// so each channel can blend by its own factor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Lerp(Vector512<float> x, Vector512<float> y, Vector512<float> amount)
        {
            return Vector512.Lerp(x, y, amount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> LessThan(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.LessThan(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> LessThan(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.LessThan(left, right);
        }

        /// <summary>
        /// LessThanAll is not the negation of GreaterThanOrEqualAny when NaN lanes are present: if
        /// every lane is NaN, both return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAll(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.LessThanAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAll(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.LessThanAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAny(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.LessThanAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanAny(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.LessThanAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> LessThanOrEqual(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.LessThanOrEqual(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> LessThanOrEqual(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.LessThanOrEqual(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAll(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.LessThanOrEqualAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAll(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.LessThanOrEqualAll(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAny(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.LessThanOrEqualAny(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool LessThanOrEqualAny(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.LessThanOrEqualAny(left, right);
        }

        /// <summary>
        /// Computes the natural logarithm per lane, so e becomes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Log(Vector512<float> vector)
        {
            return Vector512.Log(vector);
        }

        /// <summary>
        /// Computes the base-2 logarithm per lane, so 8 becomes 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Log2(Vector512<float> vector)
        {
            return Vector512.Log2(vector);
        }

        /// <summary>
        /// Returns NaN in a lane if either input there is NaN, and treats +0 as larger than -0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Max(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.Max(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Max(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.Max(left, right);
        }

        /// <summary>
        /// Picks the input with the larger absolute value but keeps its sign, so (-3, 2) gives -3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MaxMagnitude(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MaxMagnitude(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MaxMagnitude(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MaxMagnitude(left, right);
        }

        /// <summary>
        /// Like MaxMagnitude, but a lane where only one input is NaN yields the other, non-NaN
        /// input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MaxMagnitudeNumber(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MaxMagnitudeNumber(left, right);
        }

        /// <summary>
        /// Integers have no NaN, so this matches MaxMagnitude.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MaxMagnitudeNumber(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MaxMagnitudeNumber(left, right);
        }

        /// <summary>
        /// NaN and signed-zero results follow the hardware instruction and may differ from Max.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MaxNative(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MaxNative(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MaxNative(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MaxNative(left, right);
        }

        /// <summary>
        /// A lane where only one input is NaN yields the number, so MaxNumber(NaN, 1) is 1 where
        /// Max gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MaxNumber(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MaxNumber(left, right);
        }

        /// <summary>
        /// With no NaN in integers, this gives the same result as Max.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MaxNumber(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MaxNumber(left, right);
        }

        /// <summary>
        /// Propagates NaN like Max, and Min(-0, +0) gives -0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Min(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.Min(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Min(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.Min(left, right);
        }

        /// <summary>
        /// Picks the input with the smaller absolute value, keeping its sign, so (-3, 2) gives 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MinMagnitude(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MinMagnitude(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MinMagnitude(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MinMagnitude(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MinMagnitudeNumber(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MinMagnitudeNumber(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MinMagnitudeNumber(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MinMagnitudeNumber(left, right);
        }

        /// <summary>
        /// NaN and signed-zero handling follows the hardware instruction and may differ from Min.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MinNative(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MinNative(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MinNative(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MinNative(left, right);
        }

        /// <summary>
        /// A lane where only one input is NaN yields the number, as with MaxNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MinNumber(Vector512<float> left, Vector512<float> right)
        {
            return Vector512.MinNumber(left, right);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> MinNumber(Vector512<int> left, Vector512<int> right)
        {
            return Vector512.MinNumber(left, right);
        }

        /// <summary>
        /// An element-wise product per lane, not a matrix or dot product.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Multiply(Vector512<float> left, Vector512<float> right)
        {
            return left * right;
        }

        /// <summary>
        /// Keeps the low 32 bits of each lane's product, so 65536 * 65536 gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Multiply(Vector512<int> left, Vector512<int> right)
        {
            return left * right;
        }

        /// <summary>
        /// May compile to a fused or an unfused multiply-add depending on the hardware, so the last
        /// bit can differ between machines; use FusedMultiplyAdd where exact results matter.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MultiplyAddEstimate(Vector512<float> left, Vector512<float> right, Vector512<float> addend)
        {
            return Vector512.MultiplyAddEstimate(left, right, addend);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> MultiplyAddNegatedEstimate(Vector512<float> left, Vector512<float> right, Vector512<float> addend)
        {
            return VectorUtil.MultiplyAddNegatedEstimate(left, right, addend);
        }

        /// <summary>
        /// Flips the sign of each lane, so 0 becomes -0 and NaN stays NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Negate(Vector512<float> vector)
        {
            return Vector512.Negate(vector);
        }

        /// <summary>
        /// Computes 0 minus each lane with wrapping, so int.MinValue stays int.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Negate(Vector512<int> vector)
        {
            return Vector512.Negate(vector);
        }

        /// <summary>
        /// Flips every bit, including exponent and mantissa, so this is not arithmetic negation;
        /// applied to a comparison mask, it inverts the mask.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> OnesComplement(Vector512<float> vector)
        {
            return Vector512.OnesComplement(vector);
        }

        /// <summary>
        /// Equals -x - 1 per lane, so 0 becomes -1 (AllBitsSetI32) and 5 becomes -6.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> OnesComplement(Vector512<int> vector)
        {
            return Vector512.OnesComplement(vector);
        }

        /// <summary>
        /// Raises each lane of x to the power of the matching lane of y, with the computation built
        /// in the shared helper from this struct's operations.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Pow(Vector512<float> x, Vector512<float> y)
        {
            return Vector4OpsHelpers.Pow<
                Vector4Ops512,
                Vector512<float>,
                Vector512<int>>(x, y);
        }

        /// <summary>
        /// Multiplies each lane by 180/π, so π becomes 180.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> RadiansToDegress(Vector512<float> radians)
        {
            return Vector512.RadiansToDegrees(radians);
        }

        /// <summary>
        /// Ties round to even: 2.5 becomes 2, 3.5 becomes 4, and -0.5 becomes -0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Round(Vector512<float> vector)
        {
            return Vector512.Round(vector);
        }

        /// <summary>
        /// The mode picks the tie rule; with MidpointRounding.AwayFromZero, 2.5 becomes 3 and -2.5
        /// becomes -3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Round(Vector512<float> vector, MidpointRounding mode)
        {
            return Vector512.Round(vector, mode);
        }

        /// <summary>
        /// Each index stays inside its own group of four, swapping positions 0 and 2 of every
        /// pixel. Lanes 4–7 holding (a,b,c,d) become (c,b,a,d), and no value moves between pixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> ShuffleXyzwToZyxw(Vector512<float> vector)
        {
            return Vector512.Shuffle(vector, Vector512.Create(2, 1, 0, 3, 6, 5, 4, 7, 10, 9, 8, 11, 14, 13, 12, 15));
        }

        /// <summary>
        /// The same index table for integer lanes, so a pixel (1,2,3,4) becomes (3,2,1,4).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> ShuffleXyzwToZyxw(Vector512<int> vector)
        {
            return Vector512.Shuffle(vector, Vector512.Create(2, 1, 0, 3, 6, 5, 4, 7, 10, 9, 8, 11, 14, 13, 12, 15));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Sin(Vector512<float> vector)
        {
            return Vector512.Sin(vector);
        }

        /// <summary>
        /// Returns sine and cosine of the same radian inputs from one call as a tuple.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static (Vector512<float> Sin, Vector512<float> Cos) SinCos(Vector512<float> vector)
        {
            return Vector512.SinCos(vector);
        }

        /// <summary>
        /// A negative lane gives NaN, and -0 stays -0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Sqrt(Vector512<float> vector)
        {
            return Vector512.Sqrt(vector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Subtract(Vector512<float> left, Vector512<float> right)
        {
            return left - right;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Subtract(Vector512<int> left, Vector512<int> right)
        {
            return left - right;
        }

        /// <summary>
        /// Drops the fraction toward zero, so -1.7 becomes -1 and 1.7 becomes 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Truncate(Vector512<float> left)
        {
            return Vector512.Truncate(left);
        }

        /// <summary>
        /// Operates on raw bits: Xor(v, Create(-0f)) flips only the sign bit and so negates every
        /// lane.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Xor(Vector512<float> left, Vector512<float> right)
        {
            return left ^ right;
        }

        /// <summary>
        /// Xor(v, v) gives zero, and Xor(v, AllBitsSetI32) equals OnesComplement(v).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Xor(Vector512<int> left, Vector512<int> right)
        {
            return left ^ right;
        }
    }
}
