/*
 * Narrows the general saver to JPEG: default options come back typed as JPEG options, and Save
 * takes them directly with an optional progress callback.
 */
using System.IO;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IJpegFileTypeSaver
    : IFileTypeSaver,
      IObjectRef,
      IInternalImpl
{
    new IJpegFileTypeSaveOptions CreateDefaultSaveOptions();

    void Save(
        Stream output,
        IReadOnlyFileTypeDocument document,
        IJpegFileTypeSaveOptions options,
        ProgressEventHandler? progressCallback = null);
}
