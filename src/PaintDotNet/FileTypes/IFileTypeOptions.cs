namespace PaintDotNet.FileTypes;

public interface IFileTypeOptions
    : IFileTypeOptions1
{
    /// <summary>
    /// The version of the options' layout that the file type was written against.
    /// </summary>
    internal FileTypeOptionsVersion Version { get; }

    FileTypeOptions Clone();
}
