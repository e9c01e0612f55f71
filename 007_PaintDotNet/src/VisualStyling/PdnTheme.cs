using PaintDotNet.Rendering;

namespace PaintDotNet.VisualStyling
{
    internal enum PdnTheme
    {
        /// <summary>
        /// Classic is zero, so an unset field reads as Classic.
        /// </summary>
        Classic = 0,
        Aero = 1,
    }
}
