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
        // Names of the same themed (non-classic) look in other versions; AeroColors gives its light or dark scheme.
        Light = Aero,
        Dark = Aero,
        Arctic = Aero,
        Windows11 = Aero,
    }
}
