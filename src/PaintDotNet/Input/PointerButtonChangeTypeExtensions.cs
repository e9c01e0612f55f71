/*
 * Splits a button change value into its two parts: whether the button went down or up, and which
 * button it was. Both methods accept None, giving null or PointerButtons.None. Both throw an
 * invalid-enum exception for any value outside the eleven listed cases, so a new change type has
 * to be added to both switches.
 */
namespace PaintDotNet.Input
{
    internal static class PointerButtonChangeTypeExtensions
    {
        /// <summary>
        /// None gives null rather than a state, so callers can tell "no button changed" apart from
        /// a real press or release.
        /// </summary>
        public static PointerButtonState? TryGetNewButtonState(this PointerButtonChangeType buttonChangeType)
        {
            switch (buttonChangeType)
            {
                case PointerButtonChangeType.LeftButtonReleased:
                case PointerButtonChangeType.RightButtonReleased:
                case PointerButtonChangeType.MiddleButtonReleased:
                case PointerButtonChangeType.XButton1Released:
                case PointerButtonChangeType.XButton2Released:
                    return PointerButtonState.Released;
                case PointerButtonChangeType.LeftButtonPressed:
                case PointerButtonChangeType.RightButtonPressed:
                case PointerButtonChangeType.MiddleButtonPressed:
                case PointerButtonChangeType.XButton1Pressed:
                case PointerButtonChangeType.XButton2Pressed:
                    return PointerButtonState.Pressed;
                case PointerButtonChangeType.None:
                    return null;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(buttonChangeType);
            }
        }

        /// <summary>
        /// The pressed and released values of the same button map to the same flag; for example,
        /// both XButton1Pressed and XButton1Released give PointerButtons.XButton1.
        /// </summary>
        public static PointerButtons GetChangedButton(this PointerButtonChangeType buttonChangeType) => buttonChangeType switch
        {
            PointerButtonChangeType.None => PointerButtons.None,
            PointerButtonChangeType.LeftButtonPressed or PointerButtonChangeType.LeftButtonReleased => PointerButtons.Left,
            PointerButtonChangeType.RightButtonPressed or PointerButtonChangeType.RightButtonReleased => PointerButtons.Right,
            PointerButtonChangeType.MiddleButtonPressed or PointerButtonChangeType.MiddleButtonReleased => PointerButtons.Middle,
            PointerButtonChangeType.XButton1Pressed or PointerButtonChangeType.XButton1Released => PointerButtons.XButton1,
            PointerButtonChangeType.XButton2Pressed or PointerButtonChangeType.XButton2Released => PointerButtons.XButton2,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(buttonChangeType)
        };
    }
}
