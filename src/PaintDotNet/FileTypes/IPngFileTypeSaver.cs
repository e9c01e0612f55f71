/*
 * Narrows the general saver to PNG: default options come back typed as PNG options, and Save takes
 * them directly with an optional progress callback.
 */
using System.IO;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IPngFileTypeSaver
    : IFileTypeSaver,
      IObjectRef,
      IInternalImpl
{
    new IPngFileTypeSaveOptions CreateDefaultSaveOptions();

    void Save(
        Stream output,
        IReadOnlyFileTypeDocument document,
        IPngFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null);
}
