/*
 * Processor capability flags, one bit each and grouped by family: x86 SSE levels in bits 1 to 6,
 * AVX in 8 and 9, AVX-512 in 10 to 14, and Arm extensions from bit 20.
 */
using System;

namespace PaintDotNet.SystemLayer
{
    [Flags]
    internal enum ProcessorFeature
        : ulong
    {
        None = 0,

        SSE = 1UL << 1,
        SSE2 = 1UL << 2,
        SSE3 = 1UL << 3,
        SSSE3 = 1UL << 4,
        SSE4_1 = 1UL << 5,
        SSE4_2 = 1UL << 6,

        AVX = 1UL << 8,
        AVX2 = 1UL << 9,

        AVX512BW = 1UL << 10,
        AVX512CD = 1UL << 11,
        AVX512DQ = 1UL << 12,
        AVX512F = 1UL << 13,
        AVX512_VBMI = 1UL << 14,

        ArmNEON = 1UL << 20,
        ArmDP = 1UL << 21,
        ArmSHA1 = 1UL << 22,
        ArmSHA256 = 1UL << 23,
        ArmRDM = 1UL << 24,
        ArmCRC32 = 1UL << 25,
        ArmAES = 1UL << 26,
    }
}
