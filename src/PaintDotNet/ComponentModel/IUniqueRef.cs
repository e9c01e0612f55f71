#nullable enable

using System;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// An object reference that is the only owner of the disposable object it holds: disposing it
    /// disposes that object.
    /// </summary>
    public interface IUniqueRef
        : IObjectRef,
          IDisposableHolder
    {
    }

    public interface IUniqueRef<out T>
        : IUniqueRef,
          IDisposableHolder<T>
        where T : class, IDisposable
    {
    }
}
