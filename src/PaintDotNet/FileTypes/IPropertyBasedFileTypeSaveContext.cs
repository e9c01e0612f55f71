namespace PaintDotNet.FileTypes;

/// <summary>
/// The save context of a file type whose options are a property collection.
/// </summary>
public interface IPropertyBasedFileTypeSaveContext
    : IPropertyBasedFileTypeSaveContext1
{
}
