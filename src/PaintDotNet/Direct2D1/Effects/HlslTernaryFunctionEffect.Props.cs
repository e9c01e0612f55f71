/*
 * Declares the effect's public properties and display metadata, and ties them to Impl through
 * CreateImpl. There are three image inputs at indices 0 to 2 and seven properties: the function at
 * 0, the parameter kinds at 1 to 3 and the vector values at 4 to 6. Impl reads everything through
 * these accessors, so the indices here define the layout both sides rely on.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslTernaryFunctionEffect
{
    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new HlslTernaryFunctionEffect.Impl();
        protected internal override string GetDisplayName() => "HLSL Ternary Function";
        protected internal override string GetCategory() => EffectCategories.Hlsl;
        protected internal override string GetAuthor() => "Paint.NET";
        protected internal override string GetDescription() => "Applies a three-parameter HLSL function such as Clamp, Lerp, and SmoothStep.";

        public EffectInputAccessor Input1 => CreateInputAccessor(0);

        public EffectInputAccessor Input2 => CreateInputAccessor(1);

        public EffectInputAccessor Input3 => CreateInputAccessor(2);

        /// <summary>
        /// Selects which three-argument function is applied.
        /// </summary>
        public EffectPropertyAccessor<HlslTernaryFunction> Function => CreateEnumPropertyAccessor<HlslTernaryFunction>(0);

        /// <summary>
        /// Chooses whether argument 1 comes from Input1 or from Value1; Parameter2 and Parameter3
        /// do the same for their slots.
        /// </summary>
        public EffectPropertyAccessor<HlslEffectParameter> Parameter1 => CreateEnumPropertyAccessor<HlslEffectParameter>(1);

        public EffectPropertyAccessor<HlslEffectParameter> Parameter2 => CreateEnumPropertyAccessor<HlslEffectParameter>(2);

        public EffectPropertyAccessor<HlslEffectParameter> Parameter3 => CreateEnumPropertyAccessor<HlslEffectParameter>(3);

        /// <summary>
        /// Constant vector used for argument 1 when Parameter1 is Value.
        /// </summary>
        public EffectPropertyAccessor<Vector4Float> Value1 => CreateVector4FloatPropertyAccessor(4);

        public EffectPropertyAccessor<Vector4Float> Value2 => CreateVector4FloatPropertyAccessor(5);

        public EffectPropertyAccessor<Vector4Float> Value3 => CreateVector4FloatPropertyAccessor(6);
    }
}
