/*
 * Marks a class with a base speciated interface and the species interface it implements, allowing
 * one attribute per class that is not inherited.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Interop;

[AttributeUsage(
    AttributeTargets.Class,
    AllowMultiple = false,
    Inherited = false)]
internal class SpeciesInterfaceImplAttribute
    : Attribute
{
    public Type BaseSpeciatedInterfaceType { get; }
    public Type SpeciesInterfaceType { get; }

    public SpeciesInterfaceImplAttribute(Type baseSpeciatedInterfaceType, Type speciesInterfaceType)
    {
        BaseSpeciatedInterfaceType = baseSpeciatedInterfaceType;
        SpeciesInterfaceType = speciesInterfaceType;
    }
}

[AttributeUsage(
    AttributeTargets.Class,
    AllowMultiple = false,
    Inherited = false)]
internal class SpeciesInterfaceImplAttribute<TBaseSpeciated, TSpecies>
    : SpeciesInterfaceImplAttribute
    where TBaseSpeciated : class, IObjectRef
    where TSpecies : class, TBaseSpeciated
{
    public SpeciesInterfaceImplAttribute()
        : base(typeof(TBaseSpeciated), typeof(TSpecies))
    {
    }
}
