/*
 * Declares the public property surface of AffineTransform2DEffect3 and links it to Impl through
 * CreateImpl. Each accessor is bound by a fixed positional index from 0 to 7, with the image input
 * at input index 0. The static specs supply defaults and, for the two sharpness values, a 0 to 1
 * range. The properties after index 3 are marked internal and tune how mipmaps are produced.
 */
#nullable enable

using PaintDotNet.Collections;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect3
{

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec interpolationModeSpec = new EffectPropertyValueSpec(AffineTransform2DInterpolationMode2.Linear);
        private static readonly EffectPropertyValueSpec borderModeSpec = new EffectPropertyValueSpec(PaintDotNet.Direct2D1.BorderMode.Soft);

        /// <summary>
        /// Sharpness accepts values from 0 to 1 inclusive and defaults to 0.
        /// </summary>
        private static readonly EffectPropertyValueSpec sharpnessSpec = new EffectPropertyValueSpec(
            defaultValue: 0.0f,
            minValue: 0.0f,
            maxValue: 1.0f);

        // Internal
        private static readonly EffectPropertyValueSpec mipmapInterpolationModeSpec = new EffectPropertyValueSpec(AffineTransform2DInterpolationMode2.Linear);

        private static readonly EffectPropertyValueSpec mipmapSharpnessSpec = new EffectPropertyValueSpec(
            defaultValue: 0.0f,
            minValue: 0.0f,
            maxValue: 1.0f);

        private static readonly EffectPropertyValueSpec cachedMipmapsSpec = new EffectPropertyValueSpec(defaultValue: true);

        /// <summary>
        /// The effect infrastructure calls this to get the worker that reads these properties.
        /// </summary>
        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Indices 0 to 7 are positional, so reordering them would bind every accessor to the wrong
        /// property slot.
        /// </summary>
        public EffectPropertyAccessor<AffineTransform2DInterpolationMode2> InterpolationMode => CreateEnumPropertyAccessor<AffineTransform2DInterpolationMode2>(0, interpolationModeSpec);
        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1, borderModeSpec);
        /// <summary>
        /// The matrix is stored as a raw blob with no value spec, so its identity default is set in
        /// Impl.OnInitialize.
        /// </summary>
        public EffectPropertyAccessor<Matrix3x2Double> TransformMatrix => CreateValueAsBlobPropertyAccessor<Matrix3x2Double>(2);
        public EffectPropertyAccessor<float> Sharpness => CreateFloatPropertyAccessor(3, sharpnessSpec);

        // Internal
        public EffectPropertyAccessor<double> MipmapDivisor => CreateValueAsBlobPropertyAccessor<double>(4);
        /// <summary>
        /// This is the mipmap counterpart of InterpolationMode and keeps its own separate spec.
        /// </summary>
        public EffectPropertyAccessor<AffineTransform2DInterpolationMode2> MipmapInterpolatonMode => CreateEnumPropertyAccessor<AffineTransform2DInterpolationMode2>(5, mipmapInterpolationModeSpec);
        public EffectPropertyAccessor<float> MipmapSharpness => CreateFloatPropertyAccessor(6, mipmapSharpnessSpec);
        /// <summary>
        /// Defaults to true through cachedMipmapsSpec, and Impl.OnInitialize also sets it.
        /// </summary>
        public EffectPropertyAccessor<bool> CachedMipmaps => CreateBooleanPropertyAccessor(7, cachedMipmapsSpec);
    }
}
