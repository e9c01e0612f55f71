using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Hashing;

namespace PaintDotNet.Imaging.Png;

internal static class PngChunkWriter
{
    /// <summary>
    /// Writes one IDAT chunk: big-endian length, type, data, then a big-endian CRC-32.
    /// </summary>
    public static void WriteIdatChunk(Stream stream, ReadOnlySpan<byte> data)
    {
        // IDAT length is a 32-bit BE integer
        // IDAT chunk name is 4-bytes plaintext "IDAT"
        Span<byte> chunkBytes =
        [
            (byte)((data.Length >> 24) & 0xff),
            (byte)((data.Length >> 16) & 0xff),
            (byte)((data.Length >> 8) & 0xff),
            (byte)(data.Length & 0xff),
            (byte)'I',
            (byte)'D',
            (byte)'A',
            (byte)'T',
        ];

        stream.Write(chunkBytes);

        // actual compressed data goes here
        stream.Write(data);

        // CRC-32 covers chunk name and compressed data, not the length
        var crc = new Crc32();
        crc.Append(chunkBytes[4..8]);
        crc.Append(data);

        Span<byte> crcBytes = stackalloc byte[4];
        crc.GetCurrentHash(crcBytes);

        // Crc32 returns its hash bytes little-endian, so the value is read that way and written
        // back big-endian.
        uint crcValue = BinaryPrimitives.ReadUInt32LittleEndian(crcBytes);

        Span<byte> crcBytesBE = stackalloc byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(crcBytesBE, crcValue);
        stream.Write(crcBytesBE);
    }

    /// <summary>
    /// Constant because IEND never carries data, so its CRC never changes.
    /// </summary>
    private static ReadOnlySpan<byte> IendChunkBytes =>
    [
        // IEND length field, always 0 since it has no data
        0x00, 0x00, 0x00, 0x00,

        // IEND chunk name
        0x49, 0x45, 0x4e, 0x44,

        // IEND CRC-32
        0xae, 0x42, 0x60, 0x82
    ];

    public static void WriteIendChunk(Stream stream)
    {
        stream.Write(IendChunkBytes);
    }
}
