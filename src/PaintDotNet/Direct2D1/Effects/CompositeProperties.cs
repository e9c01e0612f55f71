/*
 * Exposes the Composite effect's single property, Mode, as a typed accessor that reads and writes
 * property index 0 through the enum marshaler.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class CompositeProperties
        : Direct2DEffectProperties
    {
        private enum PropertyIndex
        {
            Mode = 0
        }

        internal override EffectID EffectID => EffectIDs.Composite;

        public EffectPropertyAccessor<CompositeMode> Mode
        {
            get
            {
                return this.CreatePropertyAccessor<CompositeMode>(
                    (int)PropertyIndex.Mode,
                    EnumPropertyMarshaler<CompositeMode>.Instance);
            }
        }
    }
}
