using System;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// A counted reference to a disposable object that several holders share: each holder disposes
    /// its own reference, and the object is disposed with the last one.
    /// </summary>
    internal interface ISharedRef<T>
        : IObjectRef,
          IRef<T>
        where T : class, IDisposable
    {
    }
}
