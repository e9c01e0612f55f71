/*
 * Tells whether an AdvancedColorKind is advanced: high dynamic range and wide color gamut are,
 * while standard dynamic range and any other value are not.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Display
{
    internal static class AdvancedColorKindExtensions
    {
        public static bool IsAdvanced(this AdvancedColorKind kind)
        {
            return kind switch
            {
                AdvancedColorKind.StandardDynamicRange => false,
                AdvancedColorKind.HighDynamicRange => true,
                AdvancedColorKind.WideColorGamut => true,
                _ => false
            };
        }
    }
}
