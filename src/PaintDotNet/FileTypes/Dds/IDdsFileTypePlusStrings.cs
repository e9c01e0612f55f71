using System.ComponentModel;

namespace PaintDotNet.FileTypes.Dds
{
    /// <summary>
    /// Gives the DdsFileTypePlus add-in, which has no access to the program's resources, its
    /// strings in the program's language.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDdsFileTypePlusStrings
    {
        /// <summary>
        /// Null for a name that has no string.
        /// </summary>
        string? TryGetString(DdsFileTypePlusStringNames name);
    }
}
