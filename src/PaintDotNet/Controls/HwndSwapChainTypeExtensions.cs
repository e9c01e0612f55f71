/*
 * Classifies swap chain types: Flip and CompositionFlip are flip-mode, and only CompositionFlip
 * uses composition. A value outside the three named members throws an invalid-enum exception
 * instead of returning false.
 */
using PaintDotNet.Dxgi;
namespace PaintDotNet.Controls;

internal static class HwndSwapChainTypeExtensions
{
    public static bool IsFlipMode(this HwndSwapChainType value)
    {
        return value switch
        {
            HwndSwapChainType.LegacyBlt => false,
            HwndSwapChainType.Flip => true,
            HwndSwapChainType.CompositionFlip => true,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(value, nameof(value)),
        };
    }

    public static bool IsComposition(this HwndSwapChainType value)
    {
        return value switch
        {
            HwndSwapChainType.LegacyBlt => false,
            HwndSwapChainType.Flip => false,
            HwndSwapChainType.CompositionFlip => true,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(value, nameof(value)),
        };
    }
}
