/*
 * Marks an interface with a list of species interface types; only one may be applied per
 * interface, and the given array passes through CloneT before it is stored.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Interop;

[AttributeUsage(
    AttributeTargets.Interface,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class SpeciatedInterfaceAttribute
    : Attribute
{
    public Type[] SpeciesInterfaces { get; private set; }

    public SpeciatedInterfaceAttribute(params Type[] speciesInterfaces)
    {
        SpeciesInterfaces = speciesInterfaces.CloneT();
    }
}
