/*
 * Maps a reader's metadata format to a query-language path by testing it against each known format
 * in turn. Such paths are compared without regard to case. Path is a C# extension property, so it
 * reads like a property of any IMetadataReader.
 */
using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Path: a metadata reader's (or writer's) location as a query-language item, "/" followed by
    /// the short name its metadata format goes by in a metadata query ("/ifd", "/app13", "/irb");
    /// a format without a short name is "/unknown", the name the query language gives it.
    /// </summary>
    internal static class MetadataReaderPathExtensions
    {
        extension(IMetadataReader reader)
        {
            // The string is built on each access, so every read allocates. For example, an IFD
            // reader gives "/ifd".
            public string Path => "/" + GetQueryName(reader.MetadataFormat);
        }

        /// <summary>
        /// Query names are compared without regard to case, as the query language does.
        /// </summary>
        public static bool IsEqualTo(this string path, string other)
        {
            // For example, "/IFD".IsEqualTo("/ifd") is true. The ordinal comparison gives the same
            // result under any culture.
            return string.Equals(path, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A chain of equality tests in which the first match wins, and any format not listed falls
        /// through to "unknown". A new format needs its own line here, or its path reads
        /// "/unknown".
        /// </summary>
        private static string GetQueryName(MetadataFormat format)
        {
            if (format == MetadataFormats.Ifd) return "ifd";
            if (format == MetadataFormats.SubIfd) return "subifd";
            if (format == MetadataFormats.Exif) return "exif";
            if (format == MetadataFormats.Gps) return "gps";
            if (format == MetadataFormats.Interop) return "interop";
            if (format == MetadataFormats.App0) return "app0";
            if (format == MetadataFormats.App1) return "app1";
            if (format == MetadataFormats.App13) return "app13";
            if (format == MetadataFormats.IPTC) return "iptc";
            if (format == MetadataFormats.IRB) return "irb";
            if (format == MetadataFormats._8BIMIPTC) return "8bimiptc";
            // The mixed case here (8bimResInfo) does not matter to IsEqualTo, but callers that
            // compare with string.Equals or == need this exact casing.
            if (format == MetadataFormats._8BIMResolutionInfo) return "8bimResInfo";
            if (format == MetadataFormats._8BIMIPTCDigest) return "8bimiptcdigest";
            if (format == MetadataFormats.Thumbnail) return "thumb";
            if (format == MetadataFormats.XMP) return "xmp";
            if (format == MetadataFormats.XMPStruct) return "xmpstruct";
            if (format == MetadataFormats.XMPBag) return "xmpbag";
            if (format == MetadataFormats.XMPSeq) return "xmpseq";
            if (format == MetadataFormats.XMPAlt) return "xmpalt";
            if (format == MetadataFormats.LSD) return "logscrdesc";
            if (format == MetadataFormats.IMD) return "imgdesc";
            if (format == MetadataFormats.GCE) return "grctlext";
            if (format == MetadataFormats.APE) return "appext";
            if (format == MetadataFormats.JpegChrominance) return "chrominance";
            if (format == MetadataFormats.JpegLuminance) return "luminance";
            if (format == MetadataFormats.JpegComment) return "com";
            if (format == MetadataFormats.GifComment) return "commentext";
            // PNG chunk names keep the case they have in the chunk type (tEXt, iTXt), and paths
            // returned here carry that case.
            if (format == MetadataFormats.ChunktEXt) return "tEXt";
            if (format == MetadataFormats.ChunkiTXt) return "iTXt";
            if (format == MetadataFormats.ChunkgAMA) return "gAMA";
            if (format == MetadataFormats.ChunkbKGD) return "bKGD";
            if (format == MetadataFormats.ChunkcHRM) return "cHRM";
            if (format == MetadataFormats.ChunkhIST) return "hIST";
            if (format == MetadataFormats.ChunkiCCP) return "iCCP";
            if (format == MetadataFormats.ChunksRGB) return "sRGB";
            if (format == MetadataFormats.ChunktIME) return "tIME";
            return "unknown";
        }
    }
}
