/*
 * Lets a file type with a custom save-options type return a saver typed to it: the base saver hook
 * is sealed here and routed to OnCreatePropertyBasedSaver2.
 */
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.FileTypes;

internal abstract class PropertyBasedFileType<TCustomSaveOptions>
    : PropertyBasedFileType
    where TCustomSaveOptions : PropertyBasedFileTypeSaveOptions, ICustomPropertyBasedFileTypeSaveOptions<TCustomSaveOptions>
{
    protected PropertyBasedFileType(IFileTypeHost host, string name, FileTypeOptions options)
        : base(host, name, options)
    {
    }

    protected sealed override PropertyBasedFileTypeSaver OnCreatePropertyBasedSaver() => OnCreatePropertyBasedSaver2();

    /// <summary>
    /// The default implementation throws, so file types that save must override it. File types that
    /// only load can leave it as is.
    /// </summary>
    protected virtual PropertyBasedFileTypeSaver<TCustomSaveOptions> OnCreatePropertyBasedSaver2()
    {
        throw new NotImplementedException("This method must be implemented if the FileType supports saving");
    }
}
