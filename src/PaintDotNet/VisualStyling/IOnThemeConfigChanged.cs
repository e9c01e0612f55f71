using System.Windows.Forms;

namespace PaintDotNet.VisualStyling
{
    /// <summary>
    /// This interface is for controls that need to do things at specific points in time,
    /// such as doing invalidations after there is an externally-triggered change in their
    /// theme configuration (e.g. that a theme based on the color scheme is now active/inactive)
    /// </summary>
    internal interface IOnThemeConfigChanged
    {
        /// <summary>
        /// Called after an external change to the theme configuration, so the control can
        /// invalidate or refresh itself.
        /// </summary>
        void OnThemeConfigChanged();
    }
}
