namespace PaintDotNet.Imaging;

/// <summary>
/// Metadata formats by the role a block plays in a container, for coders that look blocks up by
/// that role.
/// </summary>
internal static class MetadataFormatIdentifiers
{
    /// <summary>
    /// The XMP block: the format of the block that carries the XMP packet (in JPEG, the APP1 XMP
    /// block).
    /// </summary>
    public static MetadataFormat XmpApp1Jpeg => MetadataFormats.XMP;
}
