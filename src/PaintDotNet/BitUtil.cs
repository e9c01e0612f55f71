using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet;

/// <summary>
/// Helpers here avoid branches by working with masks that are either all zero bits or all one bits.
/// </summary>
internal static class BitUtil
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint AndNot(uint a, uint b)
    {
        // Both paths compute ~a & b; the first operand is the one negated.
        if (Bmi1.IsSupported)
        {
            return Bmi1.AndNot(a, b);
        }
        else
        {
            // ~a & b
            return ~a & b;
        }
    }

    /// <summary>
    /// Any selector other than 0 or 1 yields a mask that is neither all zeros nor all ones.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint GetSelectorMaskUInt32FromLowestBit(uint selector)
    {
        // Given 'selector' is 0 or 1, yields either 0 (all 0 bits) or ~0 (all 1 bits):
        // (-selector), i.e. (~selector + 1)
        return (uint)(-(int)selector);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Select(uint selectorMask, float a, float b)
    {
        // Given 'selectorMask' is either 0 (all 0 bits) or ~0 (all 1 bits):
        // Return: selectorMask == 0
        //             ? b
        //             : a;
        uint aBits = selectorMask & Unsafe.BitCast<float, uint>(a);
        // The mask goes first so that b's bits survive exactly where the mask is zero.
        uint bBits = AndNot(selectorMask, Unsafe.BitCast<float, uint>(b));
        uint resultBits = aBits | bBits;
        return Unsafe.BitCast<uint, float>(resultBits);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static byte ToBitwiseMask8(bool x)
	{
		// A bool of true (1) gives ~0 = 0xFF, and false (0) gives ~(-1) = 0x00.
		return (byte)~(Unsafe.BitCast<bool, byte>(x) - 1);
	}
}
