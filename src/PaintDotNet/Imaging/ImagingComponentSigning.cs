/*
 * Flags describing a component's signing and trust state.
 */
using System;

namespace PaintDotNet.Imaging;

[Flags]
public enum ImagingComponentSigning
{
    Signed = 0x1,
    Unsigned = 0x2,
    Safe = 0x4,
    Builtin = Safe,
    Untrusted = Unsigned,
    /// <summary>
    /// unchecked because 0x80000000 overflows int.
    /// </summary>
    Disabled = unchecked((int)0x80000000),
}
