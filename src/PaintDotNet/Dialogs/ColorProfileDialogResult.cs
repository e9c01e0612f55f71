using System;

namespace PaintDotNet.Dialogs
{
    /// <summary>
    /// Color profile assignment and conversion results.
    /// </summary>
    public enum ColorProfileDialogResult
    {
        /// <summary>
        /// No action was taken, the dialog was cancelled.
        /// </summary>
        None,

        /// <summary>
        /// The image's current color profile was replaced with a new one, but the pixel
        /// values did not change. This conceptually moves each pixel to its new relative
        /// position without changing its color representation.
        /// </summary>
        Assign,

        /// <summary>
        /// The image's current color profile was replaced with a new one, and the pixel
        /// values were converted to best match the desired appearance. This is how to
        /// convert the image to a different color space, with the best color accuracy.
        /// </summary>
        Convert,
    }
}
