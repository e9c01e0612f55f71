namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents an edge of a rectangle.
    /// </summary>
    internal enum RectEdge
    {
        /// <summary>
        /// The left edge of the rectangle.
        /// </summary>
        Left,

        /// <summary>
        /// The top edge of the rectangle.
        /// </summary>
        Top,

        /// <summary>
        /// The right edge of the rectangle.
        /// </summary>
        Right,

        /// <summary>
        /// The bottom edge of the rectangle.
        /// </summary>
        Bottom,
    };
}
