/*
 * A file type plugin loader whose only setting allows a shared metadata load context.
 */
namespace PaintDotNet.FileTypes
{
    internal sealed class DefaultFileTypePluginLoader
        : FileTypePluginLoader
    {
        public DefaultFileTypePluginLoader()
            : base(allowSharedMetadataLoadContext: true)
        {
        }
    }
}
