/*
 * Options for a layer; one option besides None is defined.
 */
namespace PaintDotNet.Direct2D1
{
    public enum LayerOptions
        : int
    {
        None = 0,
        InitializeForClearType = 1,
    }
}
