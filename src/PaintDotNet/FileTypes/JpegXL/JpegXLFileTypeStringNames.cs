using System.ComponentModel;

namespace PaintDotNet.FileTypes.JpegXL
{
    /// <summary>
    /// This enum lists all of the string names used by the JpegXLFileType add-in.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum JpegXLFileTypeStringNames : long
    {
        /// <summary>
        /// The empty string.
        /// </summary>
        Reserved = 0,

        /// <summary>
        /// {0}: string: Lower value is faster, higher value is better quality.
        /// </summary>
        Effort_Description,

        /// <summary>
        /// Effort
        /// </summary>
        Effort_DisplayName,

        /// <summary>
        /// {0}: string: Visit this thread to find out more about the JPEG XL format.
        /// </summary>
        ForumLink_Description,

        /// <summary>
        /// More Information
        /// </summary>
        ForumLink_DisplayName,

        /// <summary>
        /// {0}: string: Lossless encoding preserves image data.
        /// </summary>
        Lossless_Description,

        /// <summary>
        /// Quality
        /// </summary>
        Quality_DisplayName,

        // The names the program's own strings table maps (PaintDotNet.FileTypes.JpegXLFileTypeStrings,
        // the options of the built-in JPEG XL file type). They are numbered after the names only the
        // older add-in asks for (7 to 12 in PaintDotNet.JpegXL.JpegXLFileTypeStringNames), so the
        // older enum's values, cast to this one, do not land on them.
        LossyLossless = 13,
        Quality,
        Effort,
        BitDepth,
        BitrateModifier,
        DecodeSpeedModifier,
    }
}
