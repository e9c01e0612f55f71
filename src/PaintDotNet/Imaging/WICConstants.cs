namespace PaintDotNet.Imaging;

/// <summary>
/// The imaging factory's GUIDs in their string form, as compared by
/// <see cref="PaintDotNet.PropertySystem.Utility.PSStringComparer.GuidStyle"/>.
/// </summary>
internal static class WICConstants
{
    public static string GUIDVendorMicrosoft { get; } = VendorIDs.Microsoft.Guid.ToString("B");

    public static string GUIDMetadataFormatXMP { get; } = MetadataFormats.XMP.Guid.ToString("B");
}
