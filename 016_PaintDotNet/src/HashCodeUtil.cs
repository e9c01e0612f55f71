using System;

namespace PaintDotNet;

/// <summary>
/// Combines the hash codes of an object's fields into one.
/// </summary>
public static class HashCodeUtil
{
    public static int CombineHashCodes(int hash1, int hash2)
    {
        // The classic shift-and-add mix: rotating hash1 left by 5 and adding keeps the order of
        // the inputs significant, so (a, b) and (b, a) hash differently.
        unchecked
        {
            return (((hash1 << 5) | (int)((uint)hash1 >> 27)) + hash1) ^ hash2;
        }
    }

    public static int CombineHashCodes(int hash1, int hash2, int hash3) =>
        CombineHashCodes(CombineHashCodes(hash1, hash2), hash3);

    public static int CombineHashCodes(int hash1, int hash2, int hash3, int hash4) =>
        CombineHashCodes(CombineHashCodes(hash1, hash2), CombineHashCodes(hash3, hash4));

    public static int CombineHashCodes(params ReadOnlySpan<int> hashes)
    {
        if (hashes.IsEmpty)
        {
            return 0;
        }

        int hash = hashes[0];
        for (int i = 1; i < hashes.Length; ++i)
        {
            hash = CombineHashCodes(hash, hashes[i]);
        }

        return hash;
    }
}
