using System.ComponentModel;

namespace PaintDotNet.FileTypes.WebP
{
    /// <summary>
    /// Represents a source for localized strings.
    /// </summary>
    /// <remarks>
    /// Since the WebPFileType add-in is a plugin, it doesn't have access
    /// to Paint.NET's resources. But it still has to display localized
    /// strings per Paint.NET's language setting. Therefore it needs some way to obtain
    /// the localized strings.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWebPFileTypeStrings
    {
        /// <summary>
        /// Each WebPFileTypeStringNames member names one piece of text; the enum starts at 1, so a
        /// value of 0 names no string.
        /// </summary>
        string TryGetString(WebPFileTypeStringNames name);
    }
}
