using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Represents a set of GDI fonts.
    /// </summary>
    public interface IGdiFontMap : IFontMap
    {
        /// <summary>
        /// Gets a Boolean value indicating whether or not inactive fonts should be hidden.
        /// </summary>
        bool HideInactiveFonts { get; }
    }
}
