namespace PaintDotNet;

/// <summary>
/// A classic file type factory that is given the host (its services) when it makes its file types.
/// </summary>
internal interface IFileTypeFactory2
{
    FileType[] GetFileTypeInstances(IFileTypeHost host);
}
