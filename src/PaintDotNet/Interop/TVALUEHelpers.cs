/*
 * Checks at run time that an unmanaged type argument is exactly pointer-sized and throws
 * InternalErrorException otherwise; in a 64-bit process an 8-byte struct passes and a 4-byte one
 * throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Unicode;

namespace PaintDotNet.Interop;
internal unsafe static class TVALUEHelpers
{
    public static void ValidateSize<TVALUE>() where TVALUE: unmanaged
    {
        if (sizeof(TVALUE) != sizeof(nint))
        {
            throw new InternalErrorException($"sizeof({nameof(TVALUE)}) = {sizeof(TVALUE)} must equal sizeof({nameof(IntPtr)}) = {sizeof(nint)}");
        }
    }
}
