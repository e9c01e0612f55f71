namespace PaintDotNet.FileTypes;

/// <summary>
/// Made by a plugin to give the program its file types.
/// </summary>
public interface IFileTypeFactory
{
    IFileType[] CreateFileTypes(IFileTypeHost host);
}
