using PaintDotNet.ComponentModel;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// Tracks managed wrappers around native COM objects and ensures that instantiation of
/// the wrapper follows "COM identity" rules. I.e.: QueryInterface for IUnknown on
/// multiple interface pointers to the same COM object always returns the same pointer
/// value.
/// </summary>
internal sealed class ComObjectRefIdentityMap
    : WeakComObjectMap
{
    public ComObjectRefIdentityMap()
        : base(typeof(ComObjectRefIdentityMap).Name)
    {
    }

    /// <summary>
    /// The null-forgiving result passes null on to the base map when no factory supports the type.
    /// </summary>
    protected override unsafe IObjectRef TryCreateObject(
        IUnknown* pUnknown,
        Type interfaceType)
    {
        return ComObjectRef.TryCreateWrapper(pUnknown, interfaceType)!;
    }
}
