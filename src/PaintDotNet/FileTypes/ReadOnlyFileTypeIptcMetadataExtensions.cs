using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public static class ReadOnlyFileTypeIptcMetadataExtensions
{
    /// <summary>
    /// Like the EXIF helper, this returns the out value of TryGetItems without checking the result, or an empty sequence when it is null.
    /// </summary>
    public static IEnumerable<IptcPropertyItem> GetItems(this IReadOnlyFileTypeIptcMetadata metadata, IptcPropertyKey key)
    {
        metadata.TryGetItems(key, out IEnumerable<IptcPropertyItem>? items);
        return items ?? Array.Empty<IptcPropertyItem>();
    }

    public static IEnumerable<IptcValue> GetValues(this IReadOnlyFileTypeIptcMetadata metadata, IptcPropertyKey key)
    {
        metadata.TryGetValues(key, out IEnumerable<IptcValue>? values);
        return values ?? Array.Empty<IptcValue>();
    }
}
