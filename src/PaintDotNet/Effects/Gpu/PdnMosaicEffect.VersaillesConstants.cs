/*
 * Declares the Versailles packer's constants: a period of six cells and a maximum sample reach of
 * 1.5 cells.
 */
namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private static partial class VersaillesPacker
    {
        public const int PeriodCells = 6;
        public const float MaxSampleCells = 1.5f;
    }
}
