namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An unsigned 32-bit property, copied as it lies in memory.
/// </summary>
internal sealed class UInt32PropertyConverter
    : BlitValuePropertyConverter<uint>
{
    public static EffectPropertyConverter<uint> Instance => instance;

    private static readonly UInt32PropertyConverter instance = new();

    private UInt32PropertyConverter()
        : base(DeviceEffectPropertyType.UInt32)
    {
    }
}
