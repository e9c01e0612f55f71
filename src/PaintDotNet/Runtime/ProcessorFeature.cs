/*
 * Bit flags for CPU instruction-set extensions. The x86 features sit in low bits and the Arm
 * features start at bit 20, so a feature set is a bitwise OR of members.
 */
using System;

namespace PaintDotNet.Runtime
{
    [Flags]
    internal enum ProcessorFeature
        : ulong
    {
        None = 0,
        /// <summary>
        /// Bit 0 is unused, so x86 features start at bit 1.
        /// </summary>
        SSE = 1 << 1, // 2
        SSE2 = 1 << 2, // 4
        SSE3 = 1 << 3, // 8
        SSSE3 = 1 << 4, // 16
        SSE4_1 = 1 << 5, // 32
        SSE4_2 = 1 << 6, // 64
        /// <summary>
        /// Bit 7 is skipped.
        /// </summary>
        AVX = 1 << 8, // 256
        AVX2 = 1 << 9, // 512
        AVX512 = 1 << 10, // 1024
        AVX512_VMBI2 = 1 << 11, // 2048
        AVX10v1 = 1 << 12, // 4096
        AVX10v1_512 = 1 << 13, // 8192
        /// <summary>
        /// Bits 14 to 19 are unused.
        /// </summary>
        ArmNEON = 1 << 20, // 1048576
        ArmDP = 1 << 21, // 2097152
        ArmSHA1 = 1 << 22, // 4194304
        ArmSHA256 = 1 << 23, // 8388608
        ArmRDM = 1 << 24, // 16777216
        ArmCRC32 = 1 << 25, // 33554432
        ArmAES = 1 << 26, // 67108864
        ArmFP16 = 1 << 27, // 134217728
    }
}
