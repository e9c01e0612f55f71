/*
 * Push-button states numbered from 1, so 0 has no name; DefaultFocused shares the value 6 with
 * DefaultAnimate.
 */
namespace PaintDotNet.Controls
{
    internal enum PdnPushButtonState
    {
        Normal = 1,
        Hot = 2,
        Pressed = 3,
        Disabled = 4,
        Default = 5,
        DefaultAnimate = 6,
        DefaultFocused = DefaultAnimate,
    }
}
