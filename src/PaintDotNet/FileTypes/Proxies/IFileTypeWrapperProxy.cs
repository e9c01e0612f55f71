/*
 * An IFileTypeWrapper is wrapped so that reading InnerFileType runs the proxy's VerifyNotDisposed
 * first.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeWrapperProxy
    : ObjectRefProxy<IFileTypeWrapper>, IFileTypeWrapper
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeWrapperProxy(
        IFileTypeWrapper objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public IFileType InnerFileType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // InnerFileType is a property of the wrapped object, distinct from the proxy's
            // InnerRef, and it comes back unwrapped.
            return InnerRef.InnerFileType;
        }
    }
}
