/*
 * Static abstract signatures for four-lane vector math over a float vector type and an int vector
 * type, called through a type parameter constrained to this interface. Most operations have one
 * F32 and one I32 overload. Rounding, transcendental, square root, Lerp, Hypot, multiply-add and
 * the NaN and infinity tests exist only for floats. Beyond plain arithmetic, it declares lane
 * rearrangements named by x, y, z, w and conversions between floats and normalized Byte or UInt16
 * values held in int lanes. Comparisons return vectors for ConditionalSelect, while the All and
 * Any forms return bool and Dot returns a scalar. The interface holds no state.
 */
using System;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// TSelf is the implementing type. Since static abstract members are reachable only through a
    /// type parameter, callers write TOps.Add(a, b) with TOps constrained here. The vector type
    /// parameters are unconstrained, so storage is the implementer's choice.
    /// </summary>
    internal interface IVector4Ops<TSelf, TVector4F32, TVector4I32>
        where TSelf : IVector4Ops<TSelf, TVector4F32, TVector4I32>
    {
        /// <summary>
        /// Constants come in F32 and I32 pairs, so code in either type gets its own all-bits-set,
        /// one and zero values without reinterpreting.
        /// </summary>
        static abstract TVector4F32 AllBitsSetF32 { get; }

        static abstract TVector4I32 AllBitsSetI32 { get; }

        static abstract TVector4F32 OneF32 { get; }

        static abstract TVector4I32 OneI32 { get; }

        static abstract TVector4F32 ZeroF32 { get; }

        static abstract TVector4I32 ZeroI32 { get; }

        static abstract TVector4F32 Abs(TVector4F32 vector);

        static abstract TVector4I32 Abs(TVector4I32 vector);

        static abstract TVector4F32 Add(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Add(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 AndNot(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 AndNot(TVector4I32 left, TVector4I32 right);

        /// <summary>
        /// AsInt32, AsSingle, ConvertToInt32, ConvertToInt32Native and ConvertToSingle are distinct
        /// ways across between the float and int types, so each call site must choose one
        /// deliberately.
        /// </summary>
        static abstract TVector4I32 AsInt32(TVector4F32 vector);

        static abstract TVector4F32 AsSingle(TVector4I32 vector);

        static abstract TVector4F32 BitwiseAnd(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 BitwiseAnd(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 BitwiseOr(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 BitwiseOr(TVector4I32 left, TVector4I32 right);

        /// <summary>
        /// BroadcastWToAll, like ShuffleXyzwToZyxw, has float and int overloads, so the same named
        /// lane rearrangement applies to both vector types.
        /// </summary>
        static abstract TVector4F32 BroadcastWToAll(TVector4F32 vector);

        static abstract TVector4I32 BroadcastWToAll(TVector4I32 vector);

        static abstract TVector4F32 Ceiling(TVector4F32 value);

        static abstract TVector4F32 Clamp(TVector4F32 value, TVector4F32 min, TVector4F32 max);

        static abstract TVector4I32 Clamp(TVector4I32 value, TVector4I32 min, TVector4I32 max);

        static abstract TVector4F32 ClampNative(TVector4F32 value, TVector4F32 min, TVector4F32 max);

        static abstract TVector4I32 ClampNative(TVector4I32 value, TVector4I32 min, TVector4I32 max);

        /// <summary>
        /// The middle ConditionalSelect overload takes an int condition with float operands. This
        /// lets a mask from an int comparison choose float lanes without calling AsSingle first.
        /// </summary>
        static abstract TVector4F32 ConditionalSelect(TVector4F32 condition, TVector4F32 left, TVector4F32 right);

        static abstract TVector4F32 ConditionalSelect(TVector4I32 condition, TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 ConditionalSelect(TVector4I32 condition, TVector4I32 left, TVector4I32 right);

        /// <summary>
        /// The four normalized conversions run between the float type and the int type. The Byte
        /// and UInt16 values still occupy full int lanes of TVector4I32, so nothing here produces
        /// packed narrow storage.
        /// </summary>
        static abstract TVector4I32 ConvertFloatToNormalizedUInt16InInt32(TVector4F32 vector);

        static abstract TVector4I32 ConvertFloatToNormalizedByteInInt32(TVector4F32 vector);

        static abstract TVector4F32 ConvertNormalizedUInt16InInt32ToFloat(TVector4I32 vector);

        static abstract TVector4F32 ConvertNormalizedByteInInt32ToFloat(TVector4I32 vector);

        /// <summary>
        /// ConvertPxyzwToXyzw and ConvertXyzwToPxyzw are an opposite-direction pair declared for
        /// the float type only, with no int overload.
        /// </summary>
        static abstract TVector4F32 ConvertPxyzwToXyzw(TVector4F32 pxyzw);

        static abstract TVector4I32 ConvertToInt32(TVector4F32 vector);

        /// <summary>
        /// ConvertToInt32 has a Native twin, but ConvertToSingle has none.
        /// </summary>
        static abstract TVector4I32 ConvertToInt32Native(TVector4F32 vector);

        static abstract TVector4F32 ConvertToSingle(TVector4I32 vector);

        static abstract TVector4F32 ConvertXyzwToPxyzw(TVector4F32 xyzw);

        static abstract TVector4F32 CopySign(TVector4F32 value, TVector4F32 sign);

        static abstract TVector4I32 CopySign(TVector4I32 value, TVector4I32 sign);

        static abstract TVector4F32 Cos(TVector4F32 vector);
        
        /// <summary>
        /// The argument type picks the overload. Create(1) binds to the int overload and yields
        /// TVector4I32. Create(1L) binds to the float overload, because long converts implicitly to
        /// float but not to int. Create(1.0) does not compile, since double converts implicitly to
        /// neither.
        /// </summary>
        static abstract TVector4F32 Create(float value);
        
        /// <summary>
        /// Create takes exactly four elements, which fixes these vectors at four lanes.
        /// </summary>
        static abstract TVector4F32 Create(float e0, float e1, float e2, float e3);

        static abstract TVector4I32 Create(int value);

        static abstract TVector4I32 Create(int e0, int e1, int e2, int e3);

        /// <summary>
        /// CreateScalar and CreateScalarUnsafe are distinct members with float and int overloads,
        /// resolved by the same conversion rules as Create.
        /// </summary>
        static abstract TVector4F32 CreateScalar(float value);
        
        static abstract TVector4I32 CreateScalar(int value);
        
        static abstract TVector4F32 CreateScalarUnsafe(float value);

        static abstract TVector4I32 CreateScalarUnsafe(int value);

        static abstract TVector4F32 DegreesToRadians(TVector4F32 degrees);

        static abstract TVector4F32 Divide(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Divide(TVector4I32 left, TVector4I32 right);

        static abstract float Dot(TVector4F32 left, TVector4F32 right);

        static abstract int Dot(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Equals(TVector4F32 left, TVector4F32 right);
        
        static abstract TVector4I32 Equals(TVector4I32 left, TVector4I32 right);
        
        static abstract bool EqualsAll(TVector4F32 left, TVector4F32 right);

        static abstract bool EqualsAll(TVector4I32 left, TVector4I32 right);

        static abstract bool EqualsAny(TVector4F32 left, TVector4F32 right);

        static abstract bool EqualsAny(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Exp(TVector4F32 vector);

        static abstract TVector4F32 Floor(TVector4F32 vector);

        /// <summary>
        /// FusedMultiplyAdd, MultiplyAddEstimate and MultiplyAddNegatedEstimate share the order
        /// left, right, addend, and callers choose between them by name.
        /// </summary>
        static abstract TVector4F32 FusedMultiplyAdd(
            TVector4F32 left,
            TVector4F32 right,
            TVector4F32 addend);

        /// <summary>
        /// GreaterThan returns a vector of the input type. The All and Any forms, like those of the
        /// OrEqual, LessThan and Equals groups, reduce it to one bool.
        /// </summary>
        static abstract TVector4F32 GreaterThan(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 GreaterThan(TVector4I32 left, TVector4I32 right);

        static abstract bool GreaterThanAll(TVector4F32 left, TVector4F32 right);

        static abstract bool GreaterThanAll(TVector4I32 left, TVector4I32 right);

        static abstract bool GreaterThanAny(TVector4F32 left, TVector4F32 right);

        static abstract bool GreaterThanAny(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 GreaterThanOrEqual(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 GreaterThanOrEqual(TVector4I32 left, TVector4I32 right);

        static abstract bool GreaterThanOrEqualAll(TVector4F32 left, TVector4F32 right);

        static abstract bool GreaterThanOrEqualAll(TVector4I32 left, TVector4I32 right);

        static abstract bool GreaterThanOrEqualAny(TVector4F32 left, TVector4F32 right);

        static abstract bool GreaterThanOrEqualAny(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Hypot(TVector4F32 x, TVector4F32 y);

        /// <summary>
        /// IsNaN, IsPositiveInfinity and the float overloads of IsNegative, IsPositive and IsZero
        /// return float-typed results that feed the first ConditionalSelect overload directly.
        /// </summary>
        static abstract TVector4F32 IsNaN(TVector4F32 vector);

        static abstract TVector4F32 IsNegative(TVector4F32 vector);

        static abstract TVector4I32 IsNegative(TVector4I32 vector);

        static abstract TVector4F32 IsPositive(TVector4F32 vector);

        static abstract TVector4I32 IsPositive(TVector4I32 vector);

        static abstract TVector4F32 IsPositiveInfinity(TVector4F32 vector);

        static abstract TVector4F32 IsZero(TVector4F32 vector);

        static abstract TVector4I32 IsZero(TVector4I32 vector);

        static abstract TVector4F32 Lerp(TVector4F32 x, TVector4F32 y, TVector4F32 amount);

        static abstract TVector4F32 LessThan(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 LessThan(TVector4I32 left, TVector4I32 right);

        static abstract bool LessThanAll(TVector4F32 left, TVector4F32 right);

        static abstract bool LessThanAll(TVector4I32 left, TVector4I32 right);

        static abstract bool LessThanAny(TVector4F32 left, TVector4F32 right);

        static abstract bool LessThanAny(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 LessThanOrEqual(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 LessThanOrEqual(TVector4I32 left, TVector4I32 right);

        static abstract bool LessThanOrEqualAll(TVector4F32 left, TVector4F32 right);

        static abstract bool LessThanOrEqualAll(TVector4I32 left, TVector4I32 right);

        static abstract bool LessThanOrEqualAny(TVector4F32 left, TVector4F32 right);

        static abstract bool LessThanOrEqualAny(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Log(TVector4F32 vector);

        static abstract TVector4F32 Log2(TVector4F32 vector);

        /// <summary>
        /// Max and Min each come in five forms per type: plain, Magnitude, MagnitudeNumber, Native
        /// and Number. That gives ten distinct members apiece, so swapping forms changes which
        /// implementation runs.
        /// </summary>
        static abstract TVector4F32 Max(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Max(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MaxMagnitude(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MaxMagnitude(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MaxMagnitudeNumber(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MaxMagnitudeNumber(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MaxNative(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MaxNative(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MaxNumber(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MaxNumber(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Min(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Min(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MinNative(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MinNative(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MinMagnitude(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MinMagnitude(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MinMagnitudeNumber(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MinMagnitudeNumber(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MinNumber(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 MinNumber(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Multiply(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Multiply(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 MultiplyAddEstimate(
            TVector4F32 left,
            TVector4F32 right,
            TVector4F32 addend);

        static abstract TVector4F32 MultiplyAddNegatedEstimate(
            TVector4F32 left,
            TVector4F32 right,
            TVector4F32 addend);
            
        static abstract TVector4F32 Negate(TVector4F32 vector);

        static abstract TVector4I32 Negate(TVector4I32 vector);

        static abstract TVector4F32 OnesComplement(TVector4F32 vector);

        static abstract TVector4I32 OnesComplement(TVector4I32 vector);

        static abstract TVector4F32 Pow(TVector4F32 x, TVector4F32 y);

        static abstract TVector4F32 RadiansToDegress(TVector4F32 radians);

        /// <summary>
        /// The second Round overload takes System.MidpointRounding, the reason for the System
        /// import.
        /// </summary>
        static abstract TVector4F32 Round(TVector4F32 vector);

        static abstract TVector4F32 Round(TVector4F32 vector, MidpointRounding mode);

        static abstract TVector4F32 ShuffleXyzwToZyxw(TVector4F32 vector);

        static abstract TVector4I32 ShuffleXyzwToZyxw(TVector4I32 vector);

        static abstract TVector4F32 Sin(TVector4F32 vector);

        /// <summary>
        /// SinCos returns both results from one call as a named tuple (Sin, Cos).
        /// </summary>
        static abstract (TVector4F32 Sin, TVector4F32 Cos) SinCos(TVector4F32 vector);

        static abstract TVector4F32 Sqrt(TVector4F32 vector);

        static abstract TVector4F32 Subtract(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Subtract(TVector4I32 left, TVector4I32 right);

        static abstract TVector4F32 Truncate(TVector4F32 left);

        static abstract TVector4F32 Xor(TVector4F32 left, TVector4F32 right);

        static abstract TVector4I32 Xor(TVector4I32 left, TVector4I32 right);
    }
}
