using System.ComponentModel;

namespace PaintDotNet.FileTypes.JpegXL
{
    /// <summary>
    /// Gives the JpegXLFileType add-in, which has no access to the program's resources, its
    /// strings in the program's language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJpegXLFileTypeStrings
    {
        /// <summary>
        /// Null for a name that has no string.
        /// </summary>
        string? TryGetString(JpegXLFileTypeStringNames name);
    }
}
