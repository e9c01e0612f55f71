using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Font types for GDI.
    /// </summary>
    internal enum GdiFontType
    {
        /// <summary>
        /// A device font.
        /// </summary>
        Device = 2,

        /// <summary>
        /// A raster font.
        /// </summary>
        Raster = 1,

        /// <summary>
        /// A TrueType font.
        /// </summary>
        TrueType = 4,
    }
}
