/*
 * Antialiasing modes for text; Default is zero and leaves the choice to the renderer.
 */
namespace PaintDotNet.Direct2D1
{
    public enum TextAntialiasMode
        : int
    {
        Default = 0,
        ClearType = 1,
        Grayscale = 2,
        Aliased = 3,
    }
}
