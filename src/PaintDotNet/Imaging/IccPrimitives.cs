/*
 * Helpers for big-endian ICC binary fields: four-character signatures, s15Fixed16 fixed-point
 * numbers and 4-byte alignment.
 */
using System;
using System.Buffers.Binary;

namespace PaintDotNet.Imaging;

internal static class IccPrimitives
{
    /// <summary>
    /// Packs the four characters big-endian into one uint, with the first character in the top
    /// byte, matching signatures read with ReadUInt32BigEndian.
    /// </summary>
    public static uint Sig(string fourCC) => 
        ((uint) fourCC[0] << 24) |
        ((uint) fourCC[1] << 16) |
        ((uint) fourCC[2] <<  8) |
         fourCC[3];

    /// <summary>
    /// A signed 32-bit value with 16 fractional bits; for example, 0x00018000 reads as 1.5.
    /// </summary>
    public static double ReadS15Fixed16(ReadOnlySpan<byte> span) =>
        BinaryPrimitives.ReadInt32BigEndian(span) / 65536.0;

    public static bool FourCcEquals(
        ReadOnlySpan<byte> bytes,
        int offset,
        string fourCc)
    {
        // An out-of-range offset returns false instead of letting Slice throw.
        var offsetIsValid = offset >= 0 &&
                            offset <= bytes.Length - 4;
        
        return offsetIsValid &&
               BinaryPrimitives.ReadUInt32BigEndian(bytes.Slice(offset, 4)) == Sig(fourCc);

    }

    public static void WriteS15Fixed16(Span<byte> span, double value)
    {
        // Rounds to the nearest 1/65536 and clamps to the int range, so large inputs saturate
        // instead of wrapping.
        var intValue = (int) Math.Clamp(
            Math.Round(value * 65536.0),
            int.MinValue,
            int.MaxValue);
        
        BinaryPrimitives.WriteInt32BigEndian(span, intValue);
    }

    /// <summary>
    /// Rounds up to the next multiple of 4: 5 becomes 8, and 8 stays 8.
    /// </summary>
    public static int Align4(int value) => (value + 3) & ~3;
}
