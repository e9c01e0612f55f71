/*
 * Checks at run time that an unmanaged type is exactly pointer-sized and throws
 * InternalErrorException if not; for example, int fails on a 64-bit process because 4 differs from
 * 8.
 */
using System;

namespace PaintDotNet.Interop
{
    internal static class TVALUEHelpers
    {
        public static unsafe void ValidateSize<TVALUE>()
            where TVALUE : unmanaged
        {
            if (sizeof(TVALUE) != sizeof(nint))
            {
                throw new InternalErrorException($"sizeof({nameof(TVALUE)}) = {sizeof(TVALUE)} must equal sizeof({nameof(IntPtr)}) = {sizeof(nint)}");
            }
        }
    }
}
