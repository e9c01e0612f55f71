/*
 * Abstract base for file-type plugin compatibility shims. It always loads without a shared
 * metadata load context, and CheckIfNeedsShimming just forwards to the subclass's
 * OnCheckIfNeedsShimming.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypePluginCompatibilityShim
    : FileTypePluginLoader,
    IPluginCompatibilityShim
{
    protected FileTypePluginCompatibilityShim()
        : base(false)
    {
    }

    public bool CheckIfNeedsShimming(AssemblyMetadata metadata)
    {
        return this.OnCheckIfNeedsShimming(metadata);
    }

    protected abstract bool OnCheckIfNeedsShimming(AssemblyMetadata metadata);
}
