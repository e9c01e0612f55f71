using System;

namespace PaintDotNet
{
    /// <summary>
    /// A target of hot keys that is not a component: <see cref="HotKeyRegistrar"/> drops its
    /// registrations when it is disposed.
    /// </summary>
    internal interface IHotKeyTarget
    {
        event EventHandler Disposed;
    }
}
