using System.ComponentModel;

namespace PaintDotNet.FileTypes.WebP
{
    /// <summary>
    /// This enum lists all of the string names used by the WebPFileType add-in.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum WebPFileTypeStringNames : long
    {
        /// <summary>
        /// Default
        /// </summary>
        Preset_Default_DisplayName = 1,

        /// <summary>
        /// Preset
        /// </summary>
        Preset_DisplayName,

        /// <summary>
        /// Drawing
        /// </summary>
        Preset_Drawing_DisplayName,

        /// <summary>
        /// Icon
        /// </summary>
        Preset_Icon_DisplayName,

        /// <summary>
        /// Photo
        /// </summary>
        Preset_Photo_DisplayName,

        /// <summary>
        /// Picture
        /// </summary>
        Preset_Picture_DisplayName,

        /// <summary>
        /// Text
        /// </summary>
        Preset_Text_DisplayName,

        /// <summary>
        /// Quality
        /// </summary>
        Quality_DisplayName,

        /// <summary>
        /// {0}: string: For more information, begin with the PDN forum thread this add-in was developed in.
        /// </summary>
        ForumLink_Description,

        /// <summary>
        /// More Information
        /// </summary>
        ForumLink_DisplayName,

        /// <summary>
        /// {0}: string: Lossless encoding preserves image data, but it normally gets rid of most color data from transparent areas.
        /// </summary>
        Lossless_Description,

        // The error messages (the program maps each to the resource "WebPFileType." + its name). The
        // older list (PaintDotNet.WebP.WebPFileTypeStringNames) has none of them, so they follow on
        // after its last member, in the order the program lists them.
        ErrBadSignature,
        ErrInvalidParam,
        ErrBitstreamError,
        ErrInvalidConfiguration,
        ErrBitstreamOutOfMemory,
        ErrFileOutOfMemory,
        ErrNotEnoughData,
        ErrOutOfMemory,
        ErrReaderCallback,
        ErrWriterCallback,
        ErrUnknown,
    }
}
