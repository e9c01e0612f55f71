/*
 * Shape tests on Win32 RECT values.
 */
using PaintDotNet.Primitives;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static class RECTExtensions
{
    public static bool IsEmpty(this in RECT rect)
    {
        // Only inverted edges count as empty, so a zero-width rect such as left 5, right 5 returns
        // false.
        return rect.left > rect.right || rect.top > rect.bottom;
    }

    public static bool IsLogicallyInfinite(this in RECT rect)
    {
        return rect.left == int.MinValue
            && rect.top == int.MinValue
            && rect.right == int.MaxValue
            && rect.bottom == int.MaxValue;
    }
}
