namespace PaintDotNet;

/// <summary>
/// Made by a classic file type plugin to give the program its file types.
/// </summary>
internal interface IFileTypeFactory
{
    FileType[] GetFileTypeInstances();
}
