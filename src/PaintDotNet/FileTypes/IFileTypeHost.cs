namespace PaintDotNet.FileTypes;

/// <summary>
/// What the program gives a file type: the services it may ask for.
/// </summary>
public interface IFileTypeHost
    : IFileTypeHost1,
      IInternalImpl
{
}
