using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes whether coordinates and sizes are given in device-independent pixels or in
    /// physical pixels.
    /// </summary>
    public enum UnitMode
    {
        /// <summary>
        /// Coordinates and sizes are in device-independent pixels (DIPs).
        /// </summary>
        Dips = 0,

        /// <summary>
        /// Coordinates and sizes are in physical pixels.
        /// </summary>
        Pixels = 1,
    }
}
