/*
 * The load context given to property-based loaders. It adds no members and passes the factory,
 * input stream and save-option metadata on to FileTypeLoadContext.
 */
using System.IO;

namespace PaintDotNet.FileTypes;

internal sealed class PropertyBasedFileTypeLoadContext
    : FileTypeLoadContext, IPropertyBasedFileTypeLoadContext
{
    public PropertyBasedFileTypeLoadContext(
        IFileTypeDocumentFactory factory,
        Stream input,
        IFileTypePropertyBag metadataForSaveOptions)
        : base(factory, input, metadataForSaveOptions)
    {
    }
}
