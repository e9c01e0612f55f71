/*
 * Defines logical equality for ICC profile bytes: two profiles count as equal when they have the
 * same length and match everywhere except bytes 24–35 and 84–99. The byte comparison, the 32-bit
 * hash and the 128-bit hash all walk the same logicalEqualityRanges, so logically equal profiles
 * produce equal hashes. Every method that takes profile bytes first rejects input shorter than 128
 * bytes.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Imaging;

internal static class ColorProfileHelpers
{
    // This is 128, which is the minimum size of an ICC color profile
    public const int MinByteLength = 128;

    /// <summary>
    /// For example, 127 yields false and 128 yields true; there is no upper bound.
    /// </summary>
    public static bool CheckLength(int length)
    {
        return length >= MinByteLength;
    }

    public static void VerifyLength(int length)
    {
        if (!CheckLength(length))
        {
            throw new ArgumentOutOfRangeException($"profile must be at least {MinByteLength} bytes in size");
        }
    }

    /// <summary>
    /// End indexes are exclusive. The open range 100.. needs at least 100 bytes, which the 128-byte
    /// minimum guarantees, so slicing never throws after VerifyLength.
    /// </summary>
    private static readonly Range[] logicalEqualityRanges =
    [
        0..24,
        36..84,
        100..
    ];

    public static void AddLogicalBytesToHash(ref HashCode hashCode, ReadOnlySpan<byte> profile)
    {
        VerifyLength(profile.Length);

        foreach (Range logicalEqualityRange in logicalEqualityRanges)
        {
            hashCode.AddBytes(profile[logicalEqualityRange]);
        }
    }

    public static unsafe bool AreProfileBytesLogicallyEqual(
        ReadOnlySpan<byte> profile1,
        ReadOnlySpan<byte> profile2)
    {
        VerifyLength(profile1.Length);
        VerifyLength(profile2.Length);

        // This is an early exit; the open-ended last range would also differ in length.
        if (profile1.Length != profile2.Length)
        {
            return false;
        }

        fixed (byte* pProfile1 = profile1)
        fixed (byte* pProfile2 = profile2)
        {
            // Equal lengths and the same start address mean the same memory, so the range scan can
            // be skipped. Both spans hold at least 128 bytes, so neither pointer is null.
            if (pProfile1 == pProfile2)
            {
                return true;
            }
        }

        foreach (Range range in logicalEqualityRanges)
        {
            ReadOnlySpan<byte> profile1Slice = profile1[range];
            ReadOnlySpan<byte> profile2Slice = profile2[range];

            if (!profile1Slice.SequenceEqual(profile2Slice))
            {
                return false;
            }
        }

        return true;
    }

    public static int CreateLogicalHashCode(this ReadOnlySpan<byte> profile)
    {
        VerifyLength(profile.Length);

        // The event name is formatted only while tracing is on, so untraced calls skip building
        // the string.
        using var sysEvent = Systrace.BeginEvent(Systrace.IsTracing ? $"{nameof(ColorProfileHelpers)}::{nameof(CreateLogicalHashCode)}(length={profile.Length})" : string.Empty);
        return HashCodeUtil.CreateHashCode(profile, logicalEqualityRanges);
    }

    public static ColorProfileBigHash CreateLogicalBigHash(this ReadOnlySpan<byte> profile)
    {
        VerifyLength(profile.Length);

        using var sysEvent = Systrace.BeginEvent(Systrace.IsTracing ? $"{nameof(ColorProfileHelpers)}::{nameof(CreateLogicalBigHash)}(length={profile.Length})" : string.Empty);
        return HashCodeUtil.CreateBlake2bHash<ColorProfileBigHash>(profile, logicalEqualityRanges);
    }
}
