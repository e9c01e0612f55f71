/*
 * Flag set of buffer precisions in which each precision owns one bit from 0x2 upward and aliases
 * reuse the same bits, so masks combine with OR: UInt8Normalized | Float32 = 0x22.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    internal enum BufferPrecisionMask
    {
        None = 0x00000000,
        UInt8Normalized = 0x00000002,
        UInt8NormalizedSrgb = 0x00000004,
        UInt16Normalized = 0x00000008,
        Float16 = 0x00000010,
        Float32 = 0x00000020,
        Unsigned8Bit = UInt8Normalized,
        Unsigned16Bit = UInt16Normalized,
        Float16Bit = Float16,
        Float32Bit = Float32,
    }
}
