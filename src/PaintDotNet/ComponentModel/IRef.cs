/*
 * Disposable holder of a class instance, covariant in T, so an IRef<Derived> serves as an
 * IRef<Base>.
 */
using System;

namespace PaintDotNet.ComponentModel
{
    internal interface IRef<out T> : IDisposable, IIsDisposed
        where T : class
    {
        T Ref { get; }
    }
}
