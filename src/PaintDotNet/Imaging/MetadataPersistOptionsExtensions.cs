/*
 * Treats persisted metadata as little-endian unless the BigEndian flag is set.
 */
namespace PaintDotNet.Imaging;

internal static class MetadataPersistOptionsExtensions
{
    public static bool IsLittleEndian(this MetadataPersistOptions persistOptions)
    {
        return !persistOptions.HasFlag(MetadataPersistOptions.BigEndian);
    }
}
