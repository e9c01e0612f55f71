/*
 * Identifies which system API supplied the advanced color information, or None.
 */
namespace PaintDotNet.Display
{
    internal enum AdvancedColorInfoSource
    {
        None,

        Dxgi,

        DisplayConfig1,

        DisplayConfig2,

        WinRTDisplayInformation,
    }
}
