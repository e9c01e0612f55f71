namespace PaintDotNet.UI
{
    /// <summary>
    /// The order a visual subtree is walked in.
    /// </summary>
    internal enum VisualTreeEnumerationOrder
    {
        /// <summary>
        /// Each visual before its children (parents first).
        /// </summary>
        DepthFirstTopDown,

        /// <summary>
        /// Each visual after its children (leaves first).
        /// </summary>
        DepthFirstBottomUp,

        /// <summary>
        /// Level by level, the root first.
        /// </summary>
        BreadthFirst
    }
}
