/*
 * Post-processes a PNG that has already been written, in place, so that a cICP chunk sits directly
 * after IHDR. The Add and Set methods ignore their input, and only Commit acts. Commit scans the
 * chunks between IHDR and the first PLTE, IDAT or IEND. If a cICP chunk is found anywhere other
 * than right after IHDR, or the debug flag is set and iCCP, sRGB or gAMA chunks are present, it
 * rewrites that region with cICP first, writes it back, and shifts the rest of the file up if the
 * region got shorter. A missing signature, a non-IHDR first chunk, or a truncated header makes
 * Commit return without writing.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.IO;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngRawMetadataEncoder
    : Disposable,
      IMetadataEncoder
{
    /// <summary>
    /// Commit seeks, reads, writes and may call SetLength, so the stream must support all of these.
    /// </summary>
    private readonly Stream stream;

    // For debugging and testing purposes only.
    // Setting this to 'true' also removes the iCCP, sRGB and gAMA chunks.
    // 
    // This makes it so you can tell when the cICP chunk is _actually_ being used for the color space,
    // because some PNG decoders will use e.g. the ICC profile in the iCCP chunk instead.
    // 
    // In a real-world usage scenario this would mean dropping imperative file metadata (like the ICC profile and co.),
    // and so should never be set to 'true'.
    private static readonly bool deleteNonCicp = false;

    /// <summary>
    /// Each chunk occupies 12 bytes more than its data length.
    /// </summary>
    private const int ChunkOverhead = 4 + 4 + 4 /* length, type, CRC */;
    private static ReadOnlySpan<byte> PngSignature => [137, 80, 78, 71, 13, 10, 26, 10];

    public PngRawMetadataEncoder(Stream stream) => this.stream = stream;
    /// <summary>
    /// These ignore their arguments; this encoder only reorders chunks already in the stream.
    /// </summary>
    public void AddExifPropertyItem(ExifPropertyItem propertyItem) { }
    public void AddIptcPropertyItem(IptcPropertyItem propertyItem) { }
    public void SetXmpPacket(XmpPacket xmpPacket) { }
    public void AddCustomPropertyItem(CustomPropertyItem propertyItem) { }

    public void Commit()
    {
        // The caller's position is restored even if the rewrite throws.
        long initialPosition = stream.Position;

        try
        {
            RewriteColorChunks();
        }
        finally
        {
            stream.Position = initialPosition;
        }
    }

    private void RewriteColorChunks()
    {
        Span<byte> chunkType = stackalloc byte[4];
        Span<byte> chunkHeader = stackalloc byte[8];

        stream.Position = 0;
        if (!TryReadExactly(chunkHeader) || !chunkHeader.SequenceEqual(PngSignature))
        {
            return;
        }

        if (!TryReadChunkHeader(chunkType, out uint ihdrLength) || !chunkType.SequenceEqual("IHDR"u8))
        {
            return;
        }

        // The first byte after IHDR; a standard 13-byte IHDR gives 8 + 12 + 13 = 33.
        long insertPosition = checked(PngSignature.Length + ChunkOverhead + ihdrLength);
        long scanPosition = insertPosition;
        long pixelPosition;
        long preexistingCicpPosition = -1;
        bool foundNonCicpToDelete = false;

        // Walks chunk to chunk using each length field; failing to read a header before any pixel
        // chunk returns with nothing written.
        while (true)
        {
            stream.Position = scanPosition;
            if (!TryReadChunkHeader(chunkType, out uint chunkLength))
            {
                return;
            }

            // The region ends at the first PLTE, IDAT or IEND, since the PNG spec requires cICP to
            // come before PLTE and IDAT.
            if (chunkType.SequenceEqual("PLTE"u8)
                || chunkType.SequenceEqual("IDAT"u8)
                || chunkType.SequenceEqual("IEND"u8))
            {
                pixelPosition = scanPosition;
                break;
            }

            if (chunkType.SequenceEqual("cICP"u8))
            {
                // If several cICP chunks appear, the last one seen is recorded.
                preexistingCicpPosition = scanPosition;
            }
            else if (IsDeletableChunk(chunkType))
            {
                foundNonCicpToDelete = true;
            }

            scanPosition = checked(scanPosition + ChunkOverhead + chunkLength);
        }

        // A cICP already at the insert position needs no move; while deleteNonCicp is false, the
        // second flag is always false.
        bool hasPreexistingCicp = preexistingCicpPosition >= 0 && preexistingCicpPosition != insertPosition;
        bool hasPreexistingNonCicp = deleteNonCicp && foundNonCicpToDelete;
        if (!hasPreexistingCicp && !hasPreexistingNonCicp)
        {
            return;
        }

        RewriteHeaderRegion(insertPosition, pixelPosition);
    }

    private void RewriteHeaderRegion(long insertPosition, long pixelPosition)
    {
        // The region is every chunk between IHDR and the first pixel chunk; the checked cast
        // throws if it exceeds int.MaxValue.
        int regionLength = checked((int)(pixelPosition - insertPosition));

        using RentedArray<byte> regionArray = new(regionLength, true);
        using RentedArray<byte> rewrittenArray = new(regionLength, true);

        Span<byte> region = regionArray.Span;
        stream.Position = insertPosition;
        stream.ReadExactly(region);

        Span<byte> rewritten = rewrittenArray.Span;
        int rewrittenLength = 0;

        // The first cICP chunk in the region is the one moved to the front.
        int cicpPosition = FindChunk(region, "cICP"u8);
        if (cicpPosition >= 0)
        {
            int cicpLength = ChunkOverhead + checked((int)BinaryPrimitives.ReadUInt32BigEndian(region.Slice(cicpPosition)));
            region.Slice(cicpPosition, cicpLength).CopyTo(rewritten.Slice(rewrittenLength));
            rewrittenLength += cicpLength;
        }

        // Whole chunks are copied with their CRCs, so each stays valid. Every cICP is dropped
        // here, so with duplicates only the first survives and the region shrinks.
        for (int position = 0; position < regionLength;)
        {
            int chunkLength = ChunkOverhead + checked((int)BinaryPrimitives.ReadUInt32BigEndian(region.Slice(position)));
            ReadOnlySpan<byte> chunkType = region.Slice(position + 4, sizeof(uint));

            // Anything we write as a custom metadata chunk after this it gets written after the IHDR
            // so we need to make sure we drop any existing stuff, because it could conflict.
            if (!chunkType.SequenceEqual("cICP"u8) && !(deleteNonCicp && IsDeletableChunk(chunkType)))
            {
                region.Slice(position, chunkLength).CopyTo(rewritten.Slice(rewrittenLength));
                rewrittenLength += chunkLength;
            }

            position += chunkLength;
        }

        stream.Position = insertPosition;
        // When only a move happened, the lengths match and this write replaces the region exactly.
        stream.Write(rewritten.Slice(0, rewrittenLength));

        // If the rewritten chunks are smaller than before, shift the pixel data up.
        if (rewrittenLength < regionLength)
        {
            long shrink = regionLength - rewrittenLength;
            // For example, a 100-byte region rewritten to 80 bytes gives a shrink of 20: the pixel
            // data moves 20 bytes earlier, and the stream is then cut by 20.
            MoveBlockUp(stream, pixelPosition, pixelPosition - shrink, stream.Length - pixelPosition);
            stream.SetLength(stream.Length - shrink);
        }
    }

    private static bool IsDeletableChunk(ReadOnlySpan<byte> type)
    {
        return type.SequenceEqual("iCCP"u8)
            || type.SequenceEqual("sRGB"u8)
            || type.SequenceEqual("gAMA"u8);
    }

    /// <summary>
    /// Returns the offset of the first chunk of the wanted type, or -1; it stops once fewer than 12
    /// bytes remain.
    /// </summary>
    private static int FindChunk(ReadOnlySpan<byte> region, ReadOnlySpan<byte> wantedType)
    {
        for (int position = 0; position + ChunkOverhead <= region.Length;)
        {
            int chunkLength = ChunkOverhead + checked((int)BinaryPrimitives.ReadUInt32BigEndian(region.Slice(position)));
            if (region.Slice(position + 4, sizeof(uint)).SequenceEqual(wantedType))
            {
                return position;
            }

            position += chunkLength;
        }

        return -1;
    }

    // Moves length bytes from sourcePosition to destinationPosition, assuming that sourcePosition > destinationPosition.
    private static void MoveBlockUp(Stream stream, long sourcePosition, long destinationPosition, long length)
    {
        // Copying forward in blocks of at most 64 KiB is sound because the destination is before
        // the source, so each write only covers bytes that have already been read.
        int bufferSize = checked((int)Math.Min(length, 64 * 1024));
        using RentedArray<byte> buffer = new(bufferSize, true);
        long moved = 0;

        while (moved < length)
        {
            int byteCount = checked((int)Math.Min(length - moved, bufferSize));

            stream.Position = sourcePosition + moved;
            stream.ReadExactly(buffer.Span.Slice(0, byteCount));

            stream.Position = destinationPosition + moved;
            stream.Write(buffer.Span.Slice(0, byteCount));

            moved += byteCount;
        }
    }

    /// <summary>
    /// Reads the big-endian data length and copies the 4 type bytes into the caller's span; it
    /// returns false if fewer than 8 bytes remain.
    /// </summary>
    private bool TryReadChunkHeader(Span<byte> type, out uint length)
    {
        Span<byte> headerBytes = stackalloc byte[8];
        if (!TryReadExactly(headerBytes))
        {
            length = default;
            return false;
        }

        length = BinaryPrimitives.ReadUInt32BigEndian(headerBytes);
        headerBytes.Slice(4, sizeof(uint)).CopyTo(type);

        return true;
    }

    private bool TryReadExactly(Span<byte> buffer)
    {
        // Checks the remaining length first, so a short stream returns false instead of throwing
        // from ReadExactly.
        if (stream.Position + buffer.Length > stream.Length)
        {
            return false;
        }

        stream.ReadExactly(buffer);
        return true;
    }
}
