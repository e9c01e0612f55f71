/*
 * Disposable that exposes its disposed state through IsDisposed.
 */
using System;

namespace PaintDotNet
{
    public interface IIsDisposed : IDisposable
    {
        bool IsDisposed { get; }
    }
}
