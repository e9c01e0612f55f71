/*
 * Throwing versions of the writer's Try methods; a failed error info becomes an exception via
 * ThrowIfError.
 */
namespace PaintDotNet.Imaging
{
    internal static partial class MetadataQueryWriterExtensions
    {
        public static void RemoveMetadataByName(this IMetadataQueryWriter metadata, string name)
        {
            metadata.TryRemoveMetadataByName(name).ThrowIfError();
        }

        public static void SetMetadataByName(this IMetadataQueryWriter metadata, string name, object value)
        {
            metadata.TrySetMetadataByName(name, value).ThrowIfError();
        }
    }
}
