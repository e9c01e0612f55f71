/*
 * Wraps Direct2D's built-in colour management effect, found by its class ID in the built-in
 * catalogue, with typed accessors for its one input and six properties.
 */
namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's colour management effect: converts its input from the source colour context to the
/// destination one, with the given rendering intents, alpha mode and quality.
/// </summary>
public sealed class ColorManagementEffect
    : DeviceEffect<ColorManagementEffect.Props>
{
    /// <summary>
    /// Uses BuiltInEffectCatalog.Default because the effect is Direct2D's own rather than a custom
    /// one with an Impl.
    /// </summary>
    public ColorManagementEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Sets the input, both colour contexts, the alpha mode and the quality; the two rendering
    /// intents are not touched here.
    /// </summary>
    public ColorManagementEffect(
        IDeviceEffectFactory factory,
        IDeviceImage? source,
        IDeviceColorContext? sourceColorContext,
        IDeviceColorContext? destinationColorContext,
        ColorManagementAlphaMode alphaMode = ColorManagementAlphaMode.Premultiplied,
        ColorManagementQuality quality = ColorManagementQuality.Normal)
        : this(factory)
    {
        this.Properties.Source.Set(source);
        this.Properties.SourceColorContext.SetValue(sourceColorContext);
        this.Properties.DestinationColorContext.SetValue(destinationColorContext);
        this.Properties.AlphaMode.SetValue(alphaMode);
        this.Properties.Quality.SetValue(quality);
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        /// <summary>
        /// The class ID selects the built-in effect that these property indices belong to.
        /// </summary>
        protected override DeviceEffectID ClassID => DeviceEffectIDs.ColorManagement;

        public EffectInputAccessor Source => CreateInputAccessor(0);

        /// <summary>
        /// Indices 0 through 5 address the built-in effect's own properties, so each accessor must
        /// keep the index and value type that effect defines.
        /// </summary>
        public EffectPropertyAccessor<IDeviceColorContext?> SourceColorContext => CreateColorContextPropertyAccessor(0);

        public EffectPropertyAccessor<ColorManagementRenderingIntent> SourceRenderingIntent => CreateEnumPropertyAccessor<ColorManagementRenderingIntent>(1);

        public EffectPropertyAccessor<IDeviceColorContext?> DestinationColorContext => CreateColorContextPropertyAccessor(2);

        public EffectPropertyAccessor<ColorManagementRenderingIntent> DestinationRenderingIntent => CreateEnumPropertyAccessor<ColorManagementRenderingIntent>(3);

        public EffectPropertyAccessor<ColorManagementAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ColorManagementAlphaMode>(4);

        public EffectPropertyAccessor<ColorManagementQuality> Quality => CreateEnumPropertyAccessor<ColorManagementQuality>(5);
    }
}
