namespace PaintDotNet.UI
{
    /// <summary>
    /// How a visual's edges are drawn: Soft blends the edge pixels (antialiased), Hard keeps them
    /// crisp. Soft is the default and inherits down the tree.
    /// </summary>
    internal enum VisualBorderMode
    {
        Soft,
        Hard
    }
}
