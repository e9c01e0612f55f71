using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies the text anialiasing mode to use for subsequent text rendering.
    /// </summary>
    public enum TextAntialiasMode
    {
        /// <summary>
        /// Indicates that text should be rendered using the anti-aliasing mode set on the render target.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Indicates that text should be rendered using ClearType antialiasing and alpha
        /// compositing, including ClearType hinting if supported by the font.
        /// </summary>
        ClearType = 1,

        /// <summary>
        /// Indicates that text should be rendered using grayscale antialiasing and alpha
        /// compositing.
        /// </summary>
        Grayscale = 2,

        /// <summary>
        /// Indicates that text should be rendered without antialiasing.
        /// </summary>
        Aliased = 3,
    }
}
