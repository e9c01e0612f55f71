/*
 * A save context whose options are typed as TCustomSaveOptions. The non-generic
 * IPropertyBasedFileTypeSaveContext1 view exposes the same options object.
 */
using System.IO;

namespace PaintDotNet.FileTypes;

internal sealed class PropertyBasedFileTypeSaveContext<TCustomSaveOptions>
    : FileTypeSaveContext<TCustomSaveOptions>, IPropertyBasedFileTypeSaveContext<TCustomSaveOptions>
    where TCustomSaveOptions : PropertyBasedFileTypeSaveOptions
{
    public PropertyBasedFileTypeSaveContext(
        Stream output,
        IReadOnlyFileTypeDocument document,
        TCustomSaveOptions options,
        ProgressEventHandler progressCallback)
        : base(output, document, options, progressCallback)
    {
    }

    /// <summary>
    /// Returns the typed Options as the base interface type, so no separate copy exists.
    /// </summary>
    IPropertyBasedFileTypeSaveOptions IPropertyBasedFileTypeSaveContext1.Options
    {
        get
        {
            return Options;
        }
    }
}
