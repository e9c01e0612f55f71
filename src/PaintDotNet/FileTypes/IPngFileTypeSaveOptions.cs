namespace PaintDotNet.FileTypes;

/// <summary>
/// The options of a PNG save.
/// </summary>
public interface IPngFileTypeSaveOptions
    : IFileTypeSaveOptions
{
}
