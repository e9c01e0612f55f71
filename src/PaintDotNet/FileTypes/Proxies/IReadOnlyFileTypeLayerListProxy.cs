/*
 * Exposes a read-only layer list through a proxy that has no events. It has a non-generic factory
 * and a generic factory keyed on a pixel type. Count, the indexer and enumeration each check the
 * proxy's disposal and then return the inner list's results, so the layers handed out are the
 * inner list's own objects.
 */
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeLayerListProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy? CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException if objectRef is not an
        // IReadOnlyFileTypeLayerList.
        return new IReadOnlyFileTypeLayerListProxy(
            (IReadOnlyFileTypeLayerList)objectRef,
            proxyOptions
        );
    }
}

internal sealed class IReadOnlyFileTypeLayerListProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy? CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Builds the generic proxy, but the only class shown for it here is the non-generic one.
        // TPixel must be unmanaged and implement INaturalPixelInfo.
        return new IReadOnlyFileTypeLayerListProxy<TPixel>(
            (IReadOnlyFileTypeLayerList<TPixel>)objectRef,
            proxyOptions
        );
    }
}

internal sealed class IReadOnlyFileTypeLayerListProxy :
    ObjectRefProxy<IReadOnlyFileTypeLayerList>,
    IReadOnlyFileTypeLayerList
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeLayerListProxy(IReadOnlyFileTypeLayerList objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped list at construction; the members check the proxy afterwards.
        objectRef.VerifyNotDisposed();
    }

    // IReadOnlyList<IReadOnlyFileTypeLayer>

    public IReadOnlyFileTypeLayer this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // index is forwarded without any range check, so out-of-range handling is left to the
            // inner list.
            return InnerRef[index];
        }
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Count;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEnumerator<IReadOnlyFileTypeLayer> GetEnumerator()
    {
        VerifyNotDisposed();
        // Disposal is checked once, when the enumerator is created.
        return InnerRef.GetEnumerator();
    }

    // IEnumerable

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
    }

    // IInternalImpl

    [Obsolete(ObsoleteMessages.InternalForPdnAssemblyOnly, true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
