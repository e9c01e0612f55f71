namespace PaintDotNet.FileTypes;

/// <summary>
/// The services that a file type may ask the program for (strings, imaging factory, ...); it
/// answers null for a service it does not have.
/// </summary>
public interface IFileTypeServiceProvider
    : IFileTypeServiceProvider1,
      IInternalImpl
{
}
