// This file was automatically generated. Do not modify directly.
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Managed.Proxies
{
    /// <summary>
    /// Proxy that wraps a managed Direct2D object reference and implements the same interface, so
    /// it can stand in for the wrapped object.
    /// </summary>
    internal sealed class IManagedDirect2DObjectProxy
        : ObjectRefProxy<global::PaintDotNet.Direct2D1.Managed.IManagedDirect2DObject>
        , global::PaintDotNet.Direct2D1.Managed.IManagedDirect2DObject
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IManagedDirect2DObjectProxy(global::PaintDotNet.Direct2D1.Managed.IManagedDirect2DObject objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor, so a disposed object throws before the proxy can be
            // used.
            objectRef.VerifyNotDisposed();
        }
    }
}
