using System;
using System.ComponentModel;

namespace PaintDotNet.WebP;

/// <summary>
/// The older name of the add-in's string names (PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames), kept for
/// add-ins built against it: the same names with the same values, so the program casts one to the
/// other.
/// </summary>
[Obsolete]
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
}
