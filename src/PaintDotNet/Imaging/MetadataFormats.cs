namespace PaintDotNet.Imaging;

/// <summary>
/// Contains the list of well-known <see cref="MetadataFormat"/>s supported by WIC.
/// </summary>
public static partial class MetadataFormats
{
    #pragma warning disable 1591

    /// <summary>
    /// This represents a block of metadata with unknown content. 
    /// </summary>
    /// <remarks>
    /// This is used as a last resort if a decoder can't place the metadata in an appropriate block.
    /// </remarks>
    public static MetadataFormat Unknown => new MetadataFormat(new Guid(0xa45e592fu, 0x9078, 0x4a7c, 0xad, 0xb5, 0x4e, 220, 0x4f, 214, 0x1b, 0x1f));

    /// <summary>
    /// A TIFF IFD metadata block. 
    /// </summary>
    /// <remarks>
    /// In JPEG, this is for backward compatibility with formats that predate EXIF.
    /// </remarks>
    public static MetadataFormat Ifd => new MetadataFormat(new Guid(0x537396c6, 0x2d8a, 0x4bb6, 0x9b, 0xf8, 0x2f, 0x0a, 0x8e, 0x2a, 0x3a, 0xdf));

    /// <summary>
    /// A TIFF sub-IFD metadata block.
    /// </summary>
    public static MetadataFormat SubIfd => new MetadataFormat(new Guid(0x58a2e128, 0x2db9, 0x4e57, 0xbb, 0x14, 0x51, 0x77, 0x89, 0x1e, 0xd3, 0x31));

    /// <summary>
    /// An EXIF metadata block.
    /// </summary>
    public static MetadataFormat Exif => new MetadataFormat(new Guid(0x1c3c4f9d, 0xb84a, 0x467d, 0x94, 0x93, 0x36, 0xcf, 0xbd, 0x59, 0xea, 0x57));

    /// <summary>
    /// A GPS metadata block.
    /// </summary>
    public static MetadataFormat Gps => new MetadataFormat(new Guid(0x7134ab8a, 0x9351, 0x44ad, 0xaf, 0x62, 0x44, 0x8d, 0xb6, 0xb5, 0x02, 0xec));

    /// <summary>
    /// An EXIF Interop metadata block.
    /// </summary>
    public static MetadataFormat Interop => new MetadataFormat(new Guid(0xed686f8e, 0x681f, 0x4c8b, 0xbd, 0x41, 0xa8, 0xad, 0xdb, 0xf6, 0xb3, 0xfc));

    /// <summary>
    /// A JPEG APP0 header metadata block.
    /// </summary>
    /// <remarks>
    /// This is used for metadata pertaining to the JPEG APP0 header.
    /// </remarks>
    public static MetadataFormat App0 => new MetadataFormat(new Guid(0x79007028, 0x268d, 0x45d6, 0xa3, 0xc2, 0x35, 0x4e, 0x6a, 0x50, 0x4b, 0xc9));

    /// <summary>
    /// A JPEG APP1 header metadata block.
    /// </summary>
    /// <remarks>
    /// This is used for metadata pertaining to the JPEG APP1 header.
    /// </remarks>
    public static MetadataFormat App1 => new MetadataFormat(new Guid(0x8fd3dfc3, 0xf951, 0x492b, 0x81, 0x7f, 0x69, 0xc2, 0xe6, 0xd9, 0xa5, 0xb0));

    /// <summary>
    /// A JPEG APP13 header metadata block.
    /// </summary>
    /// <remarks>
    /// This is used for metadata pertaining to the JPEG APP13 header.
    /// APP1 and APP13 are often used together, so include support for both. 
    /// For example the APP1 in the APP13 block is not yet surfaced as a metadata block.
    /// </remarks>
    public static MetadataFormat App13 => new MetadataFormat(new Guid(0x326556a2, 0xf502, 0x4354, 0x9c, 0xc0, 0x8e, 0x3f, 0x48, 0xea, 0xf6, 0xb5));

    /// <summary>
    /// IPTC (International Press Telecommunications Council) metadata information block.
    /// </summary>
    public static MetadataFormat IPTC => new MetadataFormat(new Guid(0x4fab0914u, 0xe129, 0x4087, 0xa1, 0xd1, 0xbc, 0x81, 0x2d, 0x45, 0xa7, 0xb5));

    /// <summary>
    /// A PSIR (Photoshop image data information block).
    /// </summary>
    public static MetadataFormat IRB => new MetadataFormat(new Guid(0x16100d66u, 0x8570, 0x4bb9, 0xb9, 0x2d, 0xfd, 0xa4, 0xb2, 0x3e, 0xce, 0x67));

    /// <summary>
    /// An 8BIM metadata information block.
    /// </summary>
    public static MetadataFormat _8BIMIPTC => new MetadataFormat(new Guid(0x0010568c, 0x0852, 0x4e6a, 0xb1, 0x91, 0x5c, 0x33, 0xac, 0x5b, 0x04, 0x30));

    /// <summary>
    /// An 8BIM resolution information block.
    /// </summary>
    public static MetadataFormat _8BIMResolutionInfo => new MetadataFormat(new Guid(0x739f305du, 0x81db, 0x43cb, 0xac, 0x5e, 0x55, 0x01, 0x3e, 0xf9, 0xf0, 0x03));

    /// <summary>
    /// A Photoshop image metadata information block.
    /// </summary>
    public static MetadataFormat _8BIMIPTCDigest => new MetadataFormat(new Guid(0x1ca32285u, 0x9ccd, 0x4786, 0x8b, 0xd8, 0x79, 0x53, 0x9d, 0xb6, 0xa0, 0x06));

    /// <summary>
    /// Contains thumbnails of the image.
    /// </summary>
    public static MetadataFormat Thumbnail => new MetadataFormat(new Guid(0x243dcee9u, 0x8703, 0x40ee, 0x8e, 0xf0, 0x22, 0xa6, 0x00, 0xb8, 0x05, 0x8c));

    /// <summary>
    /// Png tEXt metadata.
    /// </summary>
    public static MetadataFormat ChunktEXt => new MetadataFormat(new Guid(0x568d8936u, 0xc0a9, 0x4923, 0x90, 0x5d, 0xdf, 0x2b, 0x38, 0x23, 0x8f, 0xbc));

    /// <summary>
    /// XMP (Extensible Metadata Platform)
    /// </summary>
    public static MetadataFormat XMP => new MetadataFormat(new Guid(0xbb5acc38u, 0xf216, 0x4cec, 0xa6, 0xc5, 0x5f, 0x6e, 0x73, 0x97, 0x63, 0xa9));

    /// <summary>
    /// Structured XMP.
    /// </summary>
    public static MetadataFormat XMPStruct => new MetadataFormat(new Guid(0x22383cf1u, 0xed17, 0x4e2e, 0xaf, 0x17, 0xd8, 0x5b, 0x8f, 0x6b, 0x30, 0xd0));

    /// <summary>
    /// XMP Bag
    /// </summary>
    public static MetadataFormat XMPBag => new MetadataFormat(new Guid(0x833cca5fu, 0xdcb7, 0x4516, 0x80, 0x6f, 0x65, 0x96, 0xab, 0x26, 0xdc, 0xe4));

    /// <summary>
    /// XMP Seq
    /// </summary>
    public static MetadataFormat XMPSeq => new MetadataFormat(new Guid(0x63e8df02u, 0xeb6c, 0x456c, 0xa2, 0x24, 0xb2, 0x5e, 0x79, 0x4f, 0xd6, 0x48));

    /// <summary>
    /// XMP Alternative
    /// </summary>
    public static MetadataFormat XMPAlt => new MetadataFormat(new Guid(0x7b08a675u, 0x91aa, 0x481b, 0xa7, 0x98, 0x4d, 0xa9, 0x49, 0x08, 0x61, 0x3b));

    /// <summary>
    /// Logical Screen Descriptor GIF metadata.
    /// </summary>
    public static MetadataFormat LSD => new MetadataFormat(new Guid(0xe256031eu, 0x6299, 0x4929, 0xb9, 0x8d, 0x5a, 0xc8, 0x84, 0xaf, 0xba, 0x92));

    /// <summary>
    /// Image Descriptor GIF metadata.
    /// </summary>
    public static MetadataFormat IMD => new MetadataFormat(new Guid(0xbd2bb086u, 0x4d52, 0x48dd, 0x96, 0x77, 0xdb, 0x48, 0x3e, 0x85, 0xae, 0x8f));

    /// <summary>
    /// Graphic Control Extension GIF metadata.
    /// </summary>
    public static MetadataFormat GCE => new MetadataFormat(new Guid(0x2a25cad8u, 0xdeeb, 0x4c69, 0xa7, 0x88, 0x0e, 0xc2, 0x26, 0x6d, 0xca, 0xfd));

    /// <summary>
    /// Application Extension GIF metadata.
    /// </summary>
    public static MetadataFormat APE => new MetadataFormat(new Guid(0x2e043dc2u, 0xc967, 0x4e05, 0x87, 0x5e, 0x61, 0x8b, 0xf6, 0x7e, 0x85, 0xc3));

    /// <summary>
    /// Chrominance table Jpeg metadata.
    /// </summary>
    public static MetadataFormat JpegChrominance => new MetadataFormat(new Guid(0xf73d0dcfu, 0xcec6, 0x4f85, 0x9b, 0x0e, 0x1c, 0x39, 0x56, 0xb1, 0xbe, 0xf7));

    /// <summary>
    /// Luminance table Jpeg metadata.
    /// </summary>
    public static MetadataFormat JpegLuminance => new MetadataFormat(new Guid(0x86908007u, 0xedfc, 0x4860, 0x8d, 0x4b, 0x4e, 0xe6, 0xe8, 0x3e, 0x60, 0x58));

    /// <summary>
    /// Comment extension Jpeg metadata.
    /// </summary>
    public static MetadataFormat JpegComment => new MetadataFormat(new Guid(0x220e5f33u, 0xafd3, 0x474e, 0x9d, 0x31, 0x7d, 0x4f, 0xe7, 0x30, 0xf5, 0x57));

    /// <summary>
    /// Comment extension Gif metadata.
    /// </summary>
    public static MetadataFormat GifComment => new MetadataFormat(new Guid(0xc4b6e0e0u, 0xcfb4, 0x4ad3, 0xab, 0x33, 0x9a, 0xad, 0x23, 0x55, 0xa3, 0x4a));

    /// <summary>
    /// Png gAMA metadata.
    /// </summary>
    public static MetadataFormat ChunkgAMA => new MetadataFormat(new Guid(0xf00935a5u, 0x1d5d, 0x4cd1, 0x81, 0xb2, 0x93, 0x24, 0xd7, 0xec, 0xa7, 0x81));

    /// <summary>
    /// Png bKGD metadata.
    /// </summary>
    public static MetadataFormat ChunkbKGD => new MetadataFormat(new Guid(0xe14d3571u, 0x6b47, 0x4dea, 0xb6, 0x0a, 0x87, 0xce, 0x0a, 0x78, 0xdf, 0xb7));

    /// <summary>
    /// Png iTXt metadata.
    /// </summary>
    public static MetadataFormat ChunkiTXt => new MetadataFormat(new Guid(0xc2bec729u, 0x0b68, 0x4b77, 0xaa, 0x0e, 0x62, 0x95, 0xa6, 0xac, 0x18, 0x14));

    /// <summary>
    /// Png cHRM metadata.
    /// </summary>
    public static MetadataFormat ChunkcHRM => new MetadataFormat(new Guid(0x9db3655bu, 0x2842, 0x44b3, 0x80, 0x67, 0x12, 0xe9, 0xb3, 0x75, 0x55, 0x6a));

    /// <summary>
    /// Png hIST metadata.
    /// </summary>
    public static MetadataFormat ChunkhIST => new MetadataFormat(new Guid(0xc59a82dau, 0xdb74, 0x48a4, 0xbd, 0x6a, 0xb6, 0x9c, 0x49, 0x31, 0xef, 0x95));

    /// <summary>
    /// Png iCCP metadata.
    /// </summary>
    public static MetadataFormat ChunkiCCP => new MetadataFormat(new Guid(0xeb4349ab, 0xb685, 0x450f, 0x91, 0xb5, 0xe8, 0x02, 0xe8, 0x92, 0x53, 0x6c));

    /// <summary>
    /// Png sRGB metadata.
    /// </summary>
    public static MetadataFormat ChunksRGB => new MetadataFormat(new Guid(0xc115fd36u, 0xcc6f, 0x4e3f, 0x83, 0x63, 0x52, 0x4b, 0x87, 0xc6, 0xb0, 0xd9));

    /// <summary>
    /// Png tIME metadata.
    /// </summary>
    public static MetadataFormat ChunktIME => new MetadataFormat(new Guid(0x6b00ae2du, 0xe24b, 0x460a, 0x98, 0xb6, 0x87, 0x8b, 0xd0, 0x30, 0x72, 0xfd));

    /// <summary>
    /// DDS file surrogate metadata.
    /// </summary>
    public static MetadataFormat Dds => new MetadataFormat(new Guid(0x4A064603, 0x8C33, 0x4E60, 0x9C, 0x29, 0x13, 0x62, 0x31, 0x70, 0x2D, 0x08));

    /// <summary>
    /// HEIF file surrogate metadata.
    /// </summary>
    public static MetadataFormat Heif => new MetadataFormat(new Guid(0x817EF3E1u, 0x1288, 0x45F4, 0xA8, 0x52, 0x26, 0x0D, 0x9E, 0x7C, 0xCE, 0x83));

    /// <summary>
    /// WebP ANIM chunk metadata.
    /// </summary>
    public static MetadataFormat WebpANIM => new MetadataFormat(new Guid(0x6DC4FDA6, 0x78E6, 0x4102, 0xAE, 0x35, 0xBC, 0xFA, 0x1E, 0xDC, 0xC7, 0x8B));

    /// <summary>
    /// WebP ANMF chunk metadata.
    /// </summary>
    public static MetadataFormat WebpANMF => new MetadataFormat(new Guid(0x43C105EEu, 0xB93B, 0x4ABB, 0xB0, 0x3, 0xA0, 0x8C, 0xD, 0x87, 0x4, 0x71));

    #pragma warning restore 1591
}
