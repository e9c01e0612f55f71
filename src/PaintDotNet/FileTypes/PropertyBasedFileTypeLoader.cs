/*
 * Adapts the FileTypeLoader hook to property-based loaders. The sealed OnLoad copies the factory,
 * input and metadata into a new context and calls the abstract overload with it.
 */
namespace PaintDotNet.FileTypes;

public abstract class PropertyBasedFileTypeLoader
    : FileTypeLoader
{
    internal PropertyBasedFileType FileType { get; }

    #region Construction
    protected PropertyBasedFileTypeLoader(PropertyBasedFileType fileType)
        : base(fileType)
    {
        this.FileType = fileType;
    }
    #endregion

    #region FileTypeLoader

    protected override sealed IFileTypeDocument OnLoad(IFileTypeLoadContext context)
    {
        // The new context is disposed as soon as the overload returns. Loaders should therefore
        // not keep it after returning.
        using var context2 = new PropertyBasedFileTypeLoadContext(context.Factory, context.Input, context.MetadataForSaveOptions);
        return OnLoad(context2);
    }

    protected abstract IFileTypeDocument OnLoad(IPropertyBasedFileTypeLoadContext context);
    #endregion
}
