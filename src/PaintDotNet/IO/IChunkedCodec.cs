using System;

namespace PaintDotNet.IO;

/// <summary>
/// Encodes and decodes one chunk of the chunked streams (AsyncChunkedWriteStream,
/// ChunkedReadStream). Encode sets the target's length to the encoded size; Decode is given a
/// target whose requested length is the chunk's decoded length and leaves the decoded bytes in it.
/// </summary>
internal interface IChunkedCodec
{
    void Encode(ReadOnlySpan<byte> source, ArrayPoolBuffer<byte> target);

    void Decode(ReadOnlySpan<byte> source, ArrayPoolBuffer<byte> target);
}
