namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's composite effect: layers any number of sources over the destination in input 0,
/// with one composite mode (source-over by default).
/// </summary>
public sealed class CompositeEffect
    : DeviceEffect<CompositeEffect.Props>
{
    public CompositeEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Composites one source over the destination.
    /// </summary>
    public CompositeEffect(
        IDeviceEffectFactory factory,
        IDeviceImage? destination,
        IDeviceImage? source,
        CompositeMode mode = CompositeMode.SourceOver)
        : this(factory)
    {
        this.InputCount = 2;
        this.Properties.Destination.Set(destination);
        this.Properties.Sources[0].Set(source);
        this.Properties.Mode.SetValue(in mode);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Composite;

        public EffectInputAccessor Destination => CreateInputAccessor(0);

        /// <summary>
        /// The sources, in inputs 1 and up; its Count sets the effect's input count.
        /// </summary>
        public CompositeEffectSourceInputListAccessor Sources => new(this.Factory!, this.Storage);

        public EffectPropertyAccessor<CompositeMode> Mode => CreateEnumPropertyAccessor<CompositeMode>(0);
    }
}
