#pragma warning disable 0612

using System;
using System.Drawing;

namespace PaintDotNet.VisualStyling
{
    /// <summary>
    /// Draws a rectangle on the screen and applies some styling to it.
    /// </summary>
    [Obsolete("Do not use this class. It is only retained for compatibility with some old plugins.", true)]
    public static class ColorRectangle
    {
        /// <summary>
        /// Draws a ColorRectangle.
        /// </summary>
        /// <param name="g">
        /// The Graphics object onto which to draw.
        /// </param>
        /// <param name="rect">
        /// The Rectangle to draw.
        /// </param>
        /// <param name="color">
        /// The Color to use to paint the Rectangle.
        /// </param>
        /// <param name="isEnabled">
        /// Whether or not the Rectangle should be drawn as enabled.
        /// </param>
        /// <param name="drawBorder">
        /// Whether or not the border of the Rectangle should be highlighted.
        /// </param>
        [Obsolete("Do not use this method. It is only retained for compatibility with some old plugins.", true)]
        public static void Draw(Graphics g, Rectangle rect, Color color, bool isEnabled = true, bool drawBorder = false)
        {
            // The obsolete attributes on this class and method are marked as errors, so new code
            // that calls them fails to compile. The call is passed through unchanged, so the
            // drawing itself lives in ColorRectangleGdip, not here.
            ColorRectangleGdip.Draw(g, rect, color, isEnabled, drawBorder);
        }
    }
}
