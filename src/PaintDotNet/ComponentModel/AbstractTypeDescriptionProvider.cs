using System;
using System.ComponentModel;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Lets a designer open a class whose base is abstract (such as EffectConfigDialog&lt;TEffect, TToken&gt;):
    /// for an abstract type derived from TConcrete it reports, and creates, TConcrete instead, since
    /// the designer can only instantiate the base of the class being designed.
    /// </summary>
    public sealed class AbstractTypeDescriptionProvider<TConcrete>
        : TypeDescriptionProvider
        where TConcrete : class
    {
        public AbstractTypeDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(TConcrete)))
        {
        }

        private static bool IsStandIn(Type objectType)
        {
            return objectType.IsAbstract && typeof(TConcrete).IsAssignableFrom(objectType);
        }

        public override Type GetReflectionType(Type objectType, object? instance)
        {
            return IsStandIn(objectType) ? typeof(TConcrete) : base.GetReflectionType(objectType, instance);
        }

        public override object? CreateInstance(IServiceProvider? provider, Type objectType, Type[]? argTypes, object?[]? args)
        {
            return base.CreateInstance(provider, IsStandIn(objectType) ? typeof(TConcrete) : objectType, argTypes, args);
        }
    }
}
