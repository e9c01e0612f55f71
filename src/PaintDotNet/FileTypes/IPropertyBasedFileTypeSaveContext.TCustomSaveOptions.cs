namespace PaintDotNet.FileTypes;

/// <summary>
/// The save context of a file type whose options are of its own class.
/// </summary>
internal interface IPropertyBasedFileTypeSaveContext<TCustomSaveOptions>
    : IPropertyBasedFileTypeSaveContext1
    where TCustomSaveOptions : PropertyBasedFileTypeSaveOptions
{
    new TCustomSaveOptions Options { get; }
}
