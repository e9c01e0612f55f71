/*
 * Implements IChunkedCodec with LZ4 at its fastest level.
 */
using K4os.Compression.LZ4;
using System;

namespace PaintDotNet.IO;

internal sealed class LZ4ChunkedCodec
    : IChunkedCodec
{
    public void Encode(ReadOnlySpan<byte> source, ArrayPoolBuffer<byte> target)
    {
        // Target is sized for the worst case, then trimmed to the bytes Encode actually wrote.
        int targetCapacity = LZ4Codec.MaximumOutputSize(source.Length);
        target.SetRequestedLength(targetCapacity, maintainContents: false);
        int targetLength = LZ4Codec.Encode(source, target.AsSpan(), LZ4Level.L00_FAST);
        target.SetRequestedLength(targetLength, maintainContents: true);
    }

    public void Decode(ReadOnlySpan<byte> source, ArrayPoolBuffer<byte> target)
    {
        // Decodes into target's current length, which the caller set to the decoded size, then
        // trims to the decoded count.
        int targetLength = LZ4Codec.Decode(source, target.AsSpan());
        target.SetRequestedLength(targetLength, maintainContents: true);
    }
}
