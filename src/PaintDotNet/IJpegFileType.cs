namespace PaintDotNet;

/// <summary>
/// The classic JPEG file type: a classic file type whose save token carries the JPEG quality and
/// chroma subsampling.
/// </summary>
internal interface IJpegFileType
    : IFileType
{
    IJpegFileTypeSaveToken CreateSaveToken();
}
