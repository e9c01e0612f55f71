/*
 * Gives typed access to the DirectionalBlur effect's four properties: the float blur amount and
 * angle, and the enum optimization and border modes. Each getter calls CreatePropertyAccessor
 * again with the matching index and marshaler.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class DirectionalBlurProperties
        : Direct2DEffectProperties
    {
        /// <summary>
        /// These values are the indices passed to CreatePropertyAccessor, so they must follow the
        /// effect's own property order.
        /// </summary>
        private enum PropertyIndex
        {
            StandardDeviation = 0,
            Angle = 1,
            Optimization = 2,
            BorderMode = 3
        }

        internal override EffectID EffectID => EffectIDs.DirectionalBlur;

        public EffectPropertyAccessor<float> StandardDeviation
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.StandardDeviation,
                    FloatPropertyMarshaler.Instance);
            }
        }

        /// <summary>
        /// Angle goes through the plain float marshaler, with no conversion from any other unit.
        /// </summary>
        public EffectPropertyAccessor<float> Angle
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.Angle,
                    FloatPropertyMarshaler.Instance);
            }
        }

        public EffectPropertyAccessor<DirectionalBlurOptimization> Optimization
        {
            get
            {
                return this.CreatePropertyAccessor(
                    (int)PropertyIndex.Optimization,
                    EnumPropertyMarshaler<DirectionalBlurOptimization>.Instance);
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
