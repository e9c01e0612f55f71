/*
 * Holds an inclusive range of Unicode code points, from First through Last. Its layout must match
 * DWRITE_UNICODE_RANGE in size, and the static constructor checks this. Equality and hashing
 * compare both bounds.
 */
using PaintDotNet.Diagnostics;
using DWRITE_UNICODE_RANGE = TerraFX.Interop.DirectX.DWRITE_UNICODE_RANGE;

namespace PaintDotNet.DirectWrite;

internal readonly struct UnicodeRange
    : IEquatable<UnicodeRange>
{
    private readonly uint first;
    private readonly uint last;

    /// <summary>
    /// 1114111 is U+10FFFF, the highest Unicode code point, so this range covers every code point.
    /// </summary>
    public static UnicodeRange All => new(0, 1114111);

    static unsafe UnicodeRange()
    {
        // Runs once, before the type is first used, and fails there if the two layouts ever differ
        // in size.
        Validate.IsTrue(sizeof(UnicodeRange) == sizeof(DWRITE_UNICODE_RANGE));
    }

    public uint First => first;

    public uint Last => last;

    public UnicodeRange(uint first, uint last)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(first);
        // Equal bounds are allowed and describe a single code point. A last below first, such as
        // (0x41, 0x40), throws.
        ArgumentOutOfRangeException.ThrowIfLessThan(last, first);

        this.first = first;
        this.last = last;
    }

    public bool Equals(UnicodeRange other)
    {
        return first == other.first
            && last == other.last;
    }

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(UnicodeRange a, UnicodeRange b) => a.Equals(b);

    public static bool operator !=(UnicodeRange a, UnicodeRange b) => !(a == b);

    public override int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            (int)first,
            (int)last);
    }
}
