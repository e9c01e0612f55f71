using System;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Identifies the format of a metadata section, such as EXIF or IPTC.
    /// </summary>
    public enum FileTypeMetadataSectionKind
    {
        /// <summary>
        /// EXIF metadata.
        /// </summary>
        Exif,

        /// <summary>
        /// IPTC metadata.
        /// </summary>
        Iptc,

        /// <summary>
        /// A section backed by <see cref="XmpPacket"/>.
        /// </summary>
        Xmp,

        /// <summary>
        /// Data for High Dynamic Range.
        /// </summary>
        Hdr,

        /// <summary>
        /// Properties for custom file type implementations.
        /// </summary>
        Custom,
    }
}
