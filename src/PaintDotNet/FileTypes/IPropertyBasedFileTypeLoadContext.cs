/*
 * The load context for property-based file types, adding no members.
 */
namespace PaintDotNet.FileTypes;

public interface IPropertyBasedFileTypeLoadContext
    : IFileTypeLoadContext
{
}
