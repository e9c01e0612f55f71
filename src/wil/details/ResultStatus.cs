/*
 * Mirrors a native C++ structure with a fixed 12-byte size for interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace wil.details
{
    /// <summary>
    /// Size = 12 reserves 12 bytes even though only one 4-byte field is declared.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ResultStatus
    {
        private int hod;
    }
}
