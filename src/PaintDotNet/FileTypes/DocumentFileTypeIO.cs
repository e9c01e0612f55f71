using PaintDotNet.Imaging;
using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Reads and writes the editor's documents through the file types: the file's extension picks the
/// first file type that loads (or saves) it, in the order the service lists them.
/// </summary>
internal static class DocumentFileTypeIO
{
    /// <summary>
    /// Reads the file into a new document (32-bit BGRA layers, the editor's format). Throws
    /// ArgumentException for a path without an extension, KeyNotFoundException when no file type
    /// loads that extension, and whatever the file type throws for a file it cannot read.
    /// </summary>
    public static Document Load(IFileTypesService1 fileTypes, string path)
    {
        ArgumentNullException.ThrowIfNull(fileTypes);
        ArgumentException.ThrowIfNullOrWhiteSpace(path);

        using IFileTypeDocument loaded = fileTypes.LoadFileAsDocument(path);
        using INativeFileTypeDocument<ColorBgra32> native = loaded.ConvertToNative<ColorBgra32>(reuseAllocations: true);
        return Document.FromFileTypeDocument(native);
    }

    /// <summary>
    /// Writes the document with the file type that saves the path's extension, with that file
    /// type's options for this document. The file is written beside the target first and then
    /// moved over it, so a failed save leaves an existing file as it was. Throws as Load does when
    /// no file type saves the extension.
    /// </summary>
    public static void Save(IFileTypesService1 fileTypes, Document document, string path)
    {
        ArgumentNullException.ThrowIfNull(fileTypes);
        ArgumentNullException.ThrowIfNull(document);
        ArgumentException.ThrowIfNullOrWhiteSpace(path);

        string fullPath = Path.GetFullPath(path);
        string ext = Path.GetExtension(fullPath);
        if (string.IsNullOrEmpty(ext))
        {
            throw new ArgumentException($"{nameof(path)} does not have an extension, so its file type cannot be chosen", nameof(path));
        }

        using IFileTypeInfo info = fileTypes.FindFileTypeForSavingExtension(ext)
            ?? throw new KeyNotFoundException($"Could not find a file type to save a file with extension '{ext}'");
        using IFileType fileType = info.CreateInstance();
        using IFileTypeSaver saver = fileType.CreateSaver();
        using IFileTypeDocument<ColorBgra32> fileTypeDocument = document.ConvertToFileTypeDocument(FileTypeDocumentFactory.Instance, isFullTransfer: true);
        IFileTypeSaveOptions options = saver.CreateSaveOptionsForDocument(fileTypeDocument, saver.CreateDefaultSaveOptions(), null);

        string tempPath = fullPath + "." + Guid.NewGuid().ToString("N") + ".tmp";
        try
        {
            using (FileStream output = new(tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                saver.Save(output, fileTypeDocument, options);
            }

            File.Move(tempPath, fullPath, overwrite: true);
        }
        finally
        {
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
        }
    }
}
