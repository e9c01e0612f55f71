using System;
using System.Buffers.Binary;
using System.IO.Hashing;

namespace PaintDotNet.Imaging.Png;

/// <summary>
/// The Adler-32 checksum of zlib (RFC 1950), which closes a zlib stream: two sums modulo 65521,
/// A = 1 + the bytes, B = the sum of the running A values; the checksum is B &lt;&lt; 16 | A. The
/// hash bytes are big-endian, as zlib writes them.
/// </summary>
internal sealed class Adler32
    : NonCryptographicHashAlgorithm
{
    private const uint Modulus = 65521;

    // The most bytes that can be summed before B may pass 2^32 (zlib's NMAX).
    private const int MaxBlock = 5552;

    private uint a = 1;
    private uint b;

    public Adler32()
        : base(sizeof(uint))
    {
    }

    public override void Append(ReadOnlySpan<byte> source)
    {
        uint a = this.a;
        uint b = this.b;

        while (!source.IsEmpty)
        {
            int count = Math.Min(source.Length, MaxBlock);
            foreach (byte value in source.Slice(0, count))
            {
                a += value;
                b += a;
            }

            a %= Modulus;
            b %= Modulus;
            source = source.Slice(count);
        }

        this.a = a;
        this.b = b;
    }

    public override void Reset()
    {
        this.a = 1;
        this.b = 0;
    }

    public uint GetCurrentHashAsUInt32()
    {
        return (this.b << 16) | this.a;
    }

    protected override void GetCurrentHashCore(Span<byte> destination)
    {
        BinaryPrimitives.WriteUInt32BigEndian(destination, GetCurrentHashAsUInt32());
    }
}
