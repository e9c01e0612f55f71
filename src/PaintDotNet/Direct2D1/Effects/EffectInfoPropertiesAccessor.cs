/*
 * Groups the descriptive properties of an effect behind the Info member of
 * Direct2DEffectProperties. Each member builds a fresh accessor through the wrapped properties
 * object at a fixed index that is negative as int. The class ID goes through
 * ClassIDPropertyConverter and the four texts through StringPropertyConverter.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal readonly struct EffectInfoPropertiesAccessor
    {
        /// <summary>
        /// Storage is read from this object only when a member is read, so binding after this
        /// struct is created still takes effect.
        /// </summary>
        private readonly Direct2DEffectProperties properties;

        public EffectInfoPropertiesAccessor(Direct2DEffectProperties properties)
        {
            this.properties = properties;
        }

        public EffectPropertyAccessor<EffectID> ClassID => this.properties.CreatePropertyAccessor(unchecked((int)0x80000000), ClassIDPropertyConverter.Instance);
        public EffectPropertyAccessor<string> DisplayName => this.properties.CreatePropertyAccessor(unchecked((int)0x80000001), StringPropertyConverter.Instance);
        public EffectPropertyAccessor<string> Author => this.properties.CreatePropertyAccessor(unchecked((int)0x80000002), StringPropertyConverter.Instance);
        public EffectPropertyAccessor<string> Category => this.properties.CreatePropertyAccessor(unchecked((int)0x80000003), StringPropertyConverter.Instance);
        public EffectPropertyAccessor<string> Description => this.properties.CreatePropertyAccessor(unchecked((int)0x80000004), StringPropertyConverter.Instance);
    }
}
