namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Base of the UI's image sources. UIElement names it through a using alias but uses none of
    /// its members yet, so it holds none.
    /// </summary>
    internal abstract class ImageSource
    {
    }
}
