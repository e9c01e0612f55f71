namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents a corner of a rectangle.
    /// </summary>
    internal enum RectCorner
    {
        /// <summary>
        /// The rectangle's top left corner.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The rectangle's top right corner.
        /// </summary>
        TopRight,

        /// <summary>
        /// The rectangle's bottom left corner.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The rectangle's bottom right corner.
        /// </summary>
        BottomRight
    }
}
