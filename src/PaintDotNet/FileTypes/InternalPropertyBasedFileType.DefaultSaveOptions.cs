/*
 * Fixes the save options type to PropertyBasedFileTypeSaveOptions for built-in types that need no
 * custom options, passing host, name and options straight through.
 */
namespace PaintDotNet.FileTypes;

internal abstract class InternalPropertyBasedFileType<TSelf>
    : InternalPropertyBasedFileType<TSelf, PropertyBasedFileTypeSaveOptions>
    where TSelf : InternalPropertyBasedFileType<TSelf>
{
    protected InternalPropertyBasedFileType(IFileTypeHost host, string name, FileTypeOptions options)
        : base(host, name, options)
    {
    }
}
