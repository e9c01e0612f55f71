namespace PaintDotNet.Imaging;

/// <summary>
/// The reader and writer calls of the older IPTC coders: whether a block comes from a given
/// vendor's handler in a given format, and SetValue by ID alone (no schema).
/// </summary>
internal static class MetadataReaderVendorExtensions
{
    /// <summary>
    /// True when the reader's block has the format and its handler comes from the vendor.
    /// </summary>
    public static bool IsMetadataVendor(this IMetadataReader reader, VendorID vendor, MetadataFormat format)
    {
        if (reader.MetadataFormat != format)
        {
            return false;
        }

        return reader.HandlerInfo.Vendor == vendor;
    }

    /// <summary>
    /// Sets the value stored under the ID, with no schema.
    /// </summary>
    public static void SetValue(this IMetadataWriter writer, object id, object value)
    {
        writer.SetValue(null!, id, value);
    }
}
