/*
 * Base for marshalers whose managed type is an unmanaged struct moved to and from storage as a raw
 * value, tagged with the property type given to the constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class BlitValuePropertyMarshaler<T>
        : EffectPropertyMarshaler<T>
        where T: unmanaged
    {
        protected BlitValuePropertyMarshaler(PropertyType propertyType)
            : base(propertyType)
        {
        }

        public sealed override T GetValue(IProperties storage, int index)
        {
            // Both overrides are sealed and pass this.PropertyType, so a derived class only picks
            // T and the property type.
            return storage.GetValue<T>(index, this.PropertyType);
        }

        public sealed override void SetValue(IProperties storage, int index, T value)
        {
            storage.SetValue<T>(index, this.PropertyType, value);
        }
    }
}
