using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's flood effect: fills the (infinite) output with one premultiplied colour.
/// </summary>
public sealed class FloodEffect
    : DeviceEffect<FloodEffect.Props>
{
    public FloodEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Flood;

        /// <summary>
        /// The colour as the four floats (premultiplied R, G, B, A) the effect stores.
        /// </summary>
        public EffectPropertyAccessor<Vector4Float> Color => CreateVector4FloatPropertyAccessor(0);
    }
}
