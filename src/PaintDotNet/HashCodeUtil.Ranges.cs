/*
 * Hashes the bytes picked out by a list of ranges, either with the process-seeded System.HashCode
 * or with a self-contained BLAKE2b whose output is stable across processes. Both walk the ranges
 * in order and feed each slice into one running state; a range outside the span throws when it is
 * sliced. Blake2b buffers input into 128-byte blocks and compresses each full block only once more
 * input arrives. It leaves the last block to Finish, which compresses it with the final flag and
 * writes out the state, so Finish must be the last call.
 */
using System;
using System.Buffers.Binary;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    internal static partial class HashCodeUtil
    {
        /// <summary>
        /// A hash code of the bytes that the given ranges select, in order (the ranges of one
        /// format that count for its logical equality, for example); like
        /// <see cref="CreateHashCode{T}(ReadOnlySpan{T})"/> it differs from one process to the next.
        /// </summary>
        public static int CreateHashCode(ReadOnlySpan<byte> bytes, ReadOnlySpan<Range> ranges)
        {
            // An empty list of ranges gives the hash of no bytes.
            HashCode hashCode = default;
            foreach (Range range in ranges)
            {
                hashCode.AddBytes(bytes[range]);
            }

            return hashCode.ToHashCode();
        }

        /// <summary>
        /// A BLAKE2b hash (RFC 7693, unkeyed) of the bytes that the given ranges select, taken
        /// in order as one message, with a digest as long as <typeparamref name="THash"/> (1 to 64
        /// bytes) whose bytes become the value. It is the same in every process.
        /// </summary>
        public static THash CreateBlake2bHash<THash>(ReadOnlySpan<byte> bytes, ReadOnlySpan<Range> ranges)
            where THash : unmanaged
        {
            // For example, THash of UInt128 gives a 16-byte digest and ulong gives an 8-byte one.
            int digestLength = Unsafe.SizeOf<THash>();
            if (digestLength is < 1 or > Blake2b.MaxDigestLength)
            {
                throw new ArgumentException($"{typeof(THash).Name} must be 1 to {Blake2b.MaxDigestLength} bytes long");
            }

            Blake2b blake2b = new Blake2b(digestLength);
            foreach (Range range in ranges)
            {
                blake2b.Append(bytes[range]);
            }

            // The buffer holds the full 64 bytes: Finish writes digestLength bytes and zeroes the
            // rest, and Read takes the first sizeof(THash) of them.
            Span<byte> digest = stackalloc byte[Blake2b.MaxDigestLength];
            blake2b.Finish(digest);
            return MemoryMarshal.Read<THash>(digest);
        }

        private struct Blake2b
        {
            public const int MaxDigestLength = 64;
            private const int BlockLength = 128;

            /// <summary>
            /// Seeds the chaining state and the upper half of each compression's working vector.
            /// </summary>
            private static ReadOnlySpan<ulong> IV =>
            [
                0x6A09E667F3BCC908UL, 0xBB67AE8584CAA73BUL, 0x3C6EF372FE94F82BUL, 0xA54FF53A5F1D36F1UL,
                0x510E527FADE682D1UL, 0x9B05688C2B3E6C1FUL, 0x1F83D9ABFB41BD6BUL, 0x5BE0CD19137E2179UL
            ];

            /// <summary>
            /// Ten rows of sixteen message-word indices; round r uses row r % 10, so rounds 10 and
            /// 11 reuse rows 0 and 1.
            /// </summary>
            private static ReadOnlySpan<byte> Sigma =>
            [
                0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,
                14, 10, 4, 8, 9, 15, 13, 6, 1, 12, 0, 2, 11, 7, 5, 3,
                11, 8, 12, 0, 5, 2, 15, 13, 10, 14, 3, 6, 7, 1, 9, 4,
                7, 9, 3, 1, 13, 12, 11, 14, 2, 6, 5, 10, 4, 0, 15, 8,
                9, 0, 5, 7, 2, 4, 10, 15, 14, 1, 11, 12, 6, 8, 3, 13,
                2, 12, 6, 10, 0, 11, 8, 3, 4, 13, 7, 5, 15, 14, 1, 9,
                12, 5, 1, 15, 14, 13, 4, 10, 0, 7, 6, 3, 9, 2, 8, 11,
                13, 11, 7, 14, 12, 1, 3, 9, 5, 0, 15, 4, 8, 6, 2, 10,
                6, 15, 14, 9, 11, 3, 0, 8, 12, 2, 13, 7, 1, 4, 10, 5,
                10, 2, 8, 4, 7, 6, 1, 5, 15, 11, 9, 14, 3, 12, 13, 0
            ];

            private readonly int digestLength;
            /// <summary>
            /// Eight 64-bit chaining words, updated by every compression.
            /// </summary>
            private readonly ulong[] h;
            private readonly byte[] block;
            /// <summary>
            /// Bytes held in block, from 0 to 128; it reaches 128 only while waiting to learn
            /// whether more input follows.
            /// </summary>
            private int blockFill;
            /// <summary>
            /// Total bytes compressed so far, including the block being compressed; the low and
            /// high 64 bits go into separate working words.
            /// </summary>
            private UInt128 counter;

            public Blake2b(int digestLength)
            {
                this.digestLength = digestLength;
                this.h = IV.ToArray();
                // For digestLength 32 the mask is 0x01010020, so the digest length feeds into the
                // hash itself rather than only truncating it.
                this.h[0] ^= 0x01010000UL ^ (ulong)digestLength; // no key
                this.block = new byte[BlockLength];
            }

            public void Append(ReadOnlySpan<byte> data)
            {
                // Splitting does not change the result: appending 3 bytes and then 5 gives the
                // same state as appending all 8 at once.
                while (!data.IsEmpty)
                {
                    // a full block is compressed only once more data follows it: the last block,
                    // full or not, is compressed by Finish with the final flag
                    if (this.blockFill == BlockLength)
                    {
                        // The counter is advanced before compressing because it must include this
                        // block's bytes; the first full block is compressed with counter 128.
                        this.counter += BlockLength;
                        Compress(this.h, this.block, this.counter, isLast: false);
                        this.blockFill = 0;
                    }

                    // With blockFill 120 and 20 bytes of data, count is 8; the block becomes full
                    // and the remaining 12 bytes go round the loop again, which compresses it.
                    int count = Math.Min(BlockLength - this.blockFill, data.Length);
                    data[..count].CopyTo(this.block.AsSpan(this.blockFill));
                    this.blockFill += count;
                    data = data[count..];
                }
            }

            public void Finish(Span<byte> digest)
            {
                // For a 129-byte message Append compressed the first block at 128, and Finish adds
                // 1 to make 129; an empty message compresses one zero block with counter 0.
                this.counter += (uint)this.blockFill;
                // Zero padding after the data in the last block.
                this.block.AsSpan(this.blockFill).Clear();
                Compress(this.h, this.block, this.counter, isLast: true);

                Span<byte> output = stackalloc byte[MaxDigestLength];
                // The state words are written little-endian, and the digest is the first
                // digestLength bytes of them.
                for (int i = 0; i < 8; ++i)
                {
                    BinaryPrimitives.WriteUInt64LittleEndian(output[(i * 8)..], this.h[i]);
                }

                output[..this.digestLength].CopyTo(digest);
                // Any digest bytes beyond digestLength are zeroed.
                digest[this.digestLength..].Clear();
            }

            private static void Compress(ulong[] h, ReadOnlySpan<byte> block, UInt128 counter, bool isLast)
            {
                // The block is read as 16 little-endian message words.
                Span<ulong> m = stackalloc ulong[16];
                for (int i = 0; i < 16; ++i)
                {
                    m[i] = BinaryPrimitives.ReadUInt64LittleEndian(block[(i * 8)..]);
                }

                Span<ulong> v = stackalloc ulong[16];
                h.AsSpan().CopyTo(v);
                IV.CopyTo(v[8..]);
                // The low and high halves of the 128-bit counter go into words 12 and 13.
                v[12] ^= (ulong)counter;
                v[13] ^= (ulong)(counter >> 64);
                if (isLast)
                {
                    // The final-block flag inverts word 14.
                    v[14] = ~v[14];
                }

                for (int round = 0; round < 12; ++round)
                {
                    ReadOnlySpan<byte> s = Sigma.Slice((round % 10) * 16, 16);
                    G(v, 0, 4, 8, 12, m[s[0]], m[s[1]]);
                    G(v, 1, 5, 9, 13, m[s[2]], m[s[3]]);
                    G(v, 2, 6, 10, 14, m[s[4]], m[s[5]]);
                    G(v, 3, 7, 11, 15, m[s[6]], m[s[7]]);
                    G(v, 0, 5, 10, 15, m[s[8]], m[s[9]]);
                    G(v, 1, 6, 11, 12, m[s[10]], m[s[11]]);
                    G(v, 2, 7, 8, 13, m[s[12]], m[s[13]]);
                    G(v, 3, 4, 9, 14, m[s[14]], m[s[15]]);
                }

                // Feed-forward: both halves of the working vector are folded into the chaining
                // state.
                for (int i = 0; i < 8; ++i)
                {
                    h[i] ^= v[i] ^ v[i + 8];
                }
            }

            /// <summary>
            /// Mixes four working words with two message words using rotations of 32, 24, 16 and
            /// 63; the additions depend on wrapping modulo 2^64.
            /// </summary>
            private static void G(Span<ulong> v, int a, int b, int c, int d, ulong x, ulong y)
            {
                v[a] = v[a] + v[b] + x;
                v[d] = BitOperations.RotateRight(v[d] ^ v[a], 32);
                v[c] = v[c] + v[d];
                v[b] = BitOperations.RotateRight(v[b] ^ v[c], 24);
                v[a] = v[a] + v[b] + y;
                v[d] = BitOperations.RotateRight(v[d] ^ v[a], 16);
                v[c] = v[c] + v[d];
                v[b] = BitOperations.RotateRight(v[b] ^ v[c], 63);
            }
        }
    }
}
