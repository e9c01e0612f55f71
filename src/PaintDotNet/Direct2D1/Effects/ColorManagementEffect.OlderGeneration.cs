/*
 * Wraps the effect identified by EffectIDs.ColorManagement. It has one input, source and
 * destination color contexts each paired with a rendering intent, plus an alpha mode and a quality
 * setting, all set through typed accessors.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ColorManagementEffect
        : Direct2DEffect<ColorManagementEffect.Props>
    {
        public ColorManagementEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.ColorManagement;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Color contexts are object-reference properties at indices 0 and 2. Each is followed
            /// at the next index (1 and 3) by its rendering intent.
            /// </summary>
            public EffectPropertyAccessor<IColorContext> SourceColorContext => CreatePropertyAccessor(0, ColorContextPropertyConverter.Instance);

            public EffectPropertyAccessor<ColorManagementRenderingIntent> SourceRenderingIntent => CreateEnumPropertyAccessor<ColorManagementRenderingIntent>(1);

            public EffectPropertyAccessor<IColorContext> DestinationColorContext => CreatePropertyAccessor(2, ColorContextPropertyConverter.Instance);

            public EffectPropertyAccessor<ColorManagementRenderingIntent> DestinationRenderingIntent => CreateEnumPropertyAccessor<ColorManagementRenderingIntent>(3);

            /// <summary>
            /// Indices 4 and 5 end the list. Enum-typed properties go through
            /// CreateEnumPropertyAccessor instead of a named converter instance.
            /// </summary>
            public EffectPropertyAccessor<ColorManagementAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ColorManagementAlphaMode>(4);

            public EffectPropertyAccessor<ColorManagementQuality> Quality => CreateEnumPropertyAccessor<ColorManagementQuality>(5);
        }
    }
}
