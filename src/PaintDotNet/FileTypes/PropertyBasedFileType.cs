/*
 * Seals the FileType loader and saver hooks and routes them to property-based versions. The
 * defaults of those versions throw NotImplementedException. A subclass therefore overrides only
 * the hooks for the operations it supports.
 */
using System;

namespace PaintDotNet.FileTypes;

public abstract class PropertyBasedFileType
    : FileType
{
    #region Construction
    protected PropertyBasedFileType(IFileTypeHost host, string name, FileTypeOptions options)
        : base(host, name, options)
    {
    }
    #endregion

    #region FileType

    /// <summary>
    /// Returning the property-based loader type ensures every loader of this file type uses a
    /// property-based load context.
    /// </summary>
    protected sealed override IFileTypeLoader OnCreateLoader() => OnCreatePropertyBasedLoader();

    protected virtual PropertyBasedFileTypeLoader OnCreatePropertyBasedLoader()
    {
        throw new NotImplementedException("This method must be implemented if the FileType supports loading");
    }

    #endregion

    #region Save

    protected sealed override IFileTypeSaver OnCreateSaver() => OnCreatePropertyBasedSaver();

    protected virtual PropertyBasedFileTypeSaver OnCreatePropertyBasedSaver()
    {
        throw new NotImplementedException("This method must be implemented if the FileType supports saving");
    }

    #endregion
}
