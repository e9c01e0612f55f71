using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's tile effect: repeats one rectangle of its input over the whole plane.
/// </summary>
public sealed class TileEffect
    : DeviceEffect<TileEffect.Props>
{
    public TileEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Tile;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<RectFloat> Rect => CreatePropertyAccessor(0, RectFloatAsVector4FloatPropertyConverter.Instance);
    }
}
