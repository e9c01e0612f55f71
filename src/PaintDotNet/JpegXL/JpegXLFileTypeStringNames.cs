using System;
using System.ComponentModel;

namespace PaintDotNet.JpegXL;

/// <summary>
/// The older name of the add-in's string names (PaintDotNet.FileTypes.JpegXL.JpegXLFileTypeStringNames), kept for
/// add-ins built against it: the same names with the same values, so the program casts one to the
/// other.
/// </summary>
[Obsolete]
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

    // Names that only the older add-in asks for.
    ConfigUIQualityDisplayName,
    MetadataPropertyNameExif,
    MetadataPropertyNameExifGps,
    MetadataPropertyNameGps,
    MetadataPropertyNameIptc,
    MetadataPropertyNameXmp
}
