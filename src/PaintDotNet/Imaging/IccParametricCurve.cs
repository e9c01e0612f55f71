/*
 * Represents an ICC parametric curve as a function type plus seven parameters, and evaluates it
 * for one input value. Evaluate picks the formula from FunctionType and sends every power step
 * through PowClamped, so a negative or NaN base yields 0 instead of NaN. Equality and hashing
 * compare the function type and all seven parameters, including parameters that the function type
 * does not use.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal readonly struct IccParametricCurve(
    IccParametricCurveFunctionType functionType,
    double g,
    double a,
    double b,
    double c,
    double d,
    double e,
    double f) : IEquatable<IccParametricCurve>
{
    /// <summary>
    /// A pure power curve with only G set, so Evaluate(x) is x^G; for example, Gamma(2) maps 0.5 to
    /// 0.25.
    /// </summary>
    public static IccParametricCurve Gamma(double gamma) =>
        new(IccParametricCurveFunctionType.Power, gamma, 0f, 0f, 0f, 0f, 0f, 0f);

    /// <summary>
    /// Sets the five parameters that PiecewisePower uses; E and F stay zero.
    /// </summary>
    public static IccParametricCurve Piecewise(double g, double a, double b, double c, double d) =>
        new(IccParametricCurveFunctionType.PiecewisePower, g, a, b, c, d, 0f, 0f);
    
    public IccParametricCurveFunctionType FunctionType { get; init; } = functionType;
    
    public double G { get; init; } = g;
    
    public double A { get; init; } = a;
    
    public double B { get; init; } = b;
    
    public double C { get; init; } = c;
    
    public double D { get; init; } = d;
    
    public double E { get; init; } = e;
    
    public double F { get; init; } = f;

    /// <summary>
    /// The number of parameters the function type uses; throws for an undefined FunctionType.
    /// </summary>
    public int ParameterCount => this.FunctionType.GetParameterCount();
    
    public double Evaluate(double x)
    {
        switch (FunctionType)
        {
            case IccParametricCurveFunctionType.Power:
                // PowClamped returns 0 for a base that is zero, negative or NaN, so Power with G =
                // 0 maps 0 to 0 rather than 1.
                return PowClamped(x, G);

            case IccParametricCurveFunctionType.PowerWithOffset:
                return PowClamped(A * x + B, G);

            case IccParametricCurveFunctionType.PowerWithOffsetAndConstant:
                return PowClamped(A * x + B, G) + C;

            // Below the break point D the curve is the line C*x, and at or above D it is the power
            // segment; with D = 0.5 and C = 2, x = 0.25 gives 0.5.
            case IccParametricCurveFunctionType.PiecewisePower:
                return x >= D
                    ? PowClamped(A * x + B, G)
                    : C * x;

            case IccParametricCurveFunctionType.PiecewisePowerWithOffset:
                return x >= D
                    ? PowClamped(A * x + B, G) + E
                    : C * x + F;

            // Undefined function types throw rather than passing the input through unchanged.
            default:
                throw ExceptionUtil.InvalidEnumArgumentException(FunctionType, "this.FunctionType");
        }
    }
    
    // Per the spec at https://color.org/specification/ICC.1-2022-05.pdf:
    // "For any values in the 'proc(curve)' function that are out of range (for example,
    // below 0.0 or above 1.0), 'proc(curve)' should be clipped before and/or after each
    // function operation to avoid taking negative numbers to fractional-order powers
    // or other functional operations."
    // This is important, because the ICC calculator's functions are undefined for values outside of the ranges
    // that the mathematics is defined for.
    private static double PowClamped(double @base, double exponent) =>
        !(@base > 0.0) ? 0.0 : Math.Pow(@base, exponent);

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);
    
    /// <summary>
    /// Uses double.Equals, which treats NaN as equal to NaN, so two curves holding NaN parameters
    /// are equal here but not under ==.
    /// </summary>
    public bool Equals(IccParametricCurve other)
    {
        return
            this.FunctionType == other.FunctionType &&
            this.G.Equals(other.G) &&
            this.A.Equals(other.A) &&
            this.B.Equals(other.B) &&
            this.C.Equals(other.C) &&
            this.D.Equals(other.D) &&
            this.E.Equals(other.E) &&
            this.F.Equals(other.F);
    }

    public static bool operator ==(IccParametricCurve left, IccParametricCurve right) =>
        left.FunctionType == right.FunctionType &&
        left.G == right.G &&
        left.A == right.A &&
        left.B == right.B &&
        left.C == right.C &&
        left.D == right.D &&
        left.E == right.E &&
        left.F == right.F;

    public static bool operator !=(IccParametricCurve left, IccParametricCurve right) => !(left == right);

    /// <summary>
    /// Hashes the same eight values that Equals compares, so equal curves get equal hash codes.
    /// </summary>
    public override int GetHashCode()
    {
        var hc = new HashCode();
        
        hc.Add(this.FunctionType);
        hc.Add(this.G);
        hc.Add(this.A);
        hc.Add(this.B);
        hc.Add(this.C);
        hc.Add(this.D);
        hc.Add(this.E);
        hc.Add(this.F);
        
        return hc.ToHashCode();
    }
}
