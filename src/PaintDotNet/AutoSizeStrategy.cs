namespace PaintDotNet
{
    /// <summary>
    /// How <see cref="LayoutUtility"/> sizes a control to its content.
    /// </summary>
    internal enum AutoSizeStrategy
    {
        /// <summary>
        /// The size is left as it is.
        /// </summary>
        None,

        /// <summary>
        /// The width is kept; the height grows to fit the content at that width.
        /// </summary>
        ExpandHeightToContentAndKeepWidth,

        /// <summary>
        /// The height fits the content, and the width grows to fit it.
        /// </summary>
        AutoHeightAndExpandWidthToContent
    }
}
