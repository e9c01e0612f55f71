using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Represents a set of system fonts.
    /// </summary>
    public interface ISystemFonts
        : IObjectRef,
          IInternalImpl
    {
        /// <summary>
        /// Gets the set of caption fonts.
        /// </summary>
        SizedFontProperties Caption { get; }

        /// <summary>
        /// Gets the set of small caption fonts.
        /// </summary>
        SizedFontProperties SmallCaption { get; }

        /// <summary>
        /// Gets the set of menu fonts.
        /// </summary>
        SizedFontProperties Menu { get; }

        /// <summary>
        /// Gets the set of status fonts.
        /// </summary>
        SizedFontProperties Status { get; }

        /// <summary>
        /// Gets the set of message fonts.
        /// </summary>
        SizedFontProperties Message { get; }
    }

    /// <summary>
    /// Represents a set of system fonts.
    /// </summary>
    internal interface ISystemFontsInternal
        : ISystemFonts
    {
        /// <summary>
        /// Re-reads the system font settings, for example after they change.
        /// </summary>
        void Refresh();
    }
}
