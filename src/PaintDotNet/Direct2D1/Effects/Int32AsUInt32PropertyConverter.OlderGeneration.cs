/*
 * Lets callers work with int values while the effect property is tagged PropertyType.UInt32; value
 * copying comes from the blit base.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Int32AsUInt32PropertyConverter
    : BlitValuePropertyConverter<int>
{
    private static readonly Int32AsUInt32PropertyConverter instance = new();
    public static EffectPropertyConverter<int> Instance => instance;

    private Int32AsUInt32PropertyConverter()
        : base(PropertyType.UInt32)
    {
    }
}
