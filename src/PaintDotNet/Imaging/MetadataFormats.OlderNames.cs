namespace PaintDotNet.Imaging;

/// <summary>
/// The older names of metadata formats that the metadata coders still use, each the same format as
/// the member it names.
/// </summary>
public static partial class MetadataFormats
{
    public static MetadataFormat Xmp => XMP;

    public static MetadataFormat Iptc => IPTC;

    public static MetadataFormat Irb => IRB;

    public static MetadataFormat _8bimIptc => _8BIMIPTC;

    public static MetadataFormat Chunk_tEXt => ChunktEXt;

    public static MetadataFormat Chunk_iTXt => ChunkiTXt;

    /// <summary>
    /// A TIFF image file directory: the IFD format.
    /// </summary>
    public static MetadataFormat Tiff_Ifd => Ifd;

    /// <summary>
    /// The formats of an Exif tree by their older group name: ExifIfd.Ifd is IFD0, the TIFF image
    /// file directory (the IFD format).
    /// </summary>
    public static class ExifIfd
    {
        public static MetadataFormat Ifd => MetadataFormats.Ifd;
    }
}
