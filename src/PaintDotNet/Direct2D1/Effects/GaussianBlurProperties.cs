/*
 * Gives typed access to the GaussianBlur effect's three properties: the float standard deviation,
 * plus the optimization and border enums. Each getter calls CreatePropertyAccessor again with the
 * matching index and marshaler. No state is held between calls.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class GaussianBlurProperties
        : Direct2DEffectProperties
    {
        /// <summary>
        /// These indices differ from DirectionalBlurProperties, which has no Angle here.
        /// Optimization is 1 and BorderMode is 2, matching this effect's order.
        /// </summary>
        private enum PropertyIndex
        {
            StandardDeviation = 0,
            Optimization = 1,
            BorderMode = 2
        }

        internal override EffectID EffectID => EffectIDs.GaussianBlur;

        public EffectPropertyAccessor<float> StandardDeviation
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.StandardDeviation,
                    FloatPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<GaussianBlurOptimization> Optimization
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.Optimization,
                    EnumPropertyMarshaler<GaussianBlurOptimization>.Instance);
            }
        }

        public EffectPropertyAccessor<BorderMode> BorderMode
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.BorderMode,
                    EnumPropertyMarshaler<BorderMode>.Instance);
            }
        }
    }
}
