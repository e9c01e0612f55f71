using PaintDotNet.AppModel;

namespace PaintDotNet.VisualStyling
{
    /// <summary>
    /// Implement on elements of the app model tree which might want
    /// to respond to a change in checkerboard colors.
    /// </summary>
    /// <remarks>
    /// Implement as internal explicit
    /// </remarks>
    internal interface IOnCheckerboardColorsChanged
    {
        void OnCheckerboardColorsChanged();

        /// <summary>
        /// Visits every element of the app model tree and notifies only those that implement this
        /// interface.
        /// </summary>
        internal static void Broadcast()
        {
            AppModelTree.Broadcast(element =>
            {
                if (element is IOnCheckerboardColorsChanged ocbcc)
                {
                    ocbcc.OnCheckerboardColorsChanged();
                }
            });
        }
    }
}
