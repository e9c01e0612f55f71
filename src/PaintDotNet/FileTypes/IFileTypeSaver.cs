using System.IO;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Writes a document to a stream, with save options that it makes and that the user may change.
/// </summary>
public interface IFileTypeSaver
    : IObjectRef,
      IInternalImpl
{
    IFileType FileType { get; }

    IFileTypeSaveOptions CreateDefaultSaveOptions();

    /// <summary>
    /// The options to propose for saving the document: the proposed ones, adjusted to the
    /// document and to the options that the loader found in the file.
    /// </summary>
    IFileTypeSaveOptions CreateSaveOptionsForDocument(
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions proposedOptions,
        IReadOnlyFileTypePropertyBag? metadataFromLoad);

    IFileTypeSaveOptions CreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context);

    IFileTypeSaveOptionsControl CreateSaveOptionsControl();

    void Save(
        Stream output,
        IReadOnlyFileTypeDocument document,
        IFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null);

    void Save(IFileTypeSaveContext context);
}
