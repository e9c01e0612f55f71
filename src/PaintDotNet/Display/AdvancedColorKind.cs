/*
 * Display color modes whose values are not in declaration order, so each value matches its native
 * constant rather than its position.
 */
namespace PaintDotNet.Display
{
    internal enum AdvancedColorKind
    {
        HighDynamicRange = 2, // DISPLAYCONFIG_ADVANCED_COLOR_MODE_HDR
        StandardDynamicRange = 0, // DISPLAYCONFIG_ADVANCED_COLOR_MODE_SDR
        WideColorGamut = 1, // DISPLAYCONFIG_ADVANCED_COLOR_MODE_WCG
    }
}
