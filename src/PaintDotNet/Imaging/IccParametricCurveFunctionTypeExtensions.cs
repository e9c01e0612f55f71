/*
 * Maps each parametric curve function type to its parameter count: 1, 3, 4, 5 or 7. The Try form
 * reports an unknown type by returning false, while GetParameterCount throws for it.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal static class IccParametricCurveFunctionTypeExtensions
{
    public static int GetParameterCount(this IccParametricCurveFunctionType functionType) =>
        TryGetParameterCount(functionType, out var parameterCount)
            ? parameterCount
            : throw ExceptionUtil.InvalidEnumArgumentException(functionType, nameof(functionType));

    public static bool TryGetParameterCount(
        this IccParametricCurveFunctionType functionType,
        out int parameterCount)
    {
        int? count = functionType switch
        {
            IccParametricCurveFunctionType.Power => 1,
            IccParametricCurveFunctionType.PowerWithOffset => 3,
            IccParametricCurveFunctionType.PowerWithOffsetAndConstant => 4,
            IccParametricCurveFunctionType.PiecewisePower => 5,
            IccParametricCurveFunctionType.PiecewisePowerWithOffset => 7,
            
            _ => null,
        };

        // An unmapped type yields a count of 0 together with false.
        parameterCount = count.GetValueOrDefault();
        return count.HasValue;
    }
}
