/*
 * Provides the single int converter, tagged PropertyType.Int32, with value handling inherited from
 * BlitValuePropertyConverter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class Int32PropertyConverter
    : BlitValuePropertyConverter<int>
{
    private static readonly Int32PropertyConverter instance = new();
    public static EffectPropertyConverter<int> Instance => instance;

    private Int32PropertyConverter()
        : base(PropertyType.Int32)
    {
    }
}
