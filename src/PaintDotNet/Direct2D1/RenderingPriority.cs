/*
 * Priority hint for rendering work; Normal is zero and so is the default.
 */
namespace PaintDotNet.Direct2D1
{
    public enum RenderingPriority
        : int
    {
        Normal = 0,
        Low = 1,
    }
}
