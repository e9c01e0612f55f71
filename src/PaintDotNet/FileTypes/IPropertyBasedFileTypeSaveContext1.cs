/*
 * A save context whose Options hides the base member to return property-based save options.
 */
namespace PaintDotNet.FileTypes;

public interface IPropertyBasedFileTypeSaveContext1
    : IFileTypeSaveContext
{
    new IPropertyBasedFileTypeSaveOptions Options { get; }
}
