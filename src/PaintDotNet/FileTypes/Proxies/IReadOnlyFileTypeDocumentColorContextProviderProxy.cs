/*
 * Pairs a factory with a proxy for IReadOnlyFileTypeDocumentColorContextProvider. The factory
 * casts an IObjectRef to that interface and builds the proxy, throwing InvalidCastException for
 * any object that does not implement it. The proxy forwards GetColorContext and TryGetColorProfile
 * to the wrapped object after calling VerifyNotDisposed.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeDocumentColorContextProviderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IReadOnlyFileTypeDocumentColorContextProviderProxy(
                (IReadOnlyFileTypeDocumentColorContextProvider)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeDocumentColorContextProviderProxy
        : ObjectRefProxy<IReadOnlyFileTypeDocumentColorContextProvider>, IReadOnlyFileTypeDocumentColorContextProvider
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeDocumentColorContextProviderProxy(
            IReadOnlyFileTypeDocumentColorContextProvider objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped provider is checked at construction; later calls check the proxy itself.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext GetColorContext()
        {
            VerifyNotDisposed();
            return InnerRef.GetColorContext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorProfile? TryGetColorProfile()
        {
            VerifyNotDisposed();
            // A null result from the inner object is passed through unchanged.
            return InnerRef.TryGetColorProfile();
        }
    }
}
