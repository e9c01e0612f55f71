using System.IO;

namespace PaintDotNet;

/// <summary>
/// The classic file type as plugins of the older interface see it: it loads a stream into a
/// classic Document and saves one with a classic save token. The modern file types reach it
/// through their modern-to-classic adapters (a PaintDotNet.FileType that also implements this).
/// </summary>
internal interface IFileType
{
    Document Load(Stream input);

    void Save(Document document, Stream output, IFileTypeSaveToken token, ProgressEventHandler? progressCallback);
}
