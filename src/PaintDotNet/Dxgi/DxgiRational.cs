/*
 * Plain numerator and denominator pair; nothing checks for a zero denominator or reduces the
 * fraction.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Dxgi;

internal struct DxgiRational
{
    public uint Numerator { get; set; }

    public uint Denominator { get; set; }

    public DxgiRational(uint numerator, uint denominator)
    {
        Numerator = numerator;
        Denominator = denominator;
    }
}
