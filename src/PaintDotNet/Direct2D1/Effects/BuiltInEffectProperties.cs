/*
 * Declares typed property sets for six built-in Direct2D effects. Each is a sealed effect wrapper
 * with a nested Props class. The wrapper's constructor hands the factory to Direct2DEffect<Props>,
 * which creates a fresh Props, asks the factory for the native effect named by Props.EffectID and
 * binds Props to that effect as storage. After that, every read of a Props member builds a new
 * accessor. The accessor reads or writes one native input or property by its index, converting
 * between the managed type and the stored form through the converter it names.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class DirectionalBlurEffect
        : Direct2DEffect<DirectionalBlurEffect.Props>
    {
        /// <summary>
        /// The native effect is created and bound during base construction, so Properties is usable
        /// as soon as this constructor returns.
        /// </summary>
        public DirectionalBlurEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            /// <summary>
            /// Selects which native effect the factory creates; the property indices below only
            /// mean something for this ID.
            /// </summary>
            internal override EffectID EffectID => EffectIDs.DirectionalBlur;

            /// <summary>
            /// Input indices and property indices are separate sequences, so Input at 0 and
            /// StandardDeviation at 0 address different slots.
            /// </summary>
            public EffectInputAccessor Input => this.CreateInputAccessor(0);
            /// <summary>
            /// The index must match the native effect's property order, since nothing here checks
            /// that an index and its converter belong together.
            /// </summary>
            public EffectPropertyAccessor<float> StandardDeviation => this.CreatePropertyAccessor(0, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> Angle => this.CreatePropertyAccessor(1, FloatPropertyConverter.Instance);
            /// <summary>
            /// Enum settings go through CreateEnumPropertyAccessor, which pairs the index with
            /// EnumPropertyConverter&lt;TEnum&gt;; TEnum must be an unmanaged enum.
            /// </summary>
            public EffectPropertyAccessor<DirectionalBlurOptimization> Optimization => this.CreateEnumPropertyAccessor<DirectionalBlurOptimization>(2);
            /// <summary>
            /// The property is named like its enum type; in the type-argument position the name
            /// still resolves to the enum.
            /// </summary>
            public EffectPropertyAccessor<BorderMode> BorderMode => this.CreateEnumPropertyAccessor<BorderMode>(3);
        }
    }

    internal sealed class DiscreteTransferEffect
        : Direct2DEffect<DiscreteTransferEffect.Props>
    {
        public DiscreteTransferEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.DiscreteTransfer;

            public EffectInputAccessor Input => this.CreateInputAccessor(0);
            /// <summary>
            /// Each channel's table is a list of floats passed as one blob through
            /// ReadOnlyListAsBlobPropertyConverter. Table and disable flag for a channel sit at
            /// adjacent indices: red 0-1, green 2-3, blue 4-5, alpha 6-7.
            /// </summary>
            public EffectPropertyAccessor<IReadOnlyList<float>> RedTable => CreatePropertyAccessor(0, ReadOnlyListAsBlobPropertyConverter<float>.Instance);
            public EffectPropertyAccessor<bool> RedDisable => CreatePropertyAccessor(1, BooleanPropertyConverter.Instance);
            public EffectPropertyAccessor<IReadOnlyList<float>> GreenTable => CreatePropertyAccessor(2, ReadOnlyListAsBlobPropertyConverter<float>.Instance);
            public EffectPropertyAccessor<bool> GreenDisable => CreatePropertyAccessor(3, BooleanPropertyConverter.Instance);
            public EffectPropertyAccessor<IReadOnlyList<float>> BlueTable => CreatePropertyAccessor(4, ReadOnlyListAsBlobPropertyConverter<float>.Instance);
            public EffectPropertyAccessor<bool> BlueDisable => CreatePropertyAccessor(5, BooleanPropertyConverter.Instance);
            public EffectPropertyAccessor<IReadOnlyList<float>> AlphaTable => CreatePropertyAccessor(6, ReadOnlyListAsBlobPropertyConverter<float>.Instance);
            public EffectPropertyAccessor<bool> AlphaDisable => CreatePropertyAccessor(7, BooleanPropertyConverter.Instance);
            /// <summary>
            /// ClampOutput follows the four channel pairs at index 8.
            /// </summary>
            public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor(8, BooleanPropertyConverter.Instance);
        }
    }

    internal sealed class DisplacementMapEffect
        : Direct2DEffect<DisplacementMapEffect.Props>
    {
        public DisplacementMapEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.DisplacementMap;

            public EffectInputAccessor Input => this.CreateInputAccessor(0);
            /// <summary>
            /// Displacement is the second input, at index 1; of the six effects here, only this one
            /// exposes two inputs.
            /// </summary>
            public EffectInputAccessor Displacement => this.CreateInputAccessor(1);
            public EffectPropertyAccessor<float> Scale => CreatePropertyAccessor(0, FloatPropertyConverter.Instance);
            /// <summary>
            /// The X and Y selectors share the ChannelSelector enum but are separate properties at
            /// indices 1 and 2.
            /// </summary>
            public EffectPropertyAccessor<ChannelSelector> XChannelSelect => CreateEnumPropertyAccessor<ChannelSelector>(1);
            public EffectPropertyAccessor<ChannelSelector> YChannelSelect => CreateEnumPropertyAccessor<ChannelSelector>(2);
        }
    }

    internal sealed class DistantDiffuseEffect
        : Direct2DEffect<DistantDiffuseEffect.Props>
    {
        public DistantDiffuseEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.DistantDiffuse;

            public EffectInputAccessor Input => this.CreateInputAccessor(0);
            public EffectPropertyAccessor<float> Azimuth => this.CreatePropertyAccessor(0, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> Elevation => this.CreatePropertyAccessor(1, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> DiffuseConstant => this.CreatePropertyAccessor(2, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> SurfaceScale => this.CreatePropertyAccessor(3, FloatPropertyConverter.Instance);
            /// <summary>
            /// Color is stored as a three-float vector through
            /// ColorRgb96FloatAsVector3FloatPropertyConverter, and KernelUnitLength as a two-float
            /// vector.
            /// </summary>
            public EffectPropertyAccessor<ColorRgb96Float> Color => this.CreatePropertyAccessor(4, ColorRgb96FloatAsVector3FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<Vector2Float> KernelUnitLength => this.CreatePropertyAccessor(5, Vector2FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<DistantDiffuseScaleMode> ScaleMode => this.CreateEnumPropertyAccessor<DistantDiffuseScaleMode>(6);
        }
    }

    internal sealed class DistantSpecularEffect
        : Direct2DEffect<DistantSpecularEffect.Props>
    {
        public DistantSpecularEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.DistantSpecular;

            public EffectInputAccessor Input => this.CreateInputAccessor(0);
            public EffectPropertyAccessor<float> Azimuth => this.CreatePropertyAccessor(0, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> Elevation => this.CreatePropertyAccessor(1, FloatPropertyConverter.Instance);
            /// <summary>
            /// Up to Elevation the layout matches DistantDiffuse. The specular exponent and
            /// constant then take indices 2 and 3, which puts SurfaceScale, Color, KernelUnitLength
            /// and ScaleMode one slot higher than in DistantDiffuse (SurfaceScale is 4 here, 3
            /// there).
            /// </summary>
            public EffectPropertyAccessor<float> SpecularExponent => this.CreatePropertyAccessor(2, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> SpecularConstant => this.CreatePropertyAccessor(3, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<float> SurfaceScale => this.CreatePropertyAccessor(4, FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<ColorRgb96Float> Color => this.CreatePropertyAccessor(5, ColorRgb96FloatAsVector3FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<Vector2Float> KernelUnitLength => this.CreatePropertyAccessor(6, Vector2FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<DistantSpecularScaleMode> ScaleMode => this.CreateEnumPropertyAccessor<DistantSpecularScaleMode>(7);
        }
    }

    internal sealed class DpiCompensationEffect
        : Direct2DEffect<DpiCompensationEffect.Props>
    {
        public DpiCompensationEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.DpiCompensation;

            public EffectInputAccessor Input => this.CreateInputAccessor(0);
            /// <summary>
            /// Interpolation mode and border mode are enums at indices 0 and 1; InputDpi is a
            /// two-float vector at 2.
            /// </summary>
            public EffectPropertyAccessor<DpiCompensationInterpolationMode> InterpolationMode => this.CreateEnumPropertyAccessor<DpiCompensationInterpolationMode>(0);
            public EffectPropertyAccessor<BorderMode> BorderMode => this.CreateEnumPropertyAccessor<BorderMode>(1);
            public EffectPropertyAccessor<Vector2Float> InputDpi => this.CreatePropertyAccessor(2, Vector2FloatPropertyConverter.Instance);
        }
    }
}
