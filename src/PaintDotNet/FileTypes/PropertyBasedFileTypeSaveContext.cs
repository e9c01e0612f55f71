/*
 * The non-generic save context for property-based savers. It adds no members and passes the
 * output, document, options and progress callback on to the base class.
 */
using System.IO;

namespace PaintDotNet.FileTypes;

internal sealed class PropertyBasedFileTypeSaveContext
    : FileTypeSaveContext<IPropertyBasedFileTypeSaveOptions>,
      IPropertyBasedFileTypeSaveContext
{
    public PropertyBasedFileTypeSaveContext(
        Stream output,
        IReadOnlyFileTypeDocument document,
        IPropertyBasedFileTypeSaveOptions options,
        ProgressEventHandler progressCallback)
        : base(output, document, options, progressCallback)
    {
    }
}
