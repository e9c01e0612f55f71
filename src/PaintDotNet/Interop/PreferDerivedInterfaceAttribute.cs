/*
 * Attributes that attach a preferred derived interface type to an interface, and several may be
 * applied to one interface. The generic form restricts T to reference types implementing
 * IObjectRef and passes typeof(T) to the base.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Interop;

[AttributeUsage(
    AttributeTargets.Interface,
    AllowMultiple = true,
    Inherited = false)]
internal class PreferDerivedInterfaceAttribute : Attribute
{
    public Type DerivedInterfaceType { get; private set; }

    public PreferDerivedInterfaceAttribute(Type derivedInterfaceType)
    {
        DerivedInterfaceType = derivedInterfaceType;
    }
}

[AttributeUsage(
    AttributeTargets.Interface,
    AllowMultiple = true,
    Inherited = false)]
internal class PreferDerivedInterfaceAttribute<T> : PreferDerivedInterfaceAttribute
    where T : class, IObjectRef
{
    public PreferDerivedInterfaceAttribute()
        : base(typeof(T))
    {
    }
}
