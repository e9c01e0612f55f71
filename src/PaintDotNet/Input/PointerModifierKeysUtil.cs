using System.Windows.Forms;

namespace PaintDotNet.Input
{
    /// <summary>
    /// Provides static utility methods (and other members) related to <see cref="PointerModifierKeys"/>.
    /// </summary>
    internal static class PointerModifierKeysUtil
    {
        /// <summary>
        /// Only Ctrl and Shift are carried over. Alt and the mouse-button flags in the key value
        /// are dropped, so the result is None when neither modifier is held.
        /// </summary>
        public static PointerModifierKeys FromModifierKeys(Keys key)
        {
            PointerModifierKeys result = PointerModifierKeys.None;

            if (key.HasFlag(Keys.Control))
            {
                result |= PointerModifierKeys.Ctrl;
            }

            if (key.HasFlag(Keys.Shift))
            {
                result |= PointerModifierKeys.Shift;
            }

            return result;
        }
    }
}
