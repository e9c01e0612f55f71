namespace PaintDotNet.FileTypes;

internal static partial class FileTypeExtensions
{
    /// <summary>
    /// A new reference to the file type's info, which the caller owns and must dispose; the file
    /// type keeps its own.
    /// </summary>
    public static IFileTypeInfo GetInfo(this IFileType fileType)
    {
        ArgumentNullException.ThrowIfNull(fileType);
        return fileType.Info.CreateRef();
    }
}
