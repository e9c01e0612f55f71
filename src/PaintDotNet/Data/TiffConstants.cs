/*
 * Holds the constants that identify a TIFF file header.
 */
using System;

namespace PaintDotNet.Data
{
    // https://web.archive.org/web/20230602222335/https://www.adobe.io/content/dam/udp/en/open/standards/tiff/TIFF6.pdf

    internal static class TiffConstants
    {
        /// <summary>
        /// The 16-bit value that follows the byte order marker in a TIFF header.
        /// </summary>
        internal const ushort Signature = 42;

        internal static ReadOnlySpan<byte> BigEndianByteOrderMarker => "MM"u8;

        internal static ReadOnlySpan<byte> LittleEndianByteOrderMarker => "II"u8;
    }
}
