using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Interop;

/// <summary>
/// An object reference that wraps a native COM object (ComObjectRef and its proxies): its
/// interfaces can be queried, and proxies of it can be bound to another inner reference.
/// </summary>
internal interface IComObjectRef
    : IObjectRef,
      IComObject,
      IInternalImpl
{
    /// <summary>
    /// A proxy for <paramref name="interfaceType"/> over this COM object whose inner reference is
    /// <paramref name="newInnerRef"/>, or null when no proxy factory serves the interface.
    /// </summary>
    IObjectRefProxy? TryCreateProxyForComObject(IObjectRef newInnerRef, Type interfaceType, ObjectRefProxyOptions proxyOptions);
}

/// <summary>
/// A COM object reference whose primary native interface is <typeparamref name="T"/>.
/// </summary>
internal interface IComObjectRef<T>
    : IComObjectRef,
      IComObject<T>
    where T : unmanaged
{
}
