/*
 * Non-generic root of all marshalers, holding the PropertyType tag fixed at construction; private
 * protected keeps subclasses inside this assembly.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class EffectPropertyMarshaler
    {
        public abstract Type SourceType { get; }
        public PropertyType PropertyType { get; }

        private protected EffectPropertyMarshaler(PropertyType propertyType)
        {
            this.PropertyType = propertyType;
        }
    }
}
