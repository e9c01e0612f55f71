namespace PaintDotNet.Imaging;

/// <summary>
/// Specifies the <c>FunctionType</c> value for a parametric version of
/// the ICC curve type (see ICC 1:2022, section 10.17). Can only be one of
/// the following values.
/// </summary>
internal enum IccParametricCurveFunctionType
    : ushort
{
    /// <summary>
    /// <c>Y = X^g</c>
    /// </summary>
    /// <remarks>
    /// Byte length is 12.
    /// </remarks>
    Power = 0,

    /// <summary>
    /// <c>Y = (aX+b)^g, X ≥ -b/a | Y = 0, X &lt; -b/a</c>
    /// </summary>
    /// <remarks>
    /// Byte length is 16.
    /// </remarks>
    PowerWithOffset = 1,

    /// <summary>
    /// <c>Y = (aX+b)^g+c, X ≥ -b/a | Y = c, X &lt; -b/a</c>
    /// </summary>
    /// <remarks>
    /// Byte length is 20.
    /// </remarks>
    PowerWithOffsetAndConstant = 2,

    /// <summary>
    /// <c>
    ///   Y = (aX+b)^g, X ≥ d
    ///   Y = cX,       X &lt; d
    /// </c>
    /// </summary>
    /// <remarks>
    /// Byte length is 24.
    /// </remarks>
    PiecewisePower = 3,

    /// <summary>
    /// <c>
    ///   Y = (aX+b)^g,   X ≥ d
    ///   Y = cX + e,     X &lt; d
    /// </c>
    /// </summary>
    /// <remarks>
    /// Byte length is 28.
    /// </remarks>
    PiecewisePowerWithOffset = 4,
}
