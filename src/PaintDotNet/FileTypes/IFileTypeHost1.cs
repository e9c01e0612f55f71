/*
 * Version 1 of the file type host, whose only member is the services provider.
 */
namespace PaintDotNet.FileTypes;

public interface IFileTypeHost1
{
    IFileTypeServiceProvider Services { get; }
}
