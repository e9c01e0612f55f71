using System.ComponentModel;

namespace PaintDotNet.FileTypes.Avif
{
    /// <summary>
    /// Gives the AvifFileType add-in, which has no access to the program's resources, its strings
    /// in the program's language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAvifFileTypeStrings
    {
        /// <summary>
        /// Null for a name that has no string.
        /// </summary>
        string? TryGetString(AvifFileTypeStringNames name);
    }
}
