namespace PaintDotNet.FileTypes;

/// <summary>
/// The first version of what a file type's info can do beside describing it (as
/// IFileTypeInfoOptionsCommon1 is of its description): make the file type itself.
/// </summary>
public interface IFileTypeInfo1
{
    /// <summary>
    /// Makes a new instance of the file type.
    /// </summary>
    IFileType CreateInstance();
}
