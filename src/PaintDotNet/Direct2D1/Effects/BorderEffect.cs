namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's border effect: extends its input past its edges by clamping, wrapping or mirroring,
/// each axis on its own.
/// </summary>
public sealed class BorderEffect
    : DeviceEffect<BorderEffect.Props>
{
    public BorderEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public BorderEffect(IDeviceEffectFactory factory, IDeviceImage? input, BorderEdgeMode edgeModeX, BorderEdgeMode edgeModeY)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.EdgeModeX.SetValue(in edgeModeX);
        this.Properties.EdgeModeY.SetValue(in edgeModeY);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Border;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The horizontal and vertical edge modes are properties 0 and 1 of the built-in effect.
        /// </summary>
        public EffectPropertyAccessor<BorderEdgeMode> EdgeModeX => CreateEnumPropertyAccessor<BorderEdgeMode>(0);
        public EffectPropertyAccessor<BorderEdgeMode> EdgeModeY => CreateEnumPropertyAccessor<BorderEdgeMode>(1);
    }
}
