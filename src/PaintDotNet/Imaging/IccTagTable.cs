/*
 * Finds tag data inside an ICC profile. The tag count sits at byte 128, and the tag table starts
 * at byte 132 as 12-byte entries. Each entry holds a big-endian signature, a data offset and a
 * data size. TryReadHeader has to succeed first, because the table end it returns is what
 * TryReadEntry uses to bound each entry. TryFindTag runs both and returns the first valid entry
 * whose signature matches. Bad or overflowing values give false with zeroed outputs instead of
 * throwing.
 */
using System.Buffers.Binary;

namespace PaintDotNet.Imaging;

internal static class IccTagTable
{
    public const int TagCountOffset = 128;
    public const int TagTableOffset = 132;
    public const int TagEntrySize = 12;

    public static bool TryReadHeader(
        ReadOnlySpan<byte> profile,
        out int tagCount,
        out int tableEnd)
    {
        // The count field takes bytes 128 to 131, so a profile of fewer than 132 bytes cannot even
        // hold it.
        if (profile.Length < TagTableOffset)
        {
            tagCount = 0;
            tableEnd = 0;
            return false;
        }

        uint tagCountU32 = BinaryPrimitives.ReadUInt32BigEndian(profile[TagCountOffset..]);
        // This is computed in long so that a count near uint.MaxValue cannot overflow. For
        // example, a count of 3 gives 132 + 36 = 168.
        long tableEndI64 = TagTableOffset + (long)tagCountU32 * TagEntrySize;

        if (tagCountU32 > int.MaxValue || tableEndI64 > profile.Length)
        {
            tagCount = 0;
            tableEnd = 0;
            return false;
        }

        tagCount = (int)tagCountU32;
        tableEnd = (int)tableEndI64;

        return true;
    }

    public static bool TryReadEntry(
        ReadOnlySpan<byte> profile,
        int index,
        int tableEnd,
        out uint signature,
        out int dataOffset,
        out int dataSize)
    {
        // Precondition: index is in [0, tagCount) from a successful TryReadHeader. Nothing checks
        // it here, so a larger index can read past the span and throw.
        int entryOffset = TagTableOffset + index * TagEntrySize;
        signature = BinaryPrimitives.ReadUInt32BigEndian(profile[entryOffset..]);
        uint dataOffsetU32 = BinaryPrimitives.ReadUInt32BigEndian(profile[(entryOffset + 4)..]);
        uint dataSizeU32 = BinaryPrimitives.ReadUInt32BigEndian(profile[(entryOffset + 8)..]);

        // This rejects data that starts inside the header or table, or that runs past the profile.
        // For example, with tableEnd 168 an offset of 160 fails. The sum is taken in long so it
        // cannot wrap.
        if (dataOffsetU32 > int.MaxValue ||
            dataSizeU32 > int.MaxValue ||
            dataOffsetU32 < (uint)tableEnd ||
            (long)dataOffsetU32 + dataSizeU32 > profile.Length)
        {
            dataOffset = 0;
            dataSize = 0;
            return false;
        }

        dataOffset = (int)dataOffsetU32;
        dataSize = (int)dataSizeU32;
        return true;
    }

    public static bool TryFindTag(
        ReadOnlySpan<byte> profile,
        uint signature,
        out int dataOffset,
        out int dataSize)
    {
        dataOffset = 0;
        dataSize = 0;

        if (!TryReadHeader(profile, out int tagCount, out int tableEnd))
        {
            return false;
        }

        for (int i = 0; i < tagCount; i++)
        {
            // Invalid entries are skipped and the search goes on. The first valid match wins, so
            // later duplicates are never seen.
            if (TryReadEntry(
                profile,
                i,
                tableEnd,
                out uint tagSignature,
                out int entryDataOffset,
                out int entryDataSize) &&
                tagSignature == signature)
            {
                dataOffset = entryDataOffset;
                dataSize = entryDataSize;
                return true;
            }
        }

        return false;
    }
}
