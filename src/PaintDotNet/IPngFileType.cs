namespace PaintDotNet;

/// <summary>
/// The classic PNG file type: a classic file type whose save token carries the PNG options.
/// </summary>
internal interface IPngFileType
    : IFileType,
      IInternalImpl
{
    IPngFileTypeSaveToken CreateSaveToken();
}
