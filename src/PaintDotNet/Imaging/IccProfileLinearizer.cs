/*
 * TryLinearizeTrc reads an RGB profile's tag table through IccTagTable and replaces all three TRC
 * tags with one shared identity curve. When the XYZ colorants form a well-conditioned matrix, it
 * also writes mpet D2B0 and B2D0 tags that hold that matrix and its inverse, replacing existing
 * ones or adding them. The mluc description gets a suffix, a cicp tag is marked linear, and every
 * other tag is copied byte for byte. Offsets are assigned in one pass; then the header, table and
 * data are written into a new array, and the MD5 profile ID is computed last.
 */
using PaintDotNet.Rendering;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace PaintDotNet.Imaging;

/// <summary>
/// Transforms an ICC RGB display profile so that its TRC tags and transform tags describe a linear (gamma-1.0) color space,
/// while leaving pixel colors unchanged.
/// </summary>
internal static class IccProfileLinearizer
{
    /// <summary>
    /// These are byte offsets into the 128-byte ICC header.
    /// </summary>
    private const int HeaderSize = 128;
    private const int ProfileSizeOffset = 0;
    private const int ProfileVersionOffset = 8;
    private const int ProfileFlagsOffset = 44;
    private const int RenderingIntentOffset = 64;
    private const int ProfileIDOffset = 84;
    private const int ProfileIDSize = 16;

    private const uint SigRedTRC = 0x7254_5243;  // "rTRC"
    private const uint SigGreenTRC = 0x6754_5243;  // "gTRC"
    private const uint SigBlueTRC = 0x6254_5243;  // "bTRC"
    private const uint SigDesc = 0x6465_7363;  // "desc"
    private const uint SigDToB0 = 0x4432_4230;  // "D2B0"
    private const uint SigBToD0 = 0x4232_4430;  // "B2D0"
    private const uint SigCicp = 0x6369_6370;  // "cicp"
    private const uint TypeMluc = 0x6D6C_7563;  // "mluc"
    private const uint TypeMpet = 0x6D70_6574;  // "mpet"
    private const uint TypeMatf = 0x6D61_7466;  // "matf"

    /// <summary>
    /// The header version is raised to this value when mpet tags are written and the source
    /// declares an older one; for example, 0x02100000 becomes 0x04000000.
    /// </summary>
    private const uint MinMpetVersion = 0x0400_0000;  // ICC v4.0

    private const string LinearSuffix = " (linear)";

    /// <summary>
    /// A curv tag with zero entries is the identity curve; one copy of these 12 bytes backs all
    /// three TRC entries.
    /// </summary>
    private static ReadOnlySpan<byte> LinearCurv => new byte[]
    {
        (byte)'c', (byte)'u', (byte)'r', (byte)'v',  // type signature
        0, 0, 0, 0,                                  // reserved
        0, 0, 0, 0                                   // count == 0, means gamma == 1.0
    };

    /// <summary>
    /// Returns a linearized copy of <paramref name="profile"/>, or <see langword="null"/> if the profile
    /// does not describe a linearizable RGB display color space.
    /// </summary>
    public static byte[]? TryLinearizeTrc(ReadOnlySpan<byte> profile)
    {
        if (!IccTagTable.TryReadHeader(profile, out int tagCount, out int tagTableLimit) || tagCount == 0)
        {
            return null;
        }

        // The whole table is read first because the presence flags decide the output entry count
        // before any offset is chosen.
        var entries = new (uint sig, int offset, int size)[tagCount];
        bool hasRTRC = false, hasGTRC = false, hasBTRC = false;
        bool hasD2B0 = false, hasB2D0 = false;

        for (int i = 0; i < tagCount; ++i)
        {
            if (!IccTagTable.TryReadEntry(profile, i, tagTableLimit, out uint sig, out int offset, out int size))
            {
                return null;
            }

            entries[i] = (sig, offset, size);
            hasRTRC |= sig == SigRedTRC;
            hasGTRC |= sig == SigGreenTRC;
            hasBTRC |= sig == SigBlueTRC;
            hasD2B0 |= sig == SigDToB0;
            hasB2D0 |= sig == SigBToD0;
        }

        // All three TRC tags must exist; otherwise nothing is rewritten.
        if (!hasRTRC || !hasGTRC || !hasBTRC)
        {
            return null;
        }

        byte[]? linearMatrixD2B = null;
        byte[]? linearMatrixB2D = null;

        // The colorant columns map linear RGB to XYZ, so D2B0 gets that matrix and B2D0 its
        // inverse. If the colorants are missing or the matrix is ill-conditioned, both stay null,
        // and any source D2B0 or B2D0 is then copied unchanged.
        if (IccProfileReader.TryReadXyzColorants(profile) is { } xyzColorants)
        {
            Matrix3x3Double colorants = Matrix3x3Double.FromColumns(xyzColorants.Item1, xyzColorants.Item2, xyzColorants.Item3);

            if (colorants.IsWellConditioned)
            {
                Matrix3x3Double inverse = colorants.Inverse;
                linearMatrixD2B = BuildMatrixMpet(in colorants);
                linearMatrixB2D = BuildMatrixMpet(in inverse);
            }
        }

        // Both matrices are either set or null together, so only one is tested; each transform tag
        // missing from the source adds one entry.
        int extraTags = 0;

        if (linearMatrixD2B is not null)
        {
            extraTags += hasD2B0 ? 0 : 1;
            extraTags += hasB2D0 ? 0 : 1;
        }

        // outputCount equals the final number of outputOrder entries, because each source tag
        // yields exactly one entry and each added transform one more. For example, 10 source tags
        // plus 2 added give a table ending at 132 + 12 × 12 = 276.
        int outputCount = checked(tagCount + extraTags);
        long tableEndEstimate = HeaderSize + 4 + (long)outputCount * 12;

        byte[] trcData = LinearCurv.ToArray();
        var outputOrder = new List<(uint sig, int offset, int size)>(outputCount);
        // Each placement either carries new bytes, with data set and sourceOffset -1, or names a
        // source offset to copy from, with data null.
        var contentPlacements = new List<(int offset, int szie, int sourceOffset, byte[]? data)>();
        // Maps a source (offset, size) to its output offset, so tags that shared data in the
        // source still share it in the output.
        var sourceToOutput = new Dictionary<(int offset, int size), int>();

        int trcOffset = -1;
        int nextOffset = IccPrimitives.Align4((int)tableEndEstimate);

        for (int i = 0; i < tagCount; ++i)
        {
            (uint sig, int offset, int size) = entries[i];

            // Three of our tags can map to the same output tag
            if (sig is SigRedTRC or SigGreenTRC or SigBlueTRC)
            {
                // The identity curve is placed the first time any TRC signature appears. Later TRC
                // entries reuse trcOffset, even when the source had three separate curves.
                if (trcOffset < 0)
                {
                    trcOffset = nextOffset;
                    contentPlacements.Add((nextOffset, trcData.Length, -1, trcData));
                    nextOffset = IccPrimitives.Align4(nextOffset + trcData.Length);
                }

                outputOrder.Add((sig, trcOffset, trcData.Length));
            }
            else if (sig == SigDesc)
            {
                // Only mluc descriptions are renamed; any other type, or a malformed mluc, falls
                // back to copying the source bytes.
                byte[]? renamed = TryAppendLinearSuffix(profile.Slice(offset, size));

                if (renamed is not null)
                {
                    contentPlacements.Add((nextOffset, renamed.Length, -1, renamed));
                    outputOrder.Add((sig, nextOffset, renamed.Length));
                    nextOffset = IccPrimitives.Align4(nextOffset + renamed.Length);
                }
                else
                {
                    GetOrAddPlacement((sig, offset, size));
                }
            }
            else if (sig == SigDToB0 && linearMatrixD2B is not null)
            {
                contentPlacements.Add((nextOffset, linearMatrixD2B.Length, -1, linearMatrixD2B));
                outputOrder.Add((sig, nextOffset, linearMatrixD2B.Length));
                nextOffset = IccPrimitives.Align4(nextOffset + linearMatrixD2B.Length);
            }
            else if (sig == SigBToD0 && linearMatrixB2D is not null)
            {
                contentPlacements.Add((nextOffset, linearMatrixB2D.Length, -1, linearMatrixB2D));
                outputOrder.Add((sig, nextOffset, linearMatrixB2D.Length));
                nextOffset = IccPrimitives.Align4(nextOffset + linearMatrixB2D.Length);
            }
            else if (sig == SigCicp)
            {
                // A cicp tag that is too short or has the wrong type signature comes back null.
                byte[]? rewritten = RewriteCicpTransferToLinear(profile.Slice(offset, size));

                if (rewritten is not null)
                {
                    contentPlacements.Add((nextOffset, rewritten.Length, -1, rewritten));
                    outputOrder.Add((sig, nextOffset, rewritten.Length));
                    nextOffset = IccPrimitives.Align4(nextOffset + rewritten.Length);
                }
                else
                {
                    // Don't modify the CICP tag; instead just refer to the source profile's tag.
                    GetOrAddPlacement((sig, offset, size));
                }
            }
            else
            {
                // We are unmodified; refer to the source profile's tag.
                GetOrAddPlacement((sig, offset, size));
            }

            // This local function captures nextOffset, so it advances the same running offset as
            // the branches above.
            void GetOrAddPlacement((uint sig, int offset, int size) tag)
            {
                // A single lookup both finds an earlier placement and reserves a slot for a new
                // one; the returned ref is then filled with the new offset.
                ref int existingOffset = ref System.Runtime.InteropServices.CollectionsMarshal.GetValueRefOrAddDefault(
                    sourceToOutput, (tag.offset, tag.size), out bool exists);

                if (!exists)
                {
                    existingOffset = nextOffset;
                    contentPlacements.Add((nextOffset, tag.size, tag.offset, null));
                    nextOffset = IccPrimitives.Align4(nextOffset + tag.size);
                }

                outputOrder.Add((tag.sig, existingOffset, tag.size));
            }
        }

        // Transforms missing from the source are appended after all source tags, so their table
        // entries come last, in the same order as their data.
        if (linearMatrixD2B is not null && !hasD2B0)
        {
            contentPlacements.Add((nextOffset, linearMatrixD2B.Length, -1, linearMatrixD2B));
            outputOrder.Add((SigDToB0, nextOffset, linearMatrixD2B.Length));
            nextOffset = IccPrimitives.Align4(nextOffset + linearMatrixD2B.Length);
        }

        if (linearMatrixB2D is not null && !hasB2D0)
        {
            contentPlacements.Add((nextOffset, linearMatrixB2D.Length, -1, linearMatrixB2D));
            outputOrder.Add((SigBToD0, nextOffset, linearMatrixB2D.Length));
            nextOffset = IccPrimitives.Align4(nextOffset + linearMatrixB2D.Length);
        }

        int totalSize = nextOffset;
        byte[] output = new byte[totalSize];
        Span<byte> dst = output;

        // The source header is copied whole; only size, version and profile ID are overwritten
        // afterwards.
        profile.Slice(0, HeaderSize).CopyTo(dst);

        BinaryPrimitives.WriteUInt32BigEndian(dst[ProfileSizeOffset..], (uint)totalSize);

        // mpet tags need a version 4 header, so an older declared version is raised; newer
        // versions are kept.
        if (linearMatrixD2B is not null &&
            BinaryPrimitives.ReadUInt32BigEndian(dst[ProfileVersionOffset..]) < MinMpetVersion)
        {
            BinaryPrimitives.WriteUInt32BigEndian(dst[ProfileVersionOffset..], MinMpetVersion);
        }

        BinaryPrimitives.WriteUInt32BigEndian(dst[HeaderSize..], (uint)outputCount);

        for (int i = 0; i < outputOrder.Count; ++i)
        {
            (uint sig, int offset, int size) = outputOrder[i];
            int entryOffset = HeaderSize + 4 + i * 12;

            BinaryPrimitives.WriteUInt32BigEndian(dst[entryOffset..], sig);
            BinaryPrimitives.WriteUInt32BigEndian(dst[(entryOffset + 4)..], (uint)offset);
            BinaryPrimitives.WriteUInt32BigEndian(dst[(entryOffset + 8)..], (uint)size);
        }

        // Gaps left by 4-byte alignment stay zero because the output array starts zeroed.
        foreach (var (offset, size, sourceOffset, data) in contentPlacements)
        {
            if (data is not null)
            {
                data.AsSpan().CopyTo(dst.Slice(offset, size));
            }
            else
            {
                profile.Slice(sourceOffset, size).CopyTo(dst.Slice(offset, size));
            }
        }

        // This must run after every other byte is written, because the ID is a hash of the
        // finished profile.
        WriteProfileID(dst);

        return output;
    }

    /// <summary>
    /// Encodes an 84-byte mpet tag with one matf element. The 24-byte header holds 3 inputs, 3
    /// outputs, 1 element and a position entry pointing at offset 24 with length 60. The element
    /// stores nine big-endian float32 values in row-major order after its own 12-byte header. Its
    /// last 12 bytes, the offset vector, stay zero, and values are narrowed from double to float.
    /// </summary>
    private static byte[] BuildMatrixMpet(in Matrix3x3Double matrix)
    {
        const int size = ProfileIDOffset;

        byte[] output = new byte[size];
        Span<byte> dst = output;

        BinaryPrimitives.WriteUInt32BigEndian(dst, TypeMpet);
        BinaryPrimitives.WriteUInt16BigEndian(dst[8..], 3);
        BinaryPrimitives.WriteUInt16BigEndian(dst[10..], 3);
        BinaryPrimitives.WriteUInt32BigEndian(dst[12..], 1);
        BinaryPrimitives.WriteUInt32BigEndian(dst[16..], 24u);
        BinaryPrimitives.WriteUInt32BigEndian(dst[20..], 60u);

        Span<byte> matfData = dst[24..];
        BinaryPrimitives.WriteUInt32BigEndian(matfData, TypeMatf);
        BinaryPrimitives.WriteUInt16BigEndian(matfData[8..], 3);
        BinaryPrimitives.WriteUInt16BigEndian(matfData[10..], 3);

        unsafe
        {
            double* doubles = stackalloc double[9];

            doubles[0] = matrix.M11;
            doubles[1] = matrix.M12;
            doubles[2] = matrix.M13;
            doubles[3] = matrix.M21;
            doubles[4] = matrix.M22;
            doubles[5] = matrix.M23;
            doubles[6] = matrix.M31;
            doubles[7] = matrix.M32;
            doubles[8] = matrix.M33;

            ReadOnlySpan<double> allDoubles = new(doubles, 9);

            for (int i = 0; i < 9; ++i)
            {
                BinaryPrimitives.WriteSingleBigEndian(matfData[(12 + i * 4)..], (float)allDoubles[i]);
            }
        }
        
        return output;
    }

    /// <summary>
    /// Computes the ICC profile ID as the MD5 of the whole profile with the flags, rendering intent
    /// and ID fields zeroed. Flags and rendering intent are saved and restored, so only the ID
    /// field ends up changed.
    /// </summary>
    private static void WriteProfileID(Span<byte> profile)
    {
        Span<byte> flagsSlot = profile.Slice(ProfileFlagsOffset, 4);
        Span<byte> renderingIntentSlot = profile.Slice(RenderingIntentOffset, 4);
        Span<byte> profileIDSlot = profile.Slice(ProfileIDOffset, ProfileIDSize);

        Span<byte> flagsOriginal = stackalloc byte[4];
        Span<byte> renderingIntentOriginal = stackalloc byte[4];

        flagsSlot.CopyTo(flagsOriginal);
        renderingIntentSlot.CopyTo(renderingIntentOriginal);

        flagsSlot.Clear();
        renderingIntentSlot.Clear();
        profileIDSlot.Clear();

        Span<byte> id = stackalloc byte[ProfileIDSize];
        MD5.HashData(profile, id);

        flagsOriginal.CopyTo(flagsSlot);
        renderingIntentOriginal.CopyTo(renderingIntentSlot);
        id.CopyTo(profileIDSlot);
    }

    private static byte[]? TryAppendLinearSuffix(ReadOnlySpan<byte> descriptionTag)
    {
        // Input must hold at least the type signature and reserved bytes and be of type mluc;
        // anything else keeps the original description.
        if (descriptionTag.Length < 8 || BinaryPrimitives.ReadUInt32BigEndian(descriptionTag) != TypeMluc)
        {
            return null;
        }

        return TryAppendSuffixToMluc(descriptionTag, LinearSuffix);
    }

    /// <summary>
    /// Marks the cicpTag's Transfer Characteristics member as linear.
    /// </summary>
    private static byte[]? RewriteCicpTransferToLinear(ReadOnlySpan<byte> cicpTag)
    {
        // A cicp tag has its type signature, four reserved bytes and the colour fields starting at
        // offset 8; a shorter tag or another type is left alone.
        if (cicpTag.Length < 12 || BinaryPrimitives.ReadUInt32BigEndian(cicpTag) != SigCicp)
        {
            return null;
        }

        // Parsed values are reused with only the transfer member replaced. The whole source tag is
        // copied first, so bytes that WriteTo does not touch keep their source values.
        var cicp = new CicpColorSpace(cicpTag[8..])
        {
            TransferCharacteristics = CicpTransferCharacteristics.Linear
        };

        byte[] data = cicpTag.ToArray();
        cicp.WriteTo(data.AsSpan()[8..]);
        return data;
    }

    /// <summary>
    /// Rebuilds an mluc tag with the suffix appended to every record. One pass decodes the records
    /// and totals the new size; a second writes the records with the strings packed right after the
    /// record table. Records that shared a string in the source each get their own copy. Example:
    /// one record holding "sRGB" (8 bytes) becomes "sRGB (linear)" (26 bytes) at offset 28, for a
    /// 54-byte tag.
    /// </summary>
    private static byte[]? TryAppendSuffixToMluc(ReadOnlySpan<byte> tag, string suffix)
    {
        const int recordSize = 12;
        const int headerSize = 16;

        if (tag.Length < headerSize)
        {
            return null;
        }

        // Count and stride come from bytes 8 and 12, and the bounds check widens to 64 bits so a
        // huge count cannot wrap past it.
        uint recordCount = BinaryPrimitives.ReadUInt32BigEndian(tag[8..]);
        uint recordStride = BinaryPrimitives.ReadUInt32BigEndian(tag[12..]);

        // We don't support non-standard mluc tags because they require complex alignment and stride rules.
        if (recordCount == 0 || recordStride != recordSize || (long)((ulong)recordCount * recordStride + headerSize) > tag.Length)
        {
            return null;
        }

        var records = new (ushort language, ushort region, byte[] text)[recordCount];
        int stringsEnd = headerSize + (int)recordCount * recordSize;
        int totalSize = stringsEnd;

        for (int i = 0; i < recordCount; ++i)
        {
            int recordOffset = headerSize + i * recordSize;

            ushort language = BinaryPrimitives.ReadUInt16BigEndian(tag[recordOffset..]);
            ushort region = BinaryPrimitives.ReadUInt16BigEndian(tag[(recordOffset + 2)..]);
            long length = BinaryPrimitives.ReadUInt32BigEndian(tag[(recordOffset + 4)..]);
            long offset = BinaryPrimitives.ReadUInt32BigEndian(tag[(recordOffset + 8)..]);

            // Each text must be whole UTF-16 code units and lie inside the tag; offset and length
            // are read as long, so their sum cannot overflow.
            if ((length & 1) != 0 || offset + length > tag.Length)
            {
                return null;
            }

            string text = Encoding.BigEndianUnicode.GetString(tag.Slice((int)offset, (int)length)) + suffix;
            byte[] textBytes = Encoding.BigEndianUnicode.GetBytes(text);
            records[i] = (language, region, textBytes);
            // checked makes an oversized total throw instead of wrapping to a small or negative
            // size.
            totalSize = checked(totalSize + textBytes.Length);
        }

        byte[] data = new byte[totalSize];
        Span<byte> dst = data;

        BinaryPrimitives.WriteUInt32BigEndian(dst, TypeMluc);
        BinaryPrimitives.WriteUInt32BigEndian(dst[8..], recordCount);
        BinaryPrimitives.WriteUInt32BigEndian(dst[12..], recordStride);

        int nextStringOffset = stringsEnd;

        for (int i = 0; i < recordCount; ++i)
        {
            int recordOffset = headerSize + i * recordSize;
            byte[] textBytes = records[i].text;

            BinaryPrimitives.WriteUInt16BigEndian(dst[recordOffset..], records[i].language);
            BinaryPrimitives.WriteUInt16BigEndian(dst[(recordOffset + 2)..], records[i].region);
            BinaryPrimitives.WriteUInt32BigEndian(dst[(recordOffset + 4)..], (uint)textBytes.Length);
            BinaryPrimitives.WriteUInt32BigEndian(dst[(recordOffset + 8)..], (uint)nextStringOffset);
            textBytes.AsSpan().CopyTo(dst[nextStringOffset..]);

            nextStringOffset += textBytes.Length;
        }

        return data;
    }
}
