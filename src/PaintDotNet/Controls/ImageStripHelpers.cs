/*
 * Builds the image-strip close-button image resource for a push-button state, using the state's
 * enum name as the key suffix.
 */
using PaintDotNet.Resources;

namespace PaintDotNet.Controls
{
    internal static class ImageStripHelpers
    {
        public static UIImageResource GetCloseButtonImageResource(System.Windows.Forms.VisualStyles.PushButtonState closeButtonState)
        {
            return UIImageResource.Get("Images.ImageStrip.CloseButton." + closeButtonState.ToString());
        }
    }
}
