namespace PaintDotNet;

/// <summary>
/// A classic file type's save settings, as IFileType.Save takes them; each file type casts it back
/// to the token type its own CreateSaveToken gives.
/// </summary>
internal interface IFileTypeSaveToken
{
}
