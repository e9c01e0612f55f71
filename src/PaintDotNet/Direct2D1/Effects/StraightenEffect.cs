namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's straighten effect: rotates the image by an angle of -45 to 45 degrees, and with
/// MaintainSize scales it so that no transparent corner shows.
/// </summary>
public sealed class StraightenEffect
    : DeviceEffect<StraightenEffect.Props>
{
    public StraightenEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Indices 0 to 2 are D2D1_STRAIGHTEN_PROP_ANGLE, _MAINTAIN_SIZE and _SCALE_MODE.
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Straighten;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(0);

        public EffectPropertyAccessor<bool> MaintainSize => CreateBooleanPropertyAccessor(1);

        public EffectPropertyAccessor<StraightenScaleMode> ScaleMode => CreateEnumPropertyAccessor<StraightenScaleMode>(2);
    }
}
