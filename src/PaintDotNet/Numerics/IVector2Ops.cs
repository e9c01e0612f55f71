/*
 * Static abstract signatures for two-lane vector math over a double vector type and a long vector
 * type, so generic code can call TOps.Add, TOps.Sqrt and the rest on whichever types an
 * implementer binds. Most operations have one F64 and one I64 overload. Rounding, transcendental,
 * square root, Lerp, Hypot, multiply-add and the NaN and infinity tests exist only for the double
 * type. Comparisons and sign tests return vectors of the input type, ready for ConditionalSelect.
 * The All and Any forms return bool, and Dot returns a scalar. The interface holds no state.
 */
using System;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// TSelf names the implementing type itself. Static abstract members can only be reached
    /// through a type parameter, so callers constrain a parameter such as TOps to this interface
    /// and write TOps.Multiply(a, b). Neither vector type parameter is constrained, so lane storage
    /// is left to the implementer.
    /// </summary>
    internal interface IVector2Ops<TSelf, TVector2F64, TVector2I64>
        where TSelf : IVector2Ops<TSelf, TVector2F64, TVector2I64>
    {
        /// <summary>
        /// Constants come in F64 and I64 pairs, so code working in either type gets its own
        /// all-bits-set, one and zero values without a reinterpreting call.
        /// </summary>
        static abstract TVector2F64 AllBitsSetF64 { get; }

        static abstract TVector2I64 AllBitsSetI64 { get; }

        static abstract TVector2F64 OneF64 { get; }

        static abstract TVector2I64 OneI64 { get; }

        static abstract TVector2F64 ZeroF64 { get; }

        static abstract TVector2I64 ZeroI64 { get; }

        static abstract TVector2F64 Abs(TVector2F64 vector);

        static abstract TVector2I64 Abs(TVector2I64 vector);

        static abstract TVector2F64 Add(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Add(TVector2I64 left, TVector2I64 right);

        /// <summary>
        /// The bitwise members AndNot, BitwiseAnd, BitwiseOr, Xor and OnesComplement are declared
        /// for the double type too, so masks held as doubles can be combined without a trip through
        /// AsInt64.
        /// </summary>
        static abstract TVector2F64 AndNot(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 AndNot(TVector2I64 left, TVector2I64 right);

        /// <summary>
        /// AsInt64, AsDouble and the three ConvertTo members are the one-argument ways across
        /// between the double and long vector types. They are distinct members, so each call site
        /// must pick an As or a Convert member deliberately.
        /// </summary>
        static abstract TVector2I64 AsInt64(TVector2F64 vector);

        static abstract TVector2F64 AsDouble(TVector2I64 vector);

        static abstract TVector2F64 BitwiseAnd(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 BitwiseAnd(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 BitwiseOr(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 BitwiseOr(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Ceiling(TVector2F64 value);

        /// <summary>
        /// Clamp and ClampNative are separate members for each type, like the Native variants of
        /// Max and Min, so swapping one for the other changes which implementation runs.
        /// </summary>
        static abstract TVector2F64 Clamp(TVector2F64 value, TVector2F64 min, TVector2F64 max);

        static abstract TVector2I64 Clamp(TVector2I64 value, TVector2I64 min, TVector2I64 max);

        static abstract TVector2F64 ClampNative(TVector2F64 value, TVector2F64 min, TVector2F64 max);

        static abstract TVector2I64 ClampNative(TVector2I64 value, TVector2I64 min, TVector2I64 max);

        /// <summary>
        /// There are three ConditionalSelect overloads. The middle one takes a long condition with
        /// double operands, so a mask from a long comparison can choose double lanes without an
        /// AsDouble call first.
        /// </summary>
        static abstract TVector2F64 ConditionalSelect(TVector2F64 condition, TVector2F64 left, TVector2F64 right);

        static abstract TVector2F64 ConditionalSelect(TVector2I64 condition, TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 ConditionalSelect(TVector2I64 condition, TVector2I64 left, TVector2I64 right);

        /// <summary>
        /// ConvertToInt64 has a Native twin but ConvertToDouble has none, so only the
        /// double-to-long direction offers that choice.
        /// </summary>
        static abstract TVector2I64 ConvertToInt64(TVector2F64 vector);

        static abstract TVector2I64 ConvertToInt64Native(TVector2F64 vector);

        static abstract TVector2F64 ConvertToDouble(TVector2I64 vector);

        static abstract TVector2F64 CopySign(TVector2F64 value, TVector2F64 sign);

        static abstract TVector2I64 CopySign(TVector2I64 value, TVector2I64 sign);

        static abstract TVector2F64 Cos(TVector2F64 vector);

        /// <summary>
        /// Overloads are picked by argument type. Create(1) binds to the long overload and returns
        /// the I64 type, because int converts implicitly to both long and double and long is the
        /// better target. Create(1f) binds to the double overload, since float has no implicit
        /// conversion to long.
        /// </summary>
        static abstract TVector2F64 Create(double value);

        /// <summary>
        /// Create takes exactly two elements here, which fixes these vectors at two lanes.
        /// </summary>
        static abstract TVector2F64 Create(double e0, double e1);

        static abstract TVector2I64 Create(long value);

        static abstract TVector2I64 Create(long e0, long e1);

        /// <summary>
        /// CreateScalar and CreateScalarUnsafe are separate members, each with a double and a long
        /// overload. The same preference as Create applies, so CreateScalar(1) returns the long
        /// vector type.
        /// </summary>
        static abstract TVector2F64 CreateScalar(double value);

        static abstract TVector2I64 CreateScalar(long value);

        static abstract TVector2F64 CreateScalarUnsafe(double value);

        static abstract TVector2I64 CreateScalarUnsafe(long value);

        static abstract TVector2F64 DegreesToRadians(TVector2F64 degrees);

        static abstract TVector2F64 Divide(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Divide(TVector2I64 left, TVector2I64 right);

        static abstract double Dot(TVector2F64 left, TVector2F64 right);

        static abstract long Dot(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Equals(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Equals(TVector2I64 left, TVector2I64 right);

        static abstract bool EqualsAll(TVector2F64 left, TVector2F64 right);

        static abstract bool EqualsAll(TVector2I64 left, TVector2I64 right);

        static abstract bool EqualsAny(TVector2F64 left, TVector2F64 right);

        static abstract bool EqualsAny(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Exp(TVector2F64 vector);

        static abstract TVector2F64 Floor(TVector2F64 vector);

        /// <summary>
        /// FusedMultiplyAdd, MultiplyAddEstimate and MultiplyAddNegatedEstimate share the order
        /// left, right, addend. Because they are distinct members, callers choose between them by
        /// name.
        /// </summary>
        static abstract TVector2F64 FusedMultiplyAdd(
            TVector2F64 left,
            TVector2F64 right,
            TVector2F64 addend);

        /// <summary>
        /// GreaterThan returns a vector of the input type. GreaterThanAll and GreaterThanAny
        /// collapse the same comparison to one bool, and the OrEqual and LessThan groups follow the
        /// same three-form pattern for both types.
        /// </summary>
        static abstract TVector2F64 GreaterThan(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 GreaterThan(TVector2I64 left, TVector2I64 right);

        static abstract bool GreaterThanAll(TVector2F64 left, TVector2F64 right);

        static abstract bool GreaterThanAll(TVector2I64 left, TVector2I64 right);

        static abstract bool GreaterThanAny(TVector2F64 left, TVector2F64 right);

        static abstract bool GreaterThanAny(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 GreaterThanOrEqual(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 GreaterThanOrEqual(TVector2I64 left, TVector2I64 right);

        static abstract bool GreaterThanOrEqualAll(TVector2F64 left, TVector2F64 right);

        static abstract bool GreaterThanOrEqualAll(TVector2I64 left, TVector2I64 right);

        static abstract bool GreaterThanOrEqualAny(TVector2F64 left, TVector2F64 right);

        static abstract bool GreaterThanOrEqualAny(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Hypot(TVector2F64 x, TVector2F64 y);

        /// <summary>
        /// The Is tests return vectors of the tested type. IsNaN, IsPositiveInfinity and the double
        /// overloads of IsNegative, IsPositive and IsZero give double-typed results that feed the
        /// first ConditionalSelect overload directly.
        /// </summary>
        static abstract TVector2F64 IsNaN(TVector2F64 vector);

        static abstract TVector2F64 IsNegative(TVector2F64 vector);

        static abstract TVector2I64 IsNegative(TVector2I64 vector);

        static abstract TVector2F64 IsPositive(TVector2F64 vector);

        static abstract TVector2I64 IsPositive(TVector2I64 vector);

        static abstract TVector2F64 IsPositiveInfinity(TVector2F64 vector);

        static abstract TVector2F64 IsZero(TVector2F64 vector);

        static abstract TVector2I64 IsZero(TVector2I64 vector);

        static abstract TVector2F64 Lerp(TVector2F64 x, TVector2F64 y, TVector2F64 amount);

        static abstract TVector2F64 LessThan(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 LessThan(TVector2I64 left, TVector2I64 right);

        static abstract bool LessThanAll(TVector2F64 left, TVector2F64 right);

        static abstract bool LessThanAll(TVector2I64 left, TVector2I64 right);

        static abstract bool LessThanAny(TVector2F64 left, TVector2F64 right);

        static abstract bool LessThanAny(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 LessThanOrEqual(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 LessThanOrEqual(TVector2I64 left, TVector2I64 right);

        static abstract bool LessThanOrEqualAll(TVector2F64 left, TVector2F64 right);

        static abstract bool LessThanOrEqualAll(TVector2I64 left, TVector2I64 right);

        static abstract bool LessThanOrEqualAny(TVector2F64 left, TVector2F64 right);

        static abstract bool LessThanOrEqualAny(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Log(TVector2F64 vector);

        static abstract TVector2F64 Log2(TVector2F64 vector);

        /// <summary>
        /// Max and Min each come in five forms per type: plain, Magnitude, MagnitudeNumber, Native
        /// and Number. That makes ten distinct Max members and ten distinct Min members, so each
        /// call site names exactly which one it relies on.
        /// </summary>
        static abstract TVector2F64 Max(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Max(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MaxMagnitude(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MaxMagnitude(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MaxMagnitudeNumber(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MaxMagnitudeNumber(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MaxNative(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MaxNative(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MaxNumber(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MaxNumber(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Min(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Min(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MinNative(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MinNative(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MinMagnitude(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MinMagnitude(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MinMagnitudeNumber(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MinMagnitudeNumber(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MinNumber(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 MinNumber(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Multiply(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Multiply(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 MultiplyAddEstimate(
            TVector2F64 left,
            TVector2F64 right,
            TVector2F64 addend);

        static abstract TVector2F64 MultiplyAddNegatedEstimate(
            TVector2F64 left,
            TVector2F64 right,
            TVector2F64 addend);

        static abstract TVector2F64 Negate(TVector2F64 vector);

        static abstract TVector2I64 Negate(TVector2I64 vector);

        static abstract TVector2F64 OnesComplement(TVector2F64 vector);

        static abstract TVector2I64 OnesComplement(TVector2I64 vector);

        static abstract TVector2F64 Pow(TVector2F64 x, TVector2F64 y);

        static abstract TVector2F64 RadiansToDegress(TVector2F64 radians);

        /// <summary>
        /// The second Round overload takes System.MidpointRounding, which is why the file imports
        /// System.
        /// </summary>
        static abstract TVector2F64 Round(TVector2F64 vector);

        static abstract TVector2F64 Round(TVector2F64 vector, MidpointRounding mode);

        static abstract TVector2F64 Sin(TVector2F64 vector);

        /// <summary>
        /// SinCos returns both results from one call as a named tuple (Sin, Cos).
        /// </summary>
        static abstract (TVector2F64 Sin, TVector2F64 Cos) SinCos(TVector2F64 vector);

        static abstract TVector2F64 Sqrt(TVector2F64 vector);

        static abstract TVector2F64 Subtract(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Subtract(TVector2I64 left, TVector2I64 right);

        static abstract TVector2F64 Truncate(TVector2F64 left);

        static abstract TVector2F64 Xor(TVector2F64 left, TVector2F64 right);

        static abstract TVector2I64 Xor(TVector2I64 left, TVector2I64 right);
    }
}
