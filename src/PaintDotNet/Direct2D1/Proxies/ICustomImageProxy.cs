/*
 * Wraps an ICustomImage so that each use first checks, through VerifyNotDisposed, that the proxy
 * has not been disposed, and only then hands the call to the wrapped object. The constructor also
 * checks the wrapped object itself.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ICustomImageProxy
        : ObjectRefProxy<ICustomImage>
        , ICustomImage // Forward everything
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICustomImageProxy(ICustomImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage CreateInnerImageRef()
        {
            VerifyNotDisposed();
            return InnerRef.CreateInnerImageRef();
        }
    }
}
