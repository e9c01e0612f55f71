/*
 * Typed base for property marshalers. Subclasses get and set a T at an index of an IProperties
 * storage, and SourceType reports T.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class EffectPropertyMarshaler<T>
        : EffectPropertyMarshaler
    {
        public abstract T GetValue(IProperties storage, int index);

        public abstract void SetValue(IProperties storage, int index, T value);

        private protected EffectPropertyMarshaler(PropertyType propertyType)
            : base(propertyType)
        {
        }

        public override Type SourceType => typeof(T);
    }
}
