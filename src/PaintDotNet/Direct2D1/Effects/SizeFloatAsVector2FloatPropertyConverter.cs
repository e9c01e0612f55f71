using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Copies the size's bytes straight into a two-float vector (width, height), so its layout must
/// match two floats.
/// </summary>
internal sealed class SizeFloatAsVector2FloatPropertyConverter
    : BlitValuePropertyConverter<SizeFloat>
{
    public static EffectPropertyConverter<SizeFloat> Instance => instance;

    private static readonly SizeFloatAsVector2FloatPropertyConverter instance = new();

    private SizeFloatAsVector2FloatPropertyConverter()
        : base(DeviceEffectPropertyType.Vector2)
    {
    }
}
