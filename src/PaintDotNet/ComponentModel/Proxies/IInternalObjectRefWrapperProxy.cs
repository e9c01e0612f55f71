/*
 * Proxy of IInternalObjectRefWrapper built on ObjectRefProxy. The constructor calls
 * VerifyNotDisposed on the wrapped reference after the base constructor has taken it.
 * GetInternalObjectNoAddRef checks the proxy itself before forwarding to InnerRef.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IInternalObjectRefWrapperProxy
        : ObjectRefProxy<IInternalObjectRefWrapper>, IInternalObjectRefWrapper
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IInternalObjectRefWrapperProxy(IInternalObjectRefWrapper objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetInternalObjectNoAddRef()
        {
            VerifyNotDisposed();
            return InnerRef.GetInternalObjectNoAddRef();
        }
    }
}
